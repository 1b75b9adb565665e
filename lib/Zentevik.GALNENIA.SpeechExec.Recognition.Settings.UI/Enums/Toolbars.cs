namespace Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums
{
    /// <summary>The keys of the toolbars of the recognition window and of the correction window.</summary>
    public enum Toolbars
    {
        MenuBar,
        RecordingToolbar,
        WorkflowToolbar,
        EditToolbar,
        FormatToolbar,
        SettingsToolbar,
        Correction_MenuBar,
        Correction_Toolbar,
        Correction_WorkFlowToolbar,
        RTF_Format,
        RTF_Ribbon_Base
    }
}
