/*
 * Maps a bool to TrueOpacity or FalseOpacity, by default fully shown or fully hidden. A parameter
 * that parses as true inverts the choice, so a true value with parameter "True" gives 0.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MobileControls.Common.Converters
{
    public class BooleanToOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool invert = false;
            if (parameter != null)
                Boolean.TryParse(parameter.ToString(), out invert);

            if (invert)
                return (bool)value ? FalseOpacity : TrueOpacity;
            else
                return (bool)value ? TrueOpacity : FalseOpacity;
        }

        /// <summary>
        /// Negates the incoming value, which must itself be a bool.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => !(bool)value;

        public float TrueOpacity { get; set; } = 1f;
        public float FalseOpacity { get; set; } = 0f;
    }
}
