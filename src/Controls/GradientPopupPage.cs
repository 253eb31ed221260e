/*
 * Gives the shared popup base page the same pair of bindable start and end colours as the gradient
 * content page. Each colour defaults to white.
 */
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class GradientPopupPage : MobileControlsBasePopupPage
    {
        public Color StartColor
        {
            get { return (Color)GetValue(StartColorProperty); }
            set { SetValue(StartColorProperty, value); }
        }
        public Color EndColor
        {
            get { return (Color)GetValue(EndColorProperty); }
            set { SetValue(EndColorProperty, value); }
        }

        /// <summary>
        /// These static fields are shared by every popup page, while each page keeps its own value
        /// through GetValue and SetValue.
        /// </summary>
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create("StartColor", typeof(Color), typeof(Color), Color.White);
        public static readonly BindableProperty EndColorProperty = BindableProperty.Create("EndColor", typeof(Color), typeof(Color), Color.White);
    }
}
