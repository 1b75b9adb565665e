using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;

namespace Zentevik.GALNENIA.SpeechExec.Common.Interfaces
{
    /// <summary>The connected Digital Pocket Memo as the settings see it (implemented by the Worklist's DPM controller).</summary>
    public interface IDpmAccessor
    {
        bool IsConnected { get; }

        string DeviceTypeString { get; }

        bool IsQPCapable { get; }

        void SetRecordingFormatToQP();

        event DpmConnectionStatusChangedEventHandler DpmConnectionStatusChanged;
    }
}
