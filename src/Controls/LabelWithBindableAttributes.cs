/*
 * Extends a label with an IsBold flag that is stored through the bindable property system and
 * defaults to false.
 */
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class LabelWithBindableAttributes : Label
    {
        public static readonly BindableProperty IsBoldProperty =
            BindableProperty.Create("IsBold", typeof(bool), typeof(bool), false);
        public bool IsBold
        {
            get => (bool)GetValue(IsBoldProperty);
            set => SetValue(IsBoldProperty, value);
        }
    }
}
