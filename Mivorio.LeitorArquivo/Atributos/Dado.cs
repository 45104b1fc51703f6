/*
 * Base attribute for fixed-width fields: Ler returns the characters from PosicaoInicial to
 * PosicaoFinal inclusive, so positions 3 and 5 give three characters, and a null line gives null.
 */
using System;

namespace Mivorio.LeitorArquivo.Atributos
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public abstract class Dado : Attribute
    {
        public int Indice { get; set; }
        public int PosicaoInicial { get; set; }
        public int PosicaoFinal { get; set; }
        public virtual dynamic Ler(string linha)
        {
            return linha?.Substring(PosicaoInicial, PosicaoFinal - PosicaoInicial + 1);
        }
    }
}
