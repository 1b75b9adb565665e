using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace Zentevik.GALNENIA.SpeechExec.Common.UserSettings
{
    /// <summary>The placeholders that folder paths in the settings may contain (stored Base64 in Enterprise_System_Variables).</summary>
    public class VariableList : List<VariableItem>
    {
        public const string SE_LOCAL_DICT_ROOT = "%SE_LOCAL_DICT_ROOT%";
        public const string SE_CENTRAL_DICT_ROOT = "%SE_CENTRAL_DICT_ROOT%";
        public const string SE_LOCAL_TEMP = "%SE_LOCAL_TEMP%";

        /// <summary>The placeholders with their default paths.</summary>
        public static VariableList CreateDefaults()
        {
            var list = new VariableList();
            list.InitializeDefaults();
            return list;
        }

        public void InitializeDefaults()
        {
            Clear();
            Add(new VariableItem(SE_LOCAL_DICT_ROOT, DirectoryHelper.addMissingBackslash(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SpeechExec"))));
            Add(new VariableItem(SE_CENTRAL_DICT_ROOT, DirectoryHelper.addMissingBackslash(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SpeechExec"))));
            // the user's own temp folder: Windows keeps it below the user's local application data, where /tmp is shared by all users
            Add(new VariableItem(SE_LOCAL_TEMP, DirectoryHelper.addMissingBackslash(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp"))));
        }

        /// <summary>Gives the default value to each placeholder that has none (e.g. after the Windows user changed).</summary>
        public void ReInitializeWindowsUserNamePendingDefaults()
        {
            foreach (VariableItem def in CreateDefaults())
            {
                VariableItem item = this.FirstOrDefault(v => v.Name == def.Name);
                if (item == null)
                    Add(def);
                else if (string.IsNullOrEmpty(item.Value))
                    item.Value = def.Value;
            }
        }

        public void fromBase64(string base64)
        {
            Clear();
            AddRange(Base64Helper.FromBase64WithXmlSerializer<List<VariableItem>>(base64));
        }

        /// <summary>The first placeholder that the path contains, or null.</summary>
        public static string pathContainsPlaceholders(string path)
        {
            return CreateDefaults().Select(v => v.Name).FirstOrDefault(n => path.IndexOf(n, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>The path without its placeholders.</summary>
        public static string removeAllPlaceholdersFromPath(string path)
        {
            foreach (VariableItem v in CreateDefaults())
            {
                int index;
                while ((index = path.IndexOf(v.Name, StringComparison.OrdinalIgnoreCase)) >= 0)
                    path = path.Remove(index, v.Name.Length);
            }
            return path;
        }
    }
}
