using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Entidades.Padrao;
using System.Threading.Tasks;

namespace valmeTra.src.valmeTra.Core.Domain.Interfaces
{
    /// <summary>
    /// Runs the enabled items. It writes results into the rows of the given collection, which is
    /// bound to the UI.
    /// </summary>
    public interface IServicoIntegracao { 
        Task ProcessarIntegracaoAsync(Mivorio.Empresarial.BD.Tabelas.HubCount.ConfiguracaoHubcount configuracao, System.Collections.ObjectModel.ObservableCollection<global::valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns.StatusIntegracao> statusIntegracao);
    }

    public interface IServicoIntegracaoConta
    {
        /// <summary>
        /// The result holds the URLs passed to AtualizarUrlsIntegracao on success, or keyed
        /// failures shown as status rows.
        /// </summary>
        Task<IResultado<RespostaConta>> ProcessarIntegracaoCliente();
    }
}
