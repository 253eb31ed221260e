/*
 * Supplies localized screen-reader text to XAML. The markup's Text is used as a key into the
 * resource file named by MobileControls.ScreenReaderResourceFile, looked up in the assembly of
 * MobileControls.Application. The culture comes from the platform ILocalize service on iOS and
 * Android, and otherwise from CustomCultureInfo.
 */
using MobileControls.Common.DependancyService;
using System;
using System.Globalization;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileControls.Common.Utils
{
    [ContentProperty("Text")]
    public class ScreenReaderExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public string ResourceId { get => MobileControls.ScreenReaderResourceFile; }

        private CultureInfo ci = null;

        public CultureInfo CustomCultureInfo { get; set; }

        public ScreenReaderExtension()
        {
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
            {
                ci = Xamarin.Forms.DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            }
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            try
            {
                if (Text == null)
                    return string.Empty;

                ResourceManager resourceManager = new ResourceManager(ResourceId, MobileControls.Application.GetType().Assembly);
                // Keeps the platform culture when one was found; otherwise falls back to
                // CustomCultureInfo, which may also be null.
                ci = ci ?? CustomCultureInfo;

                var translation = resourceManager.GetString(Text, ci);
                if (translation == null)
                {
                    throw new ArgumentException(
                        String.Format(
                            "Key '{0}' was not found in resources '{1}' for culture '{2}'.",
                            Text, ResourceId, ci.Name),
                        "Text");
                }

                return translation;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
