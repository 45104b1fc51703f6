using System.Collections.Generic;
using System.Linq;
using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Utilitarios.Enums;

namespace IntegradorHubCount.Entidades.TratamentoResultados;

/// <summary>
/// Implementação concreta do padrão Result para encapsular valores de retorno e resultados de operações de negócio.
/// </summary>
/// <typeparam name="T">O tipo do valor de retorno.</typeparam>
public class Resultado<T> : IResultado<T>
{
    /// <inheritdoc cref="IResultado{T}.Sucesso"/>
    public bool Sucesso => !Falhas.Any();

    /// <inheritdoc cref="IResultado{T}.Falhas"/>
    public IReadOnlyList<MensagemResultado> Falhas => _falhas;
    /// <summary>
    /// Sucesso is derived from this list alone: any entry, even at Informacao level, makes the
    /// result unsuccessful.
    /// </summary>
    private readonly List<MensagemResultado> _falhas = [];

    /// <inheritdoc cref="IResultado{T}.Valor"/>
    public T? Valor { get; private set; }

    /// <inheritdoc cref="IResultado{T}.AdicionarFalha"/>
    public Resultado<T> AdicionarFalha(string chave, string mensagem, ENivelResultado nivel = ENivelResultado.Erro)
    {
        // A message is dropped only when both the key and the message are blank. Either one alone
        // is enough to record it.
        if (!string.IsNullOrWhiteSpace(chave) || !string.IsNullOrWhiteSpace(mensagem))
        {
            _falhas.Add(new MensagemResultado(chave, mensagem, nivel));
        }

        return this;
    }

    /// <inheritdoc cref="IResultado{T}.AdicionarFalhas"/>
    public Resultado<T> AdicionarFalhas(IReadOnlyList<MensagemResultado>? falhas)
    {
        // Appends all entries without removing duplicates. A null or empty list is ignored.
        if (falhas is not null && falhas.Any()) _falhas.AddRange(falhas);

        return this;
    }

    /// <inheritdoc cref="IResultado{T}.DefinirValor"/>
    public Resultado<T> DefinirValor(T? valor)
    {
        // Setting a value does not clear existing failures, so Sucesso stays false if any were
        // added earlier.
        Valor = valor;

        return this;
    }

    /// <inheritdoc cref="IResultado{T}.Limpar"/>
    public Resultado<T> Limpar()
    {
        // Resets the value and the failures so the instance can be reused, and Sucesso becomes
        // true again.
        Valor = default;
        _falhas.Clear();

        return this;
    }
}
