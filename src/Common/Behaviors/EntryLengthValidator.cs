/*
 * Caps how much text a Xamarin.Forms Entry can hold. Once attached, the behavior listens for text
 * changes and puts back the previous text whenever the new text is longer than MaxLength. It also
 * copies the entry's binding context onto itself, so MaxLength can be bound to a view-model
 * property. Both handlers are removed on detach.
 */
using System;
using Xamarin.Forms;

namespace MobileControls.Common.Behaviors
{
    public class EntryLengthValidator : Behavior<Entry>
    {
        /// <summary>
        /// The default is 0, so if no value is set any non-empty text is reverted and the entry
        /// stays empty.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
        BindableProperty.Create("MaxLength", typeof(int),
                 typeof(EntryLengthValidator), 0, BindingMode.TwoWay, propertyChanged: null);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);

            // Behaviors do not inherit the element's binding context, so it is copied here and
            // refreshed in Bindable_BindingContextChanged.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += Bindable_BindingContextChanged;
            bindable.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);

            bindable.TextChanged -= OnEntryTextChanged;
            bindable.BindingContextChanged -= Bindable_BindingContextChanged;
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;

            if (entry.Text != null && entry.Text.Length > MaxLength)
            {
                // The handler is unhooked while the old text is restored, so the assignment's own
                // TextChanged event does not re-enter this method.
                entry.TextChanged -= OnEntryTextChanged;
                entry.Text = e.OldTextValue;
                entry.TextChanged += OnEntryTextChanged;
            }
        }

        void Bindable_BindingContextChanged(object sender, EventArgs e)
        {
            if (sender is BindableObject view)
            {
                BindingContext = view.BindingContext;
            }
        }
    }
}
