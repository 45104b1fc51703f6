/*
 * Drives the integration screen. The refresh command first fetches account data, then saves the
 * returned URLs, rebuilds the status list from the enabled boolean options of the configuration
 * and hands that list to the integration service, and finally updates the dashboard and stores its
 * link. A second command repeats only the dashboard update, and a third hides its error banner.
 * IsAtualizandoDados and IsOcorreuErroAtualizacaoDashboard are set around these runs for binding.
 * A one-minute timer and the end of each run rewrite the relative last-integration text from the
 * stored configuration.
 */
using Mivorio.Empresarial.BD.Tabelas.HubCount;
using valmeTra.src.valmeTra.Aplicacao.Comandos;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;
using valmeTra.src.valmeTra.Core.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace valmeTra.src.valmeTra.Aplicacao.ViewModels
{
    public class IntegracaoModel : ViewModelBase, IIntegracaoModel, IDisposable
    {
        private readonly IConfiguracaoModel _configuracaoViewModel;
        private readonly IServicoIntegracao _servicoIntegracao;
        private readonly IServicoIntegracaoConta _servicoIntegracaoConta;
        private readonly IServicoIntegracaoDashboard _servicoIntegracaoDashboard;
        /// <summary>
        /// Runs on the dispatcher thread, so its ticks can set bound properties directly.
        /// </summary>
        private readonly DispatcherTimer _temporizador;
        private bool _disposed;
        private BitmapImage _iconeBotaoAtualizar;
        private bool _isAtualizandoDados;
        private bool _isOcorreuErroAtualizacaoDashboard;
        /// <summary>
        /// The same instance is passed to IServicoIntegracao.ProcessarIntegracaoAsync, and this
        /// class clears, refills and appends to it in place rather than replacing it.
        /// </summary>
        private ObservableCollection<StatusIntegracao> _statusIntegracao;
        private string _textoUltimaIntegracao;

        public IntegracaoModel(
            IServicoIntegracao servicoIntegracao,
            IConfiguracaoModel configuracaoViewModel,
            IServicoIntegracaoConta servicoIntegracaoConta,
            IServicoIntegracaoDashboard servicoIntegracaoDashboard)
        {
            _servicoIntegracaoConta = servicoIntegracaoConta ?? throw new ArgumentNullException(nameof(servicoIntegracaoConta));
            _configuracaoViewModel = configuracaoViewModel ?? throw new ArgumentNullException(nameof(configuracaoViewModel));
            _servicoIntegracao = servicoIntegracao ?? throw new ArgumentNullException(nameof(servicoIntegracao));
            _servicoIntegracaoDashboard = servicoIntegracaoDashboard ?? throw new ArgumentNullException(nameof(servicoIntegracaoDashboard));

            _statusIntegracao = new ObservableCollection<StatusIntegracao>();
            // No predicate is given, so each command is gated only by its own running flag; the
            // update and dashboard commands do not block each other.
            ComandoAtualizarDados = FabricaDeComandos.Criar(async () => await AtualizarDadosAsync());
            AtualizacaoDashboard = FabricaDeComandos.Criar(async () => await ReprocessarAtualizacaoDashboard());
            // The synchronous body is wrapped in a completed task so it fits the async command
            // type.
            FecharBoxErroAtualizacaoDashboard = FabricaDeComandos.Criar(() =>
            {
                DefinirErroAtualizacaoDashboard(false);
                return Task.CompletedTask;
            });
            IsAtualizandoDados = false;
            IsOcorreuErroAtualizacaoDashboard = false;
            IconeBotaoAtualizar = new BitmapImage(new Uri("pack://application:,,,/src/valmeTra.UI/Imagens/reload.gif", UriKind.Absolute));

            // Inicializa o temporizador
            _temporizador = new DispatcherTimer
            {
                Interval = TimeSpan.FromMinutes(1) // Intervalo de 1 minuto
            };
            // Recomputing the text each minute lets the minute and hour counts advance without a
            // new integration.
            _temporizador.Tick += (s, e) => AtualizarTextoUltimaIntegracao();
            _temporizador.Start();
        }

        public ICommand AtualizacaoDashboard { get; }
        public ICommand ComandoAtualizarDados { get; }
        public ICommand FecharBoxErroAtualizacaoDashboard { get; }

        public BitmapImage IconeBotaoAtualizar
        {
            get { return _iconeBotaoAtualizar; }
            set { AtribuirCampo(ref _iconeBotaoAtualizar, value); }
        }

        public bool IsAtualizandoDados
        {
            get { return _isAtualizandoDados; }
            set { AtribuirCampo(ref _isAtualizandoDados, value); }
        }

        public bool IsOcorreuErroAtualizacaoDashboard
        {
            get { return _isOcorreuErroAtualizacaoDashboard; }
            set { AtribuirCampo(ref _isOcorreuErroAtualizacaoDashboard, value); }
        }
        public ObservableCollection<StatusIntegracao> StatusIntegracao
        {
            get { return _statusIntegracao; }
            set { AtribuirCampo(ref _statusIntegracao, value); }
        }

        public string TextoUltimaIntegracao
        {
            get { return _textoUltimaIntegracao; }
            // Only AtualizarTextoUltimaIntegracao writes this value.
            private set { AtribuirCampo(ref _textoUltimaIntegracao, value); }
        }

        public void DefinirErroAtualizacaoDashboard(bool ativo)
        {
            IsOcorreuErroAtualizacaoDashboard = ativo;
        }

        public void Dispose()
        {
            // The guard keeps a second call from stopping the timer again or disposing entries
            // twice.
            if (!_disposed)
            {
                _temporizador.Stop();
                // ToList gives a List whose ForEach disposes each entry before the collection is
                // emptied.
                StatusIntegracao.ToList().ForEach(x => x.Dispose());
                StatusIntegracao.Clear();
                _disposed = true;
            }
        }

        /// <summary>
        /// The finally block sets the last-integration text even when loading throws; the exception
        /// still reaches the caller.
        /// </summary>
        public async Task InicializarAsync()
        {
            try
            {
                await _configuracaoViewModel.CarregarConfiguracaoAsync();
            }
            finally
            {
                AtualizarTextoUltimaIntegracao();
            }
        }

        /// <summary>
        /// Executa o processo de integração para as propriedades habilitadas na configuração.
        /// </summary>
        public async Task ProcessarIntegracaoAsync()
        {
            var configuracao = _configuracaoViewModel.BuscarConfiguracao();

            // Without a configuration, the previous status list is left as it is.
            if (configuracao == null)
                return;

            try
            {
                // Clearing first means each run shows only its own entries.
                StatusIntegracao.Clear();

                // Obtém todas as propriedades booleanas com o atributo [Description]
                var propriedadesParaExibirNaLista = ObterPropriedadesDeIntegracao(configuracao);
                // The entries are in the list before the service runs, so it can update them in
                // place.
                propriedadesParaExibirNaLista.ForEach(x => StatusIntegracao.Add(x));
                // Processa cada integração individualmente
                await _servicoIntegracao.ProcessarIntegracaoAsync(configuracao, StatusIntegracao);
            }
            catch (Exception ex)
            {
                // Registra um erro geral na lista
                StatusIntegracao.Add(new StatusIntegracao("Erro Geral").Falha("Falha crítica: " + ex.Message));
            }
        }

        /// <summary>
        /// Processa a atualização do dashboard no serviço de integração.
        /// </summary>
        public async Task ReprocessarAtualizacaoDashboard()
        {
            try
            {
                // The banner is hidden first so an earlier failure is not shown during the retry;
                // the result of the call then sets it again.
                DefinirErroAtualizacaoDashboard(false);
                IsAtualizandoDados = true;
                bool sucesso = await _servicoIntegracaoDashboard.ProcessarAtualizacaoDashboard();

                DefinirErroAtualizacaoDashboard(!sucesso);
            }
            finally
            {
                // The busy flag is cleared even if the dashboard call throws.
                IsAtualizandoDados = false;
            }
        }

        /// <summary>
        /// Order matters: the account call must succeed before its URLs are stored and saved, and
        /// the integration step that follows reads the configuration only after
        /// AtualizarUrlsIntegracao has changed it.
        /// </summary>
        private async Task AtualizarDadosAsync()
        {
            try
            {
                DefinirErroAtualizacaoDashboard(false);
                IsAtualizandoDados = true;
                var resultadoConta = await _servicoIntegracaoConta.ProcessarIntegracaoCliente();

                if (!resultadoConta.Sucesso)
                {
                    foreach (var item in resultadoConta.Falhas)
                    {
                        // A failure message containing the given text is replaced by a fixed
                        // support message; any other message is shown unchanged.
                        string mensagem = item.Mensagem.Contains("CNPJ da empresa é inválido.") ? "CNPJ da empresa não cadastrado. Entre em contato com o suporte." : item.Mensagem;
                        // Failures are appended to the current list without clearing it, one entry
                        // per failure, each named by its Chave.
                        StatusIntegracao.Add(new StatusIntegracao(item.Chave).Falha(mensagem));
                    }
                    // Stops before any integration or dashboard step; the finally block still
                    // refreshes the text and clears the busy flag.
                    return;
                }

                _configuracaoViewModel.AtualizarUrlsIntegracao(resultadoConta.Valor);
                await _configuracaoViewModel.SalvarAsync();

                await ProcessarIntegracaoAsync();

                // Runs even when ProcessarIntegracaoAsync recorded a general error, because that
                // method catches its own exceptions.
                var atualizacaoDashboardSucesso = await _servicoIntegracaoDashboard.ProcessarAtualizacaoDashboard();
                DefinirErroAtualizacaoDashboard(!atualizacaoDashboardSucesso);

                // The link is generated and saved only after a successful dashboard update; on
                // failure the stored link stays unchanged.
                if (atualizacaoDashboardSucesso)
                {
                    string link = await _servicoIntegracaoDashboard.GerarLinkDashboard();
                    _configuracaoViewModel.AtualizarLinkDashboard(link);
                    await _configuracaoViewModel.SalvarAsync();
                }
            }
            finally
            {
                // Refreshes the relative text on every exit path, including the early return and
                // exceptions.
                AtualizarTextoUltimaIntegracao();
                IsAtualizandoDados = false;
            }
        }

        /// <summary>
        /// Reads the configuration on each call, so a newly saved DataAtualizacao shows up on the
        /// next tick or run.
        /// </summary>
        private void AtualizarTextoUltimaIntegracao()
        {
            var configuracao =  _configuracaoViewModel.BuscarConfiguracao();
            // DateTime.MinValue, the default for an unset date, is treated as no integration yet.
            if (configuracao == null || configuracao.DataAtualizacao == DateTime.MinValue)
            {
                TextoUltimaIntegracao = "Nenhuma integração realizada.";
                return;
            }

            // The elapsed time is measured against the local clock and placed into the sentence.
            var tempoDecorrido = DateTime.Now - configuracao.DataAtualizacao;
            TextoUltimaIntegracao = $"Data da última integração: {FormatarTempoUltimaIntegracao(tempoDecorrido)}.";
        }

        /// <summary>
        /// Cut-offs: 45 seconds gives "menos de 1 minuto"; 59.5 minutes has TotalHours under 1 and
        /// truncates to "59 minutos"; 2 hours 50 minutes truncates TotalHours 2.83 to "2 horas".
        /// </summary>
        private string FormatarTempoUltimaIntegracao(TimeSpan intervalo)
        {
            if (intervalo.TotalSeconds < 60)
                return "menos de 1 minuto";

            if (intervalo.TotalHours < 1)
                return $"{(int)intervalo.TotalMinutes} minutos";

            return $"{(int)intervalo.TotalHours} horas";
        }

        /// <summary>
        /// Obtém todas as propriedades booleanas com o atributo [Description] e que possuem valor true.
        /// </summary>
        private List<StatusIntegracao> ObterPropriedadesDeIntegracao(ConfiguracaoHubcount configuracao)
        {
            // Reflects over the public properties of the runtime type and keeps the bool ones
            // marked with DescriptionAttribute whose current value is true. Each kept property
            // gives one new entry named by its Description; false or unmarked properties give
            // none.
            return configuracao.GetType().GetProperties()
                .Where(p => p.PropertyType == typeof(bool) && Attribute.IsDefined(p, typeof(DescriptionAttribute)))
                .Where(p => Convert.ToBoolean(p.GetValue(configuracao)))
                .Select(p => new StatusIntegracao(p.GetCustomAttribute<DescriptionAttribute>().Description))
                .ToList();
        }
    }
}
