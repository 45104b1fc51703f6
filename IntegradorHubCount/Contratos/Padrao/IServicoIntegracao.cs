/*
 * Contract that processes an untyped data object against a caller-supplied integration URL and
 * returns no value.
 */
using System.Threading;
using System.Threading.Tasks;

namespace IntegradorHubCount.Contratos.Padrao;

public interface IServicoIntegracao
{
    Task ProcessarDadosHubCount(object jsonDados, string urlIntegracao, CancellationToken tokenCancelamento = default);
}
