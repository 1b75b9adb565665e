using System.Collections.Generic;
using System.Linq;

namespace Zentevik.GALNENIA.SpeechExec.Common.Property
{
    /// <summary>The properties of a property list, in display order.</summary>
    public class PropertyColl : List<Property>
    {
        /// <summary>The property with that id, or null.</summary>
        public Property this[string uniqueID]
        {
            get { return this.FirstOrDefault(p => p.UniqueID == uniqueID); }
        }
    }
}
