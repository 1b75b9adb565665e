/*
 * Contract for the window that starts a web-drive operation. The operation reads the dictation
 * path, account and abort flags from it, reports progress text and percent back through it, and
 * calls it to load dictation properties, show or handle errors, and rename, export or remove
 * dictations.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.DictController;

namespace SpExec.WebDrive.Client.Interfaces
{
    /// <summary>What the client's operations ask of the window that starts them: progress, errors, the dictation at hand and the account.</summary>
    public interface IWebDriveViewBase
    {
        string DictationFileSpec { get; }
        EventManager EventManager { get; }
        int SubscriptionId { get; }
        /// <summary>
        /// EditDictationPropertiesVM passes this name with the cache items when it adds a dictation
        /// to the upload queue.
        /// </summary>
        string UserName { get; }
        string BlobPassword { get; }
        bool IsProgressAborted { get; }
        bool ExcludeBackgroundProcessedItems { get; }
        bool IsSRQueueRunning { get; }
        void UpdateProgressText(string message);
        void UpdateProgressPercent(int percent);
        IDictationProperty CreateWebDriveDictationFromXml(string xmlFilePath);
        IDictationProperty GetDictationPropertyObject(string filePath);
        /// <summary>
        /// EditDictationPropertiesVM checks the result for null and then treats the dictation as
        /// read-only.
        /// </summary>
        IDictationProperty GetDictationPropertyObjectWithoutCaching(string filePath);
        void SetDictationFileSpec(string newDictationFileSpec);
        /// <summary>
        /// Called from the catch blocks of check-out and check-in, which then return without
        /// rethrowing.
        /// </summary>
        void HandleExceptions(Exception ex);
        void ShowErrorDialog(string message);
        void RenameDictation(string dictationFilePath, string newDictationFilePath);
        void ExportDictationLocally();
        void SwitchOffWebDrive();
        void DeleteNonProxySettingsAndRestartUploadQueue();
        void DeleteDictationEntryFromFolder(string dictationFileSpec);
        void ClearAttachedDocument(string dictationFileSpec);
        void InterruptBackgroundSynchronizationAndWaitForExitIfRunning();
    }
}
