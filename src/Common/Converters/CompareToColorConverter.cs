/*
 * Returns the SameColor or DifferentColor hex string, depending on whether the bound value matches
 * the parameter. A string parameter is compared with the value's ToString, so 5 matches "5"; any
 * other parameter is compared by reference.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MobileControls.Common.Converters
{
    public class CompareToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is string)
                return value?.ToString() == (string)parameter ? SameColor : DifferentColor;
            else
                return value == parameter ? SameColor : DifferentColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();

        public string SameColor { get; set; } = "#FFFDFDFD";
        public string DifferentColor { get; set; } = "#FF70717D";
    }
}
