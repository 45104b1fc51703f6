using System.Threading.Tasks;

namespace valmeTra.src.valmeTra.Core.Domain.Interfaces
{
    public interface IServicoIntegracaoDashboard
    {
        /// <summary>
        /// Gera o link de acesso ao dashboard.
        /// </summary>
        Task<string> GerarLinkDashboard();
        /// <summary>
        /// Returns false when the refresh fails. The link should be generated only after it returns
        /// true.
        /// </summary>
        Task<bool> ProcessarAtualizacaoDashboard();
    }
}
