/*
 * Code-behind for a Xamarin.Forms content view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileControls.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadioButtonView : ContentView
    {
        public RadioButtonView()
        {
            // Builds the XAML-declared content; without this call the view shows nothing.
            this.InitializeComponent();
        }
    }
}
