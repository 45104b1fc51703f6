using LinqToDB.Mapping;

namespace Mivorio.Empresarial.BD.Tabelas
{
    [Table("TBL_EMPRESAS")]
    public class Empresa
    {
        [PrimaryKey, Column("CD_EMPRESA")]
        public int Codigo { get; set; }

        [Column("DS_EMPRESA")]
        public string Nome { get; set; }

        /// <summary>
        /// Ciphered; read it through ICriptografiaServico.Decifra.
        /// </summary>
        [Column("NR_CNPJCPF")]
        public string CnpjCpf { get; set; }
    }
}
