// Stand-in for the HubCount API server, which cannot be reached from here: an HttpListener on
// 127.0.0.1 that answers the three endpoints named by EEndpoint's descriptions and the webhook
// URLs it hands out, in the API's envelope (success, error, result). It keeps tenants, links and
// received records in memory and computes every answer from the request.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.HubCount
{
    public sealed class ServidorHubCount : IDisposable
    {
        private static readonly string[] Webhooks =
        {
            "webhookContasAPagarDataEndpointUrl", "webhookContasAReceberDataEndpointUrl",
            "webhookNotasEntradaDataEndpointUrl", "webhookNotasVendaDataEndpointUrl",
            "webhookNotasOutrasDataEndpointUrl", "webhookDesdobramentoCustosDataEndpointUrl"
        };

        private int _ultimoId;
        private readonly HttpListener _ouvinte = new HttpListener();
        private readonly ConcurrentDictionary<string, Locatario> _locatarios = new ConcurrentDictionary<string, Locatario>();
        private readonly ConcurrentDictionary<string, ConcurrentQueue<JArray>> _envios = new ConcurrentDictionary<string, ConcurrentQueue<JArray>>();

        public ServidorHubCount()
        {
            var porta = new TcpListener(IPAddress.Loopback, 0);
            porta.Start();
            Endereco = $"http://127.0.0.1:{((IPEndPoint)porta.LocalEndpoint).Port}/";
            porta.Stop();
            _ouvinte.Prefixes.Add(Endereco);
            _ouvinte.Start();
            Task.Run(AtenderAsync);
        }

        /// <summary>Address of this stand-in; webhook URLs and links start with it.</summary>
        public string Endereco { get; }

        /// <summary>Base address of the API's endpoints, the value for HUBCOUNT_URL.</summary>
        public string UrlApi => Endereco + "api/services/app/mivorio/";

        /// <summary>Each body posted to the webhook URL, as the list of records it carried.</summary>
        public IReadOnlyList<JArray> Envios(string url) =>
            _envios.TryGetValue(new Uri(url).AbsolutePath, out var fila) ? fila.ToList() : new List<JArray>();

        public void Dispose() => _ouvinte.Close();

        private async Task AtenderAsync()
        {
            while (_ouvinte.IsListening)
            {
                HttpListenerContext contexto;
                try { contexto = await _ouvinte.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Responder(contexto));
            }
        }

        private void Responder(HttpListenerContext contexto)
        {
            int status = 200;
            object resposta;
            try
            {
                string corpo;
                using (var leitor = new StreamReader(contexto.Request.InputStream, Encoding.UTF8))
                    corpo = leitor.ReadToEnd();
                var caminho = contexto.Request.Url.AbsolutePath;
                var pedido = string.IsNullOrWhiteSpace(corpo) ? new JObject() : JToken.Parse(corpo);
                (status, resposta) = caminho.Split('/').Last() switch
                {
                    "CreateTenantForMivorioEmpConnector" => CriarLocatario((JObject)pedido),
                    "GetAccountingReportLink" => GerarLink((JObject)pedido),
                    "RunConnectorIntegration" => ProcessarDashboard((JObject)pedido),
                    _ when caminho.StartsWith("/webhook/") => ReceberRegistros(caminho, pedido),
                    _ => Falha(404, "Endpoint não encontrado.", caminho)
                };
            }
            catch (Exception ex) when (ex is JsonException || ex is InvalidCastException)
            {
                (status, resposta) = Falha(400, "Corpo da requisição inválido.", ex.Message);
            }

            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(resposta));
            contexto.Response.StatusCode = status;
            contexto.Response.ContentType = "application/json";
            contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            contexto.Response.Close();
        }

        private (int, object) CriarLocatario(JObject pedido)
        {
            var cnpjLocatario = (string)pedido.SelectToken("accountData.tenantCpfOrCNPJ");
            var cnpjEmpresa = (string)pedido.SelectToken("companyData.companyCNPJ");
            if (string.IsNullOrWhiteSpace(cnpjLocatario) || string.IsNullOrWhiteSpace(cnpjEmpresa))
                return Falha(400, "Dados da conta incompletos.", "tenantCpfOrCNPJ e companyCNPJ são obrigatórios.");

            var locatario = _locatarios.GetOrAdd(cnpjLocatario, _ => new Locatario(Interlocked.Increment(ref _ultimoId)));
            int idEmpresa = locatario.Empresas.GetOrAdd(cnpjEmpresa, _ => locatario.Empresas.Count + 1);
            var resultado = new JObject
            {
                ["connectorId"] = locatario.Id * 100 + idEmpresa,
                ["tenantId"] = locatario.Id,
                ["companyId"] = idEmpresa
            };
            foreach (var webhook in Webhooks)
                resultado[webhook] = $"{Endereco}webhook/{locatario.Id}/{idEmpresa}/{webhook}";
            return Sucesso(resultado);
        }

        private (int, object) GerarLink(JObject pedido)
        {
            if (!_locatarios.TryGetValue((string)pedido["companyMasterCnpj"] ?? "", out var locatario))
                return LocatarioDesconhecido();
            return Sucesso($"{Endereco}embed/{locatario.Id}/{(string)pedido["companyCnpj"]}?linkType={(int?)pedido["linkType"]}");
        }

        private (int, object) ProcessarDashboard(JObject pedido)
        {
            if (!_locatarios.TryGetValue((string)pedido["tenantCpfOrCNPJ"] ?? "", out var locatario))
                return LocatarioDesconhecido();
            return Sucesso(new JObject { ["tenantId"] = locatario.Id, ["companies"] = locatario.Empresas.Count });
        }

        private (int, object) ReceberRegistros(string caminho, JToken pedido)
        {
            // ProcessarDadosHubCount serializes the records' JSON once more, so the body may be a
            // JSON string holding them.
            if (pedido.Type == JTokenType.String)
                pedido = JToken.Parse((string)pedido);
            var registros = pedido as JArray ?? new JArray(pedido);
            _envios.GetOrAdd(caminho, _ => new ConcurrentQueue<JArray>()).Enqueue(registros);
            return Sucesso(new JObject { ["received"] = registros.Count });
        }

        private (int, object) LocatarioDesconhecido() =>
            Falha(404, "Locatário não encontrado.", "Crie a conta antes de usar o dashboard.");

        private static (int, object) Sucesso(object resultado) =>
            (200, new { success = true, error = (object)null, result = resultado });

        private static (int, object) Falha(int codigo, string mensagem, string detalhes) =>
            (codigo, new { success = false, error = new { code = codigo, message = mensagem, details = detalhes }, result = (object)null });

        private sealed class Locatario
        {
            public Locatario(int id) => Id = id;
            public int Id { get; }
            public ConcurrentDictionary<string, int> Empresas { get; } = new ConcurrentDictionary<string, int>();
        }
    }
}
