/*
 * Computes a dialog button width from the available width, bound as value, and a CommonDialog
 * passed as parameter.
 */
using MobileControls.Dialogs;
using MobileControls.ViewModels.CommonPages;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MobileControls.Common.Converters
{
	public class ButtonWidthConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				if (value is double && parameter is CommonDialog)
				{
					var viewModel = ((CommonDialog)parameter).BindingContext as CommonDialogViewModel;
					if (viewModel != null)
					{
						// When buttons are centered, the width is shared evenly, so 300 across
						// three buttons gives 100 each; otherwise -1 is returned.
						if (viewModel.CommonDialogConfig.ButtonsCentered)
						{
							return (double)value / viewModel.Buttons.Count;
						}
						else
						{
							return -1;
						}
					}
				}

				// Any other input, or any exception, yields a fixed width of 100.
				return 100;
			}
			catch
			{
				return 100;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			=> throw new NotImplementedException();
	}
}
