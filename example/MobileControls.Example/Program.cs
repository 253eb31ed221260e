// The one short example: an app on the phone stand-in opens a message dialog of MobileControls
// through navigation, reads what the dialog shows, and taps one of its buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MobileControls.Controls;
using MobileControls.Dialogs;
using MobileControls.Model.ControlModels;
using MobileControls.Models;
using PhoneStandIn;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace MobileControls.Example
{
    /// <summary>
    /// Derives from Application, so Application.Current is this app once it exists; both navigation
    /// stubs push pages through Application.Current.
    /// </summary>
    public class ExampleApp : Application
    {
        /// <summary>
        /// This one instance is handed to MobileControls.Init and RegisterPages, and Main navigates
        /// through it. Its pages can only be reached under the names registered on it.
        /// </summary>
        public PageNavigationService NavigationService { get; } = new PageNavigationService();

        public ExampleApp()
        {
            // MainPage is set first. PopupNavigation.PushAsync lays each popup out at
            // MainPage.Bounds, and Phone.Start lays this page out at the full screen.
            MainPage = new NavigationPage(new ContentPage { Title = "Home" });
            MobileControls.Init(this, NavigationService);
            // NavigateAsync looks pages up by view class name and throws for a name that was never
            // registered. RegisterPages must therefore register CommonDialog on this same service.
            MobileControls.RegisterPages(NavigationService);
        }
    }

    public static class Program
    {
        public static void Main()
        {
            // Phone.Start sets the platform services before it calls the lambda, so the app's
            // constructor already runs against them.
            var app = Phone.Start(() => new ExampleApp());
            var saved = false;
            // Save's action flips the captured local saved. The last line reports that flag to
            // show whether the tap reached the action.
            var config = new CommonDialogConfig("Unsaved changes", "Do you want to save your changes?")
            {
                Buttons = new List<DialogButton>
                {
                    new DialogButton { ButtonText = "Cancel" },
                    new DialogButton { ButtonText = "Save", ButtonAction = () => { saved = true; return Task.CompletedTask; } }
                }
            };
            // Wait returns at once here, because the popup stack's PushAsync hands back a
            // completed task.
            app.NavigationService.NavigateAsync("CommonDialog", new NavigationParameters { { "commonDialogConfig", config } }).Wait();

            // PushAsync appends to the stack, so the dialog just opened is the last entry.
            var dialog = (CommonDialog)PopupNavigation.Instance.PopupStack.Last();
            Console.WriteLine($"Title: {((Label)dialog.FindByName<ContentView>("titleView").Content).Text}");
            Console.WriteLine($"Text: {((Label)dialog.FindByName<ContentView>("contentView").Content).Text}");
            // Each button is the StackLayout parent of a LabelWithBindableAttributes, collected in
            // visual-tree order. Index 1 is taken as Save, the second button in the config.
            var buttons = dialog.Descendants().OfType<LabelWithBindableAttributes>().Select(label => (StackLayout)label.Parent).ToList();
            Console.WriteLine($"Buttons: {string.Join(", ", buttons.Select(button => AutomationProperties.GetName(button)))}");
            Console.WriteLine($"Screen reader help of a button: {AutomationProperties.GetHelpText(buttons[1])}");

            // Single throws unless the button carries exactly one gesture recognizer.
            var tap = (TapGestureRecognizer)buttons[1].GestureRecognizers.Single();
            tap.Command.Execute(tap.CommandParameter);
            Console.WriteLine($"Tapped Save: its action ran: {saved}; the dialog is open: {PopupNavigation.Instance.PopupStack.Contains(dialog)}");
        }
    }
}
