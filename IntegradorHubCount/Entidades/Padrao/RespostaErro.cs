using Newtonsoft.Json;

namespace IntegradorHubCount.Entidades.Padrao;

/// <summary>
/// Representa a estrutura do objeto de erro retornado pela API.
/// </summary>
public class RespostaErro
{
    /// <summary>
    /// Detalhes adicionais sobre o erro.
    /// </summary>
    [JsonProperty("details")]
    public string? Detalhes { get; set; }

    /// <summary>
    /// Informações de erro, caso a solicitação falhe.
    /// </summary>
    [JsonProperty("validationErrors")]
    public object? ErrosValidacao { get; set; }

    /// <summary>
    /// Mensagem principal do erro.
    /// </summary>
    [JsonProperty("message")]
    public string? Mensagem { get; set; }

    /// <summary>
    /// Link para ajuda adicional sobre o erro.
    /// </summary>
    [JsonProperty("helpLink")]
    public string? LinkAjuda { get; set; }

    /// <summary>
    /// Código Erro
    /// </summary>
    [JsonProperty("code")]
    public int Codigo { get; set; }
}
