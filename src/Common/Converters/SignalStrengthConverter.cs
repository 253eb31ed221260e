/*
 * Maps an integer signal level to one of two icon file names.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MobileControls.Common.Converters
{
    public class SignalStrengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int intSignal = (int)value;
            // Values above -60 count as strong: -55 gives StrongSignalIcon, while -60 and -75 give
            // WeakSignalIcon. The value must be a boxed int, or the cast throws.
            if (intSignal > -60)
            {
                return StrongSignalIcon;
            }
            else
            {
                return WeakSignalIcon;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();

        public string StrongSignalIcon { get; set; } = "ic_wifi_h.png";
        public string WeakSignalIcon { get; set; } = "ic_wifi_m.png";
    }
}
