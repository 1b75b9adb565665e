/*
 * Gives the current culture's date and time patterns, and converts dates and millisecond durations
 * into the product's display, file-name and stored text forms.
 */
using System;
using System.Globalization;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>Date and duration formats.</summary>
    public static class DateHelper
    {
        public static string SystemShortDateFormat
        {
            get { return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern; }
        }

        public static string SystemLongTimeFormat
        {
            get { return CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern; }
        }

        public static string SystemShortDateLongTimeFormat
        {
            // Both parts follow CultureInfo.CurrentCulture, so the combined pattern changes with
            // the culture; under en-US it reads "M/d/yyyy h:mm:ss tt".
            get { return SystemShortDateFormat + " " + SystemLongTimeFormat; }
        }

        /// <summary>Whether the date is unset (its minimum value).</summary>
        public static bool isEmptyDate(DateTime date)
        {
            return date == DateTime.MinValue;
        }

        /// <summary>A duration in milliseconds as a TimeSpan rounded to whole seconds.</summary>
        public static TimeSpan intMillisecToTimeSpanSecondRounded(object milliseconds)
        {
            return TimeSpan.FromSeconds(intMillisecToDoubleSecondRounded(milliseconds));
        }

        public static double intMillisecToDoubleSecondRounded(object milliseconds)
        {
            return Math.Round(Convert.ToDouble(milliseconds, CultureInfo.InvariantCulture) / 1000.0, MidpointRounding.AwayFromZero);
        }

        /// <summary>"yyyyMMdd_HHmmss", for names of files and folders.</summary>
        public static string dateTimeToCompactString(DateTime date)
        {
            return date.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
        }

        public static string dateTimeToDisplayedDateTimeString(DateTime date)
        {
            return date.ToString(SystemShortDateLongTimeFormat, CultureInfo.CurrentCulture);
        }

        /// <summary>The culture-independent sortable form that is stored.</summary>
        public static string dateTimeToInnerString(DateTime date)
        {
            // Fixed-width, zero-padded fields and the 24-hour HH with no AM/PM keep plain string
            // order equal to time order.
            return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
