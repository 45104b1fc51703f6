using Newtonsoft.Json;

namespace IntegradorHubCount.Entidades.Padrao;

/// <summary>
/// Representa a estrutura de resposta da API do IntegradorHubCount.
/// </summary>
public class RespostaConta
{
    /// <summary>
    /// Indica se a solicitação foi bem-sucedida.
    /// </summary>
    [JsonProperty("success")]
    public bool Sucesso { get; set; }

    /// <summary>
    /// Informações de erro, caso a solicitação falhe.
    /// </summary>
    [JsonProperty("error")]
    public RespostaErro? Erro { get; set; }

    /// <summary>
    /// O resultado retornado pela API.
    /// </summary>
    [JsonProperty("result")]
    public ResultadoWebhook? Resultado { get; set; }

    /// <summary>
    /// Indica se a API requer autenticação para essa solicitação.
    /// </summary>
    [JsonProperty("__abp")]
    public bool Abp { get; set; }

    /// <summary>
    /// Url de destino da requisição.
    /// </summary>
    [JsonProperty("targetUrl")]
    public string? UrlDestino { get; set; }

    /// <summary>
    /// Indica se a solicitação não foi autorizada.
    /// </summary>
    [JsonProperty("unAuthorizedRequest")]
    public bool SolicitacaoNaoAutorizada { get; set; }
}
///<summary>
/// Representa o resultado retornado pela API do webhook.
/// </summary>
public class ResultadoWebhook
{
    /// <summary>
    /// Identificador do conector.
    /// </summary>
    [JsonProperty("connectorId")]
    public int IdConector { get; set; }

    /// <summary>
    /// Identificador da conta.
    /// </summary>
    [JsonProperty("tenantId")]
    public int IdConta { get; set; }

    /// <summary>
    /// Identificador da empresa.
    /// </summary>
    [JsonProperty("companyId")]
    public int IdEmpresa { get; set; }

    /// <summary>
    /// Url do webhook para contas a pagar.
    /// </summary>
    [JsonProperty("webhookContasAPagarDataEndpointUrl")]
    public string UrlWebhookContasAPagar { get; set; }

    /// <summary>
    /// Url do webhook para contas a receber.
    /// </summary>
    [JsonProperty("webhookContasAReceberDataEndpointUrl")]
    public string UrlWebhookContasAReceber { get; set; }

    /// <summary>
    /// Url do webhook para notas de entrada.
    /// </summary>
    [JsonProperty("webhookNotasEntradaDataEndpointUrl")]
    public string UrlWebhookNotasEntrada { get; set; }

    /// <summary>
    /// Url do webhook para notas de venda.
    /// </summary>
    [JsonProperty("webhookNotasVendaDataEndpointUrl")]
    public string UrlWebhookNotasVendas { get; set; }

    /// <summary>
    /// Url do webhook para outras notas.
    /// </summary>
    [JsonProperty("webhookNotasOutrasDataEndpointUrl")]
    public string UrlWebhookNotasOutras { get; set; }

    /// <summary>
    /// Url do webhook para desdobramento de custos.
    /// </summary>
    [JsonProperty("webhookDesdobramentoCustosDataEndpointUrl")]
    public string UrlWebhookDesdobramentoCustos { get; set; }
}
