/*
 * The file side of dictations. A dictation is a sound file with a media extension; its properties are in
 * <name>.xml and its spoken instructions in <name>.sin beside it. Convert has the audio engine write the sound
 * in the other format and takes the properties along. In a web-drive folder (the program's IWebDriveHelper tells
 * which) the properties are in <sound>.xml, and that file stands for the dictation until its sound is downloaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController.WebDrive;
using Zentevik.GALNENIA.SpeechExec.DictController.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    public class DictFileMan
    {
        private const string RecycleBinFolder = ".recycle";

        public event ConversionProgressDelegate ConversionProgressEvent;

        /// <summary>Whether Delete and MoveToRecycleBin remove read-only dictations too.</summary>
        public bool CanDeleteReadOnlyFiles { get; set; }

        /// <summary>The format a conversion produces.</summary>
        public WAVEFORMATEX CustomAudioFormat { get; set; }

        /// <summary>The folder of the connected DPM ("" when there is none).</summary>
        public string DPM2Path { get; set; } = "";

        internal static string GetXmlFileName(string soundFile)
        {
            // a web-drive dictation's properties are in <sound>.xml, the name the web-drive client gives them
            if (GetWebDriveHelper(soundFile) != null)
                return soundFile.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? soundFile : soundFile + ".xml";
            return Path.ChangeExtension(soundFile, ".xml");
        }

        /// <summary>The program's web-drive helper when the path lies in a web-drive folder, else null.</summary>
        internal static IWebDriveHelper GetWebDriveHelper(string path)
        {
            IWebDriveHelper helper = ObjectFactory.ContainsInstance<IWebDriveHelper>() ? ObjectFactory.GetInstance<IWebDriveHelper>() : null;
            return helper != null && helper.IsWebDrivePath(path) ? helper : null;
        }

        /// <summary>The special instruction's sound: <name>i<ext> beside the dictation's sound.</summary>
        internal static string GetSpecialInstructionFile(string soundFile)
        {
            return Path.ChangeExtension(soundFile, null) + "i" + Path.GetExtension(soundFile);
        }

        internal static bool IsLocked(string soundFile)
        {
            try
            {
                using (new FileStream(soundFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
                return false;
            }
            catch (IOException)
            {
                return File.Exists(soundFile);
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>The names (without folder) of the files that make up the dictation and exist: its sound file and its companions.</summary>
        public void GetDictationFiles(ref string[] files, string dictFileSpec)
        {
            files = CompanionFiles(dictFileSpec).Select(Path.GetFileName).ToArray();
        }

        /// <summary>The names of the files of a folder; with bFullPath their full paths.</summary>
        public void ReadFolder(ref string[] files, string folder, bool bFullPath)
        {
            files = Directory.GetFiles(folder).Select(f => bFullPath ? f : Path.GetFileName(f)).ToArray();
        }

        /// <summary>The sound files of the dictations in a folder (and its subfolders when recursive), in a web-drive folder the property files of those not downloaded.</summary>
        public static string[] GetSoundFiles(string folder, bool recursive)
        {
            string[] files = Directory.GetFiles(folder, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            IWebDriveHelper webDrive = GetWebDriveHelper(folder);
            // a web-drive dictation whose sound is not downloaded yet is its property file
            return files.Where(f => ExtensionConstants.fileHasMediaExtension(f) || (webDrive != null && webDrive.IsDictationWebDrivenAndOnlyItsXmlExists(f)
                    && ExtensionConstants.fileHasMediaExtension(f.Substring(0, f.Length - 4))))
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                .ToArray();
        }

        public void GetSpecialInstructionFileName(ref string specialInstructionFile, string dictFileSpec)
        {
            specialInstructionFile = GetSpecialInstructionFile(dictFileSpec);
        }

        public bool CanAccess(string fileSpec)
        {
            try
            {
                using (File.Open(fileSpec, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) { }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void CanAccessExclusively(ref bool canAccess, string fileSpec)
        {
            canAccess = File.Exists(fileSpec) && !IsLocked(fileSpec);
        }

        public bool IsDictationReadOnly(string dictFileSpec)
        {
            // a web-drive dictation not downloaded yet has no sound file (DictationFileName is empty)
            return File.Exists(dictFileSpec) && (File.GetAttributes(dictFileSpec) & FileAttributes.ReadOnly) != 0;
        }

        /// <summary>Sets or clears the read-only flag of the dictation's files.</summary>
        public void HandleReadOnlyFlag(string dictFileSpec, bool readOnly)
        {
            foreach (string file in CompanionFiles(dictFileSpec))
            {
                FileAttributes attributes = File.GetAttributes(file);
                File.SetAttributes(file, readOnly ? attributes | FileAttributes.ReadOnly : attributes & ~FileAttributes.ReadOnly);
            }
        }

        public bool IsFileEncrypted(string dictFileSpec)
        {
            return new DictationProperty(dictFileSpec).Encrypted;
        }

        /// <summary>Writes an empty property file for a dictation.</summary>
        public void CreateXMLFile(string dictFileSpec)
        {
            new DictationProperty(dictFileSpec).SaveDictationProperties();
        }

        /// <summary>Fills the length, dates and format of the properties from the sound file.</summary>
        public void UpdateDictationPropertiesWithSoundfileInformation(string xmlFile, string soundFile, bool setCreationTime)
        {
            DictationProperty properties = new DictationProperty(soundFile);
            FileInfo info = new FileInfo(soundFile);
            if (setCreationTime)
                properties.SetCustomProperty("CreationDateTime", info.CreationTime.ToString("o"));
            properties.SetCustomProperty("LastModificationDateTime", info.LastWriteTime.ToString("o"));
            properties.SaveDictationProperties();
        }

        public void Delete(string dictFileSpec)
        {
            // the property and instruction files stay with a sound of the same name in another format (a conversion's)
            bool shared = ExtensionConstants.MediaExtensions.Select(e => Path.ChangeExtension(dictFileSpec, e))
                .Any(f => !string.Equals(f, dictFileSpec, StringComparison.OrdinalIgnoreCase) && File.Exists(f));
            foreach (string file in shared ? new[] { dictFileSpec } : CompanionFiles(dictFileSpec))
            {
                CheckDeletable(file);
                File.Delete(file);
            }
        }

        /// <summary>Moves the dictation's files into the folder's recycle folder.</summary>
        public void MoveToRecycleBin(string dictFileSpec)
        {
            string bin = Path.Combine(Path.GetDirectoryName(dictFileSpec), RecycleBinFolder);
            Directory.CreateDirectory(bin);
            foreach (string file in CompanionFiles(dictFileSpec))
            {
                CheckDeletable(file);
                string target = Path.Combine(bin, Path.GetFileName(file));
                if (File.Exists(target))
                    File.Delete(target);
                File.Move(file, target);
            }
        }

        public void MoveFolderContentToRecycleBin(string folder)
        {
            foreach (string soundFile in GetSoundFiles(folder, false))
                MoveToRecycleBin(soundFile);
        }

        /// <summary>Removes the document named by the property from the dictation.</summary>
        public void DetachDocument(string dictFileSpec, string propertyIdentifier, string documentFile, string password)
        {
            DictationProperty properties = new DictationProperty(dictFileSpec);
            properties.SetCustomProperty(propertyIdentifier, null);
            properties.SaveDictationProperties();
        }

        /// <summary>Attaches a document: copies it beside the dictation and names it in the property.</summary>
        public void AttachDocument(string dictFileSpec, string propertyIdentifier, string documentFile, string password, out string attachedFile)
        {
            if (!File.Exists(documentFile))
                throw new ExInvalidFile(documentFile);
            attachedFile = Path.Combine(Path.GetDirectoryName(dictFileSpec), Path.GetFileNameWithoutExtension(dictFileSpec) + Path.GetExtension(documentFile));
            if (!string.Equals(Path.GetFullPath(documentFile), Path.GetFullPath(attachedFile), StringComparison.OrdinalIgnoreCase))
                File.Copy(documentFile, attachedFile, true);
            DictationProperty properties = new DictationProperty(dictFileSpec);
            properties.SetCustomProperty(propertyIdentifier, Path.GetFileName(attachedFile));
            properties.SaveDictationProperties();
        }

        /// <summary>
        /// Converts a dictation into the folder in CustomAudioFormat, under the extension of that format, with its properties;
        /// a sound that has the format already throws ExAudioFormatIdentical, an existing other file ExFileExists unless it may be overwritten.
        /// </summary>
        public void Convert(string sourceFile, string destinationFolder, enAudioFormat audioFormat, ref string destinationFile, bool allowOverwriting)
        {
            string converted = Path.Combine(destinationFolder, Path.GetFileNameWithoutExtension(sourceFile) + "."
                + Common.Audio.AudioFormatHelper.getFileExtensionByAudioFormat(CustomAudioFormat).ToLower());
            bool sameFile = string.Equals(Path.GetFullPath(converted), Path.GetFullPath(sourceFile), StringComparison.OrdinalIgnoreCase);
            if (!sameFile && !allowOverwriting && File.Exists(converted))
                throw new ExFileExists();
            ConversionProgressEvent?.Invoke(new ConversionProgressEventArgs(0));
            if (!AudioManager.AudioManager.Convert(sourceFile, converted, CustomAudioFormat))
                throw new ExAudioFormatIdentical(sourceFile);
            string properties = GetXmlFileName(sourceFile), convertedProperties = GetXmlFileName(converted);
            if (!string.Equals(properties, convertedProperties, StringComparison.OrdinalIgnoreCase) && File.Exists(properties))
                File.Copy(properties, convertedProperties, true);
            destinationFile = converted;
            ConversionProgressEvent?.Invoke(new ConversionProgressEventArgs(100));
        }

        private void CheckDeletable(string file)
        {
            if (!CanDeleteReadOnlyFiles && (File.GetAttributes(file) & FileAttributes.ReadOnly) != 0)
                throw new UnauthorizedAccessException("The dictation file is read-only: " + file);
            File.SetAttributes(file, File.GetAttributes(file) & ~FileAttributes.ReadOnly);
        }

        /// <summary>The dictation's files by their role, whether they exist or not: sound, properties, spoken instructions, special instruction.</summary>
        public static string[] GetDictationFilesByRole(string dictFileSpec)
        {
            return new[] { dictFileSpec, GetXmlFileName(dictFileSpec), Path.ChangeExtension(dictFileSpec, ".sin"), GetSpecialInstructionFile(dictFileSpec) };
        }

        private static IEnumerable<string> CompanionFiles(string dictFileSpec)
        {
            return GetDictationFilesByRole(dictFileSpec).Where(File.Exists);
        }
    }
}
