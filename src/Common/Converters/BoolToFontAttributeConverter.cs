/*
 * Turns a bound bool into Bold for true and None for false. A parameter whose text is "true"
 * reverses this, while a null parameter makes TryParse fail and keeps the normal mapping. The
 * value must be a bool, or the cast throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MobileControls.Common.Converters
{
    public class BoolToFontAttributeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var flag = false;
            Boolean.TryParse(parameter?.ToString(), out flag);

            if (flag)
            {
                return (bool)value ? FontAttributes.None : FontAttributes.Bold;
            }
            else
            {
                return (bool)value ? FontAttributes.Bold : FontAttributes.None;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
