/*
 * Holds the settings for a context dialog: its items, cancel text, title, colors, width and
 * vertical placement. When it is constructed, it reads default background color and line
 * visibility from the application's merged resource dictionaries, but only when styles under the
 * expected keys exist. Padding is derived from VerticalOptions rather than stored. The caller-name
 * constructor records the calling member in SenderMethod, and the context dialog view model
 * reports that name when an item's action throws.
 */
using Prism.Mvvm;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace MobileControls.Model.ControlModels
{
    public class ContextDialogConfig : BindableBase
    {
        #region Attributes
        private bool _CloseWhenPressingButtons = true;
        private Color _titleColor;
        private string _title = string.Empty;
        private bool _showLines = true;
        private Color _BackgroundColor;
        #endregion

        #region Properties
        public ObservableCollection<ContextDialogItem> ContextItems { get; set; }
        public bool ShowCancel { get; set; }
        /// <summary>
        /// Computed on every read and never change-notified, so the view must read it after
        /// VerticalOptions is set. With End it returns 5 at the bottom, with Start 76 at the top,
        /// and with any other alignment (Center, Fill) zero.
        /// </summary>
        public Thickness Padding
        {
            get
            {
                if (VerticalOptions.Alignment == LayoutAlignment.End)
                    return new Thickness(0, 0, 0, 5);
                else if (VerticalOptions.Alignment == LayoutAlignment.Start)
                    return new Thickness(0, 76, 0, 0);
                else
                    return new Thickness(0);
            }
        }
        public string SenderMethod { get; set; }
        /// <summary>
        /// Defaulting to End means Padding starts as a 5-unit bottom margin.
        /// </summary>
        public LayoutOptions VerticalOptions { get; set; } = LayoutOptions.End;
        public string CancelText { get; set; } = "Cancel";
        public bool CloseAutomaticallyWhenPressingButtons
        {
            get { return _CloseWhenPressingButtons; }
            set { SetProperty(ref _CloseWhenPressingButtons, value); }
        }
        public Color TitleColor
        {
            get { return _titleColor; }
            set { SetProperty(ref _titleColor, value); }
        }
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        public double Width { get; set; } = 320.0;
        public bool ShowLines
        {
            get { return _showLines; }
            set { SetProperty(ref _showLines, value); }
        }
        public Color BackgroundColor
        {
            get { return _BackgroundColor; }
            set { SetProperty(ref _BackgroundColor, value); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The compiler fills senderMethod with the caller's member name only when this overload is
        /// chosen. A bare no-argument call binds to the parameterless constructor instead, which
        /// leaves SenderMethod null. Chaining through this() applies the resource-based defaults
        /// before SenderMethod is assigned.
        /// </summary>
        public ContextDialogConfig([CallerMemberName] string senderMethod = "") : this()
        {
            SenderMethod = senderMethod;
        }
        #endregion

        #region Methods
        public ContextDialogConfig()
        {
            // Requires Application to be set and some merged dictionary to hold the key. When
            // several dictionaries hold it, the first one wins, for both the check and the lookup.
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsDialogStyle")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogStyle"))["mobileControlsDialogStyle"];

                // Takes the value of the style's BackgroundColor setter; going through the
                // property raises change notification for the default.
                BackgroundColor = (Color)style.Setters.First(x => x.Property == VisualElement.BackgroundColorProperty)?.Value;
            }

            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsDialogLines")))
            {
                var stylelines = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogLines"))["mobileControlsDialogLines"];

                // The lines style's IsVisible setter decides whether separator lines are shown,
                // overriding the true default.
                ShowLines = (bool)stylelines.Setters.First(x => x.Property == VisualElement.IsVisibleProperty)?.Value;
            }
        }
        #endregion
    }
}
