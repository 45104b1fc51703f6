using System.Collections.Generic;

namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    public class NotaFiscalSaidaParcelaDto
    {
        public NotaFiscalSaidaDadosSimplesDto Carteira { get; set; }

        public int? CodigoLancamento { get; set; }

        public int? CodigoPagamento { get; set; }

        public string DadosCarteira { get; set; }

        public string DadosFormaPagamento { get; set; }

        public string DadosMoeda { get; set; }

        public string DadosUsuario { get; set; }

        public NotaFiscalSaidaDadosSimplesDto FormaPagamento { get; set; }

        public NotaFiscalSaidaDadosSimplesDto Moeda { get; set; }

        public List<NotaFiscalSaidaSubParcelaDto> Pagamento { get; set; }

        public string TipoPagamento { get; set; }

        public NotaFiscalSaidaDadosSimplesDto Usuario { get; set; }

        public decimal ValorPagamento { get; set; }

        public decimal ValorTroco { get; set; }

        public bool ShouldSerializeDadosCarteira()
        {
            return false;
        }

        public bool ShouldSerializeDadosFormaPagamento()
        {
            return false;
        }

        public bool ShouldSerializeDadosMoeda()
        {
            return false;
        }

        public bool ShouldSerializeDadosUsuario()
        {
            return false;
        }
    }
}
