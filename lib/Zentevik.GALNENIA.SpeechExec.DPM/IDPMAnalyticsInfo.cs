namespace Zentevik.GALNENIA.SpeechExec.DPM
{
    /// <summary>What the telemetry records about a device that gets ready.</summary>
    public interface IDPMAnalyticsInfo
    {
        string LFHString { get; }
        string MACAddress { get; }
        string FirmwareVersion { get; }
    }
}
