using System;
using System.Globalization;

namespace System
{
    /// <summary>
    /// A set of extension methods related to CultureAwareDataFormatting.
    /// These are a set of extension methods for the most common kind of formatting
    /// applied in our UIs.
    /// Each method returns a different one of the most known formatting types
    /// using the current culture.
    /// The methods always include a variant accepting a CultureInfo argument
    /// in case of the need of defining a special CultureInfo, like when using the
    /// string in generating reports.
    /// </summary>
    public static class DataFormattingExtensions
    {
        /// <summary>
        /// Standard "g" format: the culture's short date followed by its short time.
        /// </summary>
        private const string GeneralDateFormat = "{0:g}";
        /// <summary>
        /// Multiplies by 100 and rounds to a whole percent, so 0.256 gives 26%.
        /// </summary>
        private const string SimplePercentageFormat = "{0:0%}";
        /// <summary>
        /// "P" uses the culture's percent digits and pattern, so 0.256 gives 25.60 with the
        /// culture's percent symbol.
        /// </summary>
        private const string GeneralPercentageFormat = "{0:P}";
        /// <summary>
        /// Group separators and no decimals, so 1234567 gives 1,234,567 in en-US.
        /// </summary>
        private const string IntegerValueFormat = "{0:#,0}";
        /// <summary>
        /// Always two decimals, so 1234.5 gives 1,234.50 in en-US.
        /// </summary>
        private const string RealValueFormat = "{0:#,0.00}";

        /// <summary>
        /// Returns the general (short date and short time) culture-aware string of the current date time value
        /// </summary>
        /// <returns>general culture-aware string of the current date time value</returns>
        public static string ToCultureAwareGeneralDateTime(this DateTime? value, CultureInfo culture = null)
        {
            // Null in gives null out. The culture only matters when there is a value.
            return value == null ? null : value.Value.ToCultureAwareGeneralDateTime(culture);
        }

        /// <summary>
        /// Returns the general (short date and short time) culture-aware string of the current date time value
        /// </summary>
        /// <returns>general culture-aware string of the current date time value</returns>
        public static string ToCultureAwareGeneralDateTime(this DateTime value, CultureInfo culture = null)
        {
            // A null culture falls back to CultureInfo.CurrentCulture at call time, as in every
            // method here.
            return string.Format(culture ?? CultureInfo.CurrentCulture, GeneralDateFormat, value);
        }

        /// <summary>
        /// Returns the culture-aware integer percentage of the current double value.
        /// </summary>
        /// <returns>the culture-aware integer percentage of the current double value.</returns>
        public static string ToCultureAwareIntegerPercentage(this double value, CultureInfo culture = null)
        {
            return string.Format(culture ?? CultureInfo.CurrentCulture, SimplePercentageFormat, value);
        }

        /// <summary>
        /// Returns the culture-aware percentage of the current double value.
        /// </summary>
        /// <returns>the culture-aware percentage of the current double value.</returns>
        public static string ToCultureAwarePercentage(this double value, CultureInfo culture = null)
        {
            return string.Format(culture ?? CultureInfo.CurrentCulture, GeneralPercentageFormat, value);
        }

        /// <summary>
        /// Returns the culture-aware integer string of the current long value.
        /// </summary>
        /// <returns>the culture-aware integer string of the current long value.</returns>
        public static string ToCultureAwareIntegerString(this long value, CultureInfo culture = null)
        {
            return string.Format(culture ?? CultureInfo.CurrentCulture, IntegerValueFormat, value);
        }

        /// <summary>
        /// Returns the culture-aware real string of the current double value.
        /// </summary>
        /// <returns>the culture-aware real string of the current double value.</returns>
        public static string ToCultureAwareRealString(this double value, CultureInfo culture = null)
        {
            return string.Format(culture ?? CultureInfo.CurrentCulture, RealValueFormat, value);
        }

        /// <summary>
        /// Returns the culture-aware real string of a double value formatted as +/-
        /// </summary>
        /// <returns>the culture-aware real string of the current double value formatted as +/-</returns>
        public static string ToCultureAwareSignedRealString(this double value, CultureInfo culture = null)
        {
            var actualCulture = culture ?? CultureInfo.CurrentCulture;

            var valueToString = value.ToCultureAwareRealString(actualCulture);
            // Only positive values get the culture's plus sign, so 1.5 gives +1.50. Negatives
            // already carry the minus, and zero stays unsigned. The test uses the raw value, so
            // 0.001 gives +0.00.
            return value > 0 ? actualCulture.NumberFormat.PositiveSign + valueToString : valueToString;
        }

        /// <summary>
        /// Returns the culture-aware integer string of a long value formatted as +/-
        /// </summary>
        /// <returns>the culture-aware integer string of the current long value formatted as +/-</returns>
        public static string ToCultureAwareSignedIntegerString(this long value, CultureInfo culture = null)
        {
            var actualCulture = culture ?? CultureInfo.CurrentCulture;

            var valueToString = value.ToCultureAwareIntegerString(actualCulture);
            // Zero and negative values are returned without a plus sign.
            return value > 0 ? actualCulture.NumberFormat.PositiveSign + valueToString : valueToString;
        }

        /// <summary>
        /// Returns the culture-aware integer percentage of a double value formatted as +/-
        /// </summary>
        /// <returns>the culture-aware integer percentage of the current double value formatted as +/-</returns>
        public static string ToCultureAwareSignedSimplePercentageString(this double value, CultureInfo culture = null)
        {
            var actualCulture = culture ?? CultureInfo.CurrentCulture;

            var valueToString = value.ToCultureAwareIntegerPercentage(actualCulture);
            // The sign test uses the unrounded value, so 0.004 shows as +0%.
            return value > 0 ? actualCulture.NumberFormat.PositiveSign + valueToString : valueToString;
        }

        /// <summary>
        /// Returns the culture-aware percentage of a double value formatted as +/-
        /// </summary>
        /// <returns>the culture-aware percentage of the current double value formatted as +/-</returns>
        public static string ToCultureAwareSignedPercentageString(this double value, CultureInfo culture = null)
        {
            var actualCulture = culture ?? CultureInfo.CurrentCulture;

            var valueToString = value.ToCultureAwarePercentage(actualCulture);
            return value > 0 ? actualCulture.NumberFormat.PositiveSign + valueToString : valueToString;
        }
    }
}
