namespace Zentevik.GALNENIA.SpeechExec.DPM.Enums
{
    /// <summary>The recorder models the suite knows; the value is the id stored in the settings and shown in lists.</summary>
    public enum enDpmDeviceType
    {
        DpmDeviceDss = 0,
        DpmDeviceDtsInsertNdss = 1,
        DpmDeviceWAVConnection = 2,
        DpmDeviceMobileRecorder = 3,
        DpmDeviceMobileRecorderFiveColor = 4,
        DpmDeviceSpeechMouse10 = 5,
        DpmDeviceSpeechMouse11 = 6,
        DpmDeviceMobileRecorder10 = 7,
        DpmDeviceMobileRecorderFiveColor10 = 8,
        DpmDeviceMobileRecorderFiveColorWifi10 = 9,
        DpmDeviceMobileRecorder11 = 10,
        DpmDeviceMobileRecorder10Plus = 11,
        Zentevik_DPM6700_DTS_Device = 12,
        GALNENIA_eData_DTS_Device = 13,
        BEO_DTE_DTS_Device = 14,
        VariotapeDirectMic = 15,
        VariotapeDirectMicOrbitalX = 16,
        LFH5000_537 = 17,
        LFH7800_537_SpeechMike_XP = 18,
        LFH8000_8800_SpeechMike_Premium_Air = 19,
    }
}
