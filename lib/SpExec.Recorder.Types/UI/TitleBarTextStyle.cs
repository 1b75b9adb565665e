namespace SpExec.Recorder.Types.UI
{
    public enum TitleBarTextStyle
    {
        FileName,
        CustomText,
        // The view model's name for the same style: the application name followed by the custom text.
        ApplicationNameAndCustomText = CustomText
    }
}
