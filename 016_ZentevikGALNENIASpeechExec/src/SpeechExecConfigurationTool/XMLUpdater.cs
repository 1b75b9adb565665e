/*
 * Applies the dictation property config update rules to an XML file for a given language id,
 * serving Program's UpdateDictPropConfXml command.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DictController;

namespace Zentevik.GALNENIA.SpeechExec.SpeechExecConfigurationTool
{
    /// <summary>
    /// Updates tool config XML file
    /// </summary>
    internal static class XmlUpdater
    {
        internal static void UpdateDictationPropertyConfigXml(string filePath, string langID)
        {
            Trace.LogEnter("XmlUpdater", "UpdateDictationPropertyConfigXml", "{0}, {1}", filePath, langID);

            try
            {
                // A missing file is not treated as an error: the method returns and the process
                // ends normally.
                if (!DirectoryHelper.CommonFastFileExists(filePath))
                {
                    return;
                }

                // Apply explicit rules
                DictationPropertyConfigUpdater dictationPropertyConfigUpdater = new DictationPropertyConfigUpdater();
                // Both out results are discarded.
                dictationPropertyConfigUpdater.Update(filePath, langID, out _, out _);
            }
            catch (Exception exception)
            {
                Trace.LogError(exception);
                // Exit code 3 matches the task-failure code Program uses.
                Environment.Exit(3);
            }
        }
    }
}
