/*
 * Collapses an expander when a shared selected object is cleared or refers to a different item of
 * the same type. Expanders bound to one selection therefore close unless they hold it. Only
 * SelectedObject triggers the check.
 */
namespace MobileControls.Controls
{
    using Xamarin.CommunityToolkit.UI.Views;
    using Xamarin.Forms;

    public class SingleOpenExpander : Expander
    {
        /// <summary>
        /// This property has no change callback, so assigning ExpanderObject alone leaves
        /// IsExpanded unchanged.
        /// </summary>
        public static BindableProperty ExpanderObjectProperty = BindableProperty.Create("ExpanderObject", typeof(object), typeof(SingleOpenExpander), null);

        public static BindableProperty SelectedObjectProperty = BindableProperty.Create("SelectedObject", typeof(object), typeof(SingleOpenExpander), null, BindingMode.OneWay, null, SelectedChanged);

        private static void SelectedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var c = (SingleOpenExpander)bindable;
            // Unlike the selectable stack layout, a type mismatch does not collapse the expander.
            // With ExpanderObject a string and SelectedObject an int, the current state is kept. A
            // match never opens the expander either.
            if (c.SelectedObject == null || c.ExpanderObject == null
                || (c.ExpanderObject.GetType() == c.SelectedObject.GetType() && !Equals(c.ExpanderObject, c.SelectedObject)))
            {
                c.IsExpanded = false;
            }
        }

        public object ExpanderObject
        {
            set { SetValue(ExpanderObjectProperty, value); }
            get { return GetValue(ExpanderObjectProperty); }
        }

        public object SelectedObject
        {
            set { SetValue(SelectedObjectProperty, value); }
            get { return GetValue(SelectedObjectProperty); }
        }
    }
}
