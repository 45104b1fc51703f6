using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mivorio.Empresarial.Bibliotecas.Criptografias;
using valmeTra.src.valmeTra.Core.Servicos;
using valmeTra.src.valmeTra.Infraestrutura.Configuracoes;
using Xunit;

namespace Mivorio.Testes
{
    /// <summary>
    /// Reads the two settings files that valmeTra ships, copied beside the test assembly.
    /// </summary>
    public class GerenciadorConexaoTestes
    {
        private static string Caminho(string arquivo) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, arquivo);

        private static GerenciadorConexao NovoGerenciador() =>
            new GerenciadorConexao(new CriptografiaServico(), new ServicoLeituraXmlConfiguracoes());

        [Fact]
        public void ObterDadosConexao_LeOsArquivosEDecifraASenha()
        {
            var dados = NovoGerenciador().ObterDadosConexao();

            Assert.Equal((1, 1, "SUPORTE.MIVORIO"), (dados.CodigoEmpresa, dados.CodigoFilial, dados.NomeUsuario));
            Assert.Equal((new DateTime(2026, 1, 1), new DateTime(2026, 12, 31)), (dados.DataInicialLogin, dados.DataFinalLogin));
            var conexao = dados.SqlConnectionBuilder.Opcoes.ConnectionOptions.ConnectionString;
            Assert.Contains("Data Source=localhost", conexao);
            Assert.Contains("Password=senha", conexao);
        }

        [Theory]
        [InlineData("configuracao_inicial.xml", "config_padrao", "empresa", false, "A tag 'config_padrao.empresa' não foi encontrada no arquivo 'configuracao_inicial.xml'.")]
        [InlineData("conexao.xml", "conection_LOCAL", "password", true, "A tag 'conection_LOCAL.password' no arquivo 'conexao.xml' está vazia.")]
        public void ObterDadosConexao_TagAusenteOuVaziaFalhaComSeuNome(string arquivo, string grupo, string tag, bool esvaziar, string mensagem)
        {
            var original = File.ReadAllText(Caminho(arquivo));
            try
            {
                var documento = XDocument.Parse(original);
                var elemento = documento.Root.Element(grupo).Element(tag);
                if (esvaziar) elemento.Value = " "; else elemento.Remove();
                documento.Save(Caminho(arquivo));

                var erro = Assert.Throws<InvalidOperationException>(() => NovoGerenciador().ObterDadosConexao());
                Assert.Equal(mensagem, erro.Message);
            }
            finally
            {
                File.WriteAllText(Caminho(arquivo), original);
            }
        }

        [Fact]
        public void ObterDadosConexao_ArquivoAusenteFalhaComFileNotFound()
        {
            File.Move(Caminho("conexao.xml"), Caminho("conexao.xml.bak"));
            try
            {
                var erro = Assert.Throws<FileNotFoundException>(() => NovoGerenciador().ObterDadosConexao());
                Assert.Equal(Caminho("conexao.xml"), erro.FileName);
            }
            finally
            {
                File.Move(Caminho("conexao.xml.bak"), Caminho("conexao.xml"));
            }
        }
    }
}
