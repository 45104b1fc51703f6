using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IntegradorHubCount;
using IntegradorHubCount.Dto.ConstrutoresPadrao;
using IntegradorHubCount.Dto.Padrao;
using IntegradorHubCount.Excecoes;
using IntegradorHubCount.Servicos.Padrao;
using IntegradorHubCount.Servicos.Requisicoes;
using IntegradorHubCount.Utilitarios.Enums;
using Newtonsoft.Json;
using Xunit;

namespace Mivorio.Testes
{
    public class IntegradorHubCountTestes
    {
        private const string CnpjLocatario = "11222333000181";
        private const string CnpjEmpresa = "11.444.777/0001-61";

        private static IntegradorHubCountLoad NovoIntegrador()
        {
            _ = AmbienteTestes.HubCount;
            return new IntegradorHubCountLoad();
        }

        private static DtoConta Conta(string cnpjLocatario, string cnpjEmpresa, string uf = "SP") =>
            new ConstrutorDtoConta()
                .DefinirCpfCnpjLocatario(cnpjLocatario)
                .DefinirSiglaEstado(uf)
                .DefinirCnpjEmpresa(cnpjEmpresa)
                .DefinirNomeEmpresa("Empresa Teste")
                .DefinirToken("token")
                .Construir();

        private static DtoDashboard Dashboard(string cnpjLocatario) =>
            new ConstrutorDtoDashboard()
                .DefinirCpfCnpjLocatario(cnpjLocatario)
                .DefinirCnpjEmpresa(CnpjEmpresa)
                .DefinirToken("token")
                .Construir();

        [Fact]
        public async Task CriarAtualizarContaHubCount_DevolveAsSeisUrlsDeWebhook()
        {
            using var integrador = NovoIntegrador();

            var primeira = await integrador.CriarAtualizarContaHubCount(Conta(CnpjLocatario, CnpjEmpresa));
            var segunda = await integrador.CriarAtualizarContaHubCount(Conta(CnpjLocatario, CnpjEmpresa));

            Assert.True(primeira.Sucesso);
            var webhook = primeira.Valor.Resultado;
            var urls = new[] { webhook.UrlWebhookContasAPagar, webhook.UrlWebhookContasAReceber, webhook.UrlWebhookNotasEntrada,
                webhook.UrlWebhookNotasVendas, webhook.UrlWebhookNotasOutras, webhook.UrlWebhookDesdobramentoCustos };
            Assert.All(urls, url => Assert.StartsWith(AmbienteTestes.HubCount.Endereco + "webhook/", url));
            Assert.Equal(6, urls.Distinct().Count());
            Assert.Equal(webhook.IdConta, segunda.Valor.Resultado.IdConta);
        }

        [Fact]
        public async Task CriarAtualizarContaHubCount_DtoInvalidoFalhaSemEnviar()
        {
            using var integrador = NovoIntegrador();

            var cpfInvalido = await integrador.CriarAtualizarContaHubCount(Conta("11144477736", CnpjEmpresa));
            var cnpjEUfInvalidos = await integrador.CriarAtualizarContaHubCount(Conta("11144477735", "11444777000162", "XX"));
            var dashboard = await integrador.ProcessarDadosDashboardHubCount(Dashboard("11144477735"));

            Assert.Equal("CPF/CNPJ do locatário é inválido.", Assert.Single(cpfInvalido.Falhas).Mensagem);
            Assert.Equal(new[] { "UF é inválida.", "CNPJ da empresa é inválido." }, cnpjEUfInvalidos.Falhas.Select(x => x.Mensagem));
            Assert.Equal("404", Assert.Single(dashboard.Falhas).Chave);
        }

        [Fact]
        public async Task GerarLinkMagico_DevolveOLinkDoDashboard()
        {
            using var integrador = NovoIntegrador();
            await integrador.CriarAtualizarContaHubCount(Conta(CnpjLocatario, CnpjEmpresa));

            var resultado = await integrador.GerarLinkMagico(new ConstrutorDtoEmbbeding()
                .DefinirCnpjEmpresa(CnpjEmpresa)
                .DefinirCnpjEscritorioContabil(CnpjLocatario)
                .DefinirTipoLink(ETipoLink.HubCountBI)
                .DefinirToken("token")
                .Construir());

            Assert.True(resultado.Sucesso);
            Assert.StartsWith(AmbienteTestes.HubCount.Endereco + "embed/", (string)resultado.Valor.Resultado);
        }

        [Fact]
        public async Task ProcessarDadosDashboardHubCount_AtualizaOLocatarioConhecido()
        {
            using var integrador = NovoIntegrador();
            await integrador.CriarAtualizarContaHubCount(Conta(CnpjLocatario, CnpjEmpresa));

            var resultado = await integrador.ProcessarDadosDashboardHubCount(Dashboard(CnpjLocatario));

            Assert.True(resultado.Sucesso);
        }

        [Fact]
        public async Task ProcessarDadosHubCount_EntregaOsRegistrosAoWebhook()
        {
            using var integrador = NovoIntegrador();
            var conta = await integrador.CriarAtualizarContaHubCount(Conta("52998224725", CnpjEmpresa));
            var url = conta.Valor.Resultado.UrlWebhookNotasOutras;

            await integrador.ProcessarDadosHubCount(JsonConvert.SerializeObject(new[] { new { Numero = 1 }, new { Numero = 2 } }), url);

            var envio = Assert.Single(AmbienteTestes.HubCount.Envios(url));
            Assert.Equal(new[] { 1, 2 }, envio.Select(x => (int)x["Numero"]));
            await Assert.ThrowsAsync<ExcecaoRequisicaoApi>(() => integrador.ProcessarDadosHubCount("[]", AmbienteTestes.HubCount.Endereco + "desconhecido"));
        }

        [Fact]
        public async Task ProcessarDadosHubCount_CanceladoLogoAposIniciarTerminaCancelado()
        {
            using var integrador = NovoIntegrador();
            using var cancelamento = new CancellationTokenSource();
            var envio = integrador.ProcessarDadosHubCount("[]", AmbienteTestes.HubCount.Endereco + "desconhecido", cancelamento.Token);

            // The cancel lands while the request body is still being written.
            cancelamento.Cancel();

            Assert.Same(envio, await Task.WhenAny(envio, Task.Delay(5000)));
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => envio);
        }

        [Fact]
        public async Task Servicos_ApiSemRespostaViraFalhaSemLancar()
        {
            var api = new ApiRest("http://127.0.0.1:1/");

            var conta = await new ServicoConta(api).CriarConta(Conta(CnpjLocatario, CnpjEmpresa));
            var dashboard = await new ServicoDashboard(api).ProcessarDadosDashboardHubCount(Dashboard(CnpjLocatario));

            Assert.False(conta.Sucesso);
            Assert.False(dashboard.Sucesso);
        }
    }
}
