/*
 * The popup base page from the popup plugin, with no added members.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class MobileControlsBasePopupPage : PopupPage
    {
        public MobileControlsBasePopupPage()
        {
        }
    }
}
