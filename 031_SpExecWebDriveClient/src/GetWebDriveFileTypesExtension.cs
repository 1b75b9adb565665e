using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Helpers;
using SpExec.WebDrive.Client.Interfaces;

namespace SpExec.WebDrive.Client
{
    /// <summary>
    /// Contains extension methods for <see cref="GetWebDriveFileTypes"/>
    /// </summary>
    public static class GetWebDriveFileTypesExtension
    {
        /// <summary>
        /// Gets whether flag set to Xml.
        /// </summary>
        /// <param name="fileTypes"> file types <see cref="GetWebDriveFileTypes"/></param>
        /// <returns>
        /// True, if flag set to Xml, otherwise false.
        /// </returns>
        public static bool IsXmlNeeded(this GetWebDriveFileTypes fileTypes)
        {
            return (fileTypes & GetWebDriveFileTypes.Xml) == GetWebDriveFileTypes.Xml;
        }

        /// <summary>
        /// Gets whether flag set to Audio.
        /// </summary>
        /// <param name="fileTypes"> file types <see cref="GetWebDriveFileTypes"/></param>
        /// <returns>
        /// True, if flag set to Audio, otherwise false.
        /// </returns>
        public static bool IsAudioNeeded(this GetWebDriveFileTypes fileTypes)
        {
            return (fileTypes & GetWebDriveFileTypes.Audio) == GetWebDriveFileTypes.Audio;
        }

        /// <summary>
        /// Gets whether flag set to Document.
        /// </summary>
        /// <param name="fileTypes"> file types <see cref="GetWebDriveFileTypes"/></param>
        /// <returns>
        /// True, if flag set to Document, otherwise false.
        /// </returns>
        public static bool IsDocumentNeeded(this GetWebDriveFileTypes fileTypes)
        {
            return (fileTypes & GetWebDriveFileTypes.Document) == GetWebDriveFileTypes.Document;
        }
    }
}
