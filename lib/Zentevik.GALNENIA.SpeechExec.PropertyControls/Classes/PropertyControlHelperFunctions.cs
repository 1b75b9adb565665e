using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.PropertyControls.Classes
{
    /// <summary>The checks a property list runs on its edited values before it takes them.</summary>
    public static class PropertyControlHelperFunctions
    {
        /// <summary>Whether every required property has a value.</summary>
        public static bool validateAllRequiredAttributes(PropertyColl properties)
        {
            return properties.All(p => !p.Required || !string.IsNullOrWhiteSpace(p.Value));
        }

        public static bool validateDirectoryAndFileAttributes(PropertyColl properties, bool mustExist)
        {
            return validateDirectoryAndFileAttributes(properties, mustExist, DirectoryHelper.FolderVariables);
        }

        /// <summary>Whether each folder and file property that has a value holds a valid path (that exists, with mustExist).</summary>
        public static bool validateDirectoryAndFileAttributes(PropertyColl properties, bool mustExist, VariableItem[] variables)
        {
            foreach (Property p in properties.Where(p => (p.Type == enBasicTypes.PATH || p.Type == enBasicTypes.File) && !string.IsNullOrEmpty(p.Value)))
            {
                try
                {
                    string path = validateDirectoryAndFile(p.Value, p.Type == enBasicTypes.PATH, false, variables);
                    if (mustExist && !(p.Type == enBasicTypes.PATH ? Directory.Exists(path) : File.Exists(path)))
                        return false;
                }
                catch (SpeechExecLocalizedException)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks a folder or file path after putting in the values of its variables: it must be an absolute path
        /// without invalid characters, and with checkName its last part must be a valid file or folder name.
        /// Returns the resolved path; throws SpeechExecLocalizedException when the path is not valid.
        /// </summary>
        public static string validateDirectoryAndFile(string path, bool isDirectory, bool checkName, VariableItem[] variables)
        {
            string resolved = path ?? "";
            foreach (VariableItem variable in variables ?? new VariableItem[0])
            {
                if (!string.IsNullOrEmpty(variable.Name))
                    resolved = Regex.Replace(resolved, Regex.Escape(variable.Name), (variable.Value ?? "").Replace("$", "$$"), RegexOptions.IgnoreCase);
            }
            resolved = System.Environment.ExpandEnvironmentVariables(resolved);

            string name = Path.GetFileName(isDirectory ? resolved.TrimEnd('\\', '/') : resolved);
            bool valid = resolved.Trim().Length > 0
                         && resolved.IndexOfAny(Path.GetInvalidPathChars()) < 0
                         && Path.IsPathRooted(resolved)
                         && (!checkName || (name.Trim().Length > 0 && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && !name.EndsWith(".")));
            if (!valid)
                throw new SpeechExecLocalizedException("Invalid path: " + path, CommonErrorStrings.SPX_E_INVALIDFILENAME);
            return resolved;
        }
    }
}
