using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace valmeTra.src.valmeTra.UI.Conversores
{
	/// <summary>
	/// Shows the element while the bound value has no visible text; "Inverted" shows it only when
	/// text is present.
	/// </summary>
	public class ConversorEstadoAtualizeDadosParaVisibilidade : IValueConverter
	{
		public object Convert(object valor, Type tipoAlvo, object parametro, CultureInfo cultura)
		{
			// Check if the value is null, empty, or whitespace
			bool isNullOrEmpty = string.IsNullOrWhiteSpace(valor?.ToString());

			// If the parameter is "Inverted", invert the logic
			if (parametro is string param && param.Equals("Inverted", StringComparison.OrdinalIgnoreCase))
			{
				isNullOrEmpty = !isNullOrEmpty;
			}

			// Return Visible if the logic evaluates to true, otherwise Collapsed
			return isNullOrEmpty ? Visibility.Visible : Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
