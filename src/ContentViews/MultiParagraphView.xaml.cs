/*
 * Code-behind for a content view whose layout comes from XAML compiled at build time.
 */
using MobileControls.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileControls.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiParagraphView : ContentView
    {
        public MultiParagraphView()
        {
            // Builds the children declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
