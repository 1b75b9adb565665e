/*
 * Shows an element only in compact UI mode, or only outside it when the converter parameter is
 * Invert; one-way only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Recorder.Types.UI;

namespace SpExec.Recorder.UI.Wpf.Converters
{
    public class UIModeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.LogEnter("UIModeToVisibilityConverter", "Convert");

            // Unboxing throws if the bound value is null or not a UIMode.
            UIMode uiMode = (UIMode)value;

            // The parameter is matched by its exact, case-sensitive string form. Collapsed removes
            // the element from layout instead of leaving a gap.
            if (parameter != null && parameter.ToString() == "Invert")
            {
                return uiMode == UIMode.Compact ? Visibility.Collapsed : Visibility.Visible;
            }
            return uiMode == UIMode.Compact ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.LogEnter("UIModeToVisibilityConverter", "ConvertBack");
             
            throw new NotImplementedException();
        }
    }
}
