// Stand-in for Syncfusion.Xamarin.SfPicker, which no registry here serves: a picker of the
// ItemsSource values (for a multi-column picker, one collection per column); a choice sets
// SelectedItem (two-way: the value, or a collection of one value per column) and raises
// SelectionChanged with the old and new value.
using System;
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public enum PickerMode { Default }

    public class SelectionChangedEventArgs : EventArgs
    {
        public object OldValue { get; set; }
        public object NewValue { get; set; }
    }

    /// <summary>
    /// Unlike the Syncfusion picker, this stub draws nothing. A choice is made only by setting
    /// SelectedItem, and plain properties such as BorderColor, ShowHeader or EnableLooping are
    /// stored with no effect.
    /// </summary>
    public class SfPicker : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfPicker));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((SfPicker)bindable).SelectionChanged?.Invoke(bindable,
                    new SelectionChangedEventArgs { OldValue = oldValue, NewValue = newValue }));

        public static readonly BindableProperty PickerHeightProperty =
            BindableProperty.Create(nameof(PickerHeight), typeof(double), typeof(SfPicker), 0d);

        public static readonly BindableProperty PickerWidthProperty =
            BindableProperty.Create(nameof(PickerWidth), typeof(double), typeof(SfPicker), 0d);

        public static readonly BindableProperty SelectedItemTextColorProperty =
            BindableProperty.Create(nameof(SelectedItemTextColor), typeof(Color), typeof(SfPicker), Color.Default);

        public static readonly BindableProperty UnSelectedItemTextColorProperty =
            BindableProperty.Create(nameof(UnSelectedItemTextColor), typeof(Color), typeof(SfPicker), Color.Default);

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public double PickerHeight { get => (double)GetValue(PickerHeightProperty); set => SetValue(PickerHeightProperty, value); }
        public double PickerWidth { get => (double)GetValue(PickerWidthProperty); set => SetValue(PickerWidthProperty, value); }
        public Color SelectedItemTextColor { get => (Color)GetValue(SelectedItemTextColorProperty); set => SetValue(SelectedItemTextColorProperty, value); }
        public Color UnSelectedItemTextColor { get => (Color)GetValue(UnSelectedItemTextColorProperty); set => SetValue(UnSelectedItemTextColorProperty, value); }
        public Color BorderColor { get; set; }
        public bool ShowColumnHeader { get; set; }
        public bool ShowHeader { get; set; }
        public bool ShowFooter { get; set; }
        public bool EnableLooping { get; set; }
        public PickerMode PickerMode { get; set; }
    }
}
