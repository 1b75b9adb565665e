namespace Zentevik.GALNENIA.SpeechExec.Common.Interfaces
{
    /// <summary>Marks the start and the end of an operation (e.g. a wait window).</summary>
    public interface IBeginEndCallback
    {
        void Begin();

        void End();
    }
}
