/*
 * Code-behind for a popup page built on MobileControlsBasePopupPage, with its XAML compiled at
 * build time.
 */
using MobileControls.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileControls.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonContextDialog : MobileControlsBasePopupPage
    {
        public CommonContextDialog() : base()
        {
            // Builds the XAML-defined content; without this call the popup shows none of its
            // markup.
            InitializeComponent();
        }
    }
}
