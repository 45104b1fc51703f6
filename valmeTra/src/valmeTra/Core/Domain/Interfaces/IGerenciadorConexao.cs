/*
 * Exposes one method that returns an IDadosConexao instance.
 */
namespace valmeTra.src.valmeTra.Core.Domain.Interfaces
{
    public interface IGerenciadorConexao
    {
        IDadosConexao ObterDadosConexao();
    }
}
