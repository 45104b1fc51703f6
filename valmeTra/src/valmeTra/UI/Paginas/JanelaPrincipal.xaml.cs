/*
 * Main window that only loads its XAML; App startup assigns its DataContext.
 */
using valmeTra.src.valmeTra.Aplicacao.ViewModels;
using System.Windows;

namespace valmeTra.src.valmeTra.UI.Paginas
{
	public partial class JanelaPrincipal : Window
	{
		public JanelaPrincipal()
		{
			this.InitializeComponent();
		}
	}
}
