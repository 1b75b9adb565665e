using System;
using System.Data;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Filtering
{
    /// <summary>Helpers for the filters of the dictation list.</summary>
    public static class FilteringHelper
    {
        /// <summary>The filter data type of a list column, from the type of its values (text for any other type).</summary>
        public static enGridColumnDataTypes getFilterDataTypeByColumnType(DataColumn column)
        {
            Type type = column.DataType;
            if (type == typeof(bool))
                return enGridColumnDataTypes.Bool;
            if (type == typeof(DateTime))
                return enGridColumnDataTypes.DateTime;
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte)
                || type == typeof(uint) || type == typeof(ulong) || type == typeof(ushort) || type == typeof(sbyte))
                return enGridColumnDataTypes.Integer;
            return enGridColumnDataTypes.String;
        }
    }
}
