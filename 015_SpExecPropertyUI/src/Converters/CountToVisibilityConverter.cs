/*
 * Maps a count to one of two Visibility values, chosen by whether the count is above zero. Both
 * values are plain properties set on the converter instance.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace SpExec.Property.UI.Converters
{
    ///<summary>This converter is used to convert the "Count" property of a collection to a Visibility enum value.<br/>
    /// When the number of items in the collection is zero, the converted value is the OnEmpty <see cref="Visibility"/> value 
    /// otherwise (more than zero items), the converted value is the OnNonEmpty <see cref="Visibility"/> value.
    ///</summary>
    public class CountToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Both properties default to Visible, the first member of Visibility, unless they are set.
        /// </summary>
        public Visibility OnEmpty { get; set; }

        public Visibility OnNonEmpty { get; set; }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A value that cannot be unboxed to int, null included, is caught and falls
                // through to OnEmpty, as do zero and negative counts. For example, 3 gives
                // OnNonEmpty, and 0 or -1 gives OnEmpty.
                if ((int)value > 0)
                    return OnNonEmpty;
            }
            catch
            {
            }
            return OnEmpty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CountToVisibilityConverter", "ConvertBack");
            throw new NotImplementedException();
        }
        #endregion
    }
}
