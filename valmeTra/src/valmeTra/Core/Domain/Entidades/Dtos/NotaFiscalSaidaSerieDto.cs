namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    public class NotaFiscalSaidaSerieDto
    {
        public int? Codigo { get; set; }

        public int? CodigoSintegra { get; set; }

        public string Nome { get; set; }

        public string NomeSintegra { get; set; }

        public string TipoSerie { get; set; }
    }
}
