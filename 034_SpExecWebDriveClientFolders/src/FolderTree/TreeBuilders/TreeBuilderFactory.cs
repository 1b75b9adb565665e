using System.Reflection;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using SpExec.Common.Environment;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;

namespace SpExec.WebDrive.Client.Folders.FolderTree.TreeBuilders
{
    /// <summary>
    /// Factory class to create treebuilders
    /// </summary>
    internal static class TreeBuilderFactory
    {
        /// <summary>
        /// Creates a suitable treebuilder based on the level and role of the running application
        /// </summary>
        /// <param name="appSettingsDS">The settings of the appclient</param>
        /// <param name="treeNodeOperationPerformer">The operation performer, used for accessing for some operations on tree nodes</param>
        /// <returns>A treebuilder, suitable to build a tree for the running application</returns>
        internal static TreeBuilder CreateTreeBuilder(DSAPPSETTINGS appSettingsDS, IFolderTreeNodeOperationPerformer treeNodeOperationPerformer)
        {
            Trace.LogEnter("TreeBuilderFactory", MethodInfo.GetCurrentMethod().Name);

            if ((ApplicationInfo.I.Level == ApplicationLevel.Kis) && (ApplicationInfo.I.Role == Role.Transcriptionist))
            {
                return new KisTranscribeTreeBuilder(appSettingsDS, treeNodeOperationPerformer);
            }
            else
            {
                return new TreeBuilder(appSettingsDS, treeNodeOperationPerformer);
            }
        }
    }
}
