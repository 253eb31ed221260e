/*
 * Switch that carries a tint colour as a hex string, bound two-way.
 */
namespace MobileControls.Controls
{
    using Xamarin.Forms;

    public class CustomSwitch : Switch
    {
        public string TintColorHex
        {
            get { return (string)GetValue(TintColorHexProperty); }
            set { SetValue(TintColorHexProperty, value); }
        }

        /// <summary>
        /// The string is stored as given and nothing here parses it.
        /// </summary>
        public static readonly BindableProperty TintColorHexProperty = BindableProperty.Create(nameof(TintColorHex), typeof(string), typeof(CustomSwitch), "#FFC81C5D", BindingMode.TwoWay);
    }
}
