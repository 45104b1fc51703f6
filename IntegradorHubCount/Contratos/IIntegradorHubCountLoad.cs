/*
 * Declares a disposable entry point whose four methods share the signatures of the account,
 * dashboard and integration service contracts. The account and dashboard calls wrap their
 * responses in IResultado. ProcessarDadosHubCount returns a bare Task with no result value.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Dto.Padrao;
using IntegradorHubCount.Entidades.Padrao;

namespace IntegradorHubCount.Contratos;

public interface IIntegradorHubCountLoad : IDisposable
{
    Task<IResultado<RespostaConta>> CriarAtualizarContaHubCount(DtoConta dtoConta, CancellationToken tokenCancelamento = default);

    Task<IResultado<RespostaDashboard>> GerarLinkMagico(DtoEmbbeding dtoEmbbeding, CancellationToken tokenCancelamento = default);

    Task<IResultado<RespostaDashboard>> ProcessarDadosDashboardHubCount(DtoDashboard dtoDashboard, CancellationToken tokenCancelamento = default);

    Task ProcessarDadosHubCount(object jsonIntegracao, string urlIntegracao, CancellationToken tokenCancelamento = default);
}
