namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    /// <summary>Asks the user to pick dictation properties; in and out, their IDs as a comma separated list.</summary>
    public class RequestDictationPropertiesEventArgs
    {
        public string DictPropIDs { get; set; }

        public bool Cancel { get; set; }
    }
}
