/*
 * Runs a RestSharp request asynchronously and returns the raw IRestResponse, with optional
 * cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using RestSharp;

namespace IntegradorHubCount.Contratos.Requisicoes;

public interface IApiRest
{
    Task<IRestResponse> ExecutarRequisicaoAsync(IRestRequest requisicao, CancellationToken tokenCancelamento = default);
}
