/*
 * One-way binding converter that turns a sound position or length in milliseconds into display
 * text by handing the number to a Formatter instance. ConvertBack throws, so this converter cannot
 * be used in two-way bindings.
 */
using System;
using System.Windows.Data;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace SpExec.Recorder.UI.Wpf.Converters
{
    /// <summary>
    /// Converts soundposition in ms into a string w/ format "00:00:00".
    /// </summary>
    public class FormattedSoundPositionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.LogEnter("FormattedSoundPositionConverter", "Convert");

            // System.Convert.ToInt32 turns null into 0 and throws on values outside the int range
            // or on strings it cannot parse.
            int soundLengthInMilliseconds = System.Convert.ToInt32(value);

            Formatter formatter = ObjectFactory.GetInstance<Formatter> ();
            return formatter.FormatSoundLength (soundLengthInMilliseconds);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.LogEnter("FormattedSoundPositionConverter", "ConvertBack");
             
            throw new NotImplementedException();
        }
    }
}
