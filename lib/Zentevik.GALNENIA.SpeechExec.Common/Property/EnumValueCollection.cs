using System.Collections.Generic;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;

namespace Zentevik.GALNENIA.SpeechExec.Common.Property
{
    /// <summary>The choices of an enumeration, in display order (a list control's data source).</summary>
    public class EnumValueCollection : List<EnumValue>
    {
        /// <summary>The index of the choice with the given id, or -1.</summary>
        public int GetIndexToValue(ExecId value)
        {
            return FindIndex(item => item.Value.Id == value.Id);
        }

        /// <summary>A new collection with the same choices.</summary>
        public EnumValueCollection Clone()
        {
            var ret = new EnumValueCollection();
            ret.AddRange(this);
            return ret;
        }
    }
}
