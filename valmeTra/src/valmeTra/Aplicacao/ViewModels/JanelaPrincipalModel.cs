/*
 * Holds the configuration and integration models for the main window and exposes both through
 * read-only properties. Construction starts the integration model's initialization.
 */
using valmeTra.src.valmeTra.Core.Domain.Interfaces;
using System;

namespace valmeTra.src.valmeTra.Aplicacao.ViewModels
{
    public class JanelaPrincipalModel : IDisposable
    {
        private readonly IConfiguracaoModel _configuracaoViewModel;
        private readonly IIntegracaoModel _integracaoViewModel;
        private bool _disposed;

        public JanelaPrincipalModel(IConfiguracaoModel configuracaoViewModel, IIntegracaoModel integracaoViewModel)
        {
            _configuracaoViewModel = configuracaoViewModel ?? throw new ArgumentNullException(nameof(configuracaoViewModel));
            _integracaoViewModel = integracaoViewModel ?? throw new ArgumentNullException(nameof(integracaoViewModel));

            // The returned task is not awaited, so the constructor returns while the configuration
            // loads; the last-integration text is set when loading ends.
            _integracaoViewModel.InicializarAsync();
        }

        public IConfiguracaoModel Configuracao => _configuracaoViewModel;

        public IIntegracaoModel Integracao => _integracaoViewModel;

        public void Dispose()
        {
            // Only marks the instance disposed and suppresses finalization; later calls do
            // nothing.
            if (_disposed == false)
            {
                _disposed = true;
                GC.SuppressFinalize(this);
            }
        }
    }
}
