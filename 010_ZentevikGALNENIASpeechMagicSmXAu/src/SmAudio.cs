namespace Zentevik.GALNENIA.SpeechMagic.SmXAudioLib
{
    using System.Runtime.InteropServices;

    /// <summary>The coclass interface of the audio engine: its methods and properties plus its events.</summary>
    [ComImport]
    [Guid("17872239-4DB1-4194-BB3A-D6CA93AC9AD3")]
    [CoClass(typeof(SmAudioClass))]
    public interface SmAudio : ISmAudio, _DSmAudioEvents_Event
    {
    }
}
