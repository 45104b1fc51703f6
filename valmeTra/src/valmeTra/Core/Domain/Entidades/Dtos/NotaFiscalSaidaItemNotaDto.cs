namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    public class NotaFiscalSaidaItemNotaDto
    {
        public decimal AliquotaIcms { get; set; }

        public decimal AliquotaIcmsSt { get; set; }

        public decimal AliquotaIpi { get; set; }

        public decimal AliquotaMargemSt { get; set; }

        public NotaFiscalSaidaDadosSimplesDto Almoxarifado { get; set; }

        public int? Codigo { get; set; }

        public int? CodigoSequencialItem { get; set; }

        public string Complemento { get; set; }

        public string DadosAlmoxarifado { get; set; }

        public string DadosLote { get; set; }

        public string DadosMaterial { get; set; }

        public string DadosNatureza { get; set; }

        public string DadosObra { get; set; }

        public string DadosTabelaContabil { get; set; }

        public string DadosUsuario { get; set; }

        public string DadosVendedor { get; set; }

        public NotaFiscalSaidaDadosSimplesDto Lote { get; set; }

        public NotaFiscalSaidaDadosSimplesDto Material { get; set; }

        public NotaFiscalSaidaDadosSimplesDto Natureza { get; set; }

        public decimal NumeroQuantidade { get; set; }

        public NotaFiscalSaidaDadosSimplesDto Obra { get; set; }

        public decimal PercentualComissao { get; set; }

        public decimal PercentualDesconto { get; set; }

        public decimal PercentualReducao { get; set; }

        public decimal PercentualReducaoSt { get; set; }

        public NotaFiscalSaidaDadosSimplesDto TabelaContabil { get; set; }

        public NotaFiscalSaidaDadosSimplesDto Usuario { get; set; }

        public decimal ValorDesconto { get; set; }

        public decimal ValorTotal { get; set; }

        public decimal ValorTotalMoeda { get; set; }

        public decimal ValorUnitario { get; set; }

        public decimal ValorUnitarioMoeda { get; set; }

        public NotaFiscalSaidaEntidadeDto Vendedor { get; set; }

        public bool ShouldSerializeDadosAlmoxarifado()
        {
            return false;
        }

        public bool ShouldSerializeDadosLote()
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
