/*
 * Starts the WPF application by registering its services, settings readers, database context and
 * view models in an Autofac container. It then opens the main window with the resolved
 * JanelaPrincipalModel as its DataContext. The connection data and database context factories
 * catch their own failures, show an error dialog and request shutdown before rethrowing. The outer
 * catch in OnStartup then ends the app without showing the window, and OnExit disposes the
 * container.
 */
using Autofac;
using System;
using System.IO;
using System.Windows;
using Mivorio.Empresarial.Bibliotecas.Criptografias;
using Mivorio.Empresarial.Bibliotecas.Interfaces;
using Mivorio.Empresarial.BD;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;
using valmeTra.src.valmeTra.Core.Servicos;
using valmeTra.src.valmeTra.Infraestrutura.Repositorio;
using valmeTra.src.valmeTra.Aplicacao.ViewModels;
using valmeTra.src.valmeTra.Core.Servicos.ServicosIntegracoes;
using valmeTra.src.valmeTra.Infraestrutura.Configuracoes;
using valmeTra.src.valmeTra.UI.Paginas;
using IntegradorHubCount.Contratos;
using IntegradorHubCount;

namespace valmeTra
{
	public partial class App : Application
	{
		private IContainer _container;

		protected override void OnExit(ExitEventArgs e)
		{
			// The container stays null when startup fails before Build, so the null-conditional
			// call is needed here.
			_container?.Dispose();
			base.OnExit(e);
		}

		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);

			try
			{
				ContainerBuilder containerBuilder = new();

				containerBuilder.RegisterType<CriptografiaServico>()
					.As<ICriptografiaServico>()
					.SingleInstance();

				containerBuilder.RegisterType<ServicoLeituraXmlConfiguracoes>()
					.As<IServicoLeituraXmlConfiguracoes>()
					.SingleInstance();

				containerBuilder.RegisterType<GerenciadorConexao>()
					.As<IGerenciadorConexao>()
					.SingleInstance();

				// Runs when IDadosConexao is first resolved. As a single instance, its result is
				// reused for every later resolution, including each new BancoContexto.
				containerBuilder.Register<IDadosConexao>(c =>
				{
					try
					{
						var gerenciador = c.Resolve<IGerenciadorConexao>();
						return gerenciador.ObterDadosConexao();
					}
					catch (FileNotFoundException ex)
					{
						// Only the file name goes into the quoted part of the message: a FileName
						// of config/conexao.xml gives 'conexao.xml', and an empty or missing
						// FileName gives 'desconhecido'.
						var nomeArquivo = string.IsNullOrWhiteSpace(ex.FileName) ? "desconhecido" : Path.GetFileName(ex.FileName);
						MostrarErroEEncerrar("Arquivo de configuração ausente", $"O arquivo necessário não foi encontrado: '{nomeArquivo}'.\n\nCaminho: {ex.FileName}");
						// Rethrowing after the dialog makes the resolution fail, so control
						// reaches the outer catch and the main window is never shown.
						throw;
					}
					catch (InvalidOperationException ex)
					{
						MostrarErroEEncerrar("Erro em configuração XML", ex.Message);
						throw;
					}
					catch (Exception ex)
					{
						MostrarErroEEncerrar("Erro crítico", $"Erro inesperado ao carregar as configurações.\n\nMensagem: {ex.Message}");
						throw;
					}
				})
				.As<IDadosConexao>()
				.SingleInstance();

				// Registered per dependency, so every component that needs IBancoContexto gets a
				// new context, and each creation repeats the connection test.
				containerBuilder.Register<BancoContexto>(c =>
				{
					// Resolved before the try, so a settings failure shows only its own message.
					var dadosConexao = c.Resolve<IDadosConexao>();
					try
					{
						// Testing first means a connection that fails the test is reported here
						// with the database dialog, instead of failing later during use.
						BancoContexto.TestarConnectionString(dadosConexao.SqlConnectionBuilder);
						return new BancoContexto(dadosConexao.SqlConnectionBuilder);
					}
					catch (Exception ex)
					{
						MostrarErroEEncerrar("Erro de Banco de Dados", $"Erro ao estabelecer uma conexão.\nDetalhes: {ex.Message}");
						throw;
					}
				})
				.As<IBancoContexto>()
				.InstancePerDependency();

				containerBuilder.RegisterType<ServicoQueryIntegracao>().As<IServicoQueryIntegracao>().SingleInstance();

				// When resolved from the root container, these per-lifetime-scope services each
				// behave as one shared instance.
				containerBuilder.RegisterType<ServicoIntegracaoDashboard>().As<IServicoIntegracaoDashboard>().InstancePerLifetimeScope();
				containerBuilder.RegisterType<ServicoContaPagar>().As<IServicoContaPagar>().InstancePerLifetimeScope();
				containerBuilder.RegisterType<ServicoContaReceber>().As<IServicoContaReceber>().InstancePerLifetimeScope();
				containerBuilder.RegisterType<ServicoDesdobramentoCusto>().As<IServicoDesdobramentoCusto>().InstancePerLifetimeScope();
				containerBuilder.RegisterType<ServicoLancamentoContabil>().As<IServicoLancamentoContabil>().InstancePerLifetimeScope();
				containerBuilder.RegisterType<ServicoNotaFiscalEntrada>().As<IServicoNotaFiscalEntrada>().InstancePerLifetimeScope();
				containerBuilder.RegisterType<ServicoNotaFiscalSaida>().As<IServicoNotaFiscalSaida>().InstancePerLifetimeScope();
				containerBuilder.RegisterType<ServicoNotaFiscalOutras>().As<IServicoNotaFiscalOutras>().InstancePerLifetimeScope();

				containerBuilder.RegisterType<ServicoConfiguracao>().As<IServicoConfiguracao>().InstancePerLifetimeScope();
				containerBuilder.RegisterType<ServicoIntegracao>().As<IServicoIntegracao>().InstancePerLifetimeScope();

				containerBuilder.RegisterType<ConfiguracaoModel>().As<IConfiguracaoModel>().SingleInstance();
				containerBuilder.RegisterType<ServicoIntegracaoConta>().As<IServicoIntegracaoConta>().SingleInstance();
				containerBuilder.RegisterType<IntegracaoModel>().As<IIntegracaoModel>().SingleInstance();

				containerBuilder.RegisterType<JanelaPrincipalModel>().AsSelf().SingleInstance();
				containerBuilder.RegisterType<IntegradorHubCountLoad>().As<IIntegradorHubCountLoad>().InstancePerDependency();

				// All registrations must come before Build, because the built container is what
				// the rest of startup and OnExit use.
				_container = containerBuilder.Build();

				new JanelaPrincipal()
				{
					DataContext = _container.Resolve<JanelaPrincipalModel>()
				}.Show();
			}
			catch
			{
				// Any startup exception, including those rethrown by the factories, is swallowed
				// here and ends the application.
				Application.Current.Shutdown();
			}
		}

		/// <summary>
		/// Shows a modal error box and then asks the application to shut down; callers still
		/// rethrow so resolution stops.
		/// </summary>
		private void MostrarErroEEncerrar(string titulo, string mensagem)
		{
			MessageBox.Show(mensagem, titulo, MessageBoxButton.OK, MessageBoxImage.Error);
			Application.Current.Shutdown();
		}
	}
}
