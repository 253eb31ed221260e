/*
 * Defines an attached Errors property that any bindable element can carry, and shows a view's
 * errors as a border. A non-empty list adds a MobileControlsBorderEffect unless the view has one,
 * and an empty list removes it. The default is Validator.EmptyErrorsCollection, and the binding
 * is one way, so values flow from a source such as a view model.
 */
using MobileControls.Common.Effects;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace MobileControls.Common.Validation
{
    public static class Validation
    {
        public static readonly BindableProperty ErrorsProperty =
            BindableProperty.CreateAttached("Errors",
                typeof(ReadOnlyCollection<string>),
                typeof(Validation),
                Validator.EmptyErrorsCollection,
                BindingMode.OneWay,
                propertyChanged: OnPropertyErrorsChanged);

        public static ReadOnlyCollection<string> GetErrors(BindableObject element) =>
            (ReadOnlyCollection<string>)element.GetValue(ErrorsProperty);

        public static void SetErrors(BindableObject element, ReadOnlyCollection<string> value) =>
            element.SetValue(ErrorsProperty, value);

        private static void OnPropertyErrorsChanged(BindableObject element, object oldValue, object newValue)
        {
            // Elements that are not views are ignored. A null old or new value also skips the
            // update, so setting null leaves any current border unchanged.
            if (!(element is View view) || oldValue is null || newValue is null)
            {
                return;
            }

            var errors = (ReadOnlyCollection<string>)newValue;

            if (errors.Any())
            {
                if (!view.Effects.Any(e => e is MobileControlsBorderEffect))
                    view.Effects.Add(new MobileControlsBorderEffect());
            }
            else
            {
                // The effect is found by its type, so whichever border instance was added earlier
                // is the one removed.
                var effectToRemove = view.Effects.FirstOrDefault(e => e is MobileControlsBorderEffect);
                if (effectToRemove != null)
                {
                    view.Effects.Remove(effectToRemove);
                }
            }
        }
    }
}
