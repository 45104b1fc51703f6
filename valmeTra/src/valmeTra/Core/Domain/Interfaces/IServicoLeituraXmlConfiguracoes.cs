/*
 * Maps a path string to a string value, with separate methods for connection and initial settings.
 */
namespace valmeTra.src.valmeTra.Core.Domain.Interfaces
{
    public interface IServicoLeituraXmlConfiguracoes
    {
        string ObterValorConexao(string caminho);
        string ObterValorConfiguracaoInicial(string caminho);
    }
}
