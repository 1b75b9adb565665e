/*
 * Picks one of two WPF styles from a bound boolean: OnFalse when the value is false and OnTrue
 * when it is true. Converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.Controls.Wpf.Toolbar.Converters
{
    public class BooleanToStyleConverter : IValueConverter
    {
        public Style OnTrue { get; set; }
        public Style OnFalse { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.LogEnter("BooleanToStyleConverter", "Convert");

            // A null value makes the unboxing cast throw NullReferenceException, and a non-boolean
            // value makes it throw InvalidCastException.
            return ((bool)value) == false ? OnFalse : OnTrue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.LogEnter("BooleanToStyleConverter", "ConvertBack");

            throw new NotImplementedException();
        }
    }
}
