using System;

namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    public class NotaFiscalSaidaSubParcelaDto
    {
        public NotaFiscalSaidaDadosSimplesDto Carteira { get; set; }

        public int? CodigoLancamento { get; set; }

        public int? CodigoPagamento { get; set; }

        public string DadosCarteira { get; set; }

        public string DadosUsuario { get; set; }

        public DateTime? DataVencimento { get; set; }

        public int? NumeroDaParcela { get; set; }

        public decimal PercentualComissao { get; set; }

        public NotaFiscalSaidaDadosSimplesDto Usuario { get; set; }

        public decimal ValorComissao { get; set; }

        public decimal ValorParcela { get; set; }

        public bool ShouldSerializeDadosCarteira()
        {
            return false;
        }

        public bool ShouldSerializeDadosUsuario()
        {
            return false;
        }
    }
}
