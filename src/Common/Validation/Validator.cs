/*
 * Runs the DataAnnotations rules of an entity's properties and keeps the messages per property.
 * The indexer tells whether a property has errors, so XAML can bind Errors[EntryText] as a bool,
 * and each change is announced through ErrorsChanged and through PropertyChanged for the indexer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace MobileControls.Common.Validation
{
    /// <summary>
    /// Holds the per-property messages for one entity. Only ValidateProperties and SetAllErrors
    /// replace them.
    /// </summary>
    public class Validator : INotifyPropertyChanged
    {
        public static readonly ReadOnlyCollection<string> EmptyErrorsCollection = new ReadOnlyCollection<string>(new List<string>());

        private readonly object _entity;
        /// <summary>
        /// After ValidateProperties, a property has a key only when it has at least one message,
        /// and the indexer relies on this.
        /// </summary>
        private Dictionary<string, ReadOnlyCollection<string>> _errors = new Dictionary<string, ReadOnlyCollection<string>>();

        public Validator(object entity)
        {
            _entity = entity;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool IsValidationEnabled { get; set; } = true;

        /// <summary>
        /// True means the property has errors, not that it is valid.
        /// </summary>
        public bool this[string propertyName] => _errors.ContainsKey(propertyName);

        /// <summary>
        /// Returns a copy, so a later SetAllErrors does not change what a caller already holds.
        /// </summary>
        public ReadOnlyDictionary<string, ReadOnlyCollection<string>> GetAllErrors() =>
            new ReadOnlyDictionary<string, ReadOnlyCollection<string>>(new Dictionary<string, ReadOnlyCollection<string>>(_errors));

        public bool ValidateProperties()
        {
            // When validation is disabled this reports valid and keeps the previous errors and
            // their notifications unchanged.
            if (!IsValidationEnabled)
                return true;

            var results = new List<ValidationResult>();
            // Passing true checks every validation attribute, not only Required. A result that
            // names no member is dropped by the SelectMany below.
            System.ComponentModel.DataAnnotations.Validator.TryValidateObject(_entity, new ValidationContext(_entity), results, true);
            // Messages are grouped by member. For example, two failed rules on EntryText give one
            // key EntryText with two messages.
            SetAllErrors(results
                .SelectMany(result => result.MemberNames, (result, member) => new { member, result.ErrorMessage })
                .GroupBy(error => error.member)
                .ToDictionary(group => group.Key, group => new ReadOnlyCollection<string>(group.Select(error => error.ErrorMessage).ToList())));
            return _errors.Count == 0;
        }

        public void SetAllErrors(IDictionary<string, ReadOnlyCollection<string>> entityErrors)
        {
            // Taking the union of the old and new keys also notifies properties whose errors were
            // cleared. Old {EntryText} and new {} still raise both events for EntryText.
            var changedProperties = _errors.Keys.Union(entityErrors.Keys).ToList();
            _errors = new Dictionary<string, ReadOnlyCollection<string>>(entityErrors);

            foreach (var propertyName in changedProperties)
            {
                ErrorsChanged?.Invoke(_entity, new DataErrorsChangedEventArgs(propertyName));
                // Item[name] is the path that refreshes an indexer binding such as
                // Errors[EntryText].
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs($"Item[{propertyName}]"));
            }
        }
    }
}
