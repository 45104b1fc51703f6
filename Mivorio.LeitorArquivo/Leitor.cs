/*
 * Public entry point over LeitorBase. Its constructors take a list of lines, raw text, or a file
 * path with an encoding, and LerDados exposes the identifier-based read publicly.
 */
using Mivorio.LeitorArquivo.Enumeradores;
using System.Collections.Generic;
using System.Text;

namespace Mivorio.LeitorArquivo
{
    public class Leitor : LeitorBase
    {
        public Leitor(List<string> linhasArquivo) : base(linhasArquivo) { }
        public Leitor(string linhasArquivo) : base(linhasArquivo) { }
        public Leitor(string caminhoArquivo, Encoding encoding) : base(caminhoArquivo, encoding) { }
        /// <summary>
        /// Hides the protected base method with a public one; the Regex overload stays protected.
        /// </summary>
        public new IEnumerable<T> LerDados<T>(string identificador = null, TipoIdentificacao tipoIdentificacao = TipoIdentificacao.Nenhum) where T : new()
        {
            return base.LerDados<T>(identificador, tipoIdentificacao);
        }
    }
}
