using valmeTra.src.valmeTra.Aplicacao.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace valmeTra.src.valmeTra.UI.Componentes
{
	public partial class ConfiguracaoStatusIntegracaoControl : UserControl
	{
		public ConfiguracaoStatusIntegracaoControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Alterna a expansão do `Expander` associado ao cabeçalho clicado.
		/// </summary>
		private void HeaderBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (sender is Border border && border.Tag is Expander expander)
			{
				expander.IsExpanded = !expander.IsExpanded; // Alterna o estado
				// Marking the click handled keeps parent elements from reacting to the same click.
				e.Handled = true; // Evita que o evento se propague
			}
		}
	}
}
