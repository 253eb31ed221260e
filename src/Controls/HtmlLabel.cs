/*
 * A label subtype that adds no members; its constructor is empty.
 */
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class HtmlLabel : Label
    {
        public HtmlLabel()
        {
        }
    }
}
