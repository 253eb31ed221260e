/*
 * A data-annotation rule that runs the base regular-expression check only when a named bool
 * property on the validated object is true; otherwise the value passes. The flag is looked up by
 * reflection on every call, so the validation context must carry the object instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;

namespace MobileControls.Attributes
{
    public class RegularExpressionIf : RegularExpressionAttribute
    {
        public string BooleanPropertyName { get; private set; }

        public RegularExpressionIf(string expression, string booleanPropertyName)
             : base(expression)
        {
            this.BooleanPropertyName = booleanPropertyName;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (validationContext == null)
            {
                throw new ArgumentNullException("validationContext");
            }

            PropertyInfo booleanProperty = validationContext.ObjectType.GetProperty(this.BooleanPropertyName);
            // A missing property, or one whose type is not exactly bool (a bool? fails too), gives
            // a failed result instead of skipping the check.
            if (booleanProperty == null || booleanProperty.PropertyType != typeof(bool))
            {
                return new ValidationResult(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Could not find a property named '{0}'.",
                        this.BooleanPropertyName));
            }

            bool performValidation = (bool)booleanProperty.GetValue(validationContext.ObjectInstance);
            if (performValidation)
            {
                // As with the base attribute, a null or empty value still passes here.
                return base.IsValid(value, validationContext); 
            }
            else
            { 
                return ValidationResult.Success;
            }
        }
    }
}
