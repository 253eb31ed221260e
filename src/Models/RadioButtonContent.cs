/*
 * Presents a question with a set of labelled enum choices as dialog content. OptionSelectedCommand
 * takes one Options entry as a key-value pair, records its enum value in SelectedOption, then
 * passes that value to OptionSelectedAction when one is set. Both label styles default to the dark
 * label style found in the application's merged resources.
 */
using MobileControls.Models.Interfaces;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace MobileControls.Models
{
    public class RadioButtonContent : BindableBase, ICommonDialogContent
    {
        private string _Question = string.Empty;
        public string Question
        {
            get { return _Question; }
            set { SetProperty(ref _Question, value); }
        }
        /// <summary>
        /// Maps each option's display label to the enum value it stands for; keys must be unique,
        /// so two options cannot share a label.
        /// </summary>
        public Dictionary<String, Enum> Options { get; set; } = new Dictionary<string, Enum>();

        private Style _OptionLabelStyle;
        private Style _QuestionLabelStyle;
        private string _checkedImage;
        private string _uncheckedImage;

        public Style OptionsLabelStyle
        {
            get { return _OptionLabelStyle; }
            set { SetProperty(ref _OptionLabelStyle, value); }
        }
        public Style QuestionLabelStyle
        {
            get { return _QuestionLabelStyle; }
            set { SetProperty(ref _QuestionLabelStyle, value); }
        }

        public Func<Enum, Task> OptionSelectedAction { get; set; }
        public ICommand OptionSelectedCommand { get; }

        private Enum _SelectedOption;
        public Enum SelectedOption
        {
            get { return _SelectedOption; }
            set { SetProperty(ref _SelectedOption, value); }
        }

        public RadioButtonContent()
        {
            OptionSelectedCommand = new Command<KeyValuePair<string, Enum>>((selected) => ExecuteOptionSelectedCommand(selected));
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobilecontrolsDarkColorLabel")))
            {
                OptionsLabelStyle = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobilecontrolsDarkColorLabel"))["mobilecontrolsDarkColorLabel"];
                // Both styles come from the same resource, so they start identical until a caller
                // changes one of them.
                QuestionLabelStyle = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobilecontrolsDarkColorLabel"))["mobilecontrolsDarkColorLabel"];
            }
        }

        private void ExecuteOptionSelectedCommand(KeyValuePair<string, Enum> selectedOption)
        {
            // SelectedOption is set before the callback runs, so a callback that reads it back
            // sees the new value.
            SelectedOption = selectedOption.Value;
            if (OptionSelectedAction != null)
            {
                this.OptionSelectedAction(selectedOption.Value);
            }
        }

        public Type ViewType => typeof(ContentViews.RadioButtonView);

        /// <summary>
        /// Null means this content needs no extra work after it loads.
        /// </summary>
        public Func<Task> OnContentLoaded => null;
    }
}
