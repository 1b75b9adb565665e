namespace Zentevik.GALNENIA.SpeechExec.Common.IDs
{
    /// <summary>The kind of value a setting holds, which decides the setting item class.</summary>
    public enum SettingKind
    {
        String,
        Bool,
        Int,
        Audio
    }
}
