/*
 * Returns the sliced text trimmed of surrounding whitespace, or null for a null line.
 */
namespace Mivorio.LeitorArquivo.Atributos
{
    public class DadoTexto : Dado
    {
        public override object Ler(string linha)
        {
            dynamic valor = base.Ler(linha);
            return valor?.Trim();
        }
    }
}
