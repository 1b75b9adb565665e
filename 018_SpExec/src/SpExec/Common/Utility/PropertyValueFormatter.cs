/*
 * Turns loosely typed property values into text. Bools, dates and sound lengths are converted with
 * the invariant culture, and dates are then shown in the current culture's short forms.
 * Multi-choice values are joined from their selected entries only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SpExec.Common.Utility
{
    /// <summary>
    /// Formats dictation property values for display, and a multi-choice selection for storage as its values
    /// separated by ',' (the form the dictation files hold).
    /// </summary>
    public class PropertyValueFormatter : Formatter, IPropertyValueFormatter
    {
        public string FormatBool(object boolValue)
        {
            return Convert.ToBoolean(boolValue, CultureInfo.InvariantCulture).ToString();
        }

        public string FormatDate(object dateValue)
        {
            return Convert.ToDateTime(dateValue, CultureInfo.InvariantCulture).ToShortDateString();
        }

        public string FormatDateTime(object dateTimeValue)
        {
            return Convert.ToDateTime(dateTimeValue, CultureInfo.InvariantCulture).ToString("g");
        }

        public string FormatMultiEnumToDisplayString(IEnumerable<ISelectableEnumValue> enumValues)
        {
            return string.Join(", ", enumValues.Where(v => v.IsSelected).Select(v => v.DisplayValue));
        }

        /// <summary>
        /// Joins the raw values with "," and no space, unlike the display form's ", ". For example,
        /// selected values 1 and 3 give "1,3", and nothing selected gives "".
        /// </summary>
        public string FormatMultiEnumToStorageString(IEnumerable<ISelectableEnumValue> enumValues)
        {
            return string.Join(",", enumValues.Where(v => v.IsSelected).Select(v => Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
        }

        public string FormatSoundLength(object soundLengthValue)
        {
            // Converts the value to int and calls the int overload. A value outside the int range
            // throws OverflowException.
            return FormatSoundLength(Convert.ToInt32(soundLengthValue, CultureInfo.InvariantCulture));
        }
    }
}
