using IntegradorHubCount.Contratos.Padrao;
using Newtonsoft.Json;

namespace IntegradorHubCount.Entidades.Padrao;

/// <summary>
/// Representa a estrutura de resposta da API do IntegradorHubCount.
/// </summary>
public class RespostaDashboard : IRespostaDashboard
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
    public object? Resultado { get; set; }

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
