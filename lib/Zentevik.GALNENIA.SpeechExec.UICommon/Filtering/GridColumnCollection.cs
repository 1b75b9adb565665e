using System.Collections.ObjectModel;
using System.Linq;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Filtering
{
    /// <summary>The columns of the dictation list; a column is found by its ID.</summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        public GridColumn this[string uniqueID]
        {
            get { return this.FirstOrDefault(c => c.UniqueID == uniqueID); }
        }
    }
}
