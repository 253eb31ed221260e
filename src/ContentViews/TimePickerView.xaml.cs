/*
 * Code-behind for a time picker whose XAML binds a looping SfPicker to Time and a two-way
 * SelectedTime. When the selection changes and the accessibility service reports that it is
 * enabled, the selected column values are joined with spaces and announced. Any exception is
 * logged and not rethrown.
 */
using MobileControls.Common;
using MobileControls.Common.DependencyService;
using MobileControls.Common.Utils;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileControls.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimePickerView : ContentView
    {
        public TimePickerView()
        {
            InitializeComponent();
        }

        private void SfPicker_SelectionChanged(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            try
            {
                // NewValue is cast to the multi-column selection collection. A value of another
                // type throws InvalidCastException, which the catch below logs.
                ObservableCollection<object> selection = (ObservableCollection<object>)e.NewValue;
                if (DependencyService.Get<IAccessibilityService>().IsAccessibilityEnabled())
                {
                    // Only selections of two or three columns are spoken. For example, "10" and
                    // "30" are announced as "10 30". Any other count announces nothing.
                    if (selection.Count == 2)
                    {
                        DependencyService.Get<IAccessibilityService>().SendAccessibilityText(string.Format("{0} {1}", selection[0].ToString(), selection[1].ToString()));
                    }

                    if (selection.Count == 3)
                    {
                        DependencyService.Get<IAccessibilityService>().SendAccessibilityText(string.Format("{0} {1} {2}", selection[0].ToString(), selection[1].ToString(), selection[2].ToString()));
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.LogException(exc, this);
            }

        }

    }
}
