using System;
using System.IO;
using System.Xml;

namespace Zentevik.GALNENIA.SpeechExec.Common.UserSettings
{
    /// <summary>Tells whether a file is a settings file (system defaults or a user's settings) that can be read.</summary>
    public static class SettingsValidator
    {
        /// <summary>True when the file exists and is a DSSYSSETT document whose settings and folders name their role.</summary>
        public static bool validateFile(string fileSpec)
        {
            if (string.IsNullOrEmpty(fileSpec) || !File.Exists(fileSpec))
                return false;
            try
            {
                var doc = new XmlDocument();
                doc.Load(fileSpec);
                if (doc.DocumentElement == null || doc.DocumentElement.Name != "DSSYSSETT")
                    return false;
                int role;
                foreach (XmlElement e in doc.DocumentElement.SelectNodes("SETTING|FOLDER|HOTKEY"))
                {
                    if (!int.TryParse(e.GetAttribute("ROLE"), out role))
                        return false;
                }
                return true;
            }
            catch (Exception ex) when (ex is XmlException || ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
