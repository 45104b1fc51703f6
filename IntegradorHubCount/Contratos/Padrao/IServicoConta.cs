/*
 * Contract for creating an account from a DtoConta, with the RespostaConta and any failures
 * reported through an IResultado.
 */
using System.Threading;
using System.Threading.Tasks;
using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Dto.Padrao;
using IntegradorHubCount.Entidades.Padrao;

namespace IntegradorHubCount.Contratos.Padrao;

public interface IServicoConta
{
    Task<IResultado<RespostaConta>> CriarConta(DtoConta dtoConta, CancellationToken tokenCancelamento = default);
}
