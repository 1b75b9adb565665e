using Infragistics.Win.UltraWinGrid;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Filtering
{
    /// <summary>One condition of a filter: a column, a comparison and the value compared with.</summary>
    public class GridFilterItem
    {
        public string UniqueID { get; set; }

        public FilterComparisionOperator Operator { get; set; }

        public string Value { get; set; }

        public FilterCondition GetFilterCondition(UltraGridColumn column)
        {
            return new FilterCondition(column, Operator, Value);
        }
    }
}
