/*
 * Chooses the tint colour for a radio-button image, mirroring the image choice. Equal enum values
 * select the checked style's tint, and otherwise the unchecked style's tint is used. Both styles
 * are found in the first merged application dictionary holding the checkedImage or uncheckedImage
 * key.
 */
using MobileControls.Controls;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace MobileControls.Common.Converters
{
	public class RadioButtonTintConverter : BindableObject, IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Transparent is kept for a style that has no TintedCachedImage TintColor setter.
			var checkedImageTint = Color.Transparent;
			var uncheckedImageTint = Color.Transparent;

			// Any only tests for the setter and First then reads it, so First cannot fail here
			// once a match exists.
			if (((Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("checkedImage"))["checkedImage"]).Setters.Any(x => x.Property == TintedCachedImage.TintColorProperty))
			{
				checkedImageTint = (Color)((Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("checkedImage"))["checkedImage"]).Setters.First(x => x.Property == TintedCachedImage.TintColorProperty).Value;
			}

			if (((Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("uncheckedImage"))["uncheckedImage"]).Setters.Any(x => x.Property == TintedCachedImage.TintColorProperty))
			{
				uncheckedImageTint = (Color)((Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("uncheckedImage"))["uncheckedImage"]).Setters.First(x => x.Property == TintedCachedImage.TintColorProperty).Value;
			}

			// Compared with Enum.Equals, so both values must be of the same enum type to match.
			return ((Enum)values[0]).Equals((Enum)values[1])
				? checkedImageTint
				: uncheckedImageTint;
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
			=> throw new NotImplementedException();
	}
}
