using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Mivorio.LeitorArquivo;
using Mivorio.LeitorArquivo.Atributos;
using Mivorio.LeitorArquivo.Enumeradores;
using Mivorio.LeitorArquivo.Excecoes;
using Xunit;

namespace Mivorio.Testes
{
    public class LeitorArquivoTestes
    {
        public class Registro
        {
            [DadoTexto(PosicaoInicial = 0, PosicaoFinal = 1)]
            public string Tipo;

            [DadoNumerico(PosicaoInicial = 2, PosicaoFinal = 11)]
            public object Codigo { get; set; }

            [DadoTexto(PosicaoInicial = 12, PosicaoFinal = 21)]
            public string Nome { get; set; }

            [DadoDecimal(PosicaoInicial = 22, PosicaoFinal = 29, QuantidadeCasas = 2)]
            public decimal Valor { get; set; }

            [DadoData(PosicaoInicial = 30, PosicaoFinal = 37, FormatoData = "ddMMyyyy")]
            public DateTime? Data { get; set; }
        }

        private const string Texto =
            "010000000042José      0012345614122026\n" +
            "029999999999Ana       0000000000000000\n" +
            "03          Maria     0000500001012025FIM\n";

        [Fact]
        public void LerDados_ConverteAsLinhasDeLarguraFixa()
        {
            AmbienteTestes.UsarCulturaBrasileira();

            var registro = new Leitor(Texto).LerDados<Registro>("01", TipoIdentificacao.IniciandoCom).Single();

            Assert.Equal("01", registro.Tipo);
            Assert.Equal(42, registro.Codigo);
            Assert.Equal("José", registro.Nome);
            Assert.Equal(1234.56m, registro.Valor);
            Assert.Equal(new DateTime(2026, 12, 14), registro.Data);
        }

        [Fact]
        public void LerDados_CadaTipoDeDadoSegueSuaRegra()
        {
            AmbienteTestes.UsarCulturaBrasileira();

            var registros = new Leitor(Texto).LerDados<Registro>().ToList();

            Assert.Equal(3, registros.Count);
            Assert.Equal(9999999999L, registros[1].Codigo);
            Assert.Null(registros[1].Data);
            Assert.Equal(0, registros[2].Codigo);
            Assert.Equal(50m, registros[2].Valor);
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            var valor = new DadoDecimal { PosicaoInicial = 0, PosicaoFinal = 7, QuantidadeCasas = 2 };
            Assert.Equal(1234.56m, valor.Ler("00123456"));
            Assert.Equal(0m, valor.Ler("        "));
        }

        [Theory]
        [InlineData(null, TipoIdentificacao.Nenhum, "01,02,03")]
        [InlineData("02", TipoIdentificacao.IniciandoCom, "02")]
        [InlineData("Maria", TipoIdentificacao.Contendo, "03")]
        [InlineData("FIM", TipoIdentificacao.FinalizandoCom, "03")]
        public void LerDados_FiltraPeloIdentificador(string identificador, TipoIdentificacao tipo, string esperados)
        {
            AmbienteTestes.UsarCulturaBrasileira();

            var tipos = new Leitor(Texto.Split('\n').Where(x => x.Length > 0).ToList())
                .LerDados<Registro>(identificador, tipo).Select(x => x.Tipo);

            Assert.Equal(esperados, string.Join(",", tipos));
        }

        [Fact]
        public void DadoData_CampoEmBrancoEhNuloEFormatoMaiorQueOCampoLancaFormatoDataInvalido()
        {
            var dado = new DadoData { PosicaoInicial = 0, PosicaoFinal = 7, FormatoData = "dd/MM/yyyy" };

            Assert.Null(dado.Ler("        "));
            Assert.Throws<FormatoDataInvalidoExcecao>(() => dado.Ler("14122026"));
        }

        [Fact]
        public void Leitor_LeOArquivoComACodificacaoInformada()
        {
            AmbienteTestes.UsarCulturaBrasileira();
            var caminho = Path.GetTempFileName();
            File.WriteAllText(caminho, Texto, Encoding.Latin1);

            var nomes = new Leitor(caminho, Encoding.Latin1).LerDados<Registro>().Select(x => x.Nome);

            Assert.Equal(new[] { "José", "Ana", "Maria" }, nomes);
            File.Delete(caminho);
        }
    }
}
