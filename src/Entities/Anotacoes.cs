/*
 * Defines two validation attributes for data annotations: one limits the text length of a value,
 * the other accepts only absolute URI strings. Both treat null as valid, so a separate required
 * check is needed to reject missing values. Both return ErrorMessage when it is set and otherwise
 * a Portuguese default naming the field.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Entities
{
    /// <summary>
    /// An attribute that checks that a value is not longer than a desired value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class MaxLengthAttribute : ValidationAttribute
    {
        /// <summary>
        /// The length the value of the property shouldn't exceed.
        /// </summary>
        public int Length { get; set; }

        public MaxLengthAttribute(int length)
        {
            Length = length;
        }

        /// <summary>
        /// With this constructor Length stays 0, so any non-null value whose text is non-empty
        /// fails, and only an empty string passes.
        /// </summary>
        public MaxLengthAttribute()
        {

        }

        public override string FormatErrorMessage(string name)
        {
            if (!string.IsNullOrWhiteSpace(ErrorMessage))
            {
                return ErrorMessage;
            }

            return $"O campo {name} só deverá ter no máximo {Length} caracteres.";
        }

        public override bool IsValid(object value)
        {
            if (value == null)
            {
                return true;
            }

            if (value is string stringValue)
            {
                return stringValue.Length <= Length;
            }

            // Non-string values are measured by their text form: an int 12345 becomes "12345",
            // length 5, which passes when Length is 5 and fails when it is 4.
            string stringVal = Convert.ToString(value);
            return stringVal.Length <= Length;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class UriAttributeAttribute : ValidationAttribute
    {
        public UriAttributeAttribute()
        {

        }

        public override string FormatErrorMessage(string name)
        {
            if (!string.IsNullOrWhiteSpace(ErrorMessage))
            {
                return ErrorMessage;
            }

            return $"O campo {name} não é um URL válido.";
        }

        public override bool IsValid(object value)
        {
            if (value == null)
            {
                return true;
            }

            if (value is string stringValue)
            {
                Uri? uri;
                // UriKind.Absolute rejects relative paths such as "docs/page", and any non-null
                // value that is not a string falls through and fails.
                if (Uri.TryCreate(stringValue, UriKind.Absolute, out uri))
                {
                    return true;
                }
                return false;
            }

            return false;
        }
    }
}
