/*
 * Internal contract for an entity that tracks validation errors. The errors are exposed through a
 * Validator, and changes are announced through ErrorsChanged, either for one property or for the
 * whole object. Validation can be switched on or off, and the whole error set can be read as a
 * copy or replaced in one call.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MobileControls.Common.Validation
{
    /// <summary>
    /// Being internal, it can only be implemented inside this assembly. GetAllErrors and
    /// SetAllErrors both use a string key mapped to a read-only list of messages, so the result of
    /// one has the shape the other takes.
    /// </summary>
    internal interface IValidatableBase
    {
        /// <summary>
        ///     Gets or sets a value indicating whether this instance is validation enabled.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is validation enabled; otherwise, <c>false</c>.
        /// </value>
        bool IsValidationEnabled { get; set; }

        /// <summary>
        ///     Gets the validation errors.
        /// </summary>
        Validator Errors { get; }

        /// <summary>
        ///     Occurs when the errors have changed for a property or for the entire object.
        /// </summary>
        event System.EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        ///     Gets a copy of all errors for this entity.
        /// </summary>
        /// <returns>All the errors for this entity.</returns>
        ReadOnlyDictionary<string, ReadOnlyCollection<string>> GetAllErrors();

        /// <summary>
        ///     Validates the properties.
        /// </summary>
        bool ValidateProperties();

        /// <summary>
        ///     Sets all the validation errors.
        /// </summary>
        /// <param name="entityErrors">The entity errors.</param>
        void SetAllErrors(IDictionary<string, ReadOnlyCollection<string>> entityErrors);
    }
}
