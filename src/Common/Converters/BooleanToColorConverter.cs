/*
 * Maps a bool to one of two colours, TrueColor or FalseColor, which XAML can override. A parameter
 * that parses as "true" swaps them, and a missing or unparsable parameter leaves the mapping as it
 * is. The bound value must be a bool, or the cast throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MobileControls.Common.Converters
{
    public class BooleanToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool invert = false;
            if (parameter != null)
                Boolean.TryParse(parameter.ToString(), out invert);

            if (invert)
                return (bool)value ? FalseColor : TrueColor;
            else
                return (bool)value ? TrueColor : FalseColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();

        public Color TrueColor { get; set; } = Color.FromHex("#FF70717D");
        public Color FalseColor { get; set; } = Color.FromHex("#FF90A6CE");
    }
}
