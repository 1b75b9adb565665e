using System;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings
{
    /// <summary>A list of dictation property IDs (hidden ones, or an order) read from its comma separated setting; null when the setting is empty.</summary>
    public class HiddenDictPropertiesInfo
    {
        public HiddenDictPropertiesInfo(string commaSeparatedIDs)
        {
            HiddenPropertyIDs = string.IsNullOrEmpty(commaSeparatedIDs)
                ? null
                : commaSeparatedIDs.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        internal HiddenDictPropertiesInfo(string[] ids)
        {
            HiddenPropertyIDs = ids;
        }

        public string[] HiddenPropertyIDs { get; }
    }
}
