/*
 * Reads as false from the source every time, while a value written back from the target is
 * inverted. Checking the box therefore sends false, and unchecking it sends true.
 */
using Zentevik.GALNENIA.SpeechExec;
using System;
using System.Globalization;
using System.Windows.Data;

namespace SpExec.Controls.Wpf.Toolbar.Converters
{
    public class NonVisibleItemIsCheckedToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Trace.LogEnter("NonVisibleItemIsCheckedToBoolConverter", "Convert");
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Trace.LogEnter("NonVisibleItemIsCheckedToBoolConverter", "ConvertBack");
            // The value must be a boxed bool, or the cast throws.
            return !((bool)value);
        }
    }
}
