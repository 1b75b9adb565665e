namespace Zentevik.GALNENIA.SpeechExec.Recognition.Enums
{
    /// <summary>What is done with the document when a recognition or correction is finished. The windows and view models name the same choices differently; the aliases share one value.</summary>
    public enum SRFinishExportMode
    {
        /// <summary>Not chosen yet: the finish dialog asks.</summary>
        Undefined = 0,
        ShowDialog = Undefined,
        None = 1,
        NoExport = None,
        Clipboard = 2,
        ClipBoard = Clipboard,
        RtfFile = 3,
        Rtf = RtfFile,
        SaveAsRTFFile = RtfFile,
        DocFile = 4,
        Doc = DocFile,
        SaveAsDocFile = DocFile
    }
}
