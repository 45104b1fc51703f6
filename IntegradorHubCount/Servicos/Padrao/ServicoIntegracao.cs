/*
 * Sends arbitrary data as a JSON POST to an address given by the caller. Each call builds its own
 * ApiRest aimed at that address, so the container's configured base address plays no part here.
 * The request built by GerarConfiguracaoRestSharp is awaited through ApiRest's response
 * validation.
 */
using IntegradorHubCount.Contratos.Padrao;
using IntegradorHubCount.Entidades.Requisicoes;
using IntegradorHubCount.Servicos.Requisicoes;
using RestSharp;
using System.Threading;
using System.Threading.Tasks;

namespace IntegradorHubCount.Servicos.Padrao
{
    public class ServicoIntegracao : IServicoIntegracao
    {
        public async Task ProcessarDadosHubCount(object jsonDados, string urlIntegracao, CancellationToken tokenCancelamento = default)
        {
            // A failed or cancelled delivery reaches the caller as ExcecaoRequisicaoApi or
            // OperationCanceledException.
            var apiRest = new ApiRest(urlIntegracao);
            IRestRequest requestRestSharp = GerarConfiguracaoRestSharp(jsonDados, urlIntegracao);
            await apiRest.ExecutarRequisicaoAsync(requestRestSharp, tokenCancelamento);
        }

        private IRestRequest GerarConfiguracaoRestSharp(object jsonDados, string urlIntegracao)
        {
            // A null address becomes an empty resource path for the request.
            return
                 new ConfigurarRest(urlIntegracao ?? "", Method.POST)
                     .AdicionarCorpoJson(jsonDados, ParameterType.RequestBody).Construir();
        }
    }
}
