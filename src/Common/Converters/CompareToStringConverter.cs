/*
 * Chooses SameText or DifferentText by comparing the bound value with the parameter; both texts
 * are null until set in XAML.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MobileControls.Common.Converters
{
    public class CompareToStringConverter : IValueConverter
    {
        public string SameText { get; set; }
        public string DifferentText { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // String parameters match the value's text form, while other parameters match only the
            // same object reference.
            if (parameter is string)
                return value?.ToString() == (string)parameter ? SameText : DifferentText;
            else
                return value == parameter ? SameText : DifferentText;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();
    }
}
