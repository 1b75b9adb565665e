/*
 * Maps a bound item count to a Visibility value: 3 gives Visible, while 0 or -1 gives Collapsed.
 */
using Zentevik.GALNENIA.SpeechExec;
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace SpExec.Controls.Wpf.Toolbar.Converters
{
    public class NonVisibleItemCountToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Unboxing needs a boxed int exactly, so null or any other type throws, the
                // exception is swallowed, and the result is Collapsed.
                int i = (int)value;
                if (i > 0)
                    return Visibility.Visible;
            }
            catch
            {
            }

            return Visibility.Collapsed;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
