namespace Zentevik.GALNENIA.SpeechExec.Common
{
    /// <summary>Window message ids the forms handle in their WndProc.</summary>
    public static class WMMessages
    {
        public const int WM_QUERYENDSESSION = 0x0011;
        public const int WM_NCLBUTTONDBLCLK = 0x00A3;
    }
}
