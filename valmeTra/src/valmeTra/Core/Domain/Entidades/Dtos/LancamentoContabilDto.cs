/*
 * Defines a ledger entry. It records one value posted from a debit account to a credit account on
 * a date and links it to an entity, branch, history and user. Each link is a code-and-name lookup
 * with a Dados string twin, which ShouldSerializeDados methods returning false hide from
 * serialized output.
 */
namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    using System;

    public class LancamentoContabilDadosSimplesDto
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
    }

    public class LancamentoContabilDto
    {
        public int CodigoLancamento { get; set; }
        public int CodigoOrigem { get; set; }
        /// <summary>
        /// Complemento is free text kept alongside the Historico lookup; nothing here combines the
        /// two.
        /// </summary>
        public string Complemento { get; set; }
        public LancamentoContabilDadosSimplesDto ContaCredito { get; set; }
        public LancamentoContabilDadosSimplesDto ContaDebito { get; set; }
        public string DadosContaCredito { get; set; }
        public string DadosContaDebito { get; set; }
        public string DadosEntidade { get; set; }
        public string DadosFilial { get; set; }
        public string DadosHistorico { get; set; }
        public string DadosUsuario { get; set; }
        public DateTime DataLancamento { get; set; }
        public LancamentoContabilDadosSimplesDto Entidade { get; set; }
        public LancamentoContabilDadosSimplesDto Filial { get; set; }
        public LancamentoContabilDadosSimplesDto Historico { get; set; }
        public string NomeOrigem { get; set; }
        public string NumeroDocumento { get; set; }
        public LancamentoContabilDadosSimplesDto Usuario { get; set; }
        public decimal ValorLancamento { get; set; }

        public bool ShouldSerializeDadosContaCredito() => false;

        public bool ShouldSerializeDadosContaDebito() => false;

        public bool ShouldSerializeDadosEntidade() => false;

        public bool ShouldSerializeDadosFilial() => false;

        public bool ShouldSerializeDadosHistorico() => false;

        public bool ShouldSerializeDadosUsuario() => false;
    }

    /// <summary>
    /// Unlike the other code-and-name types, Codigo here is nullable, so an absent code stays null
    /// instead of becoming 0.
    /// </summary>
    public class NotaFiscalOutrasDadosSimplesDto
    {
        public int? Codigo { get; set; }
        public string Nome { get; set; }
    }
}
