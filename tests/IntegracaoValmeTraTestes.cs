using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using IntegradorHubCount;
using IntegradorHubCount.Dto.ConstrutoresPadrao;
using Mivorio.Empresarial.BD.Tabelas.HubCount;
using Newtonsoft.Json.Linq;
using Stubs.BD;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos;
using valmeTra.src.valmeTra.Core.Domain.Enums;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;
using Xunit;

namespace Mivorio.Testes
{
    public class IntegracaoValmeTraTestes
    {
        private const string Vendedor = "{\"Codigo\":5,\"Nome\":\"Vendedor\",\"CpfCnpj\":\"11222333000181\"}";
        private const string ItemComVendedor = "[{\"Codigo\":9,\"DadosVendedor\":" + Vendedor + ",\"DadosLote\":{\"Codigo\":5,\"Nome\":\"Lote\"}}]";

        /// <summary>
        /// Loads the configuration and gives every integration its own webhook on the stand-in.
        /// </summary>
        private static async Task<ConfiguracaoHubcount> ConfigurarWebhooks(CenarioValmeTra cenario)
        {
            var modelo = cenario.Resolver<IConfiguracaoModel>();
            await modelo.CarregarConfiguracaoAsync();
            var configuracao = modelo.BuscarConfiguracao();
            foreach (var url in typeof(ConfiguracaoHubcount).GetProperties().Where(p => p.Name.StartsWith("DescricaoUrl")))
                url.SetValue(configuracao, $"{AmbienteTestes.HubCount.Endereco}webhook/{Guid.NewGuid():N}");
            return configuracao;
        }

        private static async Task<StatusIntegracao> Integrar(CenarioValmeTra cenario, ConfiguracaoHubcount configuracao, string nome)
        {
            var status = new StatusIntegracao(nome);
            await cenario.Resolver<IServicoIntegracao>().ProcessarIntegracaoAsync(configuracao, new ObservableCollection<StatusIntegracao> { status });
            return status;
        }

        private static string Url(ConfiguracaoHubcount configuracao, string propriedade) =>
            (string)typeof(ConfiguracaoHubcount).GetProperty(propriedade).GetValue(configuracao);

        [Fact]
        public async Task AtualizarDados_ContaUrlsIntegracoesDashboardELink()
        {
            using var cenario = new CenarioValmeTra("11222333000181", "11444777000161");
            cenario.Adicionar("TBL_FINANCEIRO_TITULOS_APAGAR", new ContaPagarDto(), new ContaPagarDto());
            var modelo = cenario.Resolver<IConfiguracaoModel>();
            await modelo.CarregarConfiguracaoAsync();
            modelo.BuscarConfiguracao().BoolContaPagar = true;

            var conta = await cenario.Resolver<IServicoIntegracaoConta>().ProcessarIntegracaoCliente();
            Assert.True(conta.Sucesso);
            modelo.AtualizarUrlsIntegracao(conta.Valor);
            await modelo.SalvarAsync();

            var configuracao = modelo.BuscarConfiguracao();
            var status = configuracao.GetType().GetProperties()
                .Where(p => p.PropertyType == typeof(bool) && (bool)p.GetValue(configuracao))
                .Select(p => new StatusIntegracao(p.GetCustomAttribute<DescriptionAttribute>().Description)).ToList();
            await cenario.Resolver<IServicoIntegracao>().ProcessarIntegracaoAsync(configuracao, new ObservableCollection<StatusIntegracao>(status));

            var dashboard = cenario.Resolver<IServicoIntegracaoDashboard>();
            Assert.True(await dashboard.ProcessarAtualizacaoDashboard());
            modelo.AtualizarLinkDashboard(await dashboard.GerarLinkDashboard());
            await modelo.SalvarAsync();

            var salvo = (ConfiguracaoHubcount)Assert.Single(cenario.Tabelas["TBL_HUBCOUNT_CONFIGURACAO"]);
            Assert.Equal(conta.Valor.Resultado.UrlWebhookContasAPagar, salvo.DescricaoUrlContaPagar);
            Assert.Equal(conta.Valor.Resultado.UrlWebhookNotasVendas, salvo.DescricaoUrlNotaFiscalVenda);
            Assert.StartsWith(AmbienteTestes.HubCount.Endereco + "embed/", salvo.DescricaoUrlDashboard);
            var contaPagar = Assert.Single(status);
            Assert.Equal((EStatusIntegracao.Concluido, 2, 2), (contaPagar.Estado, contaPagar.TotalRegistrosAProcessar, contaPagar.QuantidadeRegistrosProcessados));
            Assert.Equal(2, Assert.Single(AmbienteTestes.HubCount.Envios(salvo.DescricaoUrlContaPagar)).Count);
        }

        [Fact]
        public async Task ProcessarIntegracaoCliente_CnpjInvalidoFalhaSemEnviar()
        {
            using var cenario = new CenarioValmeTra("12345678909", "11444777000162");

            var conta = await cenario.Resolver<IServicoIntegracaoConta>().ProcessarIntegracaoCliente();

            Assert.Equal("CNPJ da empresa é inválido.", Assert.Single(conta.Falhas).Mensagem);
            using var integrador = new IntegradorHubCountLoad();
            var dashboard = await integrador.ProcessarDadosDashboardHubCount(new ConstrutorDtoDashboard()
                .DefinirCpfCnpjLocatario("12345678909").DefinirCnpjEmpresa("11444777000161").DefinirToken("token").Construir());
            Assert.Equal("404", Assert.Single(dashboard.Falhas).Chave);
        }

        [Fact]
        public async Task ProcessarAtualizacaoDashboard_LocatarioDesconhecidoRespondeFalso()
        {
            using var cenario = new CenarioValmeTra("98765432100", "11444777000161");

            Assert.False(await cenario.Resolver<IServicoIntegracaoDashboard>().ProcessarAtualizacaoDashboard());
        }

        public static TheoryData<string, string, object, string, string> Integracoes => new()
        {
            { "Contas a Pagar", "TBL_FINANCEIRO_TITULOS_APAGAR", new ContaPagarDto { DadosFornecedor = Vendedor }, "DescricaoUrlContaPagar", "Fornecedor" },
            { "Contas a Receber", "TBL_FINANCEIRO_TITULOS_ARECEBER", new ContaReceberDto { DadosCliente = Vendedor }, "DescricaoUrlContaReceber", "Cliente" },
            { "Desdobramento de Custo", "TBL_CUSTOS_DESDOBRADOS", new DesdobramentoCustoDto { DadosColaborador = Vendedor }, "DescricaoUrlDesdobramentoCusto", "Colaborador" },
            { "Lançamento Contábil", "TBL_CONTABIL_LANCAMENTOS_CTB", new LancamentoContabilDto { DadosContaDebito = Vendedor }, "DescricaoUrlLancamentoContabil", "ContaDebito" },
            { "Nota Fiscal Entrada", "TBL_COMPRAS_NOTAFISCAL_ENTRADA", new NotaFiscalEntradaDto { DadosFornecedor = Vendedor }, "DescricaoUrlNotaFiscalEntrada", "Fornecedor" },
            { "Nota Fiscal Venda", "TBL_NOTAS_FATURAMENTO", new NotaFiscalSaidaDto { DadosItens = ItemComVendedor }, "DescricaoUrlNotaFiscalVenda", "Itens[0].Vendedor" },
            { "Outras Notas Fiscais", "TBL_NOTAS_EMITIDAS", new NotaFiscalOutrasDto { DadosItens = ItemComVendedor }, "DescricaoUrlNotaFiscalOutrasNotas", "Itens[0].Vendedor" }
        };

        [Theory]
        [MemberData(nameof(Integracoes))]
        public async Task Integracao_EnviaSeusRegistrosDesempacotadosAoSeuWebhook(string nome, string tabela, object registro, string url, string caminho)
        {
            using var cenario = new CenarioValmeTra("11222333000181", "11444777000161");
            cenario.Adicionar(tabela, registro);
            var configuracao = await ConfigurarWebhooks(cenario);

            var status = await Integrar(cenario, configuracao, nome);

            Assert.Equal((EStatusIntegracao.Concluido, 1, 1), (status.Estado, status.TotalRegistrosAProcessar, status.QuantidadeRegistrosProcessados));
            var enviado = Assert.Single(Assert.Single(AmbienteTestes.HubCount.Envios(Url(configuracao, url))));
            Assert.Equal(5, (int)enviado.SelectToken(caminho + ".Codigo"));
            Assert.DoesNotContain(((JObject)enviado).Descendants().OfType<JProperty>(), p => p.Name.StartsWith("Dados"));
        }

        [Fact]
        public async Task Integracao_MaisRegistrosQueUmaPaginaSaoDoisEnvios()
        {
            using var cenario = new CenarioValmeTra("11222333000181", "11444777000161");
            cenario.Adicionar("TBL_FINANCEIRO_TITULOS_ARECEBER", Enumerable.Range(1, 5001).Select(x => new ContaReceberDto()).ToArray());
            var configuracao = await ConfigurarWebhooks(cenario);

            var status = await Integrar(cenario, configuracao, "Contas a Receber");

            Assert.Equal((EStatusIntegracao.Concluido, 5001), (status.Estado, status.QuantidadeRegistrosProcessados));
            var envios = AmbienteTestes.HubCount.Envios(configuracao.DescricaoUrlContaReceber);
            Assert.Equal(new[] { 1, 5000 }, envios.Select(x => x.Count).OrderBy(x => x));
        }

        [Fact]
        public async Task Integracao_SemRegistrosConcluiSemEnviar()
        {
            using var cenario = new CenarioValmeTra("11222333000181", "11444777000161");
            var configuracao = await ConfigurarWebhooks(cenario);

            var status = await Integrar(cenario, configuracao, "Nota Fiscal Entrada");

            Assert.Equal((EStatusIntegracao.Concluido, 0), (status.Estado, status.TotalRegistrosAProcessar));
            Assert.Empty(AmbienteTestes.HubCount.Envios(configuracao.DescricaoUrlNotaFiscalEntrada));
        }

        [Fact]
        public async Task Integracao_JsonMalformadoTerminaEmErro()
        {
            using var cenario = new CenarioValmeTra("11222333000181", "11444777000161");
            cenario.Adicionar("TBL_CUSTOS_DESDOBRADOS", new DesdobramentoCustoDto { DadosColaborador = "{\"Codigo\":" });
            var configuracao = await ConfigurarWebhooks(cenario);

            var status = await Integrar(cenario, configuracao, "Desdobramento de Custo");

            Assert.Equal(EStatusIntegracao.Erro, status.Estado);
            Assert.StartsWith("Erro ao processar Desdobramento de Custo:", Assert.Single(status.Erros));
            Assert.Empty(AmbienteTestes.HubCount.Envios(configuracao.DescricaoUrlDesdobramentoCusto));
        }

        /// <summary>
        /// Cancels the row, as its cancel button does, while the first page is being read, and
        /// keeps that read open a while, so the paging loop stops while a page still runs.
        /// </summary>
        private sealed class BancoQueCancela(Dictionary<string, List<object>> tabelas, Func<StatusIntegracao> status) : BancoContextoMemoria(tabelas)
        {
            public int PaginasAbertas;

            public override async Task<List<T>> ExecutarComandoAsync<T>(string sql, CancellationToken token = default)
            {
                if (sql.Contains("OFFSET"))
                {
                    Interlocked.Increment(ref PaginasAbertas);
                    status().ComandoCancelar.Execute(null);
                    await Task.Delay(300);
                    Interlocked.Decrement(ref PaginasAbertas);
                }
                return await base.ExecutarComandoAsync<T>(sql, token);
            }
        }

        [Theory]
        [MemberData(nameof(Integracoes))]
        public async Task Integracao_CanceladaTerminaDepoisDasPaginasIniciadas(string nome, string tabela, object registro, string url, string caminho)
        {
            StatusIntegracao status = new StatusIntegracao(nome);
            BancoQueCancela banco = null;
            using var cenario = new CenarioValmeTra("11222333000181", "11444777000161", tabelas => banco = new BancoQueCancela(tabelas, () => status));
            cenario.Adicionar(tabela, Enumerable.Repeat(registro, 5001).ToArray());
            var configuracao = await ConfigurarWebhooks(cenario);

            await cenario.Resolver<IServicoIntegracao>().ProcessarIntegracaoAsync(configuracao, new ObservableCollection<StatusIntegracao> { status });

            Assert.Equal(0, banco.PaginasAbertas);
            Assert.Equal(EStatusIntegracao.Cancelado, status.Estado);
            Assert.Equal("Integração cancelada pelo usuário.", Assert.Single(status.Erros));
            Assert.Empty(AmbienteTestes.HubCount.Envios(Url(configuracao, url)));
        }

        [Fact]
        public async Task Integracao_CanceladaAntesDoEnvioDaPaginaTerminaCancelada()
        {
            using var cenario = new CenarioValmeTra("11222333000181", "11444777000161");
            cenario.Adicionar("TBL_NOTAS_FATURAMENTO", new NotaFiscalSaidaDto(), new NotaFiscalSaidaDto());
            var configuracao = await ConfigurarWebhooks(cenario);
            var status = new StatusIntegracao("Nota Fiscal Venda");
            // The first record counted cancels the row, so the page's send starts after the cancel.
            status.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(StatusIntegracao.QuantidadeRegistrosProcessados)) status.ComandoCancelar.Execute(null);
            };

            await cenario.Resolver<IServicoIntegracao>().ProcessarIntegracaoAsync(configuracao, new ObservableCollection<StatusIntegracao> { status });

            Assert.Equal((EStatusIntegracao.Cancelado, 2), (status.Estado, status.QuantidadeRegistrosProcessados));
            Assert.Empty(AmbienteTestes.HubCount.Envios(configuracao.DescricaoUrlNotaFiscalVenda));
        }
    }
}
