/*
 * Parses the trimmed slice as a long and boxes it as an int when it fits; unparsable or null text
 * gives 0.
 */
namespace Mivorio.LeitorArquivo.Atributos
{
    public class DadoNumerico : Dado
    {
        public override object Ler(string linha)
        {
            return long.TryParse(base.Ler(linha)?.Trim(), out long valor) ? 
                (valor >= int.MinValue && valor <= int.MaxValue ? (object)(int)valor : valor) : (object)0;
        }
    }
}
