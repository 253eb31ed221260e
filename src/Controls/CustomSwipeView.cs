/*
 * SwipeView whose two-way IsOpened property opens or closes the view with animation each time the
 * value changes.
 */
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class CustomSwipeView : SwipeView
    {
        public static readonly BindableProperty IsOpenedProperty =
            BindableProperty.Create(nameof(IsOpened), typeof(bool), typeof(CustomSwipeView), default(bool), BindingMode.TwoWay, propertyChanged: IsOpenedPropertyChanged);

        public bool IsOpened
        {
            get => (bool)GetValue(IsOpenedProperty);
            set => SetValue(IsOpenedProperty, value);
        }

        private static void IsOpenedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The value may be set from any thread, so the open or close is queued onto the main
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                var current = ((CustomSwipeView)bindable);

                // True always opens the left items; false closes the view.
                if ((bool)newValue)
                    current.Open(OpenSwipeItem.LeftItems, true);
                else
                    current.Close(true);
            });
        }
    }
}
