/*
 * Defines the payable-account record used by the integration. It holds a header with dates, values
 * and document identifiers, a supplier, a list of installments, and lookups that each carry only a
 * code and a name. Each lookup has a Dados string twin. The ShouldSerializeDados methods return
 * false, so serializers that honor that naming convention, such as Json.NET and XmlSerializer,
 * leave those strings out and emit only the typed objects. Nothing in this file parses the strings
 * into the typed objects, so any lookup not filled elsewhere is written out as null.
 */
namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One shape serves every simple lookup of a payable record, such as wallet, accounts, branch,
    /// payment form, history, currency, carrier, accounting table and user.
    /// </summary>
    public class ContaPagarDadosSimplesDto
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
    }

    public class ContaPagarDto
    {
        public ContaPagarDadosSimplesDto Carteira { get; set; }
        public int CodigoLancamento { get; set; }
        public ContaPagarDadosSimplesDto ContaCredito { get; set; }
        public ContaPagarDadosSimplesDto ContaDebito { get; set; }
        public ContaPagarDadosSimplesDto ContaGerencial { get; set; }
        /// <summary>
        /// Each Dados string is the raw counterpart of the typed property with the same suffix.
        /// Deserialization can still fill it, because ShouldSerialize methods affect only writing.
        /// </summary>
        public string DadosCarteira { get; set; }
        public string DadosContaCredito { get; set; }
        public string DadosContaDebito { get; set; }
        public string DadosContaGerencial { get; set; }
        public string DadosFilial { get; set; }
        public string DadosFormaPagamento { get; set; }
        public string DadosFornecedor { get; set; }
        public string DadosHistorico { get; set; }
        public string DadosMoeda { get; set; }
        public string DadosParcelas { get; set; }
        public string DadosPortador { get; set; }
        public string DadosTabelaContabil { get; set; }
        public string DadosUsuario { get; set; }
        /// <summary>
        /// Neither date is nullable, so a missing value leaves DateTime.MinValue instead of null.
        /// </summary>
        public DateTime DataEmissao { get; set; }
        public DateTime DataLancamento { get; set; }
        public ContaPagarDadosSimplesDto Filial { get; set; }
        public ContaPagarDadosSimplesDto FormaPagamento { get; set; }
        public ContaPagarFornecedorDto Fornecedor { get; set; }
        public ContaPagarDadosSimplesDto Historico { get; set; }
        public ContaPagarDadosSimplesDto Moeda { get; set; }
        public string NomeEspecie { get; set; }
        public string NomeReferente { get; set; }
        public string NumeroChaveNfe { get; set; }
        public string NumeroDocumento { get; set; }
        public string Observacao { get; set; }
        public List<ContaPagarParcelaDto> Parcelas { get; set; }
        public ContaPagarDadosSimplesDto Portador { get; set; }
        public ContaPagarDadosSimplesDto TabelaContabil { get; set; }
        public ContaPagarDadosSimplesDto Usuario { get; set; }
        /// <summary>
        /// Nothing here derives ValorTitulo or ValorTituloMoeda from ValorCotacao, so each value is
        /// kept exactly as delivered.
        /// </summary>
        public decimal ValorCotacao { get; set; }
        public decimal ValorTitulo { get; set; }
        public decimal ValorTituloMoeda { get; set; }

        /// <summary>
        /// This method returns false whatever the value, so DadosCarteira is never emitted. Every
        /// ShouldSerializeDados method below works the same way.
        /// </summary>
        public bool ShouldSerializeDadosCarteira() => false;

        public bool ShouldSerializeDadosContaCredito() => false;

        public bool ShouldSerializeDadosContaDebito() => false;

        public bool ShouldSerializeDadosContaGerencial() => false;

        public bool ShouldSerializeDadosFilial() => false;

        public bool ShouldSerializeDadosFormaPagamento() => false;

        public bool ShouldSerializeDadosFornecedor() => false;

        public bool ShouldSerializeDadosHistorico() => false;

        public bool ShouldSerializeDadosMoeda() => false;

        public bool ShouldSerializeDadosParcelas() => false;

        public bool ShouldSerializeDadosPortador() => false;

        public bool ShouldSerializeDadosTabelaContabil() => false;

        public bool ShouldSerializeDadosUsuario() => false;
    }

    public class ContaPagarFornecedorDto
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

    /// <summary>
    /// The nullable fields (CodigoContaCorrente, DataAceiteBoleto, DataPagamento) tell an absent
    /// value apart from zero or MinValue. DataVencimento and CodigoCarteira always carry a value.
    /// </summary>
    public class ContaPagarParcelaDto
    {
        public string Bordero { get; set; }
        public string CodigoBarra { get; set; }
        public int CodigoCarteira { get; set; }
        public int? CodigoContaCorrente { get; set; }
        public string CodigoLacre { get; set; }
        public string CodigoLacreDigitoVerificador { get; set; }
        public DateTime? DataAceiteBoleto { get; set; }
        public DateTime? DataPagamento { get; set; }
        public DateTime DataVencimento { get; set; }
        public string LinhaDigitavel { get; set; }
        public string NomeCarteira { get; set; }
        public string NomeContaCorrente { get; set; }
        public int Numero { get; set; }
        public string Observacao { get; set; }
        public string Situacao { get; set; }
        public decimal Valor { get; set; }
        public decimal ValorInss { get; set; }
        public decimal ValorOutras { get; set; }
        public decimal ValorParcelaMoeda { get; set; }
    }
}
