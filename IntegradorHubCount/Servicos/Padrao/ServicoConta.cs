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
/// Implementação do serviço para gerenciamento de contas e empresas no IntegradorHubCount.
/// </summary>
public class ServicoConta : IServicoConta
{
    private readonly IApiRest _apiRest;

    /// <summary>
    /// Inicializa uma nova instância da classe <see cref="ServicoConta"/>.
    /// </summary>
    /// <param name="apiRest">Serviço de API REST.</param>
    /// <exception cref="ArgumentNullException">Lançada caso os parâmetros sejam nulos.</exception>
    public ServicoConta(IApiRest apiRest)
    {
        _apiRest = apiRest ?? throw new ArgumentNullException(nameof(apiRest));
    }

    /// <summary>
    /// Realiza a criação ou atualização de uma conta e empresa no IntegradorHubCount.
    /// </summary>
    /// <param name="dtoConta">DTO com os dados da conta e empresa.</param>
    /// <param name="tokenCancelamento">Token para cancelar operações assíncronas.</param>
    public async Task<IResultado<RespostaConta>> CriarConta(
        DtoConta dtoConta,
        CancellationToken tokenCancelamento = default)
    {
        // Starts with no failures, so Sucesso is true until validation or the API handling adds a
        // failure.
        var resultado = new Resultado<RespostaConta>();
        
        // Validation writes its failures into the same result, so an invalid DTO returns its
        // messages without any HTTP call.
        dtoConta.Validar(resultado);
        
        if (!resultado.Sucesso)
            return resultado;

        try
        {
            // Request construction sits inside the try, so a failure while building or serializing
            // is reported as "Erro Inesperado" instead of escaping.
            var requisicao = GerarConfiguracaoRestSharp(dtoConta);
            var respostaApi = await _apiRest.ExecutarRequisicaoAsync(requisicao, tokenCancelamento);

            // A response that came back normally still goes through the same parsing, so API-level
            // failures (success = false) become failures on the result.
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
            // The exception carries the API's response, so its body is parsed the same way as a
            // normal answer to recover the API's own error code and message.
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
    /// Gera a configuração da requisição REST a partir do DTO da Conta.
    /// </summary>
    private IRestRequest GerarConfiguracaoRestSharp(DtoConta dtoConta)
    {
        var requisicaoRest = new ConfigurarRest(
            endpoint: ValidacoesComuns.ObterDescricao(EEndpoint.CriarAtualizarConta),
            metodoRest: Method.POST
        )
        .AdicionarCorpoJson(dtoConta, ParameterType.RequestBody)
        .Construir();

        return requisicaoRest;
    }

    /// <summary>
    /// Processa a resposta da API e preenche o resultado.
    /// </summary>
    /// <param name="respostaApi">Resposta da API.</param>
    /// <param name="resultado">O resultado que armazenará a resposta final.</param>
    private void TratarRetornoApi(IRestResponse respostaApi, IResultado<RespostaConta> resultado)
    {
        try
        {
            // Content is expected in the API's envelope: success, error, result and the related
            // fields.
            var respostaConta = JsonConvert.DeserializeObject<RespostaConta>(respostaApi.Content);
            
            // An empty body deserializes to null, which counts as a failure without details.
            if (respostaConta?.Sucesso == true)
            {
                resultado.DefinirValor(respostaConta);
            }
            else
            {
                if (respostaConta?.Erro != null)
                {
                    // The API's numeric error code becomes the failure key, for example 500
                    // becomes "500". The message and the details are joined as "message: details".
                    resultado.AdicionarFalha(
                        respostaConta.Erro.Codigo.ToString(),
                        $"{respostaConta.Erro.Mensagem}: {respostaConta.Erro.Detalhes}",
                        ENivelResultado.Erro);
                }
                else
                {
                    // Covers success = false with no error object, so a failed call never leaves
                    // the result without a failure.
                    resultado.AdicionarFalha(
                        "Erro Desconhecido",
                        "A API retornou falha sem detalhes específicos.",
                        ENivelResultado.Erro);
                }
            }
        }
        catch (JsonException ex)
        {
            resultado.AdicionarFalha(
                "Erro de Serialização",
                $"Falha ao deserializar a resposta: {ex.Message}",
                ENivelResultado.Erro);
        }
    }
}
