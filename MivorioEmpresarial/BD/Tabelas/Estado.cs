using LinqToDB.Mapping;

namespace Mivorio.Empresarial.BD.Tabelas
{
    [Table("TBL_ENDERECO_ESTADOS")]
    public class Estado
    {
        [PrimaryKey, Column("CD_ESTADO")]
        public int Codigo { get; set; }

        [Column("DS_UF")]
        public string Uf { get; set; }
    }
}
