/*
 * Defines the receivable-account record and its installments in the same layout as the payable
 * one. It adds a customer, a guarantor, a seller, a contract number and a competence date.
 * ServicoContaReceber fills the typed lookups and Parcelas by parsing the matching Dados JSON
 * strings through ObterMapeamentos. The ShouldSerializeDados methods then return false, which
 * keeps the raw strings out of serialized output. As a result each value is written once, in typed
 * form.
 */
namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The customer has the same fields as the payable supplier. Document and registration numbers
    /// are strings, so they stay exactly as delivered.
    /// </summary>
    public class ContaReceberClienteDto
    {
        public int Codigo { get; set; }
        public int CodigoCidade { get; set; }
        public int CodigoEstado { get; set; }
        public string CpfCnpj { get; set; }
        public string InscricaoEstadual { get; set; }
        public string Nome { get; set; }
        public string NomeCidade { get; set; }
        public string NomeUf { get; set; }
    }

    public class ContaReceberDadosSimplesDto
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
    }

    public class ContaReceberDto
    {
        public ContaReceberDadosSimplesDto Avalista { get; set; }
        public ContaReceberDadosSimplesDto Carteira { get; set; }
        public ContaReceberClienteDto Cliente { get; set; }
        public int CodigoLancamento { get; set; }
        public ContaReceberDadosSimplesDto ContaCredito { get; set; }
        public ContaReceberDadosSimplesDto ContaDebito { get; set; }
        public ContaReceberDadosSimplesDto ContaGerencial { get; set; }
        /// <summary>
        /// Each Dados string holds JSON for the typed property with the same suffix.
        /// ServicoContaReceber maps all fifteen of them; for example, DadosVendedor is parsed into
        /// Vendedor.
        /// </summary>
        public string DadosAvalista { get; set; }
        public string DadosCarteira { get; set; }
        public string DadosCliente { get; set; }
        public string DadosContaCredito { get; set; }
        public string DadosContaDebito { get; set; }
        public string DadosContaGerencial { get; set; }
        public string DadosFilial { get; set; }
        public string DadosFormaPagamento { get; set; }
        public string DadosHistorico { get; set; }
        public string DadosMoeda { get; set; }
        public string DadosParcelas { get; set; }
        public string DadosPortador { get; set; }
        public string DadosTabelaContabil { get; set; }
        public string DadosUsuario { get; set; }
        public string DadosVendedor { get; set; }
        /// <summary>
        /// Like the other dates, DataCompetencia is not nullable and defaults to DateTime.MinValue
        /// when absent.
        /// </summary>
        public DateTime DataCompetencia { get; set; }
        public DateTime DataEmissao { get; set; }
        public DateTime DataLancamento { get; set; }
        public ContaReceberDadosSimplesDto Filial { get; set; }
        public ContaReceberDadosSimplesDto FormaPagamento { get; set; }
        public ContaReceberDadosSimplesDto Historico { get; set; }
        public ContaReceberDadosSimplesDto Moeda { get; set; }
        public string NomeEspecie { get; set; }
        public string NomeReferente { get; set; }
        public string NumeroChaveNfe { get; set; }
        public string NumeroContrato { get; set; }
        public string NumeroDocumento { get; set; }
        public string Observacao { get; set; }
        /// <summary>
        /// This list stays null until the DadosParcelas mapping runs on this instance.
        /// </summary>
        public List<ContaReceberParcelaDto> Parcelas { get; set; }
        public ContaReceberDadosSimplesDto Portador { get; set; }
        public ContaReceberDadosSimplesDto TabelaContabil { get; set; }
        public ContaReceberDadosSimplesDto Usuario { get; set; }
        public decimal ValorCotacao { get; set; }
        public decimal ValorTitulo { get; set; }
        public decimal ValorTituloMoeda { get; set; }
        public ContaReceberDadosSimplesDto Vendedor { get; set; }

        /// <summary>
        /// This method always returns false, so the guarantor JSON is left out of output even when
        /// it is set, while deserialization can still fill it. Every method below behaves the same
        /// way.
        /// </summary>
        public bool ShouldSerializeDadosAvalista() => false;

        public bool ShouldSerializeDadosCarteira() => false;

        public bool ShouldSerializeDadosCliente() => false;

        public bool ShouldSerializeDadosContaCredito() => false;

        public bool ShouldSerializeDadosContaDebito() => false;

        public bool ShouldSerializeDadosContaGerencial() => false;

        public bool ShouldSerializeDadosFilial() => false;

        public bool ShouldSerializeDadosFormaPagamento() => false;

        public bool ShouldSerializeDadosHistorico() => false;

        public bool ShouldSerializeDadosMoeda() => false;

        public bool ShouldSerializeDadosParcelas() => false;

        public bool ShouldSerializeDadosPortador() => false;

        public bool ShouldSerializeDadosTabelaContabil() => false;

        public bool ShouldSerializeDadosUsuario() => false;

        public bool ShouldSerializeDadosVendedor() => false;
    }

    /// <summary>
    /// A receivable installment is leaner than a payable one: it has no payment date, bar code,
    /// current account or INSS value.
    /// </summary>
    public class ContaReceberParcelaDto
    {
        public string Bordero { get; set; }
        public int CodigoCarteira { get; set; }
        public DateTime DataVencimento { get; set; }
        public string NomeCarteira { get; set; }
        public int Numero { get; set; }
        public string Observacao { get; set; }
        public string Situacao { get; set; }
        public decimal Valor { get; set; }
        public decimal ValorParcelaMoeda { get; set; }
    }
}
