/*
 * Code-behind for a content view defined in XAML; the constructor only builds the markup through
 * InitializeComponent.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileControls.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarView : ContentView
    {

        public CalendarView()
        {
            InitializeComponent();
        }
    }
}
