/*
 * Holds a file's lines and turns each selected line into a new T. Lines are chosen by an
 * identifier with a TipoIdentificacao, or by a Regex. For each line, LerLinha fills every public
 * field and writable property that carries a Dado attribute with that attribute's Ler result.
 * Filtering runs when LerDados is called, but each line is parsed only as the returned sequence is
 * enumerated, so parse errors surface during enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using Mivorio.LeitorArquivo.Atributos;
using Mivorio.LeitorArquivo.Enumeradores;

namespace Mivorio.LeitorArquivo
{
    public partial class LeitorBase
    {
        /// <summary>
        /// Shared by every read; the list constructor stores the caller's list reference, so later
        /// changes to that list show in later reads.
        /// </summary>
        protected readonly List<string> _linhasArquivo;

        public LeitorBase(List<string> linhasArquivo)
        {
            _linhasArquivo = linhasArquivo;
        }

        /// <summary>
        /// Keeps the text's lines; a final line break gives no extra empty line.
        /// </summary>
        public LeitorBase(string linhasArquivo)
        {
            _linhasArquivo = new List<string>();
            using (var leitor = new StringReader(linhasArquivo))
                for (string linha; (linha = leitor.ReadLine()) != null;)
                    _linhasArquivo.Add(linha);
        }

        /// <summary>
        /// Loads the whole file as text and then splits it into lines through the string
        /// constructor.
        /// </summary>
        public LeitorBase(string caminhoArquivo, Encoding encoding) :
            this(File.ReadAllText(caminhoArquivo, encoding)) { }

        /// <summary>
        /// Returns the type's public fields followed by its public properties.
        /// </summary>
        private List<object> ObterAtributosClasse<T>()
        {
            var lista = new List<object>();
            lista.AddRange(typeof(T).GetFields());
            lista.AddRange(typeof(T).GetProperties());
            return lista;
        }

        private T LerLinha<T>(string linha) where T : new()
        {
            var resultado = new T();
            try
            {
                // Only the first Dado attribute found on a member is used, and inherited
                // attributes are included because GetCustomAttributes is given true.
                foreach (dynamic objeto in ObterAtributosClasse<T>().Where(x => ((MemberInfo)x).GetCustomAttributes(true).OfType<Dado>().Any()))
                {
                    var atributo= ((MemberInfo)objeto).GetCustomAttributes(true).OfType<Dado>().First();
                    var valor = atributo?.Ler(linha);
                    // Properties without a setter are skipped; SetValue throws when the type does
                    // not match, for example a long from DadoNumerico assigned to an int property.
                    if (objeto is FieldInfo)
                        ((FieldInfo)objeto).SetValue(resultado, valor);
                    else if (((PropertyInfo)objeto).CanWrite)
                        ((PropertyInfo)objeto).SetValue(resultado, valor, null);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including FormatoDataInvalidoExcecao, is rethrown as a plain
                // Exception that keeps only the message text.
                throw new Exception($"Erro: {ex.Message}.");
            }
            return resultado;
        }

        private List<string> ObterLinhasFiltradas(string identificador, TipoIdentificacao tipoIdentificacao)
        {
            // A null identifier with any mode other than Nenhum makes Contains, StartsWith or
            // EndsWith throw ArgumentNullException; a value outside the enum throws
            // NotImplementedException.
            switch (tipoIdentificacao)
            {
                case TipoIdentificacao.Nenhum:
                    return _linhasArquivo;
                case TipoIdentificacao.Contendo:
                    return _linhasArquivo.Where(x => x.Contains(identificador)).ToList();
                case TipoIdentificacao.IniciandoCom:
                    return _linhasArquivo.Where(x => x.StartsWith(identificador, StringComparison.Ordinal)).ToList();
                case TipoIdentificacao.FinalizandoCom:
                    return _linhasArquivo.Where(x => x.EndsWith(identificador, StringComparison.Ordinal)).ToList();
                default:
                    throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Each line becomes a new T only when the caller reaches it in the enumeration.
        /// </summary>
        private IEnumerable<T> ProcessarLinhas<T>(List<string> lista) where T : new()
        {
            foreach (string linha in lista)
            {
                yield return LerLinha<T>(linha);
            }
        }

        protected IEnumerable<T> LerDados<T>(string identificador = null, TipoIdentificacao tipoIdentificacao = TipoIdentificacao.Nenhum) where T : new()
        {
            return ProcessarLinhas<T>(ObterLinhasFiltradas(identificador, tipoIdentificacao));
        }

        protected IEnumerable<T> LerDados<T>(Regex expressao) where T : new()
        {
            // A line is kept if the regex matches anywhere in it; the matching list is built when
            // the method is called.
            return ProcessarLinhas<T>(_linhasArquivo.Where(x => expressao.IsMatch(x)).ToList());
        }
    }
}
