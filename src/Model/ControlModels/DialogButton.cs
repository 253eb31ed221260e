/*
 * Describes one dialog button: its text, its async action and a label Style, which the constructor
 * takes from the application's merged resource dictionaries when one holds the
 * "mobilecontrolsPopupButtonLabel" key. TextColor and IsBold read that Style at each get. IsLast,
 * ValidateContent, TextColor and IsBold raise change notifications through SetProperty.
 * ButtonText, ButtonAction and Style don't.
 */
using Prism.Mvvm;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MobileControls.Model.ControlModels
{
    public class DialogButton : BindableBase
    {
        public string ButtonText { get; set; }

        public Func<Task> ButtonAction { get; set; }


        public Style Style { get; set; }


        private bool _isLast = false;
        public bool IsLast
        {
            get { return _isLast; }
            set { SetProperty(ref _isLast, value); }
        }

        private bool _ValidateContent = false;
        public bool ValidateContent
        {
            get { return _ValidateContent; }
            set { SetProperty(ref _ValidateContent, value); }
        }

        private Color? _TextColor = null;
        /// <summary>
        /// Only the first merged dictionary with the key supplies the Style. With no application or
        /// no such key, Style stays null and TextColor falls back to black.
        /// </summary>
        public DialogButton()
        {
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobilecontrolsPopupButtonLabel")))
            {
                Style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobilecontrolsPopupButtonLabel"))["mobilecontrolsPopupButtonLabel"];
            }
        }

        /// <summary>
        /// Resolution order: an explicitly set color, then a TextColor setter on Style, then one on
        /// Style.BasedOn (one level only), else Color.Black. Once assigned, the stored value hides
        /// any style color.
        /// </summary>
        public Color TextColor
        {
            get
            {
                if (_TextColor != null)
                    return _TextColor.Value;

                if (Style != null && Style.Setters.Any(x => x.Property == Label.TextColorProperty))
                    return (Color)Style.Setters.First(x => x.Property == Label.TextColorProperty).Value;

                if (Style?.BasedOn != null)
                {
                    var basedOnStyle = Style.BasedOn;
                    if (basedOnStyle.Setters.Any(x => x.Property == Label.TextColorProperty))
                        return (Color)basedOnStyle.Setters.First(x => x.Property == Label.TextColorProperty).Value;
                }
                return Color.Black;
            }
            set { SetProperty(ref _TextColor, value); }
        }

        private bool _IsBold = false;
        /// <summary>
        /// A style that sets FontAttributes to exactly Bold forces true even if false was assigned.
        /// A combined value such as Bold | Italic doesn't match, so the stored flag is returned.
        /// </summary>
        public bool IsBold
        {
            get
            {
                if (Style != null && Style.Setters.Any(x => x.Property == Label.FontAttributesProperty) && (FontAttributes)Style.Setters.First(x => x.Property == Label.FontAttributesProperty).Value == FontAttributes.Bold)
                    return true;
                return _IsBold;
            }
            set { SetProperty(ref _IsBold, value); }
        }
    }
}
