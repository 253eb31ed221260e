/*
 * A TimePicker subclass that adds no members or behaviour of its own.
 */
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class BorderlessTimePicker : TimePicker
    {
        public BorderlessTimePicker()
        {
        }
    }
}
