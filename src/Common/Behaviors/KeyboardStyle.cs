/*
 * Attached KeyboardFlags that a style can set on an Entry: the entry gets a keyboard created with
 * those flags, such as CapitalizeSentence.
 */
using Xamarin.Forms;

namespace MobileControls.Common.Behaviors
{
    public static class KeyboardStyle
    {
        public static readonly BindableProperty KeyboardFlagsProperty =
            BindableProperty.CreateAttached("KeyboardFlags", typeof(KeyboardFlags), typeof(KeyboardStyle), KeyboardFlags.None,
                propertyChanged: OnKeyboardFlagsChanged);

        public static KeyboardFlags GetKeyboardFlags(BindableObject view) => (KeyboardFlags)view.GetValue(KeyboardFlagsProperty);

        public static void SetKeyboardFlags(BindableObject view, KeyboardFlags value) => view.SetValue(KeyboardFlagsProperty, value);

        private static void OnKeyboardFlagsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is Entry entry)
            {
                entry.Keyboard = Keyboard.Create((KeyboardFlags)newValue);
            }
        }
    }
}
