/*
 * Converts an integration status to Visible only when it is Cancelado, or, with the "Inverted"
 * parameter, only when it is not.
 */
using valmeTra.src.valmeTra.Core.Domain.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace valmeTra.src.valmeTra.UI.Conversores
{
	public class ConversorEstadoCanceladoParaVisibilidade : IValueConverter
	{
		public object Convert(object valor, Type targetType, object parametro, CultureInfo culture)
		{
			// Check for "Inverted" parameter
			bool inverted = parametro is string param && param.Equals("Inverted", StringComparison.OrdinalIgnoreCase);

			// Example: Concluido with "Inverted" gives isCancelado false, which is flipped to
			// true, so the result is Visible.
			if (valor is EStatusIntegracao estado)
			{
				bool isCancelado = estado == EStatusIntegracao.Cancelado;

				// Apply inversion if needed
				if (inverted)
				{
					isCancelado = !isCancelado;
				}

				return isCancelado ? Visibility.Visible : Visibility.Collapsed;
			}

			// Null or non-enum values always collapse, even when inverted.
			return Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
