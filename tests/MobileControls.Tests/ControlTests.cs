/*
 * Exercises the library's custom controls, behaviours, effects and pages one at a time. Show
 * starts a host app and pushes a page holding the view, so the view is laid out and attached
 * before the test reads its state. Pan fakes a whole pan gesture on a view. Most tests set a
 * property, a binding context or a gesture, then check what the control does in reply: its
 * position, colour, events, image transformations, effects or messages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FFImageLoading.Transformations;
using MobileControls.Common.Behaviors;
using MobileControls.Common.Effects;
using MobileControls.Common.Validation;
using MobileControls.Controls;
using PhoneStandIn;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xunit;

namespace MobileControls.Tests
{
    public class ControlTests
    {
        /// <summary>
        /// A plain binding source without change notification, so tests replace whole binding
        /// contexts instead of changing its properties. A two-way binding can still write into it.
        /// </summary>
        class Model
        {
            public object Selected { get; set; }
            public int MaxLength { get; set; }
            public ReadOnlyCollection<string> Errors { get; set; }
            public string Hex { get; set; }
        }

        /// <summary>
        /// Wait blocks until the push finishes, so layout has run before the test continues. The
        /// view is returned so a caller can chain onto it.
        /// </summary>
        static T Show<T>(T view) where T : View
        {
            var app = Host.Start();
            app.MainPage.Navigation.PushAsync(new ContentPage { Content = view }).Wait();
            return view;
        }

        /// <summary>
        /// Sends a started, a single moved and a completed pan, all with gesture id 1 and no X
        /// movement, so totalY is the whole offset. The view must carry exactly one
        /// PanGestureRecognizer, or Single throws.
        /// </summary>
        static void Pan(View view, double totalY)
        {
            var pan = (IPanGestureController)view.GestureRecognizers.OfType<PanGestureRecognizer>().Single();
            pan.SendPanStarted(view, 1);
            pan.SendPan(view, 0, totalY, 1);
            pan.SendPanCompleted(view, 1);
        }

        [Fact]
        public void SlidablePanelOpensFullyForItsContentAndPansWithinItsBounds()
        {
            var content = new BoxView { HeightRequest = 100 };
            var panel = new SlidablePanel { PanelContent = content };
            var opened = 0;
            panel.FullyOpened += (sender, e) => opened++;
            Show(new StackLayout { Spacing = 0, Children = { new BoxView { HeightRequest = 400 }, panel } });
            // The usable screen height is the screen height minus two fixed pixel heights turned
            // into device units by dividing by Phone.Density.
            var screenHeight = Phone.Screen.Height - 144 / Phone.Density - 72 / Phone.Density;
            // The closed position leaves 35 units plus the 100-unit content showing below the
            // 400-unit box. For example, a 900-unit usable height gives 900 − 400 − 100 − 35 =
            // 365.
            var closed = screenHeight - 400 - 100 - 35;
            Assert.Equal(closed, panel.TranslationY);
            Assert.Equal(0, opened);

            content.HeightRequest = 500;
            // Growing the content raises FullyOpened once and lifts the panel so its bottom meets
            // the usable height. With Y at 400 and content at 500, fully open is 400 units above
            // the closed position.
            Assert.Equal(1, opened);
            Assert.Equal(screenHeight, panel.Y + panel.TranslationY + content.Height + 35);
            var fullyOpen = panel.TranslationY;
            // The drag pill is the first child of the panel's first stack, and the pan gesture is
            // attached to it.
            var pill = (StackLayout)((StackLayout)panel.Content).Children[0];
            Assert.Equal("slidablepane-drag-pill", pill.Children[0].AutomationId);

            // Each pan moves from where the panel currently is. ClosePanelIfUsingWholeHeight
            // leaves the panel in place here, 100 below fully open.
            Pan(pill, 100);
            Assert.Equal(fullyOpen + 100, panel.TranslationY);
            panel.ClosePanelIfUsingWholeHeight().Wait();
            Assert.Equal(fullyOpen + 100, panel.TranslationY);
            // ClosePanelIfUsingHalfHeight reports true when it closes the panel.
            Assert.True(panel.ClosePanelIfUsingHalfHeight(false).Result);
            Assert.Equal(closed, panel.TranslationY);
            Pan(pill, -30);
            Assert.Equal(closed - 30, panel.TranslationY);

            // A pan of 400 from 30 above closed would end 370 below it, but the panel ends at
            // closed. At closed, both conditional closes return false.
            Pan(pill, 400);
            Assert.Equal(closed, panel.TranslationY);
            Assert.False(panel.ClosePanelIfUsingHalfHeight().Result);
            Assert.False(panel.ClosePanelIfAboveY().Result);
            // A pan of 500 up from closed would pass fully open, which is only 400 up, and the
            // panel ends at closed.
            Pan(pill, -500);
            Assert.Equal(closed, panel.TranslationY);

            Pan(pill, -300);
            Assert.Equal(closed - 300, panel.TranslationY);
            // After a 300-unit pan up, ClosePanelIfAboveY(false) returns true and closes the
            // panel. ClosePanel below closes it without any such test.
            Assert.True(panel.ClosePanelIfAboveY(false).Result);
            Assert.Equal(closed, panel.TranslationY);
            Pan(pill, -300);
            panel.ClosePanel().Wait();
            Assert.Equal(closed, panel.TranslationY);

            var replacement = new BoxView { HeightRequest = 100 };
            // Replacing PanelContent swaps the old view out of the panel's stack and puts the new
            // one in.
            panel.PanelContent = replacement;
            Assert.DoesNotContain(content, ((StackLayout)panel.Content).Children);
            Assert.Contains(replacement, ((StackLayout)panel.Content).Children);
        }

        [Fact]
        public void SelectableStackLayoutColoursTheSelectedObject()
        {
            var item = new object();
            var model = new Model { Selected = item };
            var layout = new SelectableStackLayout { StackObject = item, SelectedColor = Color.Red };
            var selected = 0;
            layout.StackSelected += (sender, e) => selected++;
            layout.SetBinding(SelectableStackLayout.SelectedObjectProperty, nameof(Model.Selected));
            // The binding context is set after Show, so the colour and event follow the bound
            // SelectedObject. When it equals StackObject, the layout takes SelectedColor and
            // raises StackSelected.
            Show(layout).BindingContext = model;

            Assert.Equal(Color.Red, layout.BackgroundColor);
            Assert.Equal(1, selected);
            // A different object, compared here by reference, turns the background transparent.
            layout.BindingContext = new Model { Selected = new object() };
            Assert.Equal(Color.Transparent, layout.BackgroundColor);

            // In a bound template the row's StackObject arrives after its SelectedObject.
            var rows = new StackLayout();
            var selectedRows = new List<object>();
            BindableLayout.SetItemTemplate(rows, new DataTemplate(() =>
            {
                var row = new SelectableStackLayout { SelectedColor = Color.Red };
                // Every row's SelectedObject is bound to its own source holding "Hall", while
                // StackObject comes from the item. Only the "Hall" row is coloured, and
                // StackSelected is raised once, for it.
                row.SetBinding(SelectableStackLayout.SelectedObjectProperty, new Binding(nameof(Model.Selected), source: new Model { Selected = "Hall" }));
                row.SetBinding(SelectableStackLayout.StackObjectProperty, ".");
                row.StackSelected += (sender, e) => selectedRows.Add(((SelectableStackLayout)sender).StackObject);
                return row;
            }));
            BindableLayout.SetItemsSource(rows, new[] { "Kitchen", "Hall", "Garage" });
            Show(rows);
            Assert.Equal(new[] { Color.Transparent, Color.Red, Color.Transparent }, rows.Children.Select(row => row.BackgroundColor));
            Assert.Equal(new object[] { "Hall" }, selectedRows);
        }

        [Fact]
        public void SingleOpenExpanderClosesWhenAnotherOfItsKindIsSelected()
        {
            var content = new Label { Text = "Details" };
            var expander = Show(new SingleOpenExpander { ExpanderObject = "kitchen", Content = content, IsExpanded = true });
            Assert.True(content.IsVisible);

            // A SelectedObject equal to the ExpanderObject keeps the expander open, and so does
            // one of another type (3). A different string closes it and hides its content.
            expander.SelectedObject = "kitchen";
            Assert.True(expander.IsExpanded);
            expander.SelectedObject = 3;
            Assert.True(expander.IsExpanded);
            expander.SelectedObject = "hall";
            Assert.False(expander.IsExpanded);
            Assert.False(content.IsVisible);
        }

        [Fact]
        public void CustomSwipeViewOpensTheLeftItemsAndCloses()
        {
            var swipe = Show(new CustomSwipeView());
            var requests = new List<string>();
            swipe.OpenRequested += (sender, e) => requests.Add("open " + e.OpenSwipeItem);
            swipe.CloseRequested += (sender, e) => requests.Add("close");

            // Opening raises OpenRequested with LeftItems, and closing raises CloseRequested, in
            // that order.
            swipe.IsOpened = true;
            swipe.IsOpened = false;
            Assert.Equal(new[] { "open LeftItems", "close" }, requests);
        }

        [Fact]
        public void TintedCachedImageTintsWithItsColour()
        {
            var image = Show(new TintedCachedImage { TintColor = Color.Red });
            // The tint colour becomes a single TintTransformation with 0–255 channels, so red
            // gives 255, 0, 0, 255, with solid colour on.
            var tint = (TintTransformation)image.Transformations.Single();
            Assert.Equal(new[] { 255, 0, 0, 255 }, new[] { tint.R, tint.G, tint.B, tint.A });
            Assert.True(tint.EnableSolidColor);

            // A new colour replaces the transformation, and Transparent removes it.
            image.TintColor = Color.Blue;
            Assert.Equal(255, ((TintTransformation)image.Transformations.Single()).B);
            image.TintColor = Color.Transparent;
            Assert.Empty(image.Transformations);
        }

        [Fact]
        public void TimePickersFillTheirColumns()
        {
            var picker = Show(new CustomTimePicker());
            // In 24-hour format the columns hold 24 zero-padded hours (index 9 is "09") and 60
            // minutes.
            picker.PopulateTimeCollection();
            Assert.Equal(new[] { 24, 60 }, picker.ItemsSource.Cast<ObservableCollection<object>>().Select(column => column.Count));
            Assert.Equal("09", picker.Hour[9]);

            picker.IsTwentyFourHourFormat = false;
            picker.isQuarterHour = true;
            picker.PopulateTimeCollection();
            var columns = picker.ItemsSource.Cast<ObservableCollection<object>>().ToList();
            // In 12-hour quarter-hour format, "12" comes first and then 1 to 11 unpadded, minutes
            // come in steps of 15, and a third column holds AM and PM.
            Assert.Equal(new object[] { "12", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11" }, columns[0]);
            Assert.Equal(new object[] { "00", "15", "30", "45" }, columns[1]);
            Assert.Equal(new object[] { "AM", "PM" }, columns[2]);

            var countdown = new CustomCountdownTimePicker();
            // The countdown picker fills its columns without being shown: hours 00 to 08 with "
            // h", and minutes 00 and 30 with " m".
            countdown.PopulateTimeCollection();
            columns = countdown.ItemsSource.Cast<ObservableCollection<object>>().ToList();
            Assert.Equal(new object[] { "00 h", "01 h", "02 h", "03 h", "04 h", "05 h", "06 h", "07 h", "08 h" }, columns[0]);
            Assert.Equal(new object[] { "00 m", "30 m" }, columns[1]);
        }

        [Fact]
        public void EntryLengthValidatorPutsBackTooLongText()
        {
            var validator = new EntryLengthValidator();
            // MaxLength is bound on the behaviour and is read from the entry's binding context.
            // Text longer than it is put back to the previous text, so "abcd" turns back into
            // "abc" while MaxLength is 3.
            validator.SetBinding(EntryLengthValidator.MaxLengthProperty, nameof(Model.MaxLength));
            var entry = Show(new Entry { BindingContext = new Model { MaxLength = 3 }, Behaviors = { validator } });

            entry.Text = "abc";
            entry.Text = "abcd";
            Assert.Equal("abc", entry.Text);
            entry.BindingContext = new Model { MaxLength = 5 };
            entry.Text = "abcde";
            Assert.Equal("abcde", entry.Text);
        }

        [Fact]
        public void ValidationErrorsShowABorder()
        {
            var entry = new Entry();
            // Errors that are not empty add one MobileControlsBorderEffect. Single shows it is
            // still one after the errors change twice, and the empty collection removes it.
            entry.SetBinding(Validation.ErrorsProperty, nameof(Model.Errors));
            Show(entry).BindingContext = new Model { Errors = new ReadOnlyCollection<string>(new[] { "Too short" }) };
            entry.BindingContext = new Model { Errors = new ReadOnlyCollection<string>(new[] { "Required" }) };
            Assert.IsType<MobileControlsBorderEffect>(entry.Effects.Single());

            entry.BindingContext = new Model { Errors = Validator.EmptyErrorsCollection };
            Assert.Empty(entry.Effects);
        }

        [Fact]
        public void CustomSwitchBindsItsTintColourFromXaml()
        {
            var model = new Model { Hex = "#FF00FF00" };
            var view = Show(new ContentView().LoadFromXaml(@"<ContentView xmlns='http://xamarin.com/schemas/2014/forms'
                xmlns:controls='clr-namespace:MobileControls.Controls;assembly=MobileControls'>
                <controls:CustomSwitch TintColorHex='{Binding Hex}' /></ContentView>"));
            // TintColorHex is bound from XAML. Setting it on the switch writes back into
            // model.Hex, so the binding is two-way.
            view.BindingContext = model;
            var customSwitch = (CustomSwitch)view.Content;
            Assert.Equal("#FF00FF00", customSwitch.TintColorHex);
            customSwitch.TintColorHex = "#FF0000FF";
            Assert.Equal("#FF0000FF", model.Hex);
        }

        [Fact]
        public void LandscapePageAsksForLandscapeWhileShown()
        {
            var app = Host.Start();
            var messages = new List<string>();
            var subscriber = new object();
            // The page sends "setLandscape" when pushed and "setPortrait" when popped.
            // Unsubscribing in finally keeps later tests' pages from adding to this list.
            MessagingCenter.Subscribe<LandscapePage>(subscriber, "setLandscape", page => messages.Add("setLandscape"));
            MessagingCenter.Subscribe<LandscapePage>(subscriber, "setPortrait", page => messages.Add("setPortrait"));
            try
            {
                app.MainPage.Navigation.PushAsync(new LandscapePage()).Wait();
                Assert.Equal(new[] { "setLandscape" }, messages);
                app.MainPage.Navigation.PopAsync().Wait();
                Assert.Equal(new[] { "setLandscape", "setPortrait" }, messages);
            }
            finally
            {
                MessagingCenter.Unsubscribe<LandscapePage>(subscriber, "setLandscape");
                MessagingCenter.Unsubscribe<LandscapePage>(subscriber, "setPortrait");
            }
        }

        [Fact]
        public void CustomEntryRaisesBackspace()
        {
            var entry = Show(new CustomEntryWithDeleteEvent());
            var backspaces = 0;
            entry.OnBackspace += (sender, e) => backspaces++;
            // OnBackspacePressed raises OnBackspace exactly once per call.
            entry.OnBackspacePressed();
            Assert.Equal(1, backspaces);
        }
    }
}
