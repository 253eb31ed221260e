/*
 * Tells a radio-button row whether its option is the selected one: true when the two bound enum
 * values are equal, as RadioButtonImageConverter and RadioButtonTintConverter decide.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MobileControls.Common.Converters
{
	public class RadioButtonTriggerConverter : BindableObject, IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			return ((Enum)values[0]).Equals((Enum)values[1]);
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
			=> throw new NotImplementedException();
	}
}
