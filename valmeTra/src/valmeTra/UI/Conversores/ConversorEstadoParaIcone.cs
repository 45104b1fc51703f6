using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using valmeTra.src.valmeTra.Core.Domain.Enums;

namespace valmeTra.src.valmeTra.UI.Conversores
{
	/// <summary>
	/// Maps a status to a packed resource image, so the files must be built as resources at this
	/// path.
	/// </summary>
	public class ConversorEstadoParaIcone : IValueConverter
	{
		public object Convert(object valor, Type tipoAlvo, object parametro, CultureInfo cultura)
		{
			if (valor is EStatusIntegracao estado)
			{
				string basePath = "pack://application:,,,/src/valmeTra.UI/Imagens/";
				// Any state without a listed icon yields null, which leaves the image empty rather
				// than failing the binding.
				string caminhoIcone = estado switch
				{
					EStatusIntegracao.Carregando => basePath + "loader.gif",
					EStatusIntegracao.Concluido => basePath + "done.png",
					EStatusIntegracao.Erro => basePath + "error.png",
					EStatusIntegracao.Cancelado => basePath + "cancel.png",
					_ => null
				};

				if (caminhoIcone == null)
				{
					return null; // Retorna nulo se o estado não for reconhecido
				}

				// A failed load is logged and gives null so the binding never throws into the UI.
				try
				{
					// Cria e retorna o BitmapImage se o caminho for válido
					return new BitmapImage(new Uri(caminhoIcone, UriKind.Absolute));
				}
				catch (Exception ex)
				{
					System.Console.WriteLine($"Erro ao carregar o ícone para o estado {estado}: {ex.Message}");
					return null; // Retorna nulo em caso de erro na criação do BitmapImage
				}
			}
			else
			{
				// Null values also land here, since pattern matching never matches null.
				System.Console.WriteLine($"Valor inválido fornecido para conversão: {valor}");
				return null; // Retorna nulo se o valor não for do tipo esperado
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
