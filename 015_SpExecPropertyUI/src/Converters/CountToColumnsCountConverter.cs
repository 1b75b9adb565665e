/*
 * Turns an item count into a column count for a layout binding. A count of exactly one gives one
 * column, and any other count, zero included, gives two.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SpExec.Property.UI.Converters
{
    ///<summary>This converter is used to convert a multi-enum items-count to a number of columns.<br/>
    /// When the number of items is only 1, the converter returns 1. 
    /// Otherwise, the converter returns 2.</summary> 
    public class CountToColumnsCountConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// The value is unboxed straight to int, so a null or non-int source throws instead of
        /// falling back. For example, 1 gives 1, while 0 or 7 gives 2.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //Decide number of columns based on the number of items
            return (int)value == 1 ? 1 : 2;
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CountToColumnsCountConverter", "ConvertBack");
            throw new NotImplementedException();
        }

        #endregion
    }
}
