namespace Zentevik.GALNENIA.SpeechExec.Shared
{
    /// <summary>The audio format of a dictation's sound file.</summary>
    public interface IDictationFileAudioInformation
    {
        ushort FormatTag { get; }
        int Channels { get; }
        uint SamplesPerSec { get; }
        int AvgBytesPerSec { get; }
        int BlockAlign { get; }
        int BitsPerSample { get; }
        int Size { get; }
    }
}
