using LinqToDB.Mapping;

namespace Mivorio.Empresarial.BD.Tabelas
{
    [Table("TBL_EMPRESAS_FILIAIS")]
    public class Filial
    {
        [PrimaryKey, Column("CD_FILIAL")]
        public int Codigo { get; set; }

        [Column("CD_ENTIDADE")]
        public int CodigoEntidade { get; set; }

        [Association(ThisKey = nameof(CodigoEntidade), OtherKey = nameof(Entidade.Codigo))]
        public Entidade Entidades { get; set; }
    }
}
