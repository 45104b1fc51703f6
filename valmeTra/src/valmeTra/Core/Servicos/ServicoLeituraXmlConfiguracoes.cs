/*
 * Reads single text values from two XML files in the application's base directory, addressed by
 * dot-separated element paths. Each file is loaded lazily on its first read and cached for later
 * calls. Loading checks that the file exists and parses. Every read requires the path to resolve
 * to an element with non-blank text and throws InvalidOperationException otherwise.
 */
using valmeTra.src.valmeTra.Core.Domain.Interfaces;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace valmeTra.src.valmeTra.Core.Servicos
{
    public class ServicoLeituraXmlConfiguracoes : IServicoLeituraXmlConfiguracoes
    {
        /// <summary>
        /// Each field stays null until the first read of its file; if loading throws, the field
        /// remains null and the next read tries again.
        /// </summary>
        private XDocument _documentoConexao;
        private XDocument _documentoConfiguracaoInicial;
        private readonly string _caminhoArquivoConexao;
        private readonly string _caminhoArquivoConfiguracaoInicial;

        // Construtor: inicializa os documentos e valida os caminhos dos arquivos
        public ServicoLeituraXmlConfiguracoes()
        {
            // The paths are fixed at construction from the application base directory, not the
            // current working directory.
            _caminhoArquivoConexao = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "conexao.xml");
            _caminhoArquivoConfiguracaoInicial = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "configuracao_inicial.xml");
        }

        // Método genérico para ler um valor de "conexao.xml"
        public string ObterValorConexao(string caminhoTag)
        {
            if (_documentoConexao == null)
            {
                _documentoConexao = CarregarDocumento(_caminhoArquivoConexao);
            }

            return ObterValor(_documentoConexao, caminhoTag, Path.GetFileName(_caminhoArquivoConexao));
        }

        // Método genérico para ler um valor de "configuracao_inicial.xml"
        public string ObterValorConfiguracaoInicial(string caminhoTag)
        {
            if (_documentoConfiguracaoInicial == null)
            {
                _documentoConfiguracaoInicial = CarregarDocumento(_caminhoArquivoConfiguracaoInicial);
            }

            return ObterValor(_documentoConfiguracaoInicial, caminhoTag, Path.GetFileName(_caminhoArquivoConfiguracaoInicial));
        }

        // Carrega um XML e valida a existência do arquivo e sua estrutura
        private XDocument CarregarDocumento(string caminhoArquivo)
        {
            if (string.IsNullOrWhiteSpace(caminhoArquivo))
            {
                throw new ArgumentException("O caminho do arquivo não pode ser nulo ou vazio.", nameof(caminhoArquivo));
            }

            if (!File.Exists(caminhoArquivo))
            {
                throw new FileNotFoundException($"Arquivo não encontrado: {Path.GetFileName(caminhoArquivo)}", caminhoArquivo);
            }

            // Any parse failure, including an empty file, is wrapped so callers see one exception
            // type naming the file.
            try
            {
                // Valida a estrutura do XML, garantindo que ele não esteja vazio ou corrompido
                return XDocument.Load(caminhoArquivo);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"O arquivo '{Path.GetFileName(caminhoArquivo)}' está vazio ou possui estrutura inválida.", ex);
            }
        }

        // Obtém um valor baseado em uma tag do XML
        private string ObterValor(XDocument documento, string caminhoTag, string caminhoArquivo)
        {
            if (documento?.Root == null)
            {
                throw new InvalidOperationException($"O arquivo '{Path.GetFileName(caminhoArquivo)}' está vazio ou possui estrutura inválida.");
            }

            // The path starts below the root element: "config_padrao.empresa" resolves to the
            // root, then its child config_padrao, then that element's child empresa.
            var caminho = caminhoTag.Split('.'); // Divide a tag hierárquica
            // The null-conditional call carries null through the remaining parts when a step is
            // missing, instead of throwing. Only the first matching child is taken at each level.
            var elementoFinal = caminho.Aggregate(documento.Root, (atual, parte) => atual?.Element(parte));

            if (elementoFinal == null)
            {
                throw new InvalidOperationException($"A tag '{caminhoTag}' não foi encontrada no arquivo '{Path.GetFileName(caminhoArquivo)}'.");
            }

            // Value concatenates the text of all descendant nodes, so an element with child
            // elements returns their combined text.
            var value = elementoFinal.Value;

            // Whitespace-only text counts as empty and is rejected.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new InvalidOperationException($"A tag '{caminhoTag}' no arquivo '{Path.GetFileName(caminhoArquivo)}' está vazia.");
            }

            return value;
        }
    }
}
