/*
 * Result contract holding a value, a read-only failure list and a success flag. Its mutators
 * return the concrete Resultado<T>, so calls such as AdicionarFalha and then DefinirValor can be
 * chained.
 */
using System.Collections.Generic;
using IntegradorHubCount.Entidades.TratamentoResultados;
using IntegradorHubCount.Utilitarios.Enums;

namespace IntegradorHubCount.Contratos.TratamentoResultados;

public interface IResultado<T>
{
    IReadOnlyList<MensagemResultado> Falhas { get; }

    bool Sucesso { get; }

    T? Valor { get; }

    /// <summary>
    /// When no level is passed, the failure is recorded as Erro.
    /// </summary>
    Resultado<T> AdicionarFalha(string chave, string mensagem,
        ENivelResultado nivel = ENivelResultado.Erro);

    Resultado<T> AdicionarFalhas(IReadOnlyList<MensagemResultado> falhas);

    Resultado<T> DefinirValor(T valor);

    Resultado<T> Limpar();
}
