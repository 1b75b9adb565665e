namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>Reports the progress of a conversion in percent; setting <paramref name="isCancel"/> aborts it.</summary>
    public delegate void ConversionProgressEventHandler(int progress, ref bool isCancel);
}
