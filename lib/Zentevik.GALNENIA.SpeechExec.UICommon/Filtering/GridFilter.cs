/*
 * A saved filter: each new one gets a fresh random Guid and an empty item array, and one operator
 * joins all its items.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Filtering
{
    /// <summary>A named filter of the dictation list.</summary>
    public class GridFilter
    {
        public Guid Guid { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public FilterLogicalOperatorEnum LogicalOperator { get; set; }

        public GridFilterItem[] FilterItems { get; set; } = new GridFilterItem[0];
    }
}
