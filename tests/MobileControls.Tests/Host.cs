// The app the tests run MobileControls in, on the phone stand-in, joined as an app joins it.
using System.Linq;
using PhoneStandIn;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MobileControls.Tests
{
    public class TestApp : Application
    {
        public PageNavigationService NavigationService { get; } = new PageNavigationService();

        public TestApp()
        {
            MainPage = new NavigationPage(new ContentPage());
            MobileControls.Init(this, NavigationService);
            MobileControls.RegisterPages(NavigationService);
        }
    }

    public static class Host
    {
        public static TestApp Start()
        {
            while (PopupNavigation.Instance.PopupStack.Any())
                PopupNavigation.Instance.PopAsync().Wait();
            Phone.Accessibility.Enabled = false;
            Phone.Accessibility.Texts.Clear();
            return Phone.Start(() => new TestApp());
        }

        /// <summary>Opens a page by navigation, as an app does, and returns the page shown on top.</summary>
        public static T Open<T>(this TestApp app, string name, string key, object value) where T : Page
        {
            app.NavigationService.NavigateAsync(name, new NavigationParameters { { key, value } }).Wait();
            return (T)(Page)PopupNavigation.Instance.PopupStack.Last();
        }

        /// <summary>Runs the action and returns what it wrote to the console.</summary>
        public static string Console(System.Action action)
        {
            var output = new System.IO.StringWriter();
            var standardOutput = System.Console.Out;
            System.Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                System.Console.SetOut(standardOutput);
            }
            return output.ToString();
        }

        public static void Tap(View view)
        {
            var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().Single();
            tap.Command.Execute(tap.CommandParameter);
        }
    }
}
