namespace Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums
{
    /// <summary>The keys of the menus of the recognition window (…Menu) and of the correction window.</summary>
    public enum PopupMenus
    {
        FileMenu,
        EditMenu,
        DictationMenu,
        VolumeMenu,
        CommandAndVocMenu,
        HelpMenu,
        File,
        Edit,
        Dictation,
        Volume,
        Speed,
        Tone,
        Settings,
        Help
    }
}
