/*
 * Carries a folder request to a handler and brings the answer back: the handler sets FolderPath
 * and the display and root fields, and clears Cancel to accept.
 */
using System.Collections.Generic;
using System.Drawing;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    /// <summary>Asks for a folder: in, the folder to start at and the folders not to offer; out, the chosen folder, its root folder and how they show.</summary>
    public class BrowseForFolderEventArgs
    {
        public BrowseForFolderEventArgs(string folderPath)
            : this(folderPath, new List<FolderType>(), new List<string>())
        {
        }

        /// <summary>
        /// The shorter constructors pass empty lists, so the exclusions they create are never null.
        /// </summary>
        public BrowseForFolderEventArgs(string folderPath, List<FolderType> excludedFolderTypes)
            : this(folderPath, excludedFolderTypes, new List<string>())
        {
        }

        public BrowseForFolderEventArgs(string folderPath, List<FolderType> excludedFolderTypes, List<string> excludedFolderPaths)
        {
            FolderPath = folderPath;
            // Keeps the starting path read-only, so it can be compared with FolderPath after the
            // handler has run.
            OldFolderPath = folderPath;
            ExcludedFolderTypes = excludedFolderTypes;
            ExcludedFolderPaths = excludedFolderPaths;
            // A request starts out canceled, so a handler that leaves Cancel untouched reports
            // that no folder was chosen.
            Cancel = true;
        }

        public string FolderPath { get; set; }

        public string OldFolderPath { get; }

        public List<FolderType> ExcludedFolderTypes { get; }

        public List<string> ExcludedFolderPaths { get; }

        public bool Cancel { get; set; }

        public string FolderDisplayName { get; set; }

        public Image FolderImage { get; set; }

        public string RootFolderPath { get; set; }

        public string RootFolderDisplayName { get; set; }

        public Image RootFolderImage { get; set; }

        public bool IsArchiveFolder { get; set; }

        public bool IsSubfolderCreationEnabled { get; set; }
    }
}
