/*
 * A list view subtype whose constructor adds nothing to the base.
 */
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class ListViewNoScroll : ListView
    {
        public ListViewNoScroll()
        {

        }
    }
}
