using System;
using System.Collections.Generic;
using System.Linq;
using IntegradorHubCount.ObjetosValor;
using IntegradorHubCount.Utilitarios;
using Newtonsoft.Json;
using RestSharp;

namespace IntegradorHubCount.Entidades.Requisicoes;

/// <summary>
/// Classe responsável para configurar requisições Rest.
/// </summary>
public sealed class ConfigurarRest
{
    private readonly IRestRequest _requisicaoRestSettings;

    /// <summary>
    /// A requisição Rest configurada.
    /// </summary>
    public IRestRequest Requisicao => _requisicaoRestSettings;

    /// <inheritdoc cref="ConfigurarRest"/>
    public ConfigurarRest(string endpoint, Method metodoRest)
    {
        // A null endpoint becomes an empty path, resolved against the client's base address.
        _requisicaoRestSettings = new RestRequest(endpoint ?? "", metodoRest);
        _requisicaoRestSettings.RequestFormat = DataFormat.Json;
        
    }

    /// <summary>
    /// Adiciona um arquivo à requisição.
    /// </summary>
    /// <param name="nomeParametro">Nome do parâmetro para os dados do arquivo.</param>
    /// <param name="bytesArquivo">Dados do arquivo.</param>
    /// <param name="nomeArquivo">Nome do arquivo.</param>
    public ConfigurarRest AdicionarArquivo(string nomeParametro, byte[] bytesArquivo, string nomeArquivo)
    {
        // Skipped silently when the bytes or the file name are null or empty, so no empty file
        // part is ever sent.
        if (bytesArquivo.NaoEhNuloOuVazio() && nomeArquivo.NaoEhNuloOuVazio())
        {
            _requisicaoRestSettings.AddFile(nomeParametro, bytesArquivo, nomeArquivo);
        }

        return this;
    }

    /// <summary>
    /// Adiciona cabeçalhos à requisição.
    /// </summary>
    /// <param name="cabecalhos">As chaves e valores dos cabeçalhos.</param>
    public ConfigurarRest AdicionarCabecalhos(Dictionary<string, string> cabecalhos)
    {
        // A null or empty dictionary adds nothing. Each call adds its headers again, with no check
        // for duplicates.
        if (cabecalhos?.Count > 0)
        {
            foreach (var cabecalho in cabecalhos)
                _requisicaoRestSettings.AddHeader(cabecalho.Key, cabecalho.Value);
        }

        return this;
    }

    /// <summary>
    /// Adiciona um corpo JSON à requisição.
    /// </summary>
    /// <param name="objetoJson">O objeto que será convertido para o formato JSON.</param>
    /// <param name="tipoParametro">O tipo de parâmetro.</param>
    public ConfigurarRest AdicionarCorpoJson(object objetoJson, ParameterType tipoParametro = ParameterType.RequestBody)
    {
        // The object is serialized here with Newtonsoft, so JsonProperty names apply. It is added
        // as one raw parameter named with the content type.
        if (objetoJson.NaoEhNuloOuVazio())
            _requisicaoRestSettings.AddParameter("application/json",
                JsonConvert.SerializeObject(objetoJson),
                tipoParametro);

        return this;
    }

    /// <summary>
    /// Adiciona um parâmetro à requisição.
    /// </summary>
    /// <param name="parametro">O parâmetro a ser adicionado à requisição.</param>
    /// <returns>Retorna o <see cref="ConfigurarRest"/> com o parâmetro adicionado à requisição.</returns>
    public ConfigurarRest AdicionarParametro(ParametroMultiploRestSharp parametro) =>
        AdicionarParametros([parametro]);

    /// <summary>
    /// Adiciona parâmetros à requisição.
    /// </summary>
    /// <param name="parametros">Os parâmetros que devem ser incluídos.</param>
    public ConfigurarRest AdicionarParametros(IEnumerable<ParametroMultiploRestSharp>? parametros)
    {
        if (parametros is null || !parametros.Any())
            return this;

        foreach (var parametro in parametros)
        {
            // Parameters with a null or empty value are skipped instead of being sent blank.
            if (parametro.Valor.NaoEhNuloOuVazio())
            {
                // A parameter is matched on both name and type. A match has its value overwritten,
                // so repeated keys never create duplicates.
                var existingParam = _requisicaoRestSettings.Parameters.FirstOrDefault(x =>
                    x.Name == parametro.Chave && x.Type == parametro.TipoParametro);

                if (existingParam.NaoEhNuloOuVazio())
                {
                    existingParam!.Value = parametro.Valor;
                }
                else
                {
                    _requisicaoRestSettings.AddParameter(parametro.Chave, parametro.Valor, parametro.TipoParametro);
                }
            }
        }

        return this;
    }

    /// <summary>
    /// Configura o SSL/TLS segurança do Rest.
    /// </summary>
    public ConfigurarRest ConfigurarSslTls()
    {
        // ServicePointManager is process-wide, so these settings affect every HTTP connection in
        // the AppDomain, not only this request. Only TLS 1.2 remains enabled.
        System.Net.ServicePointManager.SecurityProtocol =
           System.Net.SecurityProtocolType.Tls12;
        // Accepts a certificate only when there are no policy errors, and it replaces any callback
        // set elsewhere in the process.
        System.Net.ServicePointManager.ServerCertificateValidationCallback =
            (object _, System.Security.Cryptography.X509Certificates.X509Certificate _, System.Security.Cryptography.X509Certificates.X509Chain _,
                System.Net.Security.SslPolicyErrors errosPolitica) => errosPolitica == System.Net.Security.SslPolicyErrors.None;
        System.Net.ServicePointManager.Expect100Continue = true;
        
        return this;   
    }

    /// <summary>
    /// Constrói a requisição Rest.
    /// </summary>
    /// <returns>A requisição Rest construída.</returns>
    public IRestRequest Construir()
    {
        return _requisicaoRestSettings;
    }
    
     /// <summary>
    /// Define o formato de dados a ser utilizado na requisição.
    /// </summary>
    /// <param name="formato">O formato de dados desejado.</param>
    public ConfigurarRest DefinirFormatoDados(DataFormat formato)
    {
        _requisicaoRestSettings.RequestFormat = formato;
        return this;
    }

    /// <summary>
    /// Define o token de autorização que será utilizado na requisição.
    /// </summary>
    /// <param name="token">O token de autorização.</param>
    /// <param name="usarBearer">Se deve utilizar o esquema Bearer.</param>
    /// <returns>Retorna a própria instância de <see cref="ConfigurarRest"/>.</returns>
    public ConfigurarRest DefinirTokenBearer(string token, bool usarBearer = true)
    {
        // Rejects a null or empty token before any header is added.
        if (!token.NaoEhNuloOuVazio())
            throw new ArgumentException("O token não pode ser nulo ou vazio.", nameof(token));

        // Adiciona o token Bearer no cabeçalho da requisição
        _requisicaoRestSettings.AddHeader("Authorization", (usarBearer ? "Bearer " : "") + token);
        return this;
    }
}
