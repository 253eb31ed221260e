/*
 * Checks the static MobileControls setters that restyle dialogs: label styles, corner radius,
 * background, button row height and spacing, separator lines, button alignment, hyperlinks and
 * context-dialog items. Each test calls setters first and opens a dialog afterwards, since the
 * assertions are made on dialogs opened after the settings. LabelStyle builds a one-setter style
 * per colour, so each style can be identified with Assert.Same and through the TextColor it
 * produces.
 */
using System.Collections.Generic;
using System.Linq;
using MobileControls.Common;
using MobileControls.Controls;
using MobileControls.Dialogs;
using MobileControls.Model.ControlModels;
using MobileControls.Models;
using Xamarin.Forms;
using Xunit;

namespace MobileControls.Tests
{
    public class RestylingTests
    {
        static Style LabelStyle(Color color) => new Style(typeof(Label)) { Setters = { new Setter { Property = Label.TextColorProperty, Value = color } } };

        static CommonDialog OpenMessage(TestApp app) => app.Open<CommonDialog>("CommonDialog", "commonDialogConfig",
            new CommonDialogConfig("Title", "Message") { Buttons = new List<DialogButton> { new DialogButton { ButtonText = "No" }, new DialogButton { ButtonText = "Yes" } } });

        [Fact]
        public void SetStylesChangeTheDialogsOpenedAfterwards()
        {
            var app = Host.Start();
            Style button = LabelStyle(Color.Red), title = LabelStyle(Color.Green), content = LabelStyle(Color.Blue);
            MobileControls.SetCommonDialogButtonsStyle(button);
            MobileControls.SetCommonDialogTitleStyle(title);
            MobileControls.SetCommonDialogContentStyle(content);
            MobileControls.SetDialogCornerRadius(12);
            MobileControls.SetDialogBackgroundColor(Color.Yellow);
            MobileControls.SetButtonRowHeight(60);
            MobileControls.SetCommonDialogButtonsSpacing(8);
            MobileControls.DisableDialogLines();

            var dialog = OpenMessage(app);
            // The dialog's Content is the Frame that carries the corner radius and background
            // colour.
            var frame = (Frame)dialog.Content;
            Assert.Same(title, dialog.FindByName<ContentView>("titleView").Content.Style);
            Assert.Same(content, dialog.FindByName<ContentView>("contentView").Content.Style);
            Assert.All(MessageDialogTests.Buttons(dialog), stack => Assert.Same(button, stack.Children[0].Style));
            Assert.Equal(Color.Red, ((Label)MessageDialogTests.Buttons(dialog)[0].Children[0]).TextColor);
            Assert.Equal(12, frame.CornerRadius);
            Assert.Equal(Color.Yellow, frame.BackgroundColor);
            // The button row is the parent of the button stacks.
            var buttonRow = (StackLayout)MessageDialogTests.Buttons(dialog)[0].Parent;
            Assert.Equal(60, buttonRow.HeightRequest);
            Assert.Equal(8, buttonRow.Spacing);
            // DisableDialogLines hides every BoxView in the dialog, and configs created afterwards
            // report ShowsLines false.
            Assert.All(dialog.Descendants().OfType<BoxView>(), line => Assert.False(line.IsVisible));
            Assert.False(new CommonDialogConfig(typeof(Label), "Message").ShowsLines);
        }

        [Fact]
        public void ButtonsAlignmentOffCentreAddsPaddingAndSpacing()
        {
            var app = Host.Start();
            MobileControls.SetCommonDialogButtonsAlignment(LayoutOptions.Start);

            var dialog = OpenMessage(app);
            var buttons = MessageDialogTests.Buttons(dialog);
            var buttonRow = (StackLayout)buttons[0].Parent;
            // Start alignment gives the row 24 padding on each side and spacing 20, and aligns
            // each button and its label to Start. The buttons get no explicit width, so
            // WidthRequest stays at -1.
            Assert.Equal(LayoutOptions.Start, buttonRow.HorizontalOptions);
            Assert.Equal(new Thickness(24, 0, 24, 0), buttonRow.Padding);
            Assert.Equal(20, buttonRow.Spacing);
            Assert.Equal(LayoutOptions.Start, buttons[0].HorizontalOptions);
            Assert.Equal(LayoutOptions.Start, buttons[0].Children[0].HorizontalOptions);
            Assert.False(((CommonDialogConfig)dialog.CommonDialogConfig).ButtonsCentered);
            Assert.Equal(-1, buttons[0].WidthRequest);
            // Used on its own, ButtonWidthConverter turns a width of 300 into 100.
            Assert.Equal(100, new Common.Converters.ButtonWidthConverter().Convert(300d, typeof(double), null, null));
        }

        [Fact]
        public void CentredButtonsShareTheDialogWidthWithoutPadding()
        {
            var app = Host.Start();
            MobileControls.SetCommonDialogButtonsAlignment(LayoutOptions.CenterAndExpand);

            var dialog = OpenMessage(app);
            var buttons = MessageDialogTests.Buttons(dialog);
            // Centred buttons get no row padding, and each of the two buttons requests half the
            // dialog's width.
            Assert.Equal(new Thickness(0), ((StackLayout)buttons[0].Parent).Padding);
            Assert.Equal(dialog.Width / 2, buttons[0].WidthRequest);
        }

        [Fact]
        public void HyperlinkAndContextDialogStyles()
        {
            var app = Host.Start();
            Style link = LabelStyle(Color.Purple), item = LabelStyle(Color.Orange), cancel = LabelStyle(Color.Gray);
            MobileControls.SetHyperLinksStyle(link);
            MobileControls.SetContextDialogButtonsStyle(item);
            MobileControls.SetContextDialogCancelButtonStyle(cancel);

            // A paragraph with a link takes the hyperlink style set beforehand.
            Assert.Same(link, new Paragraph { Link = "https://example.org" }.Style);
            var config = new ContextDialogConfig { ContextItems = new System.Collections.ObjectModel.ObservableCollection<ContextDialogItem> { new ContextDialogItem { Text = "Rename" } }, ShowCancel = true };
            var dialog = app.Open<CommonContextDialog>("CommonContextDialog", "config", config);
            var labels = dialog.Descendants().OfType<Label>().ToList();
            // Context items take the item style. Because ShowCancel is true, a "Cancel" label is
            // shown, and it takes the cancel style.
            Assert.Same(item, labels.Single(label => label.Text == "Rename").Style);
            Assert.Equal(Color.Orange, labels.Single(label => label.Text == "Rename").TextColor);
            Assert.Same(cancel, labels.Single(label => label.Text == "Cancel").Style);
        }
    }
}
