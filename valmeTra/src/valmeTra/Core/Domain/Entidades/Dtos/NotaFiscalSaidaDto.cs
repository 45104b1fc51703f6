/*
 * Data-transfer shapes for an outgoing invoice: the root object, its configuration flags, a
 * code-and-name pair, and the party shape used for clients, intermediaries, takers and carriers.
 * As in the other invoice DTOs, most referenced item sits on a structured property and a
 * same-suffix Dados string. Each Dados string has a ShouldSerialize method returning false, so
 * convention-honoring serializers such as Json.NET emit only the structured side. No member
 * computes or checks anything.
 */
using System;
using System.Collections.Generic;

namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    /// <summary>
    /// Root object of an outgoing invoice, with nullable codes and dates so unset values stay null
    /// instead of 0 or DateTime.MinValue.
    /// </summary>
    public class NotaFiscalSaidaDto
    {
        public NotaFiscalSaidaDadosSimplesDto Carteira { get; set; }
        public NotaFiscalSaidaDadosSimplesDto CidadePrestacaoServico { get; set; }
        public NotaFiscalSaidaEntidadeDto Cliente { get; set; }
        /// <summary>
        /// Delivery address, pickup location and NF-e type are held only as nullable codes, not as
        /// nested objects.
        /// </summary>
        public int? CodigoEnderecoEntrega { get; set; }
        public int? CodigoLancamento { get; set; }
        public int? CodigoLocalRetirada { get; set; }
        public int? CodigoTipoNfe { get; set; }
        public string Complemento { get; set; }
        /// <summary>
        /// Groups flags such as destination of operation and presence indicator; it too has a Dados
        /// twin that is never serialized.
        /// </summary>
        public NotaFiscalSaidaConfiguracoesDto Configuracoes { get; set; }
        public string DadosCarteira { get; set; }
        public string DadosCidadePrestacaoServico { get; set; }
        public string DadosCliente { get; set; }
        public string DadosConfiguracoes { get; set; }
        public string DadosFilial { get; set; }
        public string DadosFormaPagamento { get; set; }
        public string DadosFrete { get; set; }
        public string DadosIndicadorVenda { get; set; }
        public string DadosIntermediador { get; set; }
        public string DadosIntermediadorPagamento { get; set; }
        public string DadosIntermediadorServico { get; set; }
        public string DadosItens { get; set; }
        public string DadosMedidasVolume { get; set; }
        public string DadosMensagem { get; set; }
        public string DadosMoeda { get; set; }
        public string DadosObra { get; set; }
        public string DadosParcelas { get; set; }
        public string DadosSerie { get; set; }
        public string DadosServicos { get; set; }
        public string DadosStatus { get; set; }
        public string DadosTabelaContabil { get; set; }
        public string DadosTabelaPreco { get; set; }
        public string DadosTomador { get; set; }
        public string DadosTransportador { get; set; }
        public string DadosTransportadorRedespacho { get; set; }
        public string DadosUnidadeProdutiva { get; set; }
        public string DadosUsuario { get; set; }
        public string DadosValores { get; set; }
        public string DadosVeiculo { get; set; }
        public DateTime? DataCompetencia { get; set; }
        public DateTime? DataEmissao { get; set; }
        /// <summary>
        /// HoraSaida is a separate string, so the exit time is not carried in DataSaida, and
        /// nothing here checks its format.
        /// </summary>
        public DateTime? DataSaida { get; set; }
        public NotaFiscalSaidaDadosSimplesDto Filial { get; set; }
        public NotaFiscalSaidaDadosSimplesDto FormaPagamento { get; set; }
        public NotaFiscalSaidaDadosSimplesDto Frete { get; set; }
        public string HoraSaida { get; set; }
        public NotaFiscalSaidaEntidadeDto IndicadorVenda { get; set; }
        public NotaFiscalSaidaEntidadeDto Intermediador { get; set; }
        public NotaFiscalSaidaEntidadeDto IntermediadorPagamento { get; set; }
        public NotaFiscalSaidaEntidadeDto IntermediadorServico { get; set; }
        public List<NotaFiscalSaidaItemNotaDto> Itens { get; set; }
        public NotaFiscalSaidaMedidasVolumeDto MedidasVolume { get; set; }
        public NotaFiscalSaidaDadosSimplesDto Mensagem { get; set; }
        public NotaFiscalSaidaDadosSimplesDto Moeda { get; set; }
        public string NomeEspecie { get; set; }
        public string NomeEstadoEmbarqueExportacao { get; set; }
        public string NomeLocalEmbarqueExportacao { get; set; }
        public string NomeMarca { get; set; }
        /// <summary>
        /// NF-e key and protocol number are plain strings with no length or format check in this
        /// class.
        /// </summary>
        public string NumeroChaveNfe { get; set; }
        public string NumeroDocumento { get; set; }
        /// <summary>
        /// NumeroItens is stored independently of the Itens list, so it is not kept equal to the
        /// list's count.
        /// </summary>
        public int? NumeroItens { get; set; }
        public string NumeroLacres { get; set; }
        public int? NumeroOrdemCarregamento { get; set; }
        public int? NumeroOrdemCompra { get; set; }
        public int? NumeroOrdemServico { get; set; }
        public string NumeroProtocoloNfe { get; set; }
        public NotaFiscalSaidaDadosSimplesDto Obra { get; set; }
        public List<NotaFiscalSaidaParcelaDto> Parcelas { get; set; }
        public NotaFiscalSaidaSerieDto Serie { get; set; }
        /// <summary>
        /// Servicos sits alongside Itens as a second list, and both start as null.
        /// </summary>
        public List<NotaFiscalSaidaServicoNotaDto> Servicos { get; set; }
        public NotaFiscalSaidaDadosSimplesDto Status { get; set; }
        public NotaFiscalSaidaDadosSimplesDto TabelaContabil { get; set; }
        public NotaFiscalSaidaDadosSimplesDto TabelaPreco { get; set; }
        public NotaFiscalSaidaEntidadeDto Tomador { get; set; }
        public NotaFiscalSaidaEntidadeDto Transportador { get; set; }
        public NotaFiscalSaidaEntidadeDto TransportadorRedespacho { get; set; }
        public NotaFiscalSaidaUnidadeProdutivaDto UnidadeProdutiva { get; set; }
        public NotaFiscalSaidaDadosSimplesDto Usuario { get; set; }
        public NotaFiscalSaidaValoresNotaDto Valores { get; set; }
        public NotaFiscalSaidaDadosSimplesDto Veiculo { get; set; }

        /// <summary>
        /// One false-returning method for each of the 29 Dados strings. A new Dados property needs
        /// a matching method here, or it will be written out.
        /// </summary>
        public bool ShouldSerializeDadosCarteira() => false;
        public bool ShouldSerializeDadosCidadePrestacaoServico() => false;
        public bool ShouldSerializeDadosCliente() => false;
        public bool ShouldSerializeDadosConfiguracoes() => false;
        public bool ShouldSerializeDadosFilial() => false;
        public bool ShouldSerializeDadosFormaPagamento() => false;
        public bool ShouldSerializeDadosFrete() => false;
        public bool ShouldSerializeDadosIndicadorVenda() => false;
        public bool ShouldSerializeDadosIntermediador() => false;
        public bool ShouldSerializeDadosIntermediadorPagamento() => false;
        public bool ShouldSerializeDadosIntermediadorServico() => false;
        public bool ShouldSerializeDadosItens() => false;
        public bool ShouldSerializeDadosMedidasVolume() => false;
        public bool ShouldSerializeDadosMensagem() => false;
        public bool ShouldSerializeDadosMoeda() => false;
        public bool ShouldSerializeDadosObra() => false;
        public bool ShouldSerializeDadosParcelas() => false;
        public bool ShouldSerializeDadosSerie() => false;
        public bool ShouldSerializeDadosServicos() => false;
        public bool ShouldSerializeDadosStatus() => false;
        public bool ShouldSerializeDadosTabelaContabil() => false;
        public bool ShouldSerializeDadosTabelaPreco() => false;
        public bool ShouldSerializeDadosTomador() => false;
        public bool ShouldSerializeDadosTransportador() => false;
        public bool ShouldSerializeDadosTransportadorRedespacho() => false;
        public bool ShouldSerializeDadosUnidadeProdutiva() => false;
        public bool ShouldSerializeDadosUsuario() => false;
        public bool ShouldSerializeDadosValores() => false;
        public bool ShouldSerializeDadosVeiculo() => false;
    }

    /// <summary>
    /// Operation settings for the outgoing invoice. Each numeric indicator has a text description
    /// beside it, and nothing here keeps the number and text consistent.
    /// </summary>
    public class NotaFiscalSaidaConfiguracoesDto
    {
        public string DestinoOperacaoDescricao { get; set; }
        public string IntegradoEdoc { get; set; }
        public string IntermediarioMarketplace { get; set; }
        public string NomeIndicadorPresenca { get; set; }
        public int? NumeroDestinoOperacao { get; set; }
        public int? NumeroIndicadorPresenca { get; set; }
    }

    /// <summary>
    /// Code-and-name pair used by most single-reference properties of the outgoing invoice; Codigo
    /// is nullable, unlike the incoming-invoice version, which defaults to 0.
    /// </summary>
    public class NotaFiscalSaidaDadosSimplesDto
    {
        public int? Codigo { get; set; }
        public string Nome { get; set; }
    }

    /// <summary>
    /// Party shape shared by Cliente, IndicadorVenda, the three intermediaries, Tomador and both
    /// carriers; all codes are nullable, and the CPF/CNPJ and state registration are unvalidated
    /// strings.
    /// </summary>
    public class NotaFiscalSaidaEntidadeDto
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
}
