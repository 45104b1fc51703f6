/*
 * Data-transfer shapes for an invoice of the "Outras" kind, with its entities, items, volume
 * measures, series, document type, productive unit, totals and payment breakdown. Most referenced
 * item sits on two properties with the same suffix, a structured object and a Dados string, and
 * every Dados string has a ShouldSerialize method that returns false. Serializers honoring that
 * convention, such as Json.NET, therefore emit only the structured objects. Installments nest
 * payments: the root holds a list of NotaFiscalOutrasParcelaDto, and each of those holds a list of
 * NotaFiscalOutrasPagamentoDto. None of the classes computes or checks any value, so totals, item
 * sums and installment sums are stored exactly as assigned.
 */
using System;
using System.Collections.Generic;

namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    /// <summary>
    /// Root object of the invoice. Unlike the incoming-invoice DTO, its codes and dates are
    /// nullable, so absence can be told apart from zero or DateTime.MinValue.
    /// </summary>
    public class NotaFiscalOutrasDto
    {
        public NotaFiscalOutrasDadosSimplesDto Carteira { get; set; }
        /// <summary>
        /// Nullable, so an invoice not yet launched can carry null instead of 0.
        /// </summary>
        public int? CodigoLancamento { get; set; }
        public string Complemento { get; set; }
        public string DadosCarteira { get; set; }
        public string DadosEntidade { get; set; }
        public string DadosFilial { get; set; }
        public string DadosFormaPagamento { get; set; }
        public string DadosFrete { get; set; }
        public string DadosIntermediador { get; set; }
        public string DadosItens { get; set; }
        public string DadosMedidasVolume { get; set; }
        public string DadosMensagem { get; set; }
        public string DadosObra { get; set; }
        public string DadosParcelas { get; set; }
        public string DadosSerie { get; set; }
        public string DadosSintegra { get; set; }
        public string DadosStatus { get; set; }
        public string DadosTabelaContabil { get; set; }
        public string DadosTipoDocumento { get; set; }
        public string DadosTomadorFrete { get; set; }
        public string DadosTransportador { get; set; }
        public string DadosUnidadeProdutiva { get; set; }
        public string DadosUsuario { get; set; }
        public string DadosValores { get; set; }
        public string DadosVeiculo { get; set; }
        /// <summary>
        /// Both dates may be null; nothing here requires DataLancamento to follow DataEmissao.
        /// </summary>
        public DateTime? DataEmissao { get; set; }
        public DateTime? DataLancamento { get; set; }
        public NotaFiscalOutrasEntidadeDto Entidade { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Filial { get; set; }
        public NotaFiscalOutrasDadosSimplesDto FormaPagamento { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Frete { get; set; }
        /// <summary>
        /// A free string rather than a bool, so whatever values it accepts are defined by the code
        /// that fills it.
        /// </summary>
        public string IntegradoEdoc { get; set; }
        public NotaFiscalOutrasEntidadeDto Intermediador { get; set; }
        public string IntermediarioMarketplace { get; set; }
        /// <summary>
        /// Items and installments start as null; consumers must check for null before iterating,
        /// since an unset list and an empty list differ.
        /// </summary>
        public List<NotaFiscalOutrasItemDto> Itens { get; set; }
        public NotaFiscalOutrasMedidasVolumeDto MedidasVolume { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Mensagem { get; set; }
        public string NomeEspecie { get; set; }
        public string NomeFinalidadeNfe { get; set; }
        public string NomeMarca { get; set; }
        public string NumeroDocumento { get; set; }
        public string NumeroTipoNfe { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Obra { get; set; }
        public List<NotaFiscalOutrasParcelaDto> Parcelas { get; set; }
        public NotaFiscalOutrasSerieDto Serie { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Sintegra { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Status { get; set; }
        public NotaFiscalOutrasDadosSimplesDto TabelaContabil { get; set; }
        public NotaFiscalOutrasTipoDocumentoDto TipoDocumento { get; set; }
        public NotaFiscalOutrasEntidadeDto TomadorFrete { get; set; }
        public NotaFiscalOutrasEntidadeDto Transportador { get; set; }
        public NotaFiscalOutrasUnidadeProdutivaDto UnidadeProdutiva { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Usuario { get; set; }
        /// <summary>
        /// Invoice totals are held apart from Itens and are not derived from them; changing an item
        /// does not update Valores.
        /// </summary>
        public NotaFiscalOutrasValoresNotaDto Valores { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Veiculo { get; set; }

        /// <summary>
        /// One method for each of the 22 Dados strings above, each returning false. Removing one
        /// makes that raw string appear in serialized output beside its structured counterpart.
        /// </summary>
        public bool ShouldSerializeDadosCarteira() => false;
        public bool ShouldSerializeDadosEntidade() => false;
        public bool ShouldSerializeDadosFilial() => false;
        public bool ShouldSerializeDadosFormaPagamento() => false;
        public bool ShouldSerializeDadosFrete() => false;
        public bool ShouldSerializeDadosIntermediador() => false;
        public bool ShouldSerializeDadosItens() => false;
        public bool ShouldSerializeDadosMedidasVolume() => false;
        public bool ShouldSerializeDadosMensagem() => false;
        public bool ShouldSerializeDadosObra() => false;
        public bool ShouldSerializeDadosParcelas() => false;
        public bool ShouldSerializeDadosSerie() => false;
        public bool ShouldSerializeDadosSintegra() => false;
        public bool ShouldSerializeDadosStatus() => false;
        public bool ShouldSerializeDadosTabelaContabil() => false;
        public bool ShouldSerializeDadosTipoDocumento() => false;
        public bool ShouldSerializeDadosTomadorFrete() => false;
        public bool ShouldSerializeDadosTransportador() => false;
        public bool ShouldSerializeDadosUnidadeProdutiva() => false;
        public bool ShouldSerializeDadosUsuario() => false;
        public bool ShouldSerializeDadosValores() => false;
        public bool ShouldSerializeDadosVeiculo() => false;
    }

    /// <summary>
    /// Party shape reused for Entidade, Intermediador, TomadorFrete, Transportador and the
    /// item-level Tecnico and Vendedor. Every code is nullable, so a party can be given by name and
    /// document alone.
    /// </summary>
    public class NotaFiscalOutrasEntidadeDto
    {
        public int? Codigo { get; set; }
        public int? CodigoCidade { get; set; }
        public int? CodigoEstado { get; set; }
        public string CpfCnpj { get; set; }
        public string InscricaoEstadual { get; set; }
        public string Nome { get; set; }
        public string NomeCidade { get; set; }
        public string NomeUf { get; set; }
    }

    /// <summary>
    /// One line item. Rates, quantity, discounts and values are non-nullable decimals that default
    /// to 0. ValorTotal is not computed from NumeroQuantidade and ValorUnitario; it holds whatever
    /// the filler sets.
    /// </summary>
    public class NotaFiscalOutrasItemDto
    {
        public decimal AliquotaFunrural { get; set; }
        public decimal AliquotaIcms { get; set; }
        public decimal AliquotaIcmsRetido { get; set; }
        public decimal AliquotaIcmsSt { get; set; }
        public decimal AliquotaIcmsStRetido { get; set; }
        public decimal AliquotaIpi { get; set; }
        public decimal AliquotaSenar { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Almoxarifado { get; set; }
        public NotaFiscalOutrasDadosSimplesDto AlmoxarifadoDestino { get; set; }
        /// <summary>
        /// CodigoSequencial is nullable and not generated here, so ordering or uniqueness of items
        /// depends on the code that builds the list.
        /// </summary>
        public int? CodigoLancamento { get; set; }
        public int? CodigoSequencial { get; set; }
        public string Complemento { get; set; }
        public string DadosAlmoxarifado { get; set; }
        public string DadosAlmoxarifadoDestino { get; set; }
        public string DadosLote { get; set; }
        public string DadosMaterial { get; set; }
        public string DadosNatureza { get; set; }
        public string DadosObra { get; set; }
        public string DadosTabelaContabil { get; set; }
        public string DadosTecnico { get; set; }
        public string DadosUsuario { get; set; }
        public string DadosVendedor { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Lote { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Material { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Natureza { get; set; }
        public decimal NumeroQuantidade { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Obra { get; set; }
        /// <summary>
        /// Both a discount percentage and a discount value are stored, and nothing links them; for
        /// example, 10 on a ValorTotal of 200 stays as set even if ValorDesconto is left at 0.
        /// </summary>
        public decimal PercentualDesconto { get; set; }
        public decimal PercentualReducao { get; set; }
        public NotaFiscalOutrasDadosSimplesDto TabelaContabil { get; set; }
        public NotaFiscalOutrasEntidadeDto Tecnico { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Usuario { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal ValorIof { get; set; }
        public decimal ValorTotal { get; set; }
        public decimal ValorUnitario { get; set; }
        public NotaFiscalOutrasEntidadeDto Vendedor { get; set; }

        // Controles de serialização
        public bool ShouldSerializeDadosAlmoxarifado() => false;
        /// <summary>
        /// Continues the item's serialization controls; all ten item-level Dados strings are
        /// excluded the same way as on the root.
        /// </summary>
        public bool ShouldSerializeDadosAlmoxarifadoDestino() => false;
        public bool ShouldSerializeDadosLote() => false;
        public bool ShouldSerializeDadosMaterial() => false;
        public bool ShouldSerializeDadosNatureza() => false;
        public bool ShouldSerializeDadosObra() => false;
        public bool ShouldSerializeDadosTabelaContabil() => false;
        public bool ShouldSerializeDadosTecnico() => false;
        public bool ShouldSerializeDadosUsuario() => false;
        public bool ShouldSerializeDadosVendedor() => false;
    }

    /// <summary>
    /// Volume and weight data; weights are decimals defaulting to 0, while the volume count is
    /// nullable so "not informed" differs from zero volumes.
    /// </summary>
    public class NotaFiscalOutrasMedidasVolumeDto
    {
        public string NumeracaoVolumes { get; set; }
        public decimal NumeroPesoBruto { get; set; }
        public decimal NumeroPesoDestino { get; set; }
        public decimal NumeroPesoLiquido { get; set; }
        public float? NumeroQuantidadeVolume { get; set; }
    }

    /// <summary>
    /// A single payment inside an installment, reached through
    /// NotaFiscalOutrasParcelaDto.Pagamento; its own Carteira and Usuario follow the same
    /// raw-string exclusion rule.
    /// </summary>
    public class NotaFiscalOutrasPagamentoDto
    {
        public NotaFiscalOutrasDadosSimplesDto Carteira { get; set; }
        public int? CodigoLancamento { get; set; }
        public int? CodigoPagamento { get; set; }
        public string DadosCarteira { get; set; }
        public string DadosUsuario { get; set; }
        public DateTime? DataVencimento { get; set; }
        public int? NumeroDaParcela { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Usuario { get; set; }
        public decimal ValorParcela { get; set; }

        public bool ShouldSerializeDadosCarteira() => false;

        public bool ShouldSerializeDadosUsuario() => false;
    }

    /// <summary>
    /// Installment entry: ValorPagamento sits beside the Pagamento list, and no code here checks
    /// that the list's ValorParcela values add up to ValorPagamento.
    /// </summary>
    public class NotaFiscalOutrasParcelaDto
    {
        public NotaFiscalOutrasDadosSimplesDto Carteira { get; set; }
        public int? CodigoLancamento { get; set; }
        public int? CodigoPagamento { get; set; }
        public string DadosCarteira { get; set; }
        public string DadosFormaPagamento { get; set; }
        public string DadosMoeda { get; set; }
        public string DadosUsuario { get; set; }
        public NotaFiscalOutrasDadosSimplesDto FormaPagamento { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Moeda { get; set; }
        public List<NotaFiscalOutrasPagamentoDto> Pagamento { get; set; }
        /// <summary>
        /// TipoPagamento is a free string; no allowed set of values is enforced in this class.
        /// </summary>
        public string TipoPagamento { get; set; }
        public NotaFiscalOutrasDadosSimplesDto Usuario { get; set; }
        public decimal ValorPagamento { get; set; }

        public bool ShouldSerializeDadosCarteira() => false;
        public bool ShouldSerializeDadosFormaPagamento() => false;
        public bool ShouldSerializeDadosMoeda() => false;
        public bool ShouldSerializeDadosUsuario() => false;
    }

    /// <summary>
    /// Series data carrying both the series' own code and name and its Sintegra counterparts, all
    /// optional.
    /// </summary>
    public class NotaFiscalOutrasSerieDto
    {
        public int? Codigo { get; set; }
        public int? CodigoSintegra { get; set; }
        public string Nome { get; set; }
        public string NomeSintegra { get; set; }
        public string TipoSerie { get; set; }
    }

    /// <summary>
    /// Document type with its operation and return-type descriptions kept as plain strings.
    /// </summary>
    public class NotaFiscalOutrasTipoDocumentoDto
    {
        public int? Codigo { get; set; }
        public string Nome { get; set; }
        public string NomeTipoDevolucao { get; set; }
        public string TipoOperacao { get; set; }
    }

    /// <summary>
    /// Productive unit with location codes and names; the codes are nullable, like the party shape.
    /// </summary>
    public class NotaFiscalOutrasUnidadeProdutivaDto
    {
        public int? Codigo { get; set; }
        public int? CodigoCidade { get; set; }
        public int? CodigoEstado { get; set; }
        public string Nome { get; set; }
        public string NomeCidade { get; set; }
        public string NomeUf { get; set; }
    }

    /// <summary>
    /// Invoice-level monetary totals, each a non-nullable decimal defaulting to 0, so a missing
    /// figure cannot be told apart from a true zero.
    /// </summary>
    public class NotaFiscalOutrasValoresNotaDto
    {
        public decimal ValorBaseIcms { get; set; }
        public decimal ValorBaseIcmsSt { get; set; }
        public decimal ValorCofins { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal ValorDescontoTotal { get; set; }
        public decimal ValorFcpSt { get; set; }
        public decimal ValorFrete { get; set; }
        public decimal ValorFreteAPagar { get; set; }
        public decimal ValorFreteFob { get; set; }
        public decimal ValorFunrural { get; set; }
        public decimal ValorIcms { get; set; }
        public decimal ValorImpostoImportacao { get; set; }
        public decimal ValorIpi { get; set; }
        public decimal ValorPis { get; set; }
        public decimal ValorProdutos { get; set; }
        public decimal ValorRoyaltie { get; set; }
        public decimal ValorSeguro { get; set; }
        public decimal ValorSenar { get; set; }
        /// <summary>
        /// ValorTotal is stored, not summed; nothing here ties it to ValorProdutos, the taxes, the
        /// freight or the discounts.
        /// </summary>
        public decimal ValorTotal { get; set; }
    }
}
