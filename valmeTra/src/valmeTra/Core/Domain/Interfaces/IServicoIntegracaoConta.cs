/*
 * Declares two contracts: one runs the integration for a configuration, and the other returns an
 * account result whose Sucesso, Falhas and Valor IntegracaoModel reads.
 */
using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Entidades.Padrao;
using Mivorio.Empresarial.BD.Tabelas.HubCount;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;

namespace valmeTra.src.valmeTra.Core.Domain.Interfaces
{
    public interface IServicoIntegracao { 
        /// <summary>
        /// Receives IntegracaoModel's live collection, already filled with one entry per enabled
        /// option.
        /// </summary>
        Task ProcessarIntegracaoAsync(ConfiguracaoHubcount configuracao, ObservableCollection<StatusIntegracao> statusIntegracao);
    }

    public interface IServicoIntegracaoConta
    {
        Task<IResultado<RespostaConta>> ProcessarIntegracaoCliente();
    }
}
