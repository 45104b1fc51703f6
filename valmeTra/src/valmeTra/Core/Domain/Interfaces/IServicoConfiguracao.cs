/*
 * Loads and saves the configuration object asynchronously, as a matching pair of operations.
 */
using Mivorio.Empresarial.BD.Tabelas.HubCount;
using System.Threading.Tasks;

namespace valmeTra.src.valmeTra.Core.Domain.Interfaces
{
    public interface IServicoConfiguracao
    {
        Task<ConfiguracaoHubcount> CarregarConfiguracaoAsync();
        Task SalvarConfiguracaoAsync(ConfiguracaoHubcount config);
    }
}
