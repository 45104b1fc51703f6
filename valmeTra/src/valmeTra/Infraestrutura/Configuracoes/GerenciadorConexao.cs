/*
 * Builds the connection data from the two XML settings files read through the injected reader. The
 * server key from the initial configuration selects which connection section to read from the
 * connection file. That section's stored password is decrypted, and the server, database, user and
 * password are combined into SQL Server options for LinqToDB. The result also carries the login
 * date range, company and branch codes and the user name, all parsed from text.
 */
using LinqToDB.Configuration;
using Mivorio.Empresarial.Bibliotecas.Interfaces;
using System;
using System.Data.SqlClient;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;

namespace valmeTra.src.valmeTra.Infraestrutura.Configuracoes
{
    public class GerenciadorConexao : IGerenciadorConexao
    {
        private readonly ICriptografiaServico _criptografiaServico;
        private readonly IServicoLeituraXmlConfiguracoes _servicoLeituraXmlConexoes;

        public GerenciadorConexao(ICriptografiaServico criptografiaServico, IServicoLeituraXmlConfiguracoes servicoLeituraXmlConexoes)
        {
            _criptografiaServico = criptografiaServico ?? throw new ArgumentNullException(nameof(criptografiaServico));
            _servicoLeituraXmlConexoes = servicoLeituraXmlConexoes ?? throw new ArgumentNullException(nameof(servicoLeituraXmlConexoes));
        }

        public IDadosConexao ObterDadosConexao()
        {
            // This value is the section suffix: a value of 1 selects conection_1, so the reads
            // below use paths such as conection_1.ip.
            var servidor = _servicoLeituraXmlConexoes.ObterValorConfiguracaoInicial("UConexao.Nome");
            var dataInicial = _servicoLeituraXmlConexoes.ObterValorConfiguracaoInicial("config_padrao.dtinicial");
            var dataFinal = _servicoLeituraXmlConexoes.ObterValorConfiguracaoInicial("config_padrao.dtfinal");
            var codigoEmpresa = _servicoLeituraXmlConexoes.ObterValorConfiguracaoInicial("config_padrao.empresa");
            var codigoFilial = _servicoLeituraXmlConexoes.ObterValorConfiguracaoInicial("config_padrao.filial");
            // This value is stored below as NomeUsuario, the name that ServicoConfiguracao
            // resolves to a user code when inserting settings.
            var codigoUsuario = _servicoLeituraXmlConexoes.ObterValorConfiguracaoInicial("config_padrao.usuario");

            var enderecoServidor = _servicoLeituraXmlConexoes.ObterValorConexao($"conection_{servidor}.ip");
            var nomeBanco = _servicoLeituraXmlConexoes.ObterValorConexao($"conection_{servidor}.bd");
            var usuario = _servicoLeituraXmlConexoes.ObterValorConexao($"conection_{servidor}.user");
            var senhaCriptografada = _servicoLeituraXmlConexoes.ObterValorConexao($"conection_{servidor}.password");
            // The password is decrypted before it enters the connection string builder.
            var senhaDecriptografada = _criptografiaServico.Decifra(senhaCriptografada);

            var enderecoConexao = CriarConexaoSql(enderecoServidor, nomeBanco, usuario, senhaDecriptografada);

            // DateTime.Parse and int.Parse use the current culture and throw FormatException on
            // text that does not parse, so one malformed value aborts the whole call.
            return new DadosConexao
            {
                SqlConnectionBuilder = enderecoConexao,
                DataInicialLogin = DateTime.Parse(dataInicial),
                DataFinalLogin = DateTime.Parse(dataFinal),
                CodigoEmpresa = int.Parse(codigoEmpresa),
                CodigoFilial = int.Parse(codigoFilial),
                NomeUsuario = codigoUsuario
            };
        }

        private LinqToDbConnectionOptions CriarConexaoSql(string servidor, string bancoDados, string usuario, string senha)
        {
            // The builder quotes each value as it places it in the connection string, so
            // characters such as semicolons in the password do not split the string.
            var SqlBuilder = new SqlConnectionStringBuilder
            {
                DataSource = servidor,
                InitialCatalog = bancoDados,
                UserID = usuario,
                Password = senha
            };

            var LinqToDbBuilder = new LinqToDbConnectionOptionsBuilder();

            LinqToDbBuilder.UseSqlServer(SqlBuilder.ConnectionString);

            return LinqToDbBuilder.Build();
        }
    }
}
