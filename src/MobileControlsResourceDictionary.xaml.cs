/*
 * Code-behind for a resource dictionary whose entries are declared in compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileControls.Controls;

namespace MobileControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MobileControlsResourceDictionary : ResourceDictionary
    {
        public MobileControlsResourceDictionary()
        {
            // Without this call the dictionary holds none of the entries declared in its XAML.
            InitializeComponent();
        }
    }
}
