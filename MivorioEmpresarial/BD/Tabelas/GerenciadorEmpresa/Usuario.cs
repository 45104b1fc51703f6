using LinqToDB.Mapping;

namespace Mivorio.Empresarial.BD.Tabelas.GerenciadorEmpresa
{
    [Table("TBL_USUARIOS")]
    public class Usuario
    {
        [PrimaryKey, Column("CD_CODUSUARIO")]
        public int CodigoUsuario { get; set; }

        [Column("DS_USUARIO")]
        public string NomeUsuario { get; set; }
    }
}
