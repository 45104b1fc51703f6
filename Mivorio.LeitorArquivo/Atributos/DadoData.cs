/*
 * Reads a date from the cut slice by taking each part (year, month, day, hour, minute, second)
 * from where its letter first appears in FormatoData. The part is as wide as the number of times
 * that letter occurs. A part whose letter is absent from the format reads as 0, and a blank slice
 * gives null.
 */
using Mivorio.LeitorArquivo.Excecoes;
using System;
using System.Linq;

namespace Mivorio.LeitorArquivo.Atributos
{
    public class DadoData : Dado
    {
        public string FormatoData { get; set; } = "dd/MM/yyyy";
        private DateTime? CortarData(string valor)
        {
            // With "dd/MM/yyyy", the year is four characters starting at index 6, the month is two
            // at index 3, and the day is two at index 0.
            int ano = CortarValor(valor, FormatoData.IndexOf("y"), FormatoData.Count(x => x == 'y'));
            int mes = CortarValor(valor, FormatoData.IndexOf("M"), FormatoData.Count(x => x == 'M'));
            int dia = CortarValor(valor, FormatoData.IndexOf("d"), FormatoData.Count(x => x == 'd'));
            int hora = CortarValor(valor, FormatoData.IndexOfAny(new[] { 'h', 'H' }), FormatoData.Count(x => x == 'h' || x == 'H'));
            int minuto = CortarValor(valor, FormatoData.IndexOf("m"), FormatoData.Count(x => x == 'm'));
            int segundo = CortarValor(valor, FormatoData.IndexOf("s"), FormatoData.Count(x => x == 's'));
            // When every part reads 0, as with "00/00/0000", the result is null instead of a
            // DateTime.
            if (ano + mes + dia + hora + minuto + segundo <= 0)
            {
                return null;
            }
            // A year read below 100 is moved into the 2000s, so a read year of 7 becomes 2007.
            if (ano < 100)
            {
                ano += 2000;
            }
            return new DateTime(ano, mes, dia, hora, minuto, segundo);
        }
        private int CortarValor(string valor, int posicaoInicial, int quantidade)
        {
            try
            {
                // A slice past the end of the value raises FormatoDataInvalidoExcecao; non-digit
                // text makes int.Parse throw FormatException, which is not caught here.
                return posicaoInicial == -1 ? 0 : int.Parse(valor.Substring(posicaoInicial, quantidade));
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new FormatoDataInvalidoExcecao(FormatoData);
            }
        }

        public override object Ler(string linha)
        {
            string valor = base.Ler(linha);
            return !string.IsNullOrWhiteSpace(valor) ? CortarData(valor) : null;
        }
    }
}
