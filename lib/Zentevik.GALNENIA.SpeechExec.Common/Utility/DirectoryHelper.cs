using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>Paths of the product's folders and file/directory operations.</summary>
    public static class DirectoryHelper
    {
        /// <summary>Time given to a directory check on a possibly unreachable (network) path.</summary>
        private const int DIRECTORY_CHECK_TIMEOUT_MS = 3000;

        private static string s_userRootFolder;

        /// <summary>The user's settings folder: &lt;application data&gt;/Zentevik Speech/SpeechExec (no trailing separator).</summary>
        public static string USER_ROOT_FOLDER
        {
            get
            {
                return s_userRootFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zentevik Speech", "SpeechExec");
            }
            set { s_userRootFolder = value; }
        }

        /// <summary>The user's local preferences folder (with a trailing separator).</summary>
        public static string LOCAL_USER_PREF_FOLDER
        {
            get { return addMissingBackslash(Path.Combine(USER_ROOT_FOLDER, "LocalPrefs")); }
        }

        /// <summary>The folder of the product information files (with a trailing separator).</summary>
        public static string PRODUCT_INFO_FOLDER
        {
            get { return addMissingBackslash(Path.Combine(USER_ROOT_FOLDER, "ProductInfo")); }
        }

        /// <summary>Where M4A files are converted to WAV before they are played.</summary>
        public static string M4aConversionTempPath
        {
            get { return Path.Combine(getTempDirectory(), "M4aConversion"); }
        }

        /// <summary>The placeholders that folder paths may contain, with their values.</summary>
        public static VariableItem[] FolderVariables { get; set; }

        public static string addMissingBackslash(string path)
        {
            if (string.IsNullOrEmpty(path) || path.EndsWith("\\") || path.EndsWith("/"))
                return path;
            return path + Path.DirectorySeparatorChar;
        }

        /// <summary>Replaces the placeholders of <see cref="FolderVariables"/> and environment variables in a path; its separators become the platform's.</summary>
        public static string resolvePath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            string result = path;
            foreach (VariableItem variable in FolderVariables ?? VariableList.CreateDefaults().ToArray())
                result = result.Replace(variable.Name, variable.Value, StringComparison.OrdinalIgnoreCase);
            return Environment.ExpandEnvironmentVariables(result).Replace('\\', Path.DirectorySeparatorChar);
        }

        private static string Replace(this string s, string oldValue, string newValue, StringComparison comparison)
        {
            int index;
            while ((index = s.IndexOf(oldValue, comparison)) >= 0)
                s = s.Substring(0, index) + newValue + s.Substring(index + oldValue.Length);
            return s;
        }

        public static bool CommonFastFileExists(this string fileSpec)
        {
            return !string.IsNullOrEmpty(fileSpec) && File.Exists(fileSpec);
        }

        public static bool directoryExists(string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        /// <summary>Whether the directory exists; false when the check does not finish in time (unreachable share).</summary>
        public static bool directoryExistsWithTimeout(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            Task<bool> check = Task.Run(() => Directory.Exists(path));
            return check.Wait(DIRECTORY_CHECK_TIMEOUT_MS) && check.Result;
        }

        /// <summary>Whether the path's directory, or the first existing parent of it, can be written.</summary>
        public static bool directoryWritable(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            try
            {
                string dir = Path.GetFullPath(path);
                while (dir != null && !Directory.Exists(dir))
                    dir = Path.GetDirectoryName(dir);
                if (dir == null)
                    return false;
                string probe = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllBytes(probe, new byte[0]);
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Whether the path is well formed and its directory can be reached.</summary>
        public static bool isPathAccessible(string path)
        {
            return isPathWellFormed(path) && directoryExistsWithTimeout(path);
        }

        public static bool isPathWellFormed(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return false;
            try
            {
                return Path.IsPathRooted(path) && Path.GetFullPath(path) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Compares two directory paths, ignoring case and trailing separators.</summary>
        public static bool dirCompareByPath(string path1, string path2)
        {
            if (path1 == null || path2 == null)
                return path1 == path2;
            return string.Equals(normalizeDir(path1), normalizeDir(path2), StringComparison.OrdinalIgnoreCase);
        }

        private static string normalizeDir(string path)
        {
            return path.Replace('\\', '/').TrimEnd('/');
        }

        public static void createDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>Creates the directory; returns false instead of throwing.</summary>
        public static bool createDirectorySafe(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Creates the directory unless that takes longer than <paramref name="timeoutMs"/>; returns whether it exists.</summary>
        public static bool createDirectoryWithTimeOut(string path, int timeoutMs)
        {
            Task<bool> create = Task.Run(() => createDirectorySafe(path));
            return create.Wait(timeoutMs) && create.Result;
        }

        public static void createFile(string fileSpec)
        {
            File.Create(fileSpec).Dispose();
        }

        public static void deleteDirectory(string path)
        {
            deleteDirectory(path, false);
        }

        public static void deleteDirectory(string path, bool recursive)
        {
            Directory.Delete(path, recursive);
        }

        public static void deleteDirectoryRecursive(string path)
        {
            Directory.Delete(path, true);
        }

        /// <summary>Deletes the directory; returns false instead of throwing.</summary>
        public static bool deleteDirectorySafe(string path, bool recursive)
        {
            try
            {
                if (Directory.Exists(path))
                    Directory.Delete(path, recursive);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Deletes every file and subdirectory of the directory, leaving the directory itself.</summary>
        public static void deleteAllFromDirectoryRecursive(string path)
        {
            var dir = new DirectoryInfo(path);
            foreach (FileInfo file in dir.GetFiles())
            {
                file.Attributes = FileAttributes.Normal;
                file.Delete();
            }
            foreach (DirectoryInfo sub in dir.GetDirectories())
            {
                deleteAllFromDirectoryRecursive(sub.FullName);
                sub.Delete();
            }
        }

        /// <summary>Deletes the delivery receiving folders ("RCV...") older than <paramref name="age"/> in the role's temp folders.</summary>
        public static void deleteTempDeliverySubDirs(enWorklistUserRoleEnum role, TimeSpan age)
        {
            foreach (string tempRoot in new[] { getTempDirectory(), resolvePath(getDefaultDirectoryNameForFolderTypeAndRole(FolderType.TEMP_FOLDER, role)) })
            {
                if (!Directory.Exists(tempRoot))
                    continue;
                foreach (DirectoryInfo dir in new DirectoryInfo(tempRoot).GetDirectories("RCV*"))
                {
                    if (DateTime.Now - dir.CreationTime > age)
                        deleteDirectorySafe(dir.FullName, true);
                }
            }
        }

        /// <summary>The default path of a folder type for a role, with placeholders.</summary>
        public static string getDefaultDirectoryNameForFolderTypeAndRole(FolderType folderType, enWorklistUserRoleEnum role)
        {
            string rolePrefix = role == enWorklistUserRoleEnum.Author ? "a_" : "t_";
            if (folderType == FolderType.TEMP_FOLDER)
                return addMissingBackslash(VariableList.SE_LOCAL_TEMP + addMissingBackslash("SpeechExec") + rolePrefix + "Temp");
            return addMissingBackslash(VariableList.SE_LOCAL_DICT_ROOT + rolePrefix + folderType.DefaultDirectoryName);
        }

        /// <summary>Deletes the file; returns false instead of throwing.</summary>
        public static bool deleteFileSafe(string fileSpec)
        {
            try
            {
                if (File.Exists(fileSpec))
                {
                    File.SetAttributes(fileSpec, FileAttributes.Normal);
                    File.Delete(fileSpec);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void copyFile(string source, string dest)
        {
            copyFile(source, dest, true);
        }

        public static void copyFile(string source, string dest, bool overwrite)
        {
            File.Copy(source, dest, overwrite);
        }

        /// <summary>Copies the file and clears the read-only flag of the copy.</summary>
        public static void copyFileWithReadOnlyClear(string source, string dest)
        {
            File.Copy(source, dest, true);
            clearReadOnlyFileAttributeSafe(dest);
        }

        /// <summary>Copies all files and subfolders of <paramref name="source"/> into <paramref name="dest"/>.</summary>
        public static void copyDirectoryContent(string source, string dest)
        {
            Directory.CreateDirectory(dest);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(dest, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(source))
                copyDirectoryContent(dir, Path.Combine(dest, Path.GetFileName(dir)));
        }

        public static bool clearReadOnlyFileAttributeSafe(string fileSpec)
        {
            try
            {
                File.SetAttributes(fileSpec, File.GetAttributes(fileSpec) & ~FileAttributes.ReadOnly);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool isFileReadOnly(string fileSpec)
        {
            return (File.GetAttributes(fileSpec) & FileAttributes.ReadOnly) != 0;
        }

        /// <summary>Compares two files byte by byte; with <paramref name="compareLengthFirst"/> files of other lengths differ at once.</summary>
        public static bool fileCompareByContent(string file1, string file2, bool compareLengthFirst)
        {
            if (compareLengthFirst && new FileInfo(file1).Length != new FileInfo(file2).Length)
                return false;
            return File.ReadAllBytes(file1).SequenceEqual(File.ReadAllBytes(file2));
        }

        public static string getFileName(string fileSpec)
        {
            return getFileName(fileSpec, true);
        }

        /// <summary>The file name of a path, with or without its extension.</summary>
        public static string getFileName(string fileSpec, bool withExtension)
        {
            string name = fileSpec.Substring(fileSpec.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            return withExtension ? name : getFileNameWithoutExtension(name);
        }

        public static string getFileNameWithoutExtension(string fileSpec)
        {
            return Path.GetFileNameWithoutExtension(fileSpec);
        }

        /// <summary>The path without the extension of the file.</summary>
        public static string getFullFileNameWithoutExtension(string fileSpec)
        {
            int dot = fileSpec.LastIndexOf('.');
            return dot > fileSpec.LastIndexOfAny(new[] { '\\', '/' }) ? fileSpec.Substring(0, dot) : fileSpec;
        }

        /// <summary>The extension of the file, with the dot (<paramref name="withDot"/>, as the callers glue it to names) or without it.</summary>
        public static string getFileExtension(string fileSpec, bool withDot)
        {
            string ext = Path.GetExtension(fileSpec);
            return withDot ? ext : ext.TrimStart('.');
        }

        public static string getDirectory(string fileSpec)
        {
            return getDirectory(fileSpec, false);
        }

        /// <summary>The directory part of a path, with or without a trailing separator.</summary>
        public static string getDirectory(string fileSpec, bool withBackslash)
        {
            int sep = fileSpec.LastIndexOfAny(new[] { '\\', '/' });
            string dir = sep < 0 ? "" : fileSpec.Substring(0, sep);
            return withBackslash ? addMissingBackslash(dir) : dir;
        }

        public static string getDirectoryName(string fileSpec)
        {
            return Path.GetDirectoryName(fileSpec);
        }

        /// <summary>The name of the last directory in a path ("c:\a\b\" gives "b").</summary>
        public static string getLastDirectoryName(string path)
        {
            return getFileName(path.TrimEnd('\\', '/'), true);
        }

        /// <summary>The highest folder of the path that does not exist yet (the first one that creating the path makes), or null.</summary>
        public static string GetFirstNonExistingSubfolderPath(string path)
        {
            string first = null;
            for (string dir = path.TrimEnd('\\', '/'); !string.IsNullOrEmpty(dir) && !Directory.Exists(dir); dir = Path.GetDirectoryName(dir))
                first = dir;
            return first;
        }

        /// <summary>The product's temporary folder (with a trailing separator), created when missing.</summary>
        public static string getTempDirectory()
        {
            string dir = addMissingBackslash(Path.Combine(Path.GetTempPath(), "SpeechExec"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A new unique path in the temporary folder, without extension.</summary>
        public static string getTemporaryFileNameWithPath()
        {
            return Path.Combine(getTempDirectory(), Guid.NewGuid().ToString("N"));
        }

        /// <summary>The application folder for the current UI language (its language subfolder when there is one).</summary>
        public static string getSpeechExecAppDirectoryForActualLanguage()
        {
            return getSpeechExecAppDirectoryForLanguage(CultureInfoManager.CurrentSpeechExecCultureInfo.TwoLetterISOLanguageName);
        }

        /// <summary>The application folder for the language of the Dragon profile.</summary>
        public static string getSpeechExecAppDirectoryForCurrentDragonProfile(string profileLanguage)
        {
            return getSpeechExecAppDirectoryForLanguage(profileLanguage);
        }

        private static string getSpeechExecAppDirectoryForLanguage(string language)
        {
            string appDir = addMissingBackslash(AppDomain.CurrentDomain.BaseDirectory);
            string langDir = addMissingBackslash(Path.Combine(appDir, language ?? ""));
            return !string.IsNullOrEmpty(language) && Directory.Exists(langDir) ? langDir : appDir;
        }

        /// <summary>Whether the dictation is a Dragon recording (.dra).</summary>
        public static bool IsDragonDictation(string dictationFileSpec)
        {
            return string.Equals(Path.GetExtension(dictationFileSpec), ".dra", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Whether an operation that failed with this exception may succeed when retried (sharing or lock violation).</summary>
        public static bool isRetryableException(Exception ex)
        {
            const int ERROR_SHARING_VIOLATION = 32, ERROR_LOCK_VIOLATION = 33;
            int code = ex.HResult & 0xFFFF;
            return ex is IOException && !(ex is FileNotFoundException) && !(ex is DirectoryNotFoundException)
                && (code == ERROR_SHARING_VIOLATION || code == ERROR_LOCK_VIOLATION);
        }
    }
}
