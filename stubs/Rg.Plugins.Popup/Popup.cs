// Stand-in for Rg.Plugins.Popup, which no registry here serves: a PopupPage with the
// CloseWhenBackgroundIsClicked rule and the animation settings the XAML sets, and the popup stack
// that shows popup pages (appearing when pushed, disappearing when popped).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center }
}

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// The values are only stored and nothing animates here, whereas Rg.Plugins.Popup plays this
    /// animation on push and pop.
    /// </summary>
    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public ScaleAnimation Animation { get; set; }

        /// <summary>What the platform calls when the dimmed background around the popup is tapped.</summary>
        public async Task SendBackgroundClick()
        {
            if (CloseWhenBackgroundIsClicked)
                await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<Pages.PopupPage> stack = new List<Pages.PopupPage>();

        public IReadOnlyList<Pages.PopupPage> PopupStack => stack;

        /// <summary>
        /// A page already on the stack is added again, whereas Rg.Plugins.Popup throws
        /// InvalidOperationException.
        /// </summary>
        public Task PushAsync(Pages.PopupPage page)
        {
            stack.Add(page);
            page.Parent = Application.Current;
            var main = Application.Current?.MainPage;
            if (main != null)
                page.Layout(main.Bounds);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        /// <summary>
        /// An empty stack gives a completed task, whereas Rg.Plugins.Popup throws.
        /// </summary>
        public Task PopAsync() => stack.Any() ? RemovePageAsync(stack.Last()) : Task.CompletedTask;

        public Task RemovePageAsync(Pages.PopupPage page)
        {
            if (stack.Remove(page))
            {
                page.SendDisappearing();
                page.Parent = null;
            }
            return Task.CompletedTask;
        }
    }
}
