/*
 * Speaks each newly selected picker value through the platform accessibility service, but only
 * while that service reports accessibility as enabled, and logs any exception instead of letting
 * it escape the selection event.
 */
using System;
using MobileControls.Common.DependencyService;
using MobileControls.Common.Utils;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SelectionChangedEventArgs = Syncfusion.SfPicker.XForms.SelectionChangedEventArgs;

namespace MobileControls.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DatePickerView : ContentView
    {
        public DatePickerView()
        {
            InitializeComponent();
        }

        void picker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {                
                if (DependencyService.Get<IAccessibilityService>().IsAccessibilityEnabled())
                {
                    // A null NewValue makes ToString throw here, which lands in the catch and is
                    // logged.
                    DependencyService.Get<IAccessibilityService>().SendAccessibilityText(e.NewValue.ToString());
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(exception, this);
            }
        }
    }
}
