/*
 * User control that exposes the selected tab index as a bindable property.
 */
using System.Windows;
using System.Windows.Controls;

namespace valmeTra.src.valmeTra.UI.Componentes
{
	public partial class RodapeControl : UserControl
	{
		/// <summary>
		/// Registered as a dependency property defaulting to 0, so XAML can bind it.
		/// </summary>
		public static readonly DependencyProperty TabIndexSelecionadoProperty =
			DependencyProperty.Register("TabIndexSelecionado", typeof(int), typeof(RodapeControl), new PropertyMetadata(0));

		public RodapeControl()
		{
			this.InitializeComponent();
		}

		public int TabIndexSelecionado
		{
			get => (int)GetValue(TabIndexSelecionadoProperty);
			set => SetValue(TabIndexSelecionadoProperty, value);
		}
	}
}
