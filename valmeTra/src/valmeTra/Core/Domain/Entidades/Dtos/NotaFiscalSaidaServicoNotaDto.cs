namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    public class NotaFiscalSaidaServicoNotaDto
    {
        public decimal AliquotaCsll { get; set; }

        public decimal AliquotaInss { get; set; }

        public decimal AliquotaIrrf { get; set; }

        public decimal AliquotaIss { get; set; }

        public NotaFiscalSaidaDadosSimplesDto CentroCusto { get; set; }

        public int? Codigo { get; set; }

        public int? CodigoServico { get; set; }

        public string Complemento { get; set; }

        public NotaFiscalSaidaDadosSimplesDto ContaGerencial { get; set; }

        public string DadosCentroCusto { get; set; }

        public string DadosContaGerencial { get; set; }

        public string DadosMaterial { get; set; }

        public string DadosNatureza { get; set; }

        public string DadosObra { get; set; }

        public string DadosTabelaContabil { get; set; }

        public string DadosUsuario { get; set; }

        public string DadosVendedor { get; set; }

        public NotaFiscalSaidaDadosSimplesDto Material { get; set; }

        public NotaFiscalSaidaDadosSimplesDto Natureza { get; set; }

        public decimal NumeroQuantidade { get; set; }

        public NotaFiscalSaidaDadosSimplesDto Obra { get; set; }

        public decimal PercentualComissao { get; set; }

        public decimal PercentualDesconto { get; set; }

        public decimal PercentualReducaoIss { get; set; }

        public NotaFiscalSaidaDadosSimplesDto TabelaContabil { get; set; }

        public NotaFiscalSaidaDadosSimplesDto Usuario { get; set; }

        public decimal ValorAlimentacao { get; set; }

        public decimal ValorAssistenciaMedica { get; set; }

        public decimal ValorDesconto { get; set; }

        public decimal ValorMateriais { get; set; }

        public decimal ValorOutrasReducoes { get; set; }

        public decimal ValorSubContratado { get; set; }

        public decimal ValorTotal { get; set; }

        public decimal ValorTotalMoeda { get; set; }

        public decimal ValorUnitario { get; set; }

        public decimal ValorUnitarioMoeda { get; set; }

        public decimal ValorValorTransporte { get; set; }

        public NotaFiscalSaidaEntidadeDto Vendedor { get; set; }

        public bool ShouldSerializeDadosCentroCusto()
        {
            return false;
        }

        public bool ShouldSerializeDadosContaGerencial()
        {
            return false;
        }

        public bool ShouldSerializeDadosMaterial()
        {
            return false;
        }

        public bool ShouldSerializeDadosNatureza()
        {
            return false;
        }

        public bool ShouldSerializeDadosObra()
        {
            return false;
        }

        public bool ShouldSerializeDadosTabelaContabil()
        {
            return false;
        }

        public bool ShouldSerializeDadosUsuario()
        {
            return false;
        }

        public bool ShouldSerializeDadosVendedor()
        {
            return false;
        }
    }
}
