/*
 * Modes that select lines by an identifier string; Nenhum keeps every line.
 */
namespace Mivorio.LeitorArquivo.Enumeradores
{
    public enum TipoIdentificacao
    {
        Nenhum,
        IniciandoCom,
        Contendo,
        FinalizandoCom
    }
}
