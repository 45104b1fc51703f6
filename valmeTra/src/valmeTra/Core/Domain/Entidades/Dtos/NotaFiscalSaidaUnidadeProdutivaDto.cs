namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    public class NotaFiscalSaidaUnidadeProdutivaDto
    {
        public int? Codigo { get; set; }

        public int? CodigoCidade { get; set; }

        public int? CodigoEstado { get; set; }

        public string Nome { get; set; }

        public string NomeCidade { get; set; }

        public string NomeUf { get; set; }
    }
}
