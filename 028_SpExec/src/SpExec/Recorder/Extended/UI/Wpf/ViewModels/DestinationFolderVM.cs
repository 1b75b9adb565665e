/*
 * Holds the list of destination folders offered for a dictation and the folder the user picked.
 * Assigning a different list selects its first entry, or clears the selection when the list is
 * null or empty, and only then raises the Folders change, so a binding sees the new selection
 * first. SelectedFolderPath is read from the selected item's ID on each get.
 */
using System.Collections.Generic;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace SpExec.Recorder.Extended.UI.Wpf.ViewModels
{
    /// <summary>
    /// Shown within <see cref="Views.SequencedRecorderControl"/> to offer Dictation destination folder selection
    /// </summary>
    public class DestinationFolderVM : ObservableObject
    {
        #region Properties

        /// <summary>
        /// Created once per type and reused for every Folders notification instead of being
        /// allocated on each change.
        /// </summary>
        private static readonly System.ComponentModel.PropertyChangedEventArgs _FoldersChangedArgs = CreateArgs<DestinationFolderVM>(o => o.Folders);
        /// <summary>
        /// Available Dictation destination folders
        /// </summary>
        public virtual List<StringListItem> Folders
        {
            get { return _Folders; }
            set
            {
                // This is a reference comparison, so assigning the same list instance again after
                // changing its contents neither reselects nor notifies.
                if (_Folders != value)
                {
                    _Folders = value;

                    // Select first item if available
                    if(Folders != null && Folders.Count > 0)
                    {
                        // Goes through the SelectedFolder setter, so its own change notification
                        // fires here, before the one for Folders.
                        SelectedFolder = Folders[0];
                    }
                    else
                    {
                        SelectedFolder = null;
                    }

                    RaisePropertyChanged(_FoldersChangedArgs);
                }
            }
        }
        private List<StringListItem> _Folders;

        private static readonly System.ComponentModel.PropertyChangedEventArgs _SelectedFolderChangedArgs = CreateArgs<DestinationFolderVM>(o => o.SelectedFolder);
        /// <summary>
        /// This must be a <see cref="StringListItem"/>
        /// </summary>
        public StringListItem SelectedFolder
        {
            get { return _SelectedFolder; }
            set
            {
                if (_SelectedFolder != value)
                {
                    _SelectedFolder = value;
                    RaisePropertyChanged(_SelectedFolderChangedArgs);
                }
            }
        }
        private StringListItem _SelectedFolder;

        /// <summary>
        /// Path of the selected <see cref="SelectedFolder"/> item
        /// </summary>
        [NotNotifyProperty]
        public virtual string SelectedFolderPath
        {
            // Computed on each read with no field or change event of its own, so a binding only
            // picks up a new path when it re-reads this property.
            get
            {
                if(_SelectedFolder != null)
                {
                    // The selected item's ID serves as the folder path; with no selection the
                    // getter returns string.Empty instead.
                    return _SelectedFolder.ID;   
                }

                return string.Empty;
            }
        }

        #endregion
    }
}
