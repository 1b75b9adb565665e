/*
 * Collects the settings for downloading dictations from a DPM device, a serializable extra-info
 * flag for speech-recognition queueing, and a deleter that removes one dictation from the device.
 * DpmDictationDeleter stores the dictation passed to DeleteDictation in a field. It checks with
 * the base class whether the dictation's file can be deleted, and only then runs the base-class
 * deletion. GetDictationFiles reads that same field, so it depends on DeleteDictation having set
 * it first.
 */
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.DPM;
using Zentevik.GALNENIA.SpeechExec.DPM.Enums;
using Zentevik.GALNENIA.SpeechExec.DPM.Helpers;
using Zentevik.GALNENIA.SpeechExec.DPM.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    public class DeviceDownloadConfiguration
    {
        public enDPMDownloadType DownloadType { get; set; }
        public string DevicePath { get; set; }
        public bool DeleteFilesAfterDownload { get; set; }
        public enDownloadFilter DownloadFilter { get; set; }
        public string DownloadFilterAuthorMatchValue { get; set; }
        public bool DisplayDictationPropertiesAfterDownload { get; set; }
        public bool EnforceTranPendingStateForDPMDownloadedFiles { get; set; }
        public bool BackupAfterDownload { get; set; }
        public DpmDownloadTargetLocationSettingType TargetLocationForDownload { get; set; }
        public bool UseFileSizeLimitDuringDownload { get; set; }
        public bool KeepSourceSubfolderStructure { get; set; }
        public bool SrEnabledAfterDpmDownload { get; set; }
    }

    [Serializable]
    internal class DeviceDownloadExtraInfo
    {
        public bool AddToSRQueue { get; set; }
    }

    internal class DpmDictationDeleter
            : DpmDictationDeleterBase, IDpmDictationDeleter
    {
        /// <summary>
        /// Set by DeleteDictation and read by GetDictationFiles; until DeleteDictation runs it is
        /// null, and GetDictationFiles would then throw on the GetFilenames call.
        /// </summary>
        private DictController.Dictation _dictation;
        public bool DeleteDictation(DictController.Dictation dict)
        {
            _dictation = dict;
            // The handler comes from the shared DPM controller and is cast to the concrete
            // DpmHandler on the next check to get its drive letter, so any other IDpmHandler
            // implementation would throw InvalidCastException there.
            IDpmHandler dpm = Controllers.DPMController.I.DPM;

            // The sound file name is preferred; a dictation whose SoundFileName is null or empty
            // is identified by its XML file name instead.
            string relativeDictFileName = string.IsNullOrEmpty(_dictation.SoundFileName) ? _dictation.XMLFileName() : _dictation.SoundFileName;

            // When the check fails, nothing is deleted and the caller gets false.
            if (!DictationCanBeDeleted(dpm, relativeDictFileName, ((DpmHandler)dpm).DriveLetter))
            {
                return false;
            }
            else
            {
                // The base-class deletion runs only after the check has passed, and true is
                // returned once it returns.
                base.DeleteDictation(dpm);
                return true;
            }
        }

        public override string[] GetDictationFiles()
        {
            List<string> result = new List<string>();
            foreach (FileNode node in _dictation.GetFilenames())
            {
                // Only the file name is kept, with the directory removed, so a node path such as
                // C:\dict\a.dss becomes a.dss.
                result.Add(System.IO.Path.GetFileName(node.FullPath));
            }
            return result.ToArray();
        }

    }
}
