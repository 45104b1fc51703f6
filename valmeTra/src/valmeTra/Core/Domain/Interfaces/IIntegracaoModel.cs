/*
 * Read-only contract of the integration view model: the busy flag, icon, status list and
 * last-integration text, plus the initialization and integration runs that IntegracaoModel
 * implements.
 */
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace valmeTra.src.valmeTra.Core.Domain.Interfaces
{
    public interface IIntegracaoModel : INotifyPropertyChanged
    {
        BitmapImage IconeBotaoAtualizar { get; }
        bool IsAtualizandoDados { get; }
        ObservableCollection<StatusIntegracao> StatusIntegracao { get; }
        string TextoUltimaIntegracao { get; }
        Task ProcessarIntegracaoAsync();
        Task InicializarAsync();
    }
}
