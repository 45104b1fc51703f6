/*
 * Data-transfer shapes for an incoming invoice, its supplier entities and its installments, with
 * no behaviour beyond property storage and serialization rules. Most referenced item sits on two
 * properties with the same suffix: a structured object such as Carteira and a plain string such as
 * DadosCarteira. Each Dados string has a ShouldSerialize method that returns false. Serializers
 * that honor the ShouldSerialize{Property} convention, such as Json.NET and XmlSerializer,
 * therefore write only the structured forms. The Dados strings remain readable and writable in
 * code.
 */
using System;
using System.Collections.Generic;
namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    /// <summary>
    /// Root object of an incoming invoice; nested objects and the Parcelas list start as null and
    /// are filled by whoever builds the instance.
    /// </summary>
    public class NotaFiscalEntradaDto
    {
        public NotaFiscalEntradaDadosSimplesDto Carteira { get; set; }
        public NotaFiscalEntradaDadosSimplesDto CidadeDestino { get; set; }
        public NotaFiscalEntradaDadosSimplesDto CidadeOrigem { get; set; }
        /// <summary>
        /// A plain int, so it can never be null: an unset launch code reads as 0.
        /// </summary>
        public int CodigoLancamento { get; set; }
        public string DadosCarteira { get; set; }
        public string DadosCidadeDestino { get; set; }
        public string DadosCidadeOrigem { get; set; }
        public string DadosFilial { get; set; }
        public string DadosFormaPagamento { get; set; }
        public string DadosFornecedor { get; set; }
        public string DadosFornecedorDestino { get; set; }
        public string DadosParcelas { get; set; }
        public string DadosSintegra { get; set; }
        public string DadosStatus { get; set; }
        public string DadosUsuario { get; set; }
        /// <summary>
        /// DataEmissao and DataEntrada are non-nullable, so an unset value is DateTime.MinValue;
        /// only DataRecebimento can express "not received yet" as null.
        /// </summary>
        public DateTime DataEmissao { get; set; }
        public DateTime DataEntrada { get; set; }
        public DateTime? DataRecebimento { get; set; }
        public NotaFiscalEntradaDadosSimplesDto Filial { get; set; }
        public NotaFiscalEntradaDadosSimplesDto FormaPagamento { get; set; }
        public NotaFiscalEntradaEntidadeDto Fornecedor { get; set; }
        public NotaFiscalEntradaEntidadeDto FornecedorDestino { get; set; }
        public string NomeEspecie { get; set; }
        public string NomeSerie { get; set; }
        public string NomeSubSerie { get; set; }
        public string NumeroDocumento { get; set; }
        public List<NotaFiscalEntradaParcelaDto> Parcelas { get; set; }
        public  NotaFiscalEntradaDadosSimplesDto Sintegra { get; set; }
        public NotaFiscalEntradaDadosSimplesDto Status { get; set; }
        public NotaFiscalEntradaDadosSimplesDto Usuario { get; set; }

        // Métodos que controlam a serialização
        public bool ShouldSerializeDadosCarteira() =>  false;
        /// <summary>
        /// All eleven Dados strings of this class have a method here that returns false. A new
        /// Dados property needs its own method, or serializers that honor the convention will write
        /// it.
        /// </summary>
        public bool ShouldSerializeDadosCidadeDestino() => false;
        public bool ShouldSerializeDadosCidadeOrigem() => false;
        public bool ShouldSerializeDadosFilial() => false;
        public bool ShouldSerializeDadosFormaPagamento() => false;
        public bool ShouldSerializeDadosFornecedor() => false;
        public bool ShouldSerializeDadosFornecedorDestino() => false;
        public bool ShouldSerializeDadosParcelas() => false;
        public bool ShouldSerializeDadosSintegra() => false;
        public bool ShouldSerializeDadosStatus() => false;
        public bool ShouldSerializeDadosUsuario() => false;

        /// <summary>
        /// Leaves every reference property null, Parcelas included, so callers must assign a list
        /// before adding installments.
        /// </summary>
        public  NotaFiscalEntradaDto() { }
    }

    /// <summary>
    /// Shape shared by Fornecedor and FornecedorDestino; its codes are non-nullable ints, so a
    /// missing city or state code reads as 0.
    /// </summary>
    public class NotaFiscalEntradaEntidadeDto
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
    /// One installment of the incoming invoice; DataVencimento is required while DataAceiteBoleto
    /// is nullable. DadosCarteira and DadosUsuario are kept out of output in the same way as on the
    /// parent.
    /// </summary>
    public class NotaFiscalEntradaParcelaDto
    {
        public NotaFiscalEntradaDadosSimplesDto Carteira { get; set; }
        public string CodigoBarra { get; set; }
        public int CodigoLancamento { get; set; }
        public string DadosCarteira { get; set; }
        public string DadosUsuario { get; set; }
        public DateTime? DataAceiteBoleto { get; set; }
        public DateTime DataVencimento { get; set; }
        public string LinhaDigitavel { get; set; }
        public int NumeroParcela { get; set; }
        public NotaFiscalEntradaDadosSimplesDto Usuario { get; set; }
        public decimal ValorParcela { get; set; }
        public decimal ValorParcelaMoeda { get; set; }

        public bool ShouldSerializeDadosCarteira() => false;
        public bool ShouldSerializeDadosUsuario() => false;
    }

    /// <summary>
    /// Code-and-name pair reused by many invoice properties; Codigo is a non-nullable int, so an
    /// empty reference still carries code 0.
    /// </summary>
    public class NotaFiscalEntradaDadosSimplesDto
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
    }
}
