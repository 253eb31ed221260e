/*
 * Model for a dialog content that asks for one text: it holds the text, label, placeholder, styles
 * and colours that EntryView shows. Validation goes through its own Validator, which reads the
 * DataAnnotations rules on this object, so Required on EntryText is what ValidateProperties
 * checks. Every IValidatableBase member and the ErrorsChanged accessors forward to that Validator,
 * and the Validator raises ErrorsChanged with this EntryContent as sender. The constructor fills
 * the three styles from the application's merged resources only when MobileControls.Application is
 * set.
 */
using MobileControls.Common.Validation;
using MobileControls.ContentViews;
using MobileControls.Models.Interfaces;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using RequiredAttribute = System.ComponentModel.DataAnnotations.RequiredAttribute;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MobileControls.Models
{
    /// <summary>
    /// Content of a dialog that asks for one text. A <see cref="Model.ControlModels.DialogButton"/> with
    /// ValidateContent checks that <see cref="EntryText"/> is filled before the dialog closes.
    /// </summary>
    public class EntryContent : BindableBase, ICommonDialogContent, IValidatableBase
    {
        private string _EntryText;
        /// <summary>
        /// Required rejects null, empty and whitespace-only text by default. Setting EntryText only
        /// raises PropertyChanged; checking happens when ValidateProperties is called.
        /// </summary>
        [Required]
        public string EntryText
        {
            get { return _EntryText; }
            set { SetProperty(ref _EntryText, value); }
        }

        public string EntryLabel { get; set; }
        public Style LabelStyle { get; set; }
        public string Placeholder { get; set; }
        public bool IsPassword { get; set; }
        public int MaxLength { get; set; }
        public IList<Effect> Effects { get; set; } = new List<Effect>();
        public Style InsideStyle { get; set; }
        public Style OutsideStyle { get; set; }
        public Color ErrorColor { get; set; } = Color.FromHex("#FFC81C5D");
        public Color PlaceholderColor { get; set; } = Color.FromHex("#FFAAAAAA");

        public Validator Errors { get; }

        public bool IsValidationEnabled
        {
            get { return Errors.IsValidationEnabled; }
            set { Errors.IsValidationEnabled = value; }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            add { Errors.ErrorsChanged += value; }
            remove { Errors.ErrorsChanged -= value; }
        }

        public EntryContent()
        {
            // Errors must be created before anything else. IsValidationEnabled and the
            // ErrorsChanged accessors go through it, and it captures this object as the entity to
            // validate.
            Errors = new Validator(this);
            // Without an application or the dark label key, the three styles stay null. An app
            // whose merged dictionaries hold the label key must also hold both entry style keys,
            // because First throws when no dictionary has the key.
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobilecontrolsDarkColorLabel")))
            {
                LabelStyle = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobilecontrolsDarkColorLabel"))["mobilecontrolsDarkColorLabel"];
                InsideStyle = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsRoundedEntry"))["mobileControlsRoundedEntry"];
                OutsideStyle = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsSfRoundedEntry"))["mobileControlsSfRoundedEntry"];
            }
        }

        public ReadOnlyDictionary<string, ReadOnlyCollection<string>> GetAllErrors() => Errors.GetAllErrors();

        public bool ValidateProperties() => Errors.ValidateProperties();

        public void SetAllErrors(IDictionary<string, ReadOnlyCollection<string>> entityErrors) => Errors.SetAllErrors(entityErrors);

        /// <summary>
        /// EntryView is the view type this content names for display.
        /// </summary>
        public Type ViewType => typeof(EntryView);

        /// <summary>
        /// Null means there is no work to run once the content is loaded.
        /// </summary>
        public Func<Task> OnContentLoaded => null;
    }
}
