using System;
using System.Collections.Generic;
using System.Text;
using Autofac;
using IntegradorHubCount;
using IntegradorHubCount.Contratos;
using Mivorio.Empresarial.BD;
using Mivorio.Empresarial.BD.Tabelas;
using Mivorio.Empresarial.Bibliotecas.Criptografias;
using Mivorio.Empresarial.Bibliotecas.Interfaces;
using Stubs.BD;
using valmeTra.src.valmeTra.Aplicacao.ViewModels;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;
using valmeTra.src.valmeTra.Core.Servicos;
using valmeTra.src.valmeTra.Core.Servicos.ServicosIntegracoes;
using valmeTra.src.valmeTra.Infraestrutura.Repositorio;

namespace Mivorio.Testes
{
    /// <summary>
    /// valmeTra's classes joined as App.OnStartup registers them, over the SQL Server stand-in
    /// (the company and branch rows given) and the HubCount stand-in.
    /// </summary>
    internal sealed class CenarioValmeTra : IDisposable
    {
        public readonly Dictionary<string, List<object>> Tabelas = new Dictionary<string, List<object>>();
        private readonly IContainer _container;

        public CenarioValmeTra(string cnpjLocatario, string cnpjEmpresa, Func<Dictionary<string, List<object>>, IBancoContexto> banco = null)
        {
            _ = AmbienteTestes.HubCount;
            Adicionar("TBL_EMPRESAS", new Empresa { Codigo = 1, Nome = "Empresa Teste", CnpjCpf = Convert.ToBase64String(Encoding.UTF8.GetBytes(cnpjEmpresa)) });
            Adicionar("TBL_EMPRESAS_FILIAIS", new Filial
            {
                Codigo = 1,
                Entidades = new Entidade { NumeroCPFCNPJSemFormatacao = cnpjLocatario, Cidades = new Cidade { Estados = new Estado { Uf = "SP" } } }
            });

            var construtor = new ContainerBuilder();
            construtor.RegisterType<CriptografiaServico>().As<ICriptografiaServico>().SingleInstance();
            construtor.RegisterInstance(new DadosConexao
            {
                CodigoEmpresa = 1,
                CodigoFilial = 1,
                NomeUsuario = "SUPORTE.MIVORIO",
                DataInicialLogin = new DateTime(2026, 1, 1),
                DataFinalLogin = new DateTime(2026, 12, 31)
            }).As<IDadosConexao>();
            construtor.Register(_ => banco?.Invoke(Tabelas) ?? new BancoContextoMemoria(Tabelas)).As<IBancoContexto>().InstancePerDependency();
            construtor.RegisterType<ServicoQueryIntegracao>().As<IServicoQueryIntegracao>().SingleInstance();
            construtor.RegisterType<ServicoIntegracaoDashboard>().As<IServicoIntegracaoDashboard>().InstancePerLifetimeScope();
            construtor.RegisterType<ServicoContaPagar>().As<IServicoContaPagar>().InstancePerLifetimeScope();
            construtor.RegisterType<ServicoContaReceber>().As<IServicoContaReceber>().InstancePerLifetimeScope();
            construtor.RegisterType<ServicoDesdobramentoCusto>().As<IServicoDesdobramentoCusto>().InstancePerLifetimeScope();
            construtor.RegisterType<ServicoLancamentoContabil>().As<IServicoLancamentoContabil>().InstancePerLifetimeScope();
            construtor.RegisterType<ServicoNotaFiscalEntrada>().As<IServicoNotaFiscalEntrada>().InstancePerLifetimeScope();
            construtor.RegisterType<ServicoNotaFiscalSaida>().As<IServicoNotaFiscalSaida>().InstancePerLifetimeScope();
            construtor.RegisterType<ServicoNotaFiscalOutras>().As<IServicoNotaFiscalOutras>().InstancePerLifetimeScope();
            construtor.RegisterType<ServicoConfiguracao>().As<IServicoConfiguracao>().InstancePerLifetimeScope();
            construtor.RegisterType<ServicoIntegracao>().As<IServicoIntegracao>().InstancePerLifetimeScope();
            construtor.RegisterType<ConfiguracaoModel>().As<IConfiguracaoModel>().SingleInstance();
            construtor.RegisterType<ServicoIntegracaoConta>().As<IServicoIntegracaoConta>().SingleInstance();
            construtor.RegisterType<IntegradorHubCountLoad>().As<IIntegradorHubCountLoad>().InstancePerDependency();
            _container = construtor.Build();
        }

        public void Adicionar(string tabela, params object[] linhas)
        {
            if (!Tabelas.TryGetValue(tabela, out var lista))
                Tabelas[tabela] = lista = new List<object>();
            lista.AddRange(linhas);
        }

        public T Resolver<T>() => _container.Resolve<T>();

        public void Dispose() => _container.Dispose();
    }
}
