/*
 * Checks that a whole string fits a fixed regular expression chosen by a ValidationTypes member.
 * Every pattern is anchored with ^ and $, and a null value is refused before any match. The URL
 * pattern also serves any member that has no case of its own.
 */
using System.Text.RegularExpressions;

namespace calravia.common.GeneralParameters.Utility
{
    /// <summary>
    /// Checks a string against the input format that a ValidationTypes member names.
    /// </summary>
    public static class RegExValidate
    {
        private const string Byte = "(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9]?[0-9])";

        /// <summary>
        /// True when the whole value has the format of the given kind.
        /// </summary>
        public static bool Process(ValidationTypes type, string value)
        {
            if (value == null)
                return false;
            return Regex.IsMatch(value, Pattern(type));
        }

        private static string Pattern(ValidationTypes type)
        {
            switch (type)
            {
                case ValidationTypes.PositiveDecimal:
                    // A leading plus is allowed; a number written as .5 or 5. fails, because
                    // digits are needed on both sides of the dot.
                    return @"^\+?[0-9]+(\.[0-9]+)?$";
                case ValidationTypes.Decimal:
                    return @"^[-+]?[0-9]+(\.[0-9]+)?$";
                case ValidationTypes.PositiveNonDecimal:
                    return @"^\+?[0-9]+$";
                case ValidationTypes.NonDecimal:
                    return @"^[-+]?[0-9]+$";
                case ValidationTypes.DatesDDMMYYYY:
                    // Only the shape is checked, so day 31 with month 02 passes. Each separator
                    // may be -, / or ., and the two may differ.
                    return @"^(0[1-9]|[12][0-9]|3[01])[-/.](0[1-9]|1[0-2])[-/.][0-9]{4}$";
                case ValidationTypes.DatesDDMMYY:
                    return @"^(0[1-9]|[12][0-9]|3[01])[-/.](0[1-9]|1[0-2])[-/.][0-9]{2}$";
                case ValidationTypes.DatesDD_MMM_YYYY:
                    return @"^(0[1-9]|[12][0-9]|3[01])-(Jan|Feb|Mar|Apr|May|Jun|Jul|Aug|Sep|Oct|Nov|Dec)-[0-9]{4}$";
                case ValidationTypes.Email:
                    // Needs exactly one @, no whitespace, and at least one dot with text on both
                    // sides somewhere after the @.
                    return @"^[^@\s]+@[^@\s]+\.[^@\s]+$";
                case ValidationTypes.IPAddress:
                    return "^" + Byte + @"\." + Byte + @"\." + Byte + @"\." + Byte + "$";
                // Scheme http, https or ftp, then a first character that is not whitespace, /, $,
                // ., ? or #.
                case ValidationTypes.URL:
                default:
                    return @"^(https?|ftp)://[^\s/$.?#][^\s]*$";
            }
        }
    }
}
