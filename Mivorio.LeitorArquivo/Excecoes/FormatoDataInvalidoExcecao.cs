/*
 * Raised when the letter positions in a date format reach past the end of the sliced value.
 */
using System;

namespace Mivorio.LeitorArquivo.Excecoes
{
    public class FormatoDataInvalidoExcecao : Exception
    {
        public FormatoDataInvalidoExcecao(string formato) :
            base($"O formato {formato} é inválido para as posições informadas") { }
    }
}
