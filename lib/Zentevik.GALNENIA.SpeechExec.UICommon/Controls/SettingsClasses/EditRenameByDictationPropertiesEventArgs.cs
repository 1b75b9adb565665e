namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    /// <summary>Picks the properties a dictation is renamed by, and the separator between their values.</summary>
    public class EditRenameByDictationPropertiesEventArgs : RequestDictationPropertiesEventArgs
    {
        public bool NeedSeparator { get; set; }

        public string Separator { get; set; }
    }
}
