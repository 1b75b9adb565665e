using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    /// <summary>A property of a folder node, named after the folders table column it edits (its caption "DBCOL_NAME_FLDR_" + column, else the column name).</summary>
    internal class FolderNodeProperty : Property
    {
        internal FolderNodeProperty(string columnName)
            : base(columnName)
        {
            Name = WLStrings.ResourceManager.GetString("DBCOL_NAME_FLDR_" + columnName, WLStrings.Culture) ?? columnName;
        }
    }
}
