// Plain stand-in for the phone (the Android platform of Xamarin.Forms and an app's Android project),
// which no machine here has. Phone.Start sets the platform services Xamarin.Forms needs (main-thread
// work on the caller's thread, timers, a plain measuring rule, animations off so they finish at
// once), the device answers of the Xamarin.Essentials stand-in, and the services an app's Android
// project registers for MobileControls; it then creates the application and shows its pages as a
// platform would: laid out at the screen size, with SendAppearing and SendDisappearing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MobileControls.Common.DependancyService;
using MobileControls.Common.DependencyService;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneStandIn
{
    public static class Phone
    {
        // A 1080 x 2340 pixel screen at density 3: 360 x 780 units.
        public const double PixelWidth = 1080, PixelHeight = 2340, Density = 3;

        public static DisplayService Display { get; } = new DisplayService();
        public static LocalizeService Localize { get; } = new LocalizeService();
        public static LocationService Location { get; } = new LocationService();
        public static AccessibilityService Accessibility { get; } = new AccessibilityService();

        public static Rectangle Screen => new Rectangle(0, 0, PixelWidth / Density, PixelHeight / Density);

        public static T Start<T>(Func<T> createApplication) where T : Application
        {
            Device.PlatformServices = new PlatformServices();
            Device.Info = new ScreenInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.RegisterSingleton<IDisplayService>(Display);
            DependencyService.RegisterSingleton<ILocalize>(Localize);
            DependencyService.RegisterSingleton<ILocationService>(Location);
            DependencyService.RegisterSingleton<IAccessibilityService>(Accessibility);
            Xamarin.Essentials.DeviceDisplay.MainDisplayInfo = new Xamarin.Essentials.DisplayInfo(PixelWidth, PixelHeight, Density);
            Xamarin.Essentials.DeviceInfo.Platform = Xamarin.Essentials.DevicePlatform.Android;

            var application = createApplication();
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Show(application.MainPage);
            };
            Show(application.MainPage);
            application.SendStart();
            return application;
        }

        /// <summary>Gives every view of the page a native side, lays it out on the screen and shows it.</summary>
        public static void Show(Page page)
        {
            if (page == null)
                return;

            page.DescendantAdded += (sender, e) => EnablePlatform(e.Element);
            EnablePlatform(page);
            foreach (var element in page.Descendants())
                EnablePlatform(element);

            if (page is NavigationPage navigationPage)
            {
                navigationPage.Pushed += (sender, e) => Replace(navigationPage.Navigation.NavigationStack.Reverse().Skip(1).FirstOrDefault(), e.Page);
                navigationPage.Popped += (sender, e) => Replace(e.Page, navigationPage.CurrentPage);
            }

            page.Layout(Screen);
            page.SendAppearing();
        }

        static void Replace(Page hidden, Page shown)
        {
            hidden?.SendDisappearing();
            Show(shown);
        }

        static void EnablePlatform(Element element)
        {
            if (element is IVisualElementController visualElement)
                visualElement.IsPlatformEnabled = true;
        }
    }

    class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new ImmediateTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public string GetMD5Hash(string input) => GetHash(input);

        public Color GetNamedColor(string name) => Color.Default;

        // One size for every named size.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        // A plain rule: text takes 8 units a character on lines 20 units high; anything else is 40 x 40.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = (view as Label)?.Text ?? (view as Entry)?.Text;
            if (string.IsNullOrEmpty(text))
                return new SizeRequest(new Size(40, 40));

            var width = Math.Min(text.Length * 8, widthConstraint);
            return new SizeRequest(new Size(width, Math.Ceiling(text.Length * 8 / width) * 20));
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("The phone stand-in has no isolated storage.");

        public void OpenUriAction(Uri uri) => Xamarin.Essentials.Browser.OpenAsync(uri);

        public void QuitApplication()
        {
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(state =>
            {
                if (!callback())
                    timer.Dispose();
            }, null, interval, interval);
        }
    }

    // Animations are switched off, as a phone's accessibility setting can do: they finish at once.
    class ImmediateTicker : Ticker
    {
        public override bool SystemEnabled => false;

        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    class ScreenInfo : Xamarin.Forms.Internals.DeviceInfo
    {
        public override Size PixelScreenSize => new Size(Phone.PixelWidth, Phone.PixelHeight);

        public override Size ScaledScreenSize => Phone.Screen.Size;

        public override double ScalingFactor => Phone.Density;
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    public class DisplayService : IDisplayService
    {
        public int GetSoftButtonsHeight() => 144;

        public bool HasSoftButtonBar() => true;

        public int GetStatusBarHeight() => 72;

        public bool HasGestureBar() => false;
    }

    public class LocalizeService : ILocalize
    {
        public CultureInfo Culture { get; set; } = new CultureInfo("en-GB");

        public CultureInfo GetCurrentCultureInfo() => Culture;

        public void SetLocale(CultureInfo ci) => Culture = ci;

        public string GetCountry() => new RegionInfo(Culture.Name).TwoLetterISORegionName;

        public bool IsTwentyFourHourFormat() => Culture.DateTimeFormat.ShortTimePattern.Contains("H");
    }

    public class LocationService : ILocationService
    {
        /// <summary>Whether device-wide location is switched on.</summary>
        public bool Enabled { get; set; } = true;

        public bool IsGlobalLocationServiceEnabled() => Enabled;

        public bool EnableLocationService() => Enabled = true;
    }

    public class AccessibilityService : IAccessibilityService
    {
        /// <summary>Whether a screen reader is switched on.</summary>
        public bool Enabled { get; set; }

        /// <summary>The texts sent to the screen reader, in order.</summary>
        public List<string> Texts { get; } = new List<string>();

        public bool IsAccessibilityEnabled() => Enabled;

        public Task SendAccessibilityText(string text)
        {
            Texts.Add(text);
            return Task.CompletedTask;
        }
    }
}
