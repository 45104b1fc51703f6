namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    public class NotaFiscalSaidaValoresNotaDto
    {
        public decimal PercentualDescontoFinanceiro { get; set; }

        public decimal ValorBaseIcms { get; set; }

        public decimal ValorBaseIcmsSt { get; set; }

        public decimal ValorCotacaoMoeda { get; set; }

        public decimal ValorDesconto { get; set; }

        public decimal ValorDescontoItens { get; set; }

        public decimal ValorDescontoPisCofins { get; set; }

        public decimal ValorDescontoServicos { get; set; }

        public decimal ValorDescontoTotal { get; set; }

        public decimal ValorFcpSt { get; set; }

        public decimal ValorFrete { get; set; }

        public decimal ValorFreteFob { get; set; }

        public decimal ValorFunrural { get; set; }

        public decimal ValorIcms { get; set; }

        public decimal ValorIcmsSt { get; set; }

        public decimal ValorIpi { get; set; }

        public decimal ValorMateriaisContrato { get; set; }

        public decimal ValorOutrasDeducoes { get; set; }

        public decimal ValorProdutos { get; set; }

        public decimal ValorRetencoes { get; set; }

        public decimal ValorRetidoProdutos { get; set; }

        public decimal ValorSeguro { get; set; }

        public decimal ValorServicos { get; set; }

        public decimal ValorTotal { get; set; }

        public decimal ValorTotalAproximadoTributos { get; set; }

        public decimal ValorTotalMoeda { get; set; }

        public decimal ValorTributos { get; set; }

        public decimal ValorTributosEstadual { get; set; }

        public decimal ValorTributosFederal { get; set; }

        public decimal ValorTributosMunicipal { get; set; }
    }
}
