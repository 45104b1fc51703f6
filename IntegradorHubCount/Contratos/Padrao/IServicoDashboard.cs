/*
 * Contract for two dashboard operations: building a magic link from a DtoEmbbeding and processing
 * dashboard data from a DtoDashboard. Both return a RespostaDashboard inside IResultado, so
 * failures arrive as result messages.
 */
using System.Threading;
using System.Threading.Tasks;
using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Dto.Padrao;
using IntegradorHubCount.Entidades.Padrao;

namespace IntegradorHubCount.Contratos.Padrao;

public interface IServicoDashboard
{
    Task<IResultado<RespostaDashboard>> GerarLinkMagico(DtoEmbbeding dtoEmbbeding,
        CancellationToken tokenCancelamento = default);

    Task<IResultado<RespostaDashboard>> ProcessarDadosDashboardHubCount(DtoDashboard dtoDashboard,
        CancellationToken tokenCancelamento = default);
}
