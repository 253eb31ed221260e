/*
 * Models one line of dialog text that can also act as a link. The constructor applies a dark label
 * style from the application's merged resources when one is found, and setting Link replaces it
 * with a bold hyperlink style. OpenLinkCommand runs ExecuteOpenLinkCommand, which either composes
 * an email for a mailto: link or opens the link in the browser. Any failure along that path is
 * logged instead of thrown.
 */
using MobileControls.Common.Utils;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MobileControls.Models
{
    public class Paragraph : BindableBase
    {
        string _Link;
        public bool HasHelpText
        {
            get
            {
                // The constructor always assigns OpenLinkCommand, so this stays true unless a
                // caller sets the command to null.
                return OpenLinkCommand != null;
            }
        }
        public string Text { get; set; }
        public Style Style { get; set; }
        public ICommand OpenLinkCommand { get; set; }
        public string Link
        {
            get { return _Link; }
            set
            {
                SetProperty(ref _Link, value);
                // The style is taken from the first merged dictionary that holds the key; when
                // there is no application or no such key, the previous style stays in place.
                if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobilecontrolsBoldColouredHyperlink")))
                {
                    Style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobilecontrolsBoldColouredHyperlink"))["mobilecontrolsBoldColouredHyperlink"];
                }
            }
        }
        public Xamarin.Forms.TextAlignment TextAlignment { get; set; } = Xamarin.Forms.TextAlignment.Center;
        public Paragraph()
        {
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobilecontrolsDarkColorLabel")))
            {
                Style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobilecontrolsDarkColorLabel"))["mobilecontrolsDarkColorLabel"];
            }
            OpenLinkCommand = new Command(async () =>
            {
                await ExecuteOpenLinkCommand();
            });
        }
        public async Task ExecuteOpenLinkCommand()
        {
            try
            {
                // A null or empty Link makes the command do nothing.
                if (!string.IsNullOrEmpty(Link))
                {
                    if (Link.StartsWith("mailto:"))
                    {
                        // Strips the seven-character "mailto:" prefix, so only the part after it
                        // becomes the single recipient.
                        await SendEmail(new List<string> { Link.Substring(7, Link.Length - 7) });
                    }
                    else
                    {
                        // A link that is not an absolute URI makes the Uri constructor throw, and
                        // the catch below logs it.
                        await Browser.OpenAsync(new Uri(Link));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, this);
            }
        }

        public async Task SendEmail(List<string> recipients)
        {
            try
            {
                var message = new EmailMessage
                {
                    To = recipients
                };

                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException fbsEx)
            {
                // Email is not supported on this device
                Logger.LogException(fbsEx, this);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, this);
            }
        }
    }
}
