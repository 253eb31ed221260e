/*
 * Opens CommonDialog through the app's navigation service and checks what it shows and how its
 * buttons, back button and background respond. Config builds a dialog with a "No" button that has
 * no action and a "Yes" button that runs the given action. Buttons finds each button as the
 * StackLayout parenting a LabelWithBindableAttributes, in order. Host.Start empties the popup
 * stack first, so PopupStack assertions see only the dialog the test opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MobileControls.Controls;
using MobileControls.Dialogs;
using MobileControls.Model.ControlModels;
using MobileControls.Models;
using MobileControls.ViewModels.CommonPages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace MobileControls.Tests
{
    public class MessageDialogTests
    {
        /// <summary>
        /// Public so the other dialog test classes can find buttons the same way.
        /// </summary>
        public static List<StackLayout> Buttons(Page dialog) =>
            dialog.Descendants().OfType<LabelWithBindableAttributes>().Select(label => (StackLayout)label.Parent).ToList();

        /// <summary>
        /// Tests that never tap "Yes" pass null for the action.
        /// </summary>
        static CommonDialogConfig Config(Func<Task> action) => new CommonDialogConfig("Title", "Message", "warning.png")
        {
            Buttons = new List<DialogButton> { new DialogButton { ButtonText = "No" }, new DialogButton { ButtonText = "Yes", ButtonAction = action } }
        };

        [Fact]
        public void InitMergesTheResourcesAndRegisterPagesOpensBothDialogs()
        {
            var app = Host.Start();
            Assert.Contains(app.Resources.MergedDictionaries, dictionary => dictionary is MobileControlsResourceDictionary);
            // Each dialog reads its config under its own parameter key: "commonDialogConfig" for
            // CommonDialog and "config" for CommonContextDialog.
            Assert.IsType<CommonDialog>(app.Open<Page>("CommonDialog", "commonDialogConfig", Config(null)));
            Assert.IsType<CommonContextDialog>(app.Open<Page>("CommonContextDialog", "config", new ContextDialogConfig()));
        }

        [Fact]
        public void ShowsTitleTextImageAndButtonsAndATapRunsTheActionAndCloses()
        {
            var app = Host.Start();
            var ran = 0;
            var dialog = app.Open<CommonDialog>("CommonDialog", "commonDialogConfig", Config(() => { ran++; return Task.CompletedTask; }));

            Assert.Equal("Title", ((Label)dialog.FindByName<ContentView>("titleView").Content).Text);
            Assert.Equal("Message", ((Label)dialog.FindByName<ContentView>("contentView").Content).Text);
            Assert.Equal("warning.png", ((FileImageSource)dialog.FindByName<Image>("icon").Source).File);
            var buttons = Buttons(dialog);
            Assert.Equal(new[] { "No", "Yes" }, buttons.Select(button => ((Label)button.Children[0]).Text));
            Assert.Equal("Double tap to select", AutomationProperties.GetHelpText(buttons[1]));
            Assert.Equal(170, ((CommonDialogViewModel)dialog.BindingContext).ButtonWidthRequest);
            // A DialogButton whose Style is null falls back to black, non-bold text.
            var plain = new DialogButton { Style = null };
            Assert.Equal(Color.Black, plain.TextColor);
            Assert.False(plain.IsBold);

            // Host.Tap executes the button's command directly. The action runs once, and the
            // dialog closes because CloseAutomaticallyWhenPressingButtons is left at its default.
            Host.Tap(buttons[1]);
            Assert.Equal(1, ran);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public void StaysOpenAfterATapWhenNotClosingAutomatically()
        {
            var app = Host.Start();
            var ran = 0;
            var config = Config(() => { ran++; return Task.CompletedTask; });
            config.CloseAutomaticallyWhenPressingButtons = false;
            var dialog = app.Open<CommonDialog>("CommonDialog", "commonDialogConfig", config);

            Host.Tap(Buttons(dialog)[1]);
            Assert.Equal(1, ran);
            Assert.Contains(dialog, PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public void BackButtonClosesOnlyWhenTheBackgroundMayCloseIt()
        {
            var app = Host.Start();
            var config = Config(null);
            config.CloseWhenBackgroundIsClicked = false;
            var dialog = app.Open<CommonDialog>("CommonDialog", "commonDialogConfig", config);
            // The back button reports the press as handled even though the dialog stays open. A
            // background click is also ignored while CloseWhenBackgroundIsClicked is false.
            Assert.True(dialog.SendBackButtonPressed());
            dialog.SendBackgroundClick().Wait();
            Assert.Contains(dialog, PopupNavigation.Instance.PopupStack);

            // The flag is changed on the config after the dialog opened, and the next back press
            // closes the dialog, so the flag is read at press time.
            config.CloseWhenBackgroundIsClicked = true;
            dialog.SendBackButtonPressed();
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public void AnActionThatThrowsIsLogged()
        {
            var app = Host.Start();
            // The exception does not escape the tap. It is written to the console with its type
            // and message, and the test expects the logged method name to be Config.
            var dialog = app.Open<CommonDialog>("CommonDialog", "commonDialogConfig", Config(() => throw new InvalidOperationException("save failed")));
            var console = Host.Console(() => Host.Tap(Buttons(dialog)[1]));
            Assert.Contains("Crashes error: InvalidOperationException: save failed", console);
            Assert.Contains("MethodName=Config", console);
        }
    }
}
