/*
 * Highlights a stack layout when the object it represents equals the currently selected object,
 * and raises StackSelected at that moment. StackObject and SelectedObject share one change
 * callback, so changing either one reruns the comparison. SelectedColor has no callback, so
 * changing it does not repaint a layout that is already selected.
 */
using System;
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class SelectableStackLayout : StackLayout
    {
        /// <summary>
        /// Raised with null event arguments, and only when the callback finds a match.
        /// </summary>
        public event EventHandler StackSelected;

        public static BindableProperty StackObjectProperty = BindableProperty.Create("StackObject", typeof(Object), typeof(SelectableStackLayout), null, BindingMode.OneWay, null, SelectedChanged);

        public static BindableProperty SelectedObjectProperty = BindableProperty.Create("SelectedObject", typeof(Object), typeof(SelectableStackLayout), null, BindingMode.OneWay, null, SelectedChanged);

        public static BindableProperty SelectedColorProperty = BindableProperty.Create("SelectedColor", typeof(Color), typeof(SelectableStackLayout), Color.Transparent, BindingMode.OneWay, null, null);

        private static void SelectedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var stackLayout = (SelectableStackLayout)bindable;

            // Any null, a type mismatch or unequal values clears the background. For example, two
            // boxed ints 3 and 3 match, but an int 3 and a long 3 differ in type and stay
            // transparent.
            if (stackLayout.SelectedObject == null || stackLayout.StackObject == null || stackLayout.StackObject.GetType() != stackLayout.SelectedObject.GetType() || !Equals(stackLayout.StackObject, stackLayout.SelectedObject))
            {
                stackLayout.BackgroundColor = Color.Transparent;
            }
            else
            {
                stackLayout.BackgroundColor = stackLayout.SelectedColor;
                // Deselection runs the other branch and raises nothing.
                stackLayout.StackSelected?.Invoke(stackLayout, null);
            }
        }

        public Color SelectedColor
        {
            set { SetValue(SelectedColorProperty, value); }
            get { return (Color)GetValue(SelectedColorProperty); }
        }

        public object StackObject
        {
            set { SetValue(StackObjectProperty, value); }
            get { return GetValue(StackObjectProperty); }
        }

        public object SelectedObject
        {
            set { SetValue(SelectedObjectProperty, value); }
            get { return GetValue(SelectedObjectProperty); }
        }
    }
}
