/*
 * A content page subtype that sends no orientation messages.
 */
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class PortraitPage : ContentPage
    {
        public PortraitPage()
        {
        }
    }
}
