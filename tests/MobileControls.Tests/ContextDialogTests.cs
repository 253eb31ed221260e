/*
 * Checks the context dialog opened from a ContextDialogConfig that has a title, a cancel row and
 * three items: one with an icon, a text colour and an action, one disabled, and one plain. The
 * tests look at how each item row is drawn, then tap rows through the host. They check that the
 * action runs and that an exception from it is written to the console instead of escaping the tap.
 * They also check that both an item tap and the cancel row empty the popup stack.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MobileControls.Controls;
using MobileControls.Dialogs;
using MobileControls.Model.ControlModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace MobileControls.Tests
{
    public class ContextDialogTests
    {
        /// <summary>
        /// Finds the one tappable row (a StackLayout with a gesture recognizer) whose accessibility
        /// name is the item text. Single throws when none or several match.
        /// </summary>
        static StackLayout Row(Page dialog, string text) =>
            dialog.Descendants().OfType<StackLayout>().Single(row => row.GestureRecognizers.Any() && AutomationProperties.GetName(row) == text);

        /// <summary>
        /// Opens the dialog under the name "CommonContextDialog" with the config as its "config"
        /// parameter. Only the first item gets the given action.
        /// </summary>
        static CommonContextDialog Open(TestApp app, Func<Task> action) => app.Open<CommonContextDialog>("CommonContextDialog", "config", new ContextDialogConfig
        {
            Title = "Room",
            ShowCancel = true,
            CancelText = "Close",
            ContextItems = new ObservableCollection<ContextDialogItem>
            {
                new ContextDialogItem { Text = "Rename", Icon = "edit.png", TextColor = Color.Blue, Action = action },
                new ContextDialogItem { Text = "Move", IsEnabled = false },
                new ContextDialogItem { Text = "Delete room" }
            }
        });

        [Fact]
        public void ShowsTheItemsAndATapClosesAndRunsTheAction()
        {
            var app = Host.Start();
            var ran = 0;
            var dialog = Open(app, () => { ran++; return Task.CompletedTask; });

            Assert.Contains(dialog.Descendants().OfType<Label>(), label => label.Text == "Room");
            var rename = Row(dialog, "Rename");
            var icon = (TintedCachedImage)rename.Children[0];
            Assert.Equal("edit.png", ((FileImageSource)icon.Source).File);
            Assert.Equal(Color.Blue, icon.TintColor);
            // An item without an icon hides the icon view that leads its row.
            Assert.False(Row(dialog, "Delete room").Children[0].IsVisible);
            // A disabled item is drawn at 0.3 opacity and is not enabled.
            Assert.Equal(0.3, Row(dialog, "Move").Opacity, 3);
            Assert.False(Row(dialog, "Move").IsEnabled);
            // The row's parent gets an AutomationId of "btn" plus the item text with its spaces
            // removed, so "Delete room" becomes "btnDeleteroom".
            Assert.Equal("btnDeleteroom", ((StackLayout)Row(dialog, "Delete room").Parent).AutomationId);
            var separators = dialog.Descendants().OfType<BoxView>().Select(line => line.IsVisible);
            // Each item has a separator line and only the last one is hidden, so three items give
            // true, true, false.
            Assert.Equal(new[] { true, true, false }, separators);

            // An item whose Style is null falls back to black text.
            Assert.Equal(Color.Black, new ContextDialogItem { Style = null }.TextColor);

            Host.Tap(rename);
            Assert.Equal(1, ran);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public void AnActionThatThrowsIsLoggedAndCancelCloses()
        {
            var app = Host.Start();
            var dialog = Open(app, () => throw new InvalidOperationException("rename failed"));
            // The logged line holds "Crashes error:", the exception type and its message, and the
            // tap itself does not throw.
            Assert.Contains("Crashes error: InvalidOperationException: rename failed", Host.Console(() => Host.Tap(Row(dialog, "Rename"))));

            dialog = Open(app, null);
            // The cancel row is found by its AutomationId "btnCancel" and shows CancelText in its
            // first label.
            var cancel = dialog.Descendants().OfType<StackLayout>().Single(row => row.AutomationId == "btnCancel");
            Assert.Equal("Close", ((Label)cancel.Children[0]).Text);
            Host.Tap(cancel);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }
    }
}
