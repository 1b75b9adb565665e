/*
 * Maps a bool to System.Windows.Controls.Orientation, true to Horizontal and false to Vertical,
 * for one-way bindings.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.Recorder.UI.Wpf.Converters
{
    public class TrueToHorizontalFalseToVerticalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.LogEnter("TrueToHorizontalFalseToVerticalConverter", "Convert");

            // The unboxing cast throws on null or on any non-bool value, so the bound source has
            // to be a real bool.
            return (bool)value ? Orientation.Horizontal : Orientation.Vertical;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.LogEnter("TrueToHorizontalFalseToVerticalConverter", "ConvertBack");
             
            throw new NotImplementedException();
        }
    }
}
