/*
 * Both public methods follow the same path: validate the DTO into a fresh Resultado, stop early if
 * validation recorded any failure, then send a JSON POST to an endpoint chosen by an EEndpoint
 * value through IApiRest. The reply is parsed by TratarRetornoApi, which stores the parsed
 * response as the value on success and otherwise records one failure. Exceptions are turned into
 * failures on the same Resultado, so a result is returned in every handled case. A thrown
 * ExcecaoRequisicaoApi still has its attached response parsed like a normal reply.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using IntegradorHubCount.Contratos.Padrao;
using IntegradorHubCount.Contratos.Requisicoes;
using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Dto.Padrao;
using IntegradorHubCount.Entidades.Padrao;
using IntegradorHubCount.Entidades.Requisicoes;
using IntegradorHubCount.Entidades.TratamentoResultados;
using IntegradorHubCount.Excecoes;
using IntegradorHubCount.Utilitarios;
using IntegradorHubCount.Utilitarios.Enums;
using Newtonsoft.Json;
using RestSharp;

namespace IntegradorHubCount.Servicos.Padrao;

/// <summary>
/// Serviço de dashboard no IntegradorHubCount.
/// </summary>
public class ServicoDashboard : IServicoDashboard
{
    /// <summary>
    /// Shared by both public methods. The constructor rejects null, so later calls need no null
    /// check.
    /// </summary>
    private readonly IApiRest _apiRest;

    /// <summary>
    /// Inicializa uma nova instância da classe <see cref="ServicoDashboard"/>.
    /// </summary>
    /// <param name="apiRest">Serviço de API REST.</param>
    /// <exception cref="ArgumentNullException">Lançada caso os parâmetros sejam nulos.</exception>
    public ServicoDashboard(IApiRest apiRest)
    {
        _apiRest = apiRest ?? throw new ArgumentNullException(nameof(apiRest));
    }

    /// <summary>
    /// Processa os dados do dashboard no IntegradorHubCount.
    /// </summary>
    /// <param name="dtoDashboard">DTO com os dados do dashboard.</param>
    /// <param name="tokenCancelamento">Token para cancelar operações assíncronas.</param>
    public async Task<IResultado<RespostaDashboard>> ProcessarDadosDashboardHubCount(
        DtoDashboard dtoDashboard,
        CancellationToken tokenCancelamento = default)
    {
        var resultado = new Resultado<RespostaDashboard>();
        // Sucesso is true only while the failure list is empty, so any message added by validation
        // returns the result before a request is built.
        dtoDashboard.Validar(resultado);
        if (!resultado.Sucesso)
            return resultado;
        try
        {
            // The same helper serves both operations. Only the DTO and the endpoint enum value
            // differ.
            var requisicao = GerarConfiguracaoRestSharp(dtoDashboard, EEndpoint.ProcessarDadosDashboard);
            var respostaApi = await _apiRest.ExecutarRequisicaoAsync(requisicao, tokenCancelamento);
            TratarRetornoApi(respostaApi, resultado);
        }
        catch (OperationCanceledException)
        {
            // This entry is only at Informacao level, but it still makes Sucesso false, because
            // Sucesso only checks whether any failure exists.
            resultado.AdicionarFalha(
                "Operação Cancelada",
                "A operação foi cancelada pelo usuário.",
                ENivelResultado.Informacao);
        }
        catch (ExcecaoRequisicaoApi ex)
        {
            // The response attached to the exception goes through the same parser, so the API's
            // own error code and message reach the caller instead of a generic text.
            TratarRetornoApi(ex.Resposta, resultado);
        }
        catch (Exception ex)
        {
            // Any other exception becomes an Erro entry whose message embeds ex.Message.
            resultado.AdicionarFalha(
                "Erro Inesperado",
                $"Falha ao processar a requisição: {ex.Message}",
                ENivelResultado.Erro);
        }

        return resultado;
    }

    /// <summary>
    /// Gera o link mágico para o dashboard.
    /// </summary>
    /// <param name="dtoEmbbeding">DTO com os dados para gerar o link mágico.</param>
    public async Task<IResultado<RespostaDashboard>> GerarLinkMagico(
        DtoEmbbeding dtoEmbbeding,
        CancellationToken tokenCancelamento = default)
    {
        var resultado = new Resultado<RespostaDashboard>();
        dtoEmbbeding.Validar(resultado);
        if (!resultado.Sucesso)
            return resultado;
        try
        {
            // Same validate, send and parse sequence as ProcessarDadosDashboardHubCount, using the
            // embedding DTO and the GerarLinkMagico endpoint.
            var requisicao = GerarConfiguracaoRestSharp(dtoEmbbeding, EEndpoint.GerarLinkMagico);
            var respostaApi = await _apiRest.ExecutarRequisicaoAsync(requisicao, tokenCancelamento);
            TratarRetornoApi(respostaApi, resultado);
        }
        catch (OperationCanceledException)
        {
            resultado.AdicionarFalha(
                "Operação Cancelada",
                "A operação foi cancelada pelo usuário.",
                ENivelResultado.Informacao);
        }
        catch (ExcecaoRequisicaoApi ex)
        {
            TratarRetornoApi(ex.Resposta, resultado);
        }
        catch (Exception ex)
        {
            resultado.AdicionarFalha(
                "Erro Inesperado",
                $"Falha ao processar a requisição: {ex.Message}",
                ENivelResultado.Erro);
        }

        return resultado;
    }

    /// <summary>
    /// Gera a configuração da requisição REST a partir do DTO informado.
    /// </summary>
    private IRestRequest GerarConfiguracaoRestSharp(object dto, EEndpoint endpoint)
    {
        // The endpoint text comes from ValidacoesComuns.ObterDescricao for the given enum value.
        // The method is always POST, and the DTO is serialized into the request body.
        var requisicaoRest = new ConfigurarRest(
            endpoint: ValidacoesComuns.ObterDescricao(endpoint),
            metodoRest: Method.POST
        )
        .AdicionarCorpoJson(dto, ParameterType.RequestBody)
        .Construir();

        return requisicaoRest;
    }

    /// <summary>
    /// Processa a resposta da API e preenche o resultado.
    /// </summary>
    private void TratarRetornoApi<T>(IRestResponse respostaApi, IResultado<T> resultado)
    where T: class, IRespostaDashboard
    {
        try
        {
            // The generic T lets one parser serve any IRespostaDashboard type. The class
            // constraint lets the deserialized value be null.
            var respostaDashboard = JsonConvert.DeserializeObject<T>(respostaApi.Content);
            // An empty body deserializes to null, which counts as a failure without details.
            if (respostaDashboard?.Sucesso == true)
            {
                resultado.DefinirValor(respostaDashboard);
            }
            else
            {
                if (respostaDashboard?.Erro != null)
                {
                    // The failure key is the numeric error code and the message joins Mensagem and
                    // Detalhes. For example, Codigo 401, Mensagem "Falha" and Detalhes null give
                    // key "401" and message "Falha: ".
                    resultado.AdicionarFalha(
                        respostaDashboard.Erro.Codigo.ToString(),
                        $"{respostaDashboard.Erro.Mensagem}: {respostaDashboard.Erro.Detalhes}",
                        ENivelResultado.Erro);
                }
                else
                {
                    resultado.AdicionarFalha(
                        "Erro Desconhecido",
                        "A API retornou falha sem detalhes específicos.",
                        ENivelResultado.Erro);
                }
            }
        }
        catch (JsonException ex)
        {
            // Malformed JSON is recorded as a failure instead of propagating, so it never reaches
            // the callers' generic catch.
            resultado.AdicionarFalha(
                "Erro de Serialização",
                $"Falha ao deserializar a resposta: {ex.Message}",
                ENivelResultado.Erro);
        }
    }
}
