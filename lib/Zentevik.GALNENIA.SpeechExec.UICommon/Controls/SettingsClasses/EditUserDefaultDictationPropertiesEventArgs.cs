namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    /// <summary>Edits an author profile's default dictation properties, kept as Base64 of a dictation XML.</summary>
    public class EditUserDefaultDictationPropertiesEventArgs
    {
        public string AuthorProfileName { get; set; }

        public string Base64String { get; set; }

        public bool Cancel { get; set; }
    }
}
