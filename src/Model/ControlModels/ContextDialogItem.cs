/*
 * Describes one entry of a context dialog: its text, optional icon, async action, enabled flag,
 * and an IsLast marker that the dialog view model sets. The constructor attaches a label style
 * from the application resources when the expected key is present. TextColor resolves lazily from
 * that style, its parent style, or an explicit override.
 */
using Prism.Mvvm;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MobileControls.Model.ControlModels
{
    public class ContextDialogItem : BindableBase
    {
        #region Attributes
        #endregion

        #region Properties
        /// <summary>
        /// Nullable so that "no explicit color" stays distinct from every real color, including
        /// black.
        /// </summary>
        private Color? _TextColor = null;

        public string Text { get; set; }
        public string Icon { get; set; }
        public Func<Task> Action { get; set; }
        public Style Style { get; set; }
        public bool IsEnabled { get; set; } = true;
        /// <summary>
        /// Resolution order is: explicit value, then the Style's TextColor setter, then one level
        /// of BasedOn, then black. For example, with no override, no setter on Style, and a BasedOn
        /// setting red, the result is red. Changing Style later raises no notification for this
        /// property.
        /// </summary>
        public Color TextColor
        {
            get
            {
                if (_TextColor != null) return _TextColor.Value;

                if (Style != null && Style.Setters.Any(x => x.Property == Label.TextColorProperty))
                {
                    return (Color)Style.Setters.First(x => x.Property == Label.TextColorProperty).Value;
                }
                else if (Style?.BasedOn != null)
                {
                    Style basedOnStyle = Style.BasedOn;

                    if (basedOnStyle.Setters.Any(x => x.Property == Label.TextColorProperty))
                    {
                        return (Color)basedOnStyle.Setters.First(x => x.Property == Label.TextColorProperty).Value;
                    }
                    else
                    {
                        return Color.Black;
                    }
                }
                else
                {
                    return Color.Black;
                }
            }
            set
            {
                SetProperty(ref _TextColor, value);
            }
        }
        public bool IsLast { get; set; }
        /// <summary>
        /// True for any non-null Icon value.
        /// </summary>
        public bool ShowIcon { get { return Icon != null; } }
        public string AutomationId
        {
            get
            {
                // Strips only spaces, so "Delete all" becomes "Deleteall"; Text must be non-null
                // here.
                return Text.Replace(" ", "");
            }
        }
        #endregion

        #region Constructor
        public ContextDialogItem()
        {
            // Runs before object initializers, so an explicitly assigned Style replaces this
            // resource default.
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobilecontrolsContextButtonLabel")))
            {
                Style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobilecontrolsContextButtonLabel"))["mobilecontrolsContextButtonLabel"];
            }
        }
        #endregion
    }
}
