/*
 * Turns rows from the application settings data set into SELiveFolderItem objects for the folder
 * tree. A live folder row yields an item keyed by its subscription and folder IDs, with a folder
 * type chosen from the row's per-user type and the current role, and a path in the local dictation
 * cache. A plain folder row yields a virtual folder item that has a fresh random key and no path.
 * Both overloads copy the row's display name and its three visibility flags onto the item.
 */
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Common.Environment;
using SpExec.WebDrive.Client.Activation.ClientSettings;

using SpExec.WebDrive.LocalCache;
using FolderType = Zentevik.GALNENIA.SpeechExec.Common.IDs.FolderType;

namespace SpExec.WebDrive.Client.Folders.FolderTree
{
    // ReSharper disable PossibleNullReferenceException
    internal class FolderItemFactory
    {
        /// <summary>
        /// Builds the item for a subscribed live folder. Its key is the row's SubscriptionID and
        /// FolderID pair, so the same row always maps to the same key.
        /// </summary>
        public SELiveFolderItem CreateFolderItem(DSAPPSETTINGS.LIVEFOLDERSRow liveFolderRow)
        {
            Trace.LogEnter("FolderItemFactory", "CreateFolderItem");
            var key = new SELiveFolderKey(liveFolderRow.SubscriptionID, liveFolderRow.FolderID);

            // The row stores the type as a number, which is cast to WebDriveFolderTypes. A value
            // that GetFolderItemType does not list yields a null folder type, and the item is
            // still created.
            FolderType folderType = GetFolderItemType((WebDriveFolderTypes) liveFolderRow.FolderTypeForCurrentUser);
            var seLiveFolderItem = new SELiveFolderItem(key, folderType);

            // The path comes from the LocalCacheFolderPathProvider resolved through ObjectFactory,
            // so a provider must be registered before this overload is called.
            var localDicsationsFolder = ObjectFactory.GetInstance<LocalCacheFolderPathProvider>().GetLocalCacheDictationsFolderForSubscriptionIDFolderId(liveFolderRow.SubscriptionID, liveFolderRow.FolderID);
            seLiveFolderItem.Path = Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.addMissingBackslash(localDicsationsFolder);
            // The display name comes from GetFriendlyName() on the row, not from a column, unlike
            // the FOLDERS overload.
            seLiveFolderItem.DisplayName = liveFolderRow.GetFriendlyName();
            seLiveFolderItem.Visible = liveFolderRow.IsVisible;
            seLiveFolderItem.ShowSubfoldersInTree = liveFolderRow.IsSubfoldersVisible;
            seLiveFolderItem.ShowSubfolderContents = liveFolderRow.IsSubDictationsVisible;

            return seLiveFolderItem;
        }

        public SELiveFolderItem CreateFolderItem(DSAPPSETTINGS.FOLDERSRow folderRow)
        {
            Trace.LogEnter("FolderItemFactory", "CreateFolderItem");

            // The key uses subscription 0 and a new Guid on every call, so two calls for the same
            // row give items with different keys. Path is never set here.
            var key = new SELiveFolderKey(0, System.Guid.NewGuid());
            FolderType folderType = FolderType.VIRTUAL_FOLDER;
            var seLiveFolderItem = new SELiveFolderItem(key, folderType);

            seLiveFolderItem.DisplayName = folderRow.FriendlyName;
            seLiveFolderItem.Visible = folderRow.IsVisible;
            seLiveFolderItem.ShowSubfoldersInTree = folderRow.IsSubfoldersVisible;
            seLiveFolderItem.ShowSubfolderContents = folderRow.IsSubDictationsVisible;

            return seLiveFolderItem;
        }

        private FolderType GetFolderItemType(WebDriveFolderTypes liveFolderTypeForCurrentUser)
        {
            Trace.LogEnter("FolderItemFactory", "GetFolderItemType");

            FolderType result=null;

            if (ApplicationInfo.I.Role == Role.Author)
            {
                switch (liveFolderTypeForCurrentUser)
                {
                    case WebDriveFolderTypes.Archive:
                        result = FolderType.AUTH_ARCHIVE_FOLDER;
                        break;

                    case WebDriveFolderTypes.TodoFinish:
                        result = FolderType.AUTH_FINISH_FOLDER;
                        break;

                    case WebDriveFolderTypes.Generic:
                        result = FolderType.GENERIC_FOLDER;
                        break;

                    case WebDriveFolderTypes.Pending:
                        result = FolderType.TRAN_PENDING_FOLDER;
                        break;

                    case WebDriveFolderTypes.TodoSuspended:
                        result = FolderType.AUTH_SUSPENDED_FOLDER;
                        break;
                }
            }
            else
            {
                switch (liveFolderTypeForCurrentUser)
                {
                    case WebDriveFolderTypes.Archive:
                        result = FolderType.TRAN_ARCHIVE_FOLDER;
                        break;

                    case WebDriveFolderTypes.TodoFinish:
                        result = FolderType.TRANSCRIBE_FINISHED_FOLDER;
                        break;

                    case WebDriveFolderTypes.Generic:
                        result = FolderType.GENERIC_FOLDER;
                        break;

                    case WebDriveFolderTypes.Pending:
                        result = FolderType.TRAN_PENDING_FOLDER;
                        break;

                    case WebDriveFolderTypes.TodoSuspended:
                        result = FolderType.TRAN_SUSPENDED_FOLDER;
                        break;
                }
            }

            return result;
        }
    }
}
