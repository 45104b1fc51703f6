using LinqToDB.Mapping;

namespace Mivorio.Empresarial.BD.Tabelas
{
    [Table("TBL_ENTIDADES")]
    public class Entidade
    {
        [PrimaryKey, Column("CD_ENTIDADE")]
        public int Codigo { get; set; }

        [Column("NR_CPFCNPJ_SEM_FORMATACAO")]
        public string NumeroCPFCNPJSemFormatacao { get; set; }

        [Column("CD_CIDADE")]
        public int CodigoCidade { get; set; }

        [Association(ThisKey = nameof(CodigoCidade), OtherKey = nameof(Cidade.Codigo))]
        public Cidade Cidades { get; set; }
    }
}
