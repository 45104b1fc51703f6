using LinqToDB.Mapping;

namespace Mivorio.Empresarial.BD.Tabelas
{
    [Table("TBL_ENDERECO_CIDADES")]
    public class Cidade
    {
        [PrimaryKey, Column("CD_CIDADE")]
        public int Codigo { get; set; }

        [Column("CD_ESTADO")]
        public int CodigoEstado { get; set; }

        [Association(ThisKey = nameof(CodigoEstado), OtherKey = nameof(Estado.Codigo))]
        public Estado Estados { get; set; }
    }
}
