/*
 * Wraps a failed RestSharp response in an exception. Its message is built from the response before
 * the base constructor runs: a timeout gets its own wording, and any other failure gives the
 * status plus the error text, or the body when there is no error text.
 */
using RestSharp;
using System;

namespace IntegradorHubCount.Excecoes
{
    public sealed class ExcecaoRequisicaoApi : Exception
    {
        public ExcecaoRequisicaoApi(IRestResponse resposta, Exception excecaoInterna = null)
            : base(FormatarMensagem(resposta), excecaoInterna)
        {
            // The response stays reachable through Resposta so callers can read the full body that
            // the message may only summarise.
            Resposta = resposta ?? throw new ArgumentNullException(nameof(resposta));
        }

        public string CodigoStatus => Resposta?.StatusCode.ToString();
        /// <summary>
        /// The body is cut to its first 500 characters, so a 1,200-character error page shows only
        /// characters 0 to 499.
        /// </summary>
        public string MensagemDetalhada => $"Status: {Resposta?.StatusCode}, Erro: {Resposta?.ErrorMessage}, Conteúdo: {Resposta?.Content?.Substring(0, Math.Min(Resposta.Content.Length, 500))}";
        public IRestResponse Resposta { get; }

        private static string FormatarMensagem(IRestResponse resposta)
        {
            if (resposta == null)
                return "Nenhuma resposta recebida";

            if (resposta.ResponseStatus == ResponseStatus.TimedOut)
                return $"A requisição à API excedeu o tempo limite: {resposta.ErrorMessage}";

            return $"A requisição à API falhou com status {resposta.StatusCode}: {resposta.ErrorMessage ?? resposta.Content}";
        }
    }
}
