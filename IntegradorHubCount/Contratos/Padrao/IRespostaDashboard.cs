/*
 * Contract for a dashboard response: a success flag plus an optional error.
 */
using IntegradorHubCount.Entidades.Padrao;

namespace IntegradorHubCount.Contratos.Padrao;

public interface IRespostaDashboard
{
    RespostaErro? Erro { get; set; }

    bool Sucesso { get; set; }
}
