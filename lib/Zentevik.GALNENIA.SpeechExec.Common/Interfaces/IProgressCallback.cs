namespace Zentevik.GALNENIA.SpeechExec.Common.Interfaces
{
    /// <summary>Shows the progress of a long operation and tells whether the user aborts it.</summary>
    public interface IProgressCallback : IBeginEndCallback
    {
        void Begin(int minimum, int maximum);

        void SetProgressLabel(string text);

        void Increment(int val);

        void StepTo(int val);

        void StepToMax();

        bool IsAborting { get; }
    }
}
