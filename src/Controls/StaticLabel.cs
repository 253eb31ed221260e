/*
 * Label subclass that adds a bindable StaticSize value of type double, stored through the bindable
 * property system.
 */
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class StaticLabel : Xamarin.Forms.Label
    {
        /// <summary>
        /// Defaults to 15.0 whenever no value is set or bound.
        /// </summary>
        public static readonly BindableProperty StaticSizeProperty =
            BindableProperty.Create("StaticSize", typeof(double), typeof(StaticLabel), 15.0);

        public double StaticSize
        {
            get { return (double)GetValue(StaticSizeProperty); }
            set { SetValue(StaticSizeProperty, value); }
        }
    }
}
