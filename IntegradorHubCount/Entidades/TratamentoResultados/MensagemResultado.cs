using IntegradorHubCount.Utilitarios.Enums;

namespace IntegradorHubCount.Entidades.TratamentoResultados;

/// <summary>
/// Representa uma mensagem associada a uma falha ou chave.
/// </summary>
/// <param name="chave">A chave da mensagem de falha.</param>
/// <param name="mensagem">A mensagem da falha.</param>
/// <param name="nivel">O nível da falha.</param>
public class MensagemResultado(string chave, string mensagem, ENivelResultado nivel = ENivelResultado.Erro)
{
    /// <summary>
    /// A chave da mensagem de falha.
    /// </summary>
    public string Chave { get; } = chave;

    /// <summary>
    /// A mensagem da falha.
    /// </summary>
    public string Mensagem { get; } = mensagem;

    /// <summary>
    /// O nível da falha.
    /// </summary>
    public ENivelResultado Nivel { get; } = nivel;
}
