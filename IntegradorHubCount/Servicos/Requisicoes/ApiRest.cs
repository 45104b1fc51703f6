/*
 * Turns RestSharp's callback-based ExecuteAsync into a Task. A TaskCompletionSource is completed
 * either by the response callback or by cancellation of the token, whichever comes first.
 * Responses are checked before completion, so a missing, timed-out or unsuccessful response faults
 * the task with ExcecaoRequisicaoApi.
 */
using IntegradorHubCount.Contratos.Requisicoes;
using IntegradorHubCount.Excecoes;
using RestSharp;
using System.Threading;
using System.Threading.Tasks;

namespace IntegradorHubCount.Servicos.Requisicoes
{
    public sealed class ApiRest : IApiRest
    {
        internal readonly RestClient _api;

        public ApiRest(string urlBase)
        {
            _api = new RestClient(urlBase);
        }

        public Task<IRestResponse> ExecutarRequisicaoAsync(
            IRestRequest requisicao,
            CancellationToken tokenCancelamento = default)
        {
            // A request whose token is already cancelled is not started at all.
            if (tokenCancelamento.IsCancellationRequested)
                return Task.FromCanceled<IRestResponse>(tokenCancelamento);

            var tarefaConclusao = new TaskCompletionSource<IRestResponse>();
            var manipuladorAssincrono = ExecutarComCallback(requisicao, tarefaConclusao, tokenCancelamento);
            // Registration comes after the request has started so that a handle exists to abort.
            // If the token is cancelled in between, Register runs the callback at once.
            var registro = tokenCancelamento.Register(() =>
            {
                // HttpWebRequest.Abort throws NullReferenceException while the body is still being
                // written; by then it has already aborted the request, so only the task is left to
                // cancel.
                try { manipuladorAssincrono.Abort(); } catch (System.NullReferenceException) { }
                tarefaConclusao.TrySetCanceled();
            });
            // The registration is released when the request ends, so a long-lived token keeps none.
            tarefaConclusao.Task.ContinueWith(_ => registro.Dispose(), TaskScheduler.Default);
            return tarefaConclusao.Task;
        }

        private RestRequestAsyncHandle ExecutarComCallback(
            IRestRequest requisicao,
            TaskCompletionSource<IRestResponse> tarefaConclusao,
            CancellationToken tokenCancelamento)
        {
            return _api.ExecuteAsync(requisicao, (resposta, handle) =>
            {
                // After cancellation the registered callback has already cancelled the task, so a
                // late response is dropped instead of competing to complete it.
                if (tokenCancelamento.IsCancellationRequested)
                    return;

                try
                {
                    ValidarResposta(resposta);
                    tarefaConclusao.TrySetResult(resposta);
                }
                catch (System.Exception ex)
                {
                    tarefaConclusao.TrySetException(ex);
                }
            });
        }

        private void ValidarResposta(IRestResponse resposta)
        {
            // A status of None means no request completed. A null response is replaced with an
            // empty one carrying a message, because the exception constructor rejects null.
            if (resposta == null || resposta.ResponseStatus == ResponseStatus.None)
                throw new ExcecaoRequisicaoApi(resposta ?? new RestResponse
                { ErrorMessage = "Nenhuma resposta recebida do servidor." });

            if (resposta.ResponseStatus == ResponseStatus.TimedOut)
                throw new ExcecaoRequisicaoApi(resposta);

            // RestSharp counts only a completed request with a 2xx status as successful, so a 404
            // or 500 reply faults the task here.
            if (!resposta.IsSuccessful)
                throw new ExcecaoRequisicaoApi(resposta);
        }
    }
}
