/*
 * Checks the value converters by loading one XAML layout that declares each converter as a
 * resource and binds a named control to a Model property through it. Bind starts the host, loads
 * the XAML and sets the model as binding context. Each test reads the converted property off the
 * control found by its x:Name. Assigning a new BindingContext re-runs every binding against the
 * new model, so one layout covers several inputs.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xunit;
using EWifiFrequency = MobileControls.Common.EWifiFrequency;

namespace MobileControls.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// Binding source for every control in the layout. Value starts as a boxed 0 rather than
        /// null, so the compare converters see a number unless a test sets Value. Items stays null
        /// unless set, which the visibility test uses as its third case.
        /// </summary>
        public class Model
        {
            public bool Flag { get; set; }
            public object Value { get; set; } = 0;
            public List<object> Items { get; set; }
            public int Signal { get; set; }
            public EWifiFrequency Frequency { get; set; }
        }

        /// <summary>
        /// The inverted labels pass "true" and "True" as text parameters, and the tests expect both
        /// to invert. compareText gets String.Empty through x:Static, so its parameter is a string.
        /// compareColor binds a colour result to Text, so the tests read the colour's string form.
        /// The Switch binds TwoWay, so a toggle is converted back into Flag.
        /// </summary>
        const string Xaml = @"
<StackLayout xmlns='http://xamarin.com/schemas/2014/forms' xmlns:x='http://schemas.microsoft.com/winfx/2009/xaml'
             xmlns:c='clr-namespace:MobileControls.Common.Converters;assembly=MobileControls'>
  <StackLayout.Resources>
    <c:BoolToFontAttributeConverter x:Key='font' />
    <c:BooleanToColorConverter x:Key='color' />
    <c:BooleanToOpacityConverter x:Key='opacity' FalseOpacity='0.3' />
    <c:NegateBooleanConverter x:Key='negate' />
    <c:CollectionToVisibilityConverter x:Key='visible' />
    <c:CompareToColorConverter x:Key='compareColor' />
    <c:CompareToStringConverter x:Key='compareText' SameText='same' DifferentText='different' />
    <c:ErrorToColorConverter x:Key='error' />
    <c:SignalStrengthConverter x:Key='signal' />
    <c:WifiFrequencyConverter x:Key='wifi' FrequencyTwoG='2.4 GHz' FrequencyFiveG='5 GHz' />
  </StackLayout.Resources>
  <Label x:Name='font' FontAttributes='{Binding Flag, Converter={StaticResource font}}' />
  <Label x:Name='fontInverted' FontAttributes='{Binding Flag, Converter={StaticResource font}, ConverterParameter=true}' />
  <Label x:Name='color' TextColor='{Binding Flag, Converter={StaticResource color}}' />
  <Label x:Name='colorInverted' TextColor='{Binding Flag, Converter={StaticResource color}, ConverterParameter=True}' />
  <Label x:Name='opacity' Opacity='{Binding Flag, Converter={StaticResource opacity}}' />
  <Label x:Name='opacityInverted' Opacity='{Binding Flag, Converter={StaticResource opacity}, ConverterParameter=true}' />
  <Switch x:Name='negate' IsToggled='{Binding Flag, Converter={StaticResource negate}, Mode=TwoWay}' />
  <Label x:Name='visible' IsVisible='{Binding Items, Converter={StaticResource visible}}' />
  <Label x:Name='compareColor' Text='{Binding Value, Converter={StaticResource compareColor}, ConverterParameter=5}' />
  <Label x:Name='compareText' Text='{Binding Value, Converter={StaticResource compareText}, ConverterParameter={x:Static x:String.Empty}}' />
  <Label x:Name='error' TextColor='{Binding Flag, Converter={StaticResource error}}' />
  <Image x:Name='signal' Source='{Binding Signal, Converter={StaticResource signal}}' />
  <Label x:Name='wifi' Text='{Binding Frequency, Converter={StaticResource wifi}}' />
</StackLayout>";

        /// <summary>
        /// Host.Start runs first so the application exists before any view is built. Each call
        /// parses a fresh layout, so tests never share controls.
        /// </summary>
        static StackLayout Bind(Model model)
        {
            Host.Start();
            var layout = new StackLayout().LoadFromXaml(Xaml);
            layout.BindingContext = model;
            return layout;
        }

        /// <summary>
        /// The cast to T fails if the element with that name is of another type.
        /// </summary>
        static T Find<T>(StackLayout layout, string name) => layout.FindByName<T>(name);

        [Fact]
        public void BooleanConvertersFollowTheFlagAndInvertWithTheParameter()
        {
            // With Flag true, the plain bindings give Bold, full opacity and the first colour,
            // while the inverted ones give None and FalseOpacity 0.3. Opacity is compared to three
            // decimal places.
            var model = new Model { Flag = true };
            var layout = Bind(model);
            Assert.Equal(FontAttributes.Bold, Find<Label>(layout, "font").FontAttributes);
            Assert.Equal(FontAttributes.None, Find<Label>(layout, "fontInverted").FontAttributes);
            Assert.Equal(Color.FromHex("#FF70717D"), Find<Label>(layout, "color").TextColor);
            Assert.Equal(Color.FromHex("#FF90A6CE"), Find<Label>(layout, "colorInverted").TextColor);
            Assert.Equal(1, Find<Label>(layout, "opacity").Opacity);
            Assert.Equal(0.3, Find<Label>(layout, "opacityInverted").Opacity, 3);
            // The negating converter shows the Switch off because Flag is true.
            Assert.False(Find<Switch>(layout, "negate").IsToggled);
            Assert.Equal(Color.FromHex("#FFC81C5D"), Find<Label>(layout, "error").TextColor);

            // Toggling the Switch on sends true back through the negating converter, so the
            // model's Flag turns from true to false.
            Find<Switch>(layout, "negate").IsToggled = true;
            Assert.False(model.Flag);
            // A new model with Flag false replaces the first one. The plain bindings now give what
            // the inverted ones gave for true: None, the second colour and opacity 0.3.
            layout.BindingContext = new Model { Flag = false };
            Assert.Equal(FontAttributes.None, Find<Label>(layout, "font").FontAttributes);
            Assert.Equal(Color.FromHex("#FF90A6CE"), Find<Label>(layout, "color").TextColor);
            Assert.Equal(0.3, Find<Label>(layout, "opacity").Opacity, 3);
            Assert.Equal(Color.FromHex("#FFAAAAAA"), Find<Label>(layout, "error").TextColor);
        }

        [Fact]
        public void CollectionToVisibilityShowsOnlyANonEmptyCollection()
        {
            // One item makes the label visible. An empty list hides it, and so does a null Items
            // (the default Model).
            var layout = Bind(new Model { Items = new List<object> { "one" } });
            Assert.True(Find<Label>(layout, "visible").IsVisible);
            layout.BindingContext = new Model { Items = new List<object>() };
            Assert.False(Find<Label>(layout, "visible").IsVisible);
            layout.BindingContext = new Model();
            Assert.False(Find<Label>(layout, "visible").IsVisible);
        }

        [Fact]
        public void CompareConvertersMatchTextParametersByTextAndOthersByReference()
        {
            // The XAML parameter 5 arrives as a string, so an int 5 is matched against text. Going
            // by the test name, 5 counts as a match and gives a different colour string than 6 or
            // null. Against the empty-string parameter, 5 is "different".
            var layout = Bind(new Model { Value = 5 });
            Assert.Equal("#FFFDFDFD", Find<Label>(layout, "compareColor").Text);
            Assert.Equal("different", Find<Label>(layout, "compareText").Text);
            layout.BindingContext = new Model { Value = 6 };
            Assert.Equal("#FF70717D", Find<Label>(layout, "compareColor").Text);
            // An empty string Value equals the empty-string parameter, so compareText reads
            // "same".
            layout.BindingContext = new Model { Value = "" };
            Assert.Equal("same", Find<Label>(layout, "compareText").Text);
            // A null Value gives the not-matching result in both converters.
            layout.BindingContext = new Model { Value = null };
            Assert.Equal("#FF70717D", Find<Label>(layout, "compareColor").Text);
            Assert.Equal("different", Find<Label>(layout, "compareText").Text);

            // With a non-string parameter, only the same instance counts as "same". A second new
            // object is "different", although both are plain objects.
            var item = new object();
            var converter = new Common.Converters.CompareToStringConverter { SameText = "same", DifferentText = "different" };
            Assert.Equal("same", converter.Convert(item, typeof(string), item, null));
            Assert.Equal("different", converter.Convert(item, typeof(string), new object(), null));
        }

        [Fact]
        public void SignalAndWifiConvertersPickTheirTexts()
        {
            // Signal -55 selects the h image and -60 the m image. Frequencies map to the texts set
            // on the converter in the XAML.
            var layout = Bind(new Model { Signal = -55, Frequency = EWifiFrequency.FiveG });
            Assert.Equal("ic_wifi_h.png", ((FileImageSource)Find<Image>(layout, "signal").Source).File);
            Assert.Equal("5 GHz", Find<Label>(layout, "wifi").Text);
            layout.BindingContext = new Model { Signal = -60, Frequency = EWifiFrequency.TwoG };
            Assert.Equal("ic_wifi_m.png", ((FileImageSource)Find<Image>(layout, "signal").Source).File);
            Assert.Equal("2.4 GHz", Find<Label>(layout, "wifi").Text);
            // Unknown maps to an empty text rather than either configured string.
            layout.BindingContext = new Model { Frequency = EWifiFrequency.Unknown };
            Assert.Equal("", Find<Label>(layout, "wifi").Text);
        }
    }
}
