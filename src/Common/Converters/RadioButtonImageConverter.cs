/*
 * Chooses the radio-button image file, treating the option as selected when the two bound enum
 * values are equal. The file name is read from the CachedImage Source setter of the checkedImage
 * or uncheckedImage style. That style is taken from the first merged dictionary of the application
 * resources that contains the key.
 */
using FFImageLoading.Forms;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace MobileControls.Common.Converters
{
	public class RadioButtonImageConverter : BindableObject, IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Throws if either style, its Source setter or a FileImageSource value is missing.
			return ((Enum)values[0]).Equals((Enum)values[1])
				? ((FileImageSource)((Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("checkedImage"))["checkedImage"]).Setters.First(x => x.Property == CachedImage.SourceProperty).Value).File
				: ((FileImageSource)((Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("uncheckedImage"))["uncheckedImage"]).Setters.First(x => x.Property == CachedImage.SourceProperty).Value).File;
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
			=> throw new NotImplementedException();
	}
}
