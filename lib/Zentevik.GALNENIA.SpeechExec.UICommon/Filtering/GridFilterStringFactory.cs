/*
 * Builds a DataView row filter expression from a GridFilter. Each item whose column ID is found
 * becomes one comparison on the bracketed column, and the parts are joined by OR or AND. Text
 * operators become LIKE patterns; the other operators become a sign and a literal formatted by the
 * column's data type. The IDs of the Integer and ByteFlags columns the filter uses are reported
 * back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using Infragistics.Win.UltraWinGrid;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Filtering
{
    /// <summary>Turns a filter into a row filter expression of a DataView over the dictation list.</summary>
    public static class GridFilterStringFactory
    {
        /// <summary>
        /// Builds the expression of the filter's items on the given columns (items on other columns are left out)
        /// and adds the IDs of the numeric columns it compares to <paramref name="numericColumns"/>.
        /// </summary>
        public static string createGridFilterString(GridFilter filter, GridColumnCollection columns, ref StringCollection numericColumns)
        {
            if (filter == null || filter.FilterItems == null || columns == null)
                return "";
            var parts = new List<string>();
            foreach (GridFilterItem item in filter.FilterItems)
            {
                GridColumn column = columns[item.UniqueID];
                // Items on columns missing from the collection are skipped silently, so a filter
                // whose items all name unknown columns yields an empty expression.
                if (column == null)
                    continue;
                bool numeric = column.Datatype == enGridColumnDataTypes.Integer || column.Datatype == enGridColumnDataTypes.ByteFlags;
                // Each numeric column ID is added once, however many items use it; a null
                // collection turns the reporting off.
                if (numeric && numericColumns != null && !numericColumns.Contains(column.UniqueID))
                    numericColumns.Add(column.UniqueID);
                // A null value is compared as empty text.
                parts.Add(condition("[" + column.UniqueID + "]", item.Operator, item.Value ?? "", column.Datatype));
            }
            // Parts are not parenthesized; e.g. Author Contains O'B and Priority GreaterThan 3,
            // joined with And, gives [Author] LIKE '%O''B%' AND [Priority] > 3.
            return string.Join(filter.LogicalOperator == FilterLogicalOperatorEnum.Or ? " OR " : " AND ", parts);
        }

        private static string condition(string column, FilterComparisionOperator op, string value, enGridColumnDataTypes type)
        {
            switch (op)
            {
                // Contains, StartsWith and EndsWith escape the value, so only the % added here
                // acts as a wildcard.
                case FilterComparisionOperator.Contains: return column + " LIKE '%" + likeText(value) + "%'";
                case FilterComparisionOperator.DoesNotContain: return column + " NOT LIKE '%" + likeText(value) + "%'";
                case FilterComparisionOperator.StartsWith: return column + " LIKE '" + likeText(value) + "%'";
                case FilterComparisionOperator.EndsWith: return column + " LIKE '%" + likeText(value) + "'";
                // Like and NotLike only double the quotes, so wildcards in the value still act as
                // patterns.
                case FilterComparisionOperator.Like: return column + " LIKE '" + value.Replace("'", "''") + "'";
                case FilterComparisionOperator.NotLike: return column + " NOT LIKE '" + value.Replace("'", "''") + "'";
            }
            // Equals, and any other operator not named here, falls back to =.
            string sign = op == FilterComparisionOperator.NotEquals ? "<>"
                : op == FilterComparisionOperator.LessThan ? "<"
                : op == FilterComparisionOperator.LessThanOrEqualTo ? "<="
                : op == FilterComparisionOperator.GreaterThan ? ">"
                : op == FilterComparisionOperator.GreaterThanOrEqualTo ? ">=" : "=";
            return column + " " + sign + " " + literal(value, type);
        }

        private static string literal(string value, enGridColumnDataTypes type)
        {
            switch (type)
            {
                case enGridColumnDataTypes.Integer:
                case enGridColumnDataTypes.ByteFlags:
                    // Parsing normalizes the number, e.g. 007 becomes 7; text that is not an
                    // integer throws FormatException.
                    return long.Parse(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                case enGridColumnDataTypes.Bool:
                    return bool.Parse(value) ? "true" : "false";
                case enGridColumnDataTypes.DateTime:
                    // Dates are parsed with the invariant culture and written as #MM/dd/yyyy
                    // HH:mm:ss#, so the expression does not depend on the current culture.
                    return "#" + DateTime.Parse(value, CultureInfo.InvariantCulture).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
                default:
                    return "'" + value.Replace("'", "''") + "'";
            }
        }

        /// <summary>Escapes the characters LIKE treats as wildcards so the text matches as it is.</summary>
        private static string likeText(string value)
        {
            var sb = new System.Text.StringBuilder();
            foreach (char c in value)
            {
                // Brackets make a wildcard or bracket literal, e.g. 50% becomes 50[%]; a quote is
                // doubled so it stays inside the literal.
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
