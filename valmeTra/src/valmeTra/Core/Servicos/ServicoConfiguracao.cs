/*
 * Loads and saves the per-company integration settings row through the injected database context,
 * filtered by the company code of the current connection. Loading falls back to an in-memory
 * default with every flag off when no row exists. Saving checks for an existing row for that
 * company and either updates it as given or fills empty company, branch and user codes before
 * inserting. The connection data and context are shared by all methods, and Dispose ends the
 * context's lifetime together with this service.
 */
using Mivorio.Empresarial.BD;
using Mivorio.Empresarial.BD.Tabelas.GerenciadorEmpresa;
using Mivorio.Empresarial.BD.Tabelas.HubCount;
using System;
using System.Threading.Tasks;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;

namespace valmeTra.src.valmeTra.Core.Servicos
{
    public class ServicoConfiguracao : IServicoConfiguracao, IDisposable
    {
        private readonly IDadosConexao _dadosConexao;
        private readonly IBancoContexto _repositorio;
        /// <summary>
        /// Makes Dispose idempotent, so the context is disposed at most once even if Dispose is
        /// called repeatedly.
        /// </summary>
        private bool _disposed;

        // Construtor para injeção de dependências.
        public ServicoConfiguracao(IDadosConexao dadosConexao, IBancoContexto repositorio)
        {
            _dadosConexao = dadosConexao ?? throw new ArgumentNullException(nameof(dadosConexao));
            _repositorio = repositorio ?? throw new ArgumentNullException(nameof(repositorio));
        }

        // Carrega a configuração atual com base no banco de dados.
        public async Task<ConfiguracaoHubcount> CarregarConfiguracaoAsync()
        {
            // A null lookup result means no row exists for the connection's company; the default
            // built below is returned but never stored.
            return await _repositorio.BuscarUmRegistroAsync<ConfiguracaoHubcount>(
                         c => c.CodigoEmpresa == _dadosConexao.CodigoEmpresa
                     ) ?? CriarConfiguracaoPadrao();
        }


        // Libera os recursos gerenciados do repositório.
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _repositorio?.Dispose();

            _disposed = true;
        }

        // Salva a configuração atualizada no banco de dados.
        public async Task SalvarConfiguracaoAsync(ConfiguracaoHubcount configuracao)
        {
            if (configuracao == null)
            {
                throw new ArgumentNullException(nameof(configuracao));
            }

            // The existence check uses the connection's company code, not the code carried by the
            // argument, so the update-or-insert choice depends only on the current connection.
            var registroExiste = await _repositorio.VerificarSeRegistroExisteAsync<ConfiguracaoHubcount>(
                c => c.CodigoEmpresa == _dadosConexao.CodigoEmpresa
            );

            if (registroExiste)
            {
                // Edita o registro existente
                await _repositorio.AtualizarAsync(configuracao);

                return;
            }

            // Insere um novo registro caso não exista
            await PreencherDadosObrigatorios(configuracao);

            await _repositorio.InserirAsync(configuracao);
        }

        // Cria uma configuração padrão caso não exista no banco de dados.
        private ConfiguracaoHubcount CriarConfiguracaoPadrao()
        {
            return new ConfiguracaoHubcount
            {
                BoolContaPagar = false,
                BoolContaReceber = false,
                BoolDesdobramentoCusto = false,
                BoolLancamentoContabil = false,
                BoolNotaFiscalEntrada = false,
                BoolNotaFiscalVenda = false,
                BoolNotaFiscalOutrasNotas = false
            };
        }

        // Obtém o CodigoUsuario a partir do NomeUsuario.
        private async Task<int> ObterCodigoUsuario(string nomeUsuario)
        {
            if (string.IsNullOrWhiteSpace(nomeUsuario))
            {
                throw new ArgumentException("O nome do usuário não pode ser vazio.", nameof(nomeUsuario));
            }

            // This user name, compared case-insensitively, maps to code 0 without any database
            // query.
            if (nomeUsuario.Equals("SUPORTE.MIVORIO", StringComparison.OrdinalIgnoreCase))
            {
                return 0; // Usuário suporte tem código 0.
            }

            var usuario = await _repositorio.BuscarUmRegistroAsync<Usuario>(u => u.NomeUsuario == nomeUsuario);

            if (usuario == null)
            {
                throw new InvalidOperationException($"Usuário '{nomeUsuario}' não encontrado na tabela TBL_USUARIOS.");
            }

            return usuario.CodigoUsuario;
        }

        // Preenche os campos obrigatórios da configuração, se ausentes.
        private async Task PreencherDadosObrigatorios(ConfiguracaoHubcount config)
        {
            // A value of 0 counts as unset: CodigoFilial 0 with a connection branch of 3 becomes
            // 3, while CodigoFilial 5 stays 5. The user lookup runs only when CodigoUsuario is 0,
            // and it throws if the connection's user name is blank or not found.
            config.CodigoEmpresa = config.CodigoEmpresa != 0 ? config.CodigoEmpresa : _dadosConexao.CodigoEmpresa;
            config.CodigoFilial = config.CodigoFilial != 0 ? config.CodigoFilial : _dadosConexao.CodigoFilial;
            config.CodigoUsuario = config.CodigoUsuario != 0 ? config.CodigoUsuario : await ObterCodigoUsuario(_dadosConexao.NomeUsuario);
        }
    }
}
