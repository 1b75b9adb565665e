namespace Zentevik.GALNENIA.SpeechExec.SR.Implementation
{
    /// <summary>The media file extensions; a value is the extension's id (its index in ExtensionConstants.MediaExtensions).</summary>
    public enum MediaExtension
    {
        DSS = 0,
        DS2 = 1,
        WAV = 2,
        MP3 = 3,
        WMA = 4,
        M4A = 5,
        DRA = 6,
        AMR = 7
    }
}
