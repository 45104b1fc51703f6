using System.Threading.Tasks;
using Autofac;
using LinqToDB;
using LinqToDB.Configuration;
using LinqToDB.Data;
using Mivorio.Empresarial.BD;
using Mivorio.Empresarial.BD.Tabelas;
using Mivorio.Empresarial.BD.Tabelas.GerenciadorEmpresa;
using Mivorio.Empresarial.BD.Tabelas.HubCount;
using valmeTra.src.valmeTra.Aplicacao.ViewModels;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;
using valmeTra.src.valmeTra.Core.Servicos;
using valmeTra.src.valmeTra.Infraestrutura.Repositorio;
using Xunit;

namespace Mivorio.Testes
{
    public class ConfiguracaoTestes
    {
        private static readonly DadosConexao Dados = new DadosConexao { CodigoEmpresa = 1, CodigoFilial = 2, NomeUsuario = "MARIA" };

        private static ConfiguracaoModel NovoModelo(LinqToDbConnectionOptions opcoes) =>
            new ConfiguracaoModel(new ServicoConfiguracao(Dados, new BancoContexto(opcoes)));

        [Fact]
        public async Task SalvarAsync_InsereNaPrimeiraVezEAtualizaDepois()
        {
            var opcoes = AmbienteTestes.NovoBancoSqlite();
            using (var banco = new DataConnection(opcoes.Opcoes))
                banco.Insert(new Usuario { CodigoUsuario = 7, NomeUsuario = "MARIA" });

            var modelo = NovoModelo(opcoes);
            await modelo.CarregarConfiguracaoAsync();
            Assert.False(modelo.ContaPagar || modelo.ContaReceber || modelo.DesdobramentoCusto || modelo.LancamentoContabil
                || modelo.NotaFiscalEntrada || modelo.NotaFiscalVenda || modelo.NotaFiscalOutrasNotas);
            modelo.ContaPagar = true;
            await modelo.SalvarAsync();

            var recarregado = NovoModelo(opcoes);
            await recarregado.CarregarConfiguracaoAsync();
            Assert.True(recarregado.ContaPagar);
            recarregado.NotaFiscalVenda = true;
            await recarregado.SalvarAsync();

            using var consulta = new DataConnection(opcoes.Opcoes);
            var registro = Assert.Single(consulta.GetTable<ConfiguracaoHubcount>());
            Assert.Equal((1, 2, 7), (registro.CodigoEmpresa, registro.CodigoFilial, registro.CodigoUsuario));
            Assert.True(registro.BoolContaPagar && registro.BoolNotaFiscalVenda);
        }

        [Fact]
        public async Task BuscarDadosDeCpfCnpjEmpresaEFilial_CarregaAFilialComEntidadeCidadeEEstado()
        {
            var opcoes = AmbienteTestes.NovoBancoSqlite();
            using (var banco = new DataConnection(opcoes.Opcoes))
            {
                banco.Insert(new Empresa { Codigo = 1, Nome = "Empresa Teste", CnpjCpf = "MTE0NDQ3NzcwMDAxNjE=" });
                banco.Insert(new Filial { Codigo = 2, CodigoEntidade = 30 });
                banco.Insert(new Entidade { Codigo = 30, NumeroCPFCNPJSemFormatacao = "11222333000181", CodigoCidade = 40 });
                banco.Insert(new Cidade { Codigo = 40, CodigoEstado = 50 });
                banco.Insert(new Estado { Codigo = 50, Uf = "SP" });
            }
            var construtor = new ContainerBuilder();
            construtor.Register(_ => new BancoContexto(opcoes)).As<IBancoContexto>().InstancePerDependency();
            using var container = construtor.Build();

            var (empresa, filial) = await new ServicoQueryIntegracao(Dados, container).BuscarDadosDeCpfCnpjEmpresaEFilial();

            Assert.Equal("Empresa Teste", empresa.Nome);
            Assert.Equal("11222333000181", filial.Entidades.NumeroCPFCNPJSemFormatacao);
            Assert.Equal("SP", filial.Entidades.Cidades.Estados.Uf);
        }
    }
}
