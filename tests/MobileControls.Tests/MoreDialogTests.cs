/*
 * Covers the kinds of content CommonDialog hosts besides plain text: paragraphs with links, a
 * validated entry, radio-button options, and custom views given as instances or as types. Each
 * test builds content through CommonDialogContentTypes or a CommonDialogConfig constructor, opens
 * it with Open, and inspects the views under the "contentView" or "titleView" ContentView. Link
 * taps go through Xamarin.Essentials Browser and Email, whose recorded calls the tests read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using FFImageLoading.Transformations;
using MobileControls.Common;
using MobileControls.Common.Effects;
using MobileControls.Controls;
using MobileControls.Dialogs;
using MobileControls.Model.ControlModels;
using MobileControls.Models;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace MobileControls.Tests
{
    /// <summary>
    /// Gives the radio test enum values to pass as options.
    /// </summary>
    public enum HeatingMode { Eco, Comfort }

    public class WideView : ContentView
    {
        /// <summary>
        /// Its fixed width request lets a test check that the dialog takes on the content's width.
        /// </summary>
        public WideView() => WidthRequest = 280;
    }

    public class MoreDialogTests
    {
        static CommonDialog Open(TestApp app, CommonDialogConfig config) => app.Open<CommonDialog>("CommonDialog", "commonDialogConfig", config);

        [Fact]
        public void ParagraphsShowOneLabelEachAndOpenTheirLinks()
        {
            var app = Host.Start();
            var content = CommonDialogContentTypes.GetMultiParagrah();
            content.TextCollection.Add(new Paragraph { Text = "Read the terms", TextAlignment = TextAlignment.Start });
            content.TextCollection.Add(new Paragraph { Text = "Website", Link = "https://example.org/terms" });
            content.TextCollection.Add(new Paragraph { Text = "Write to us", Link = "mailto:help@example.org" });
            // One label per paragraph, in the order the paragraphs were added.
            var labels = Open(app, new CommonDialogConfig(content)).FindByName<ContentView>("contentView").Content.Descendants().OfType<Label>().ToList();

            Assert.Equal(new[] { "Read the terms", "Website", "Write to us" }, labels.Select(label => label.Text));
            Assert.Equal(TextAlignment.Start, labels[0].HorizontalTextAlignment);
            // A paragraph without a link gets the dark label style. A linked one gets the
            // hyperlink style and a help text for screen readers.
            Assert.Same(app.Resources["mobilecontrolsDarkColorLabel"], labels[0].Style);
            Assert.Same(app.Resources["mobilecontrolsBoldColouredHyperlink"], labels[1].Style);
            Assert.Equal("Double tap to select", AutomationProperties.GetHelpText(labels[1]));

            // The browser record is cleared so Single sees only this tap. A web link opens in the
            // browser, while a mailto link composes an email with the address after the scheme as
            // its recipient.
            Browser.Opened.Clear();
            Host.Tap(labels[1]);
            Assert.Equal(new Uri("https://example.org/terms"), Browser.Opened.Single());
            Host.Tap(labels[2]);
            Assert.Equal(new[] { "help@example.org" }, Email.Composed.Last().To);
        }

        [Fact]
        public void ALinkThatFailsIsLogged()
        {
            Host.Start();
            // Turning off email composing makes the mailto link fail, and text that is not a URI
            // fails as well. Both failures are logged rather than thrown. The finally block
            // restores composing for the tests that follow.
            Email.IsComposeSupported = false;
            try
            {
                Assert.Contains("Crashes error: FeatureNotSupportedException", Host.Console(() => new Paragraph { Link = "mailto:help@example.org" }.ExecuteOpenLinkCommand().Wait()));
                Assert.Contains("Crashes error: UriFormatException", Host.Console(() => new Paragraph { Link = "no link" }.ExecuteOpenLinkCommand().Wait()));
            }
            finally
            {
                Email.IsComposeSupported = true;
            }
        }

        [Fact]
        public void EntryDialogValidatesBeforeClosing()
        {
            var app = Host.Start();
            var saved = "";
            var content = CommonDialogContentTypes.GetEntry();
            content.EntryLabel = "Name";
            content.Placeholder = "Room name";
            content.IsPassword = true;
            content.MaxLength = 12;
            content.Effects.Add(new MobileControlsShowHidePassEffect());
            // ValidateContent makes the button validate the content before running its action and
            // closing.
            var config = new CommonDialogConfig(content)
            {
                Buttons = new List<DialogButton> { new DialogButton { ButtonText = "OK", ValidateContent = true, ButtonAction = () => { saved = content.EntryText; return Task.CompletedTask; } } }
            };
            var dialog = Open(app, config);
            var layout = dialog.Descendants().OfType<SfTextInputLayout>().Single();
            var entry = (Entry)layout.Content;

            // These assertions check that the label, placeholder, password mode, length limit,
            // effect and styles set on EntryContent reach the Label, Entry and SfTextInputLayout.
            Assert.Contains(dialog.Descendants().OfType<Label>(), label => label.Text == "Name" && label.Style == content.LabelStyle);
            Assert.Equal("Room name", entry.Placeholder);
            Assert.True(entry.IsPassword);
            Assert.Equal(12, entry.MaxLength);
            Assert.IsType<MobileControlsShowHidePassEffect>(entry.Effects.Single());
            Assert.Equal("ic_small_eye", ((FileImageSource)((Image)layout.LeadingView).Source).File);
            Assert.Same(app.Resources["mobileControlsRoundedEntry"], entry.Style);
            Assert.Equal(KeyboardFlags.CapitalizeSentence, ((Xamarin.Forms.Internals.CustomKeyboard)entry.Keyboard).Flags);
            Assert.Same(app.Resources["mobileControlsSfRoundedEntry"], layout.Style);
            Assert.Equal(content.PlaceholderColor, entry.PlaceholderColor);

            // With empty text, the tap leaves the dialog open and flags an error, and the
            // placeholder takes the content's ErrorColor.
            Host.Tap(MessageDialogTests.Buttons(dialog)[0]);
            Assert.Contains(dialog, PopupNavigation.Instance.PopupStack);
            Assert.True(layout.HasError);
            Assert.Equal(content.ErrorColor, layout.ErrorColor);
            Assert.Equal(content.ErrorColor, entry.PlaceholderColor);

            // Text typed in the Entry reaches content.EntryText, which the action saves. The
            // dialog then closes and the error clears.
            entry.Text = "Kitchen";
            Host.Tap(MessageDialogTests.Buttons(dialog)[0]);
            Assert.Equal("Kitchen", saved);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.False(layout.HasError);
        }

        [Fact]
        public void RadioButtonsShowTheOptionsAndSelectOnTap()
        {
            var app = Host.Start();
            // The first image and tint belong to the selected option and the second to the others,
            // as the initially selected Eco row shows.
            MobileControls.SetRadioButtonImages("on.png", "off.png");
            MobileControls.SetRadioButtonTintColors("#FF0000", "#00FF00");
            var selected = new List<Enum>();
            var content = CommonDialogContentTypes.GetRadioButtons();
            content.Question = "Heating mode";
            content.Options = new Dictionary<string, Enum> { { "Eco", HeatingMode.Eco }, { "Comfort", HeatingMode.Comfort } };
            content.SelectedOption = HeatingMode.Eco;
            content.OptionSelectedAction = option => { selected.Add(option); return Task.CompletedTask; };
            var view = Open(app, new CommonDialogConfig(content)).FindByName<ContentView>("contentView").Content;

            Assert.Contains(view.Descendants().OfType<Label>(), label => label.Text == "Heating mode");
            // Option rows are the StackLayouts with gesture recognizers, in the order of the
            // Options dictionary. Each row's first child is its image.
            var rows = view.Descendants().OfType<StackLayout>().Where(row => row.GestureRecognizers.Any()).ToList();
            Assert.Equal(new[] { "Eco", "Comfort" }, rows.Select(row => AutomationProperties.GetName(row)));
            Func<StackLayout, TintedCachedImage> image = row => (TintedCachedImage)row.Children[0];
            Assert.Equal(new[] { "on.png", "off.png" }, rows.Select(row => ((FileImageSource)image(row).Source).File));
            Assert.Equal(new[] { Color.FromHex("#FF0000"), Color.FromHex("#00FF00") }, rows.Select(row => image(row).TintColor));
            Assert.Equal(new[] { "Currently active", "Double tap to activate" }, rows.Select(row => AutomationProperties.GetHelpText(row)));

            // Tapping Comfort sets SelectedOption and calls OptionSelectedAction once with it. It
            // also swaps the images and help texts between the rows, and the selected image's tint
            // transformation carries the red channel of the selected tint colour.
            Host.Tap(rows[1]);
            Assert.Equal(HeatingMode.Comfort, content.SelectedOption);
            Assert.Equal(new Enum[] { HeatingMode.Comfort }, selected);
            Assert.Equal(new[] { "off.png", "on.png" }, rows.Select(row => ((FileImageSource)image(row).Source).File));
            Assert.Equal(255, ((TintTransformation)image(rows[1]).Transformations.Single()).R);
            Assert.Equal(new[] { "Double tap to activate", "Currently active" }, rows.Select(row => AutomationProperties.GetHelpText(row)));
        }

        [Fact]
        public void CustomContentIsShownWithItsBinding()
        {
            var app = Host.Start();
            var view = new Label { Text = "Custom" };
            // A view instance is placed in the dialog as it is.
            Assert.Same(view, Open(app, new CommonDialogConfig(view)).FindByName<ContentView>("contentView").Content);

            // Given a type and data, the dialog creates the view and sets the data as its
            // BindingContext. The dialog takes WideView's 280 as its width.
            var dialog = Open(app, new CommonDialogConfig(typeof(WideView), "content data"));
            Assert.Equal("content data", dialog.FindByName<ContentView>("contentView").Content.BindingContext);
            Assert.Equal(280, dialog.WidthRequest);

            // The four-argument form takes the title type and its data, then the content type and
            // its data.
            dialog = Open(app, new CommonDialogConfig(typeof(Button), "title data", typeof(Entry), "entry data"));
            Assert.Equal("title data", ((Button)dialog.FindByName<ContentView>("titleView").Content).BindingContext);
            Assert.Equal("entry data", ((Entry)dialog.FindByName<ContentView>("contentView").Content).BindingContext);
        }
    }
}
