/*
 * Reads an implied-decimal number by first removing every non-digit character. The last
 * QuantidadeCasas digits then become the fraction, so "012345" with two places gives 123.45. A
 * blank slice gives zero.
 */
using System.Globalization;
using System.Linq;

namespace Mivorio.LeitorArquivo.Atributos
{
    public class DadoDecimal : Dado
    {
        public int QuantidadeCasas { get; set; }
        public decimal TratarValor(string valor)
        {
            valor = new string(valor.Where(x => char.IsDigit(x)).ToArray());
            // The value needs at least QuantidadeCasas digits, or Substring throws.
            string inteiro = valor.Substring(0, valor.Length - QuantidadeCasas);
            decimal casasDecimais = QuantidadeCasas > 0 ?
                decimal.Parse($"0.{valor.Substring(valor.Length - QuantidadeCasas, QuantidadeCasas)}", CultureInfo.InvariantCulture) : decimal.Zero;
            return decimal.Parse(inteiro) + casasDecimais;
        }
        public override object Ler(string linha)
        {
            dynamic valor = base.Ler(linha);
            return !string.IsNullOrWhiteSpace(valor) ? TratarValor(valor) : decimal.Zero;
        }
    }
}
