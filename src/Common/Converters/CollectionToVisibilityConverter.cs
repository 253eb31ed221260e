/*
 * Returns true when the bound value is a non-empty sequence and false for null. The cast needs an
 * IEnumerable of a reference type; any other value makes it throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace MobileControls.Common.Converters
{
    public class CollectionToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var collection = (IEnumerable<object>)value;
            return collection != null && collection.Any();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();
    }
}
