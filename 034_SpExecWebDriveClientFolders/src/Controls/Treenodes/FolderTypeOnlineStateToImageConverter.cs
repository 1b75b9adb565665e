/*
 * Maps a folder type, together with online and indentation flags, to the image shown for that
 * folder in the tree. Each image sits in a Lazy field, so its resource is loaded on first request
 * and reused by later calls on the same converter instance. GetImage sorts folder types into image
 * families and falls back to GetDefaultImage for any type it does not list.
 * OnlineOfflineTreenodeBehavior calls GetDefaultImage directly to get the top-node images.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using SpExec.WebDrive.Client.Folders.Resources;

namespace SpExec.WebDrive.Client.Folders.Controls.Treenodes
{
    public class FolderTypeOnlineStateToImageConverter
    {
        /// <summary>
        /// These two top-node images are the fallback for unlisted folder types, and they are the
        /// only images GetDefaultImage returns.
        /// </summary>
        internal Lazy<System.Drawing.Image> WebDriveTopNodeDefault = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDriveTopNode_Default);
        internal Lazy<System.Drawing.Image> WebDriveTopNodeOffline = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDriveTopNode_Offline);

        internal Lazy<System.Drawing.Image> WebDrive_Archive_Online = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_Archive_Online);
        internal Lazy<System.Drawing.Image> WebDrive_Archive_Offline = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_Archive_Offline);

        /// <summary>
        /// Only the pending and suspended families have indented variants, so only those branches
        /// of GetImage read isIndented.
        /// </summary>
        internal Lazy<System.Drawing.Image> WebDrive_Pending_Online_Indented = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_Pending_Online_Indented);
        internal Lazy<System.Drawing.Image> WebDrive_Pending_Offline_Indented = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_Pending_Offline_Indented);

        internal Lazy<System.Drawing.Image> WebDrive_Pending_Online = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_Pending_Online);
        internal Lazy<System.Drawing.Image> WebDrive_Pending_Offline = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_Pending_Offline);

        internal Lazy<System.Drawing.Image> WebDrive_Suspended_Online_Indented = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_Suspended_Online_Indented);
        internal Lazy<System.Drawing.Image> WebDrive_Suspended_Offline_Indented = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_Suspended_Offline_Indented);

        internal Lazy<System.Drawing.Image> WebDrive_Suspended_Online = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_Suspended_Online);
        internal Lazy<System.Drawing.Image> WebDrive_Suspended_Offline = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_Suspended_Offline);

        internal Lazy<System.Drawing.Image> WebDrive_Finish_Online = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_Finish_Online);
        internal Lazy<System.Drawing.Image> WebDrive_Finish_Offline = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_Finish_Offline);

        internal Lazy<System.Drawing.Image> WebDrive_ToDo_Online = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_ToDo_Online);
        internal Lazy<System.Drawing.Image> WebDrive_ToDo_Offline = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_ToDo_Offline);

        internal Lazy<System.Drawing.Image> WebDrive_General_Online = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_General_Online);
        internal Lazy<System.Drawing.Image> WebDrive_General_Offline = new Lazy<System.Drawing.Image>(() => WebDriveFolderImages.WebDrive_General_Offline);



        /// <summary>
        /// Checks the folder type against each family in turn and returns the first match, picking
        /// the online or offline image by isOnline. For example, AUTH_FINISH_FOLDER with isOnline
        /// true and isIndented true returns WebDrive_Finish_Online, because the finish family
        /// ignores indentation.
        /// </summary>
        public Image GetImage(FolderType folderType, bool isOnline, bool isIndented)
        {
            // The authoring and transcription archive folders share one image pair.
            if ((folderType == FolderType.AUTH_ARCHIVE_FOLDER) ||
                (folderType == FolderType.TRAN_ARCHIVE_FOLDER))
            {
                return isOnline ? WebDrive_Archive_Online.Value : WebDrive_Archive_Offline.Value;
            }
            else if (folderType == FolderType.TRAN_PENDING_FOLDER)
            {
                // For example, TRAN_PENDING_FOLDER with isOnline false and isIndented true returns
                // WebDrive_Pending_Offline_Indented.
                if (isOnline)
                {
                    return isIndented ? WebDrive_Pending_Online_Indented.Value : WebDrive_Pending_Online.Value;
                }
                else
                {
                    return isIndented ? WebDrive_Pending_Offline_Indented.Value : WebDrive_Pending_Offline.Value;
                }
            }
            else if ((folderType == FolderType.TRAN_SUSPENDED_FOLDER) ||
                     (folderType == FolderType.AUTH_SUSPENDED_FOLDER))
            {
                // Both suspended folder types use the same four images, chosen first by online
                // state and then by indentation.
                if (isOnline)
                {
                    return isIndented ? WebDrive_Suspended_Online_Indented.Value : WebDrive_Suspended_Online.Value;
                }
                else
                {
                    return isIndented ? WebDrive_Suspended_Offline_Indented.Value : WebDrive_Suspended_Offline.Value;
                }
            }
            else if ((folderType == FolderType.AUTH_FINISH_FOLDER) ||
                     (folderType == FolderType.TRANSCRIBE_FINISHED_FOLDER))
            {
                return isOnline ? WebDrive_Finish_Online.Value : WebDrive_Finish_Offline.Value;
            }
            else if (folderType == FolderType.VIRTUAL_FOLDER)
            {
                // A virtual folder is drawn with the to-do images.
                return isOnline ? WebDrive_ToDo_Online.Value : WebDrive_ToDo_Offline.Value;
            }
            else if ((folderType == FolderType.GENERIC_FOLDER) ||
                (folderType == FolderType.PUREPHYS_FOLDER))
            {
                // Generic and pure physical folders share the general image pair.
                return isOnline ? WebDrive_General_Online.Value : WebDrive_General_Offline.Value;
            }


            // Any folder type not matched above gets the top-node image for the current online
            // state, so the method never returns without an image choice.
            return GetDefaultImage(isOnline);
        }

        /// <summary>
        /// Used for the top node and as the fallback for GetImage; only the online state matters
        /// here.
        /// </summary>
        public Image GetDefaultImage(bool isOnline)
        {
            return isOnline ? WebDriveTopNodeDefault.Value : WebDriveTopNodeOffline.Value;
        }
    }
}
