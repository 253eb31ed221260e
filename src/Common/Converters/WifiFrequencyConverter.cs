/*
 * Maps an EWifiFrequency value to display text for a Xamarin.Forms binding. It returns whichever
 * of the two settable label properties matches the band, so those labels can be supplied from
 * XAML.
 */
using MobileControls.Common.Converters;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MobileControls.Common.Converters
{
    public class WifiFrequencyConverter : IValueConverter
    {
        public string FrequencyTwoG { get; set; }
        public string FrequencyFiveG { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed EWifiFrequency. Unknown, and any number outside the named
            // members, gives an empty string.
            EWifiFrequency frequency = (EWifiFrequency)value;
            switch (frequency)
            {
                case EWifiFrequency.Unknown:
                    return "";

                case EWifiFrequency.TwoG:
                    return FrequencyTwoG;

                case EWifiFrequency.FiveG:
                    return FrequencyFiveG;

                default:
                    return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
