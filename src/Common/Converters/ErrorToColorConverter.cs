/*
 * Picks a colour from a bool error flag, where true means an error.
 */
using MobileControls.ContentViews;
using MobileControls.Models;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MobileControls.Common.Converters
{
    public class ErrorToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With an EntryView as parameter, its EntryContent binding context supplies ErrorColor
            // for true and PlaceholderColor for false; otherwise InvalidColor and ValidColor are
            // used.
            if (parameter is EntryView)
                return (bool)value ? ((EntryContent)((EntryView)parameter).BindingContext).ErrorColor : ((EntryContent)((EntryView)parameter).BindingContext).PlaceholderColor;
            else
                return (bool)value ? InvalidColor : ValidColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();

        public Color ValidColor { get; set; } = Color.FromHex("#FFAAAAAA");
        public Color InvalidColor { get; set; } = Color.FromHex("#FFC81C5D");
    }
}
