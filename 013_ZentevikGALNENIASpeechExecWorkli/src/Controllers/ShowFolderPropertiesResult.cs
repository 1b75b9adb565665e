/*
 * Holds three fields for a folder-properties result: a cancel flag, a collection of changed
 * property ID strings and a property collection. The constructor only logs entry, so Cancel starts
 * false and both collections start null.
 */
using System.Collections.Specialized;
using Zentevik.GALNENIA.SpeechExec.Common.Property;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    #region Internal Class ShowFolderPropertiesResult

    /// <summary>
    /// Helper class for ShowFolderProperties method
    /// </summary>
    internal class ShowFolderPropertiesResult
    {
        internal bool Cancel;
        internal StringCollection ChangedPropertyIDs;
        internal PropertyColl Properties;

        internal ShowFolderPropertiesResult()
        {
            Trace.LogEnter("ShowFolderPropertiesResult", "ShowFolderPropertiesResult");
        }
    }
    #endregion Internal Class ShowFolderPropertiesResult
}
