using System.IO;
using Zentevik.GALNENIA.SpeechExec.DPM.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.DPM.Helpers
{
    /// <summary>Deletes a dictation's files from a connected device.</summary>
    public abstract class DpmDictationDeleterBase
    {
        private string m_folder;

        /// <summary>The names of the dictation's files (without folder).</summary>
        public abstract string[] GetDictationFiles();

        /// <summary>Whether the device folder can be written, i.e. files on it can be deleted.</summary>
        public bool IsDictationSourceWritable(IDpmHandler dpm, string folder)
        {
            if (dpm == null || !dpm.IsReady || dpm.SettingsReadOnly || !Directory.Exists(folder))
            {
                return false;
            }
            if ((new DirectoryInfo(folder).Attributes & FileAttributes.ReadOnly) != 0)
            {
                return false;
            }
            string probe = Path.Combine(folder, Path.GetRandomFileName());
            try
            {
                File.WriteAllBytes(probe, new byte[0]);
                File.Delete(probe);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>Whether the dictation (its file name relative to the device's drive, or a full path) can be deleted from the device.</summary>
        public bool DictationCanBeDeleted(IDpmHandler dpm, string relativeDictFileName, string driveLetter)
        {
            if (string.IsNullOrEmpty(relativeDictFileName) || string.IsNullOrEmpty(driveLetter))
            {
                return false;
            }
            m_folder = Path.GetDirectoryName(Path.Combine(driveLetter, relativeDictFileName));
            return IsDictationSourceWritable(dpm, m_folder);
        }

        /// <summary>Deletes the dictation's files from the folder that DictationCanBeDeleted checked.</summary>
        public void DeleteDictation(IDpmHandler dpm)
        {
            if (m_folder == null || dpm == null || !dpm.IsReady)
            {
                return;
            }
            foreach (string file in GetDictationFiles())
            {
                string path = Path.Combine(m_folder, file);
                if (File.Exists(path))
                {
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);
                }
            }
        }
    }
}
