using Xamarin.Forms;

namespace MobileControls.Controls
{
    /// <summary>
    /// Makes a scrollview that does not bounce at the top or bottom to remove scrollbar or movements when its not needed
    /// </summary>
    public class ScrollViewNoBounce : ScrollView
    {
        public ScrollViewNoBounce() { }
    }
}
