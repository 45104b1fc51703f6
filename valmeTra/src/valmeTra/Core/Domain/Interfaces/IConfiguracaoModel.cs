/*
 * Configuration model contract. IntegracaoModel loads it once, reads the current configuration
 * object and treats null as absent, updates the URLs and dashboard link, and saves them with
 * SalvarAsync.
 */
using IntegradorHubCount.Entidades.Padrao;
using Mivorio.Empresarial.BD.Tabelas.HubCount;
using System.ComponentModel;
using System.Threading.Tasks;

namespace valmeTra.src.valmeTra.Core.Domain.Interfaces
{
    public interface IConfiguracaoModel : INotifyPropertyChanged
    {
        void AtualizarLinkDashboard(string linkDashboard);
        void AtualizarUrlsIntegracao(RespostaConta dadosIntegracao);
        ConfiguracaoHubcount BuscarConfiguracao();
        Task CarregarConfiguracaoAsync();
        Task SalvarAsync();
    }
}
