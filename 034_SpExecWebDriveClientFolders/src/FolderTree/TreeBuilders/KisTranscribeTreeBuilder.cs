using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;

namespace SpExec.WebDrive.Client.Folders.FolderTree.TreeBuilders
{
    /// <summary>
    /// Builder for all tree root folders on a transcribe client application
    /// </summary>
    internal class KisTranscribeTreeBuilder : TreeBuilder
    {
        bool _allowPendingFolderForTranscribe;
        Dictionary<int, Guid> _transcribePendingFolderSpecification;

        /// <summary>
        /// Constructor of the builder
        /// </summary>
        /// <param name="appSettingsDS">The settings of the appclient</param>
        /// <param name="treeNodeOperationPerformer">The operation performer, used for accessing for some operations on tree nodes</param>
        public KisTranscribeTreeBuilder(DSAPPSETTINGS appSettingsDS, IFolderTreeNodeOperationPerformer treeNodeOperationPerformer)
            : base(appSettingsDS, treeNodeOperationPerformer)
        {
            Trace.LogEnter(this.GetType().Name, "KisTranscribeTreeBuilder");

            // Determine if theres only one pending folder allowed to transcribe
            _transcribePendingFolderSpecification = null;
            try
            {
                _transcribePendingFolderSpecification = _appSettingsDS.APPSETTINGS.GetSettingDictionary("WebDrive_TranscribePendingFolder");
            }
            catch { }

            if (_transcribePendingFolderSpecification != null && _transcribePendingFolderSpecification.Count == 1)
            {
                _allowPendingFolderForTranscribe = true;
            }
        }

        /// <summary>
        /// Checks if the passed folder is a valid folder for current product (registered product type)
        /// A pending folder is only valid when it is the one configured as pending folder for transcription
        /// </summary>
        /// <param name="liveFolderRow">The folder to check</param>
        /// <returns>A boolean indicating if the folder is a valid folder for running product</returns>
        protected override bool IsValidFolderForCurrentProduct(DSAPPSETTINGS.LIVEFOLDERSRow liveFolderRow)
        {
            Trace.LogEnter(this.GetType().Name, MethodInfo.GetCurrentMethod().Name);

            bool isValid = base.IsValidFolderForCurrentProduct(liveFolderRow);
            
            if (isValid && liveFolderRow.FolderTypeForCurrentUser == (int)SpExec.WebDrive.Client.Activation.ClientSettings.FolderType.PendingFolder)
            {                
                if (!_allowPendingFolderForTranscribe)
                {
                    isValid = false;
                }
                else
                {
                    isValid = IsConfiguredPendingFolderForTranscribe(liveFolderRow);
                }
            }

            return isValid;
        }

        protected virtual bool IsConfiguredPendingFolderForTranscribe(DSAPPSETTINGS.LIVEFOLDERSRow liveFolderRow)
        {
            Trace.LogEnter(this.GetType().Name, MethodInfo.GetCurrentMethod().Name);

            return liveFolderRow.SubscriptionID == this._transcribePendingFolderSpecification.Keys.First() &&
                             liveFolderRow.FolderID == this._transcribePendingFolderSpecification.Values.First();
        }
    }
}
