/*
 * Groups the helper enums for synchronization, unsupported devices, download delivery, copying,
 * refresh and web-drive modes. All of them except enDPMDownloadDeliveryType use implicit values
 * starting at 0.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    internal enum SynchronizationType { Normal, AskBeforeMovingDictations, AlwaysShowFolderChoosingDialog };

    internal enum UnsupportedDeviceType { VECFootControl, DPM3, SpeechMike2 };

    /// <summary>
    /// Flags enum where every member after None is one bit, from 0x1 up to 0x10000000 (bit 28), so
    /// all combinations fit in the int base type. For example, Folder | SR is 0x5, and None (0)
    /// means no destination is set.
    /// </summary>
    [Flags]
    internal enum enDPMDownloadDeliveryType
    {
        None = 0,
        Folder = 0x1,
        Email = 0x2,
        SR = 0x4,
        TranscriptionService = 0x8,
        TS_2Speakers = 0x10,
        TS_3Speakers = 0x20,
        TS_45Speakers = 0x40,
        TS_6Speakers = 0x80,
        SpeechLive_SR_CZ = 0x100,
        SpeechLive_SR_DK = 0x200,
        SpeechLive_SR_NL = 0x400,
        SpeechLive_SR_EN_AUS = 0x800,
        SpeechLive_SR_EN_GB = 0x1000,
        SpeechLive_SR_EN_US = 0x2000,
        SpeechLive_SR_FI = 0x4000,
        SpeechLive_SR_FR_CAN = 0x8000,
        SpeechLive_SR_FR_FR = 0x10000,
        SpeechLive_SR_DE = 0x20000,
        SpeechLive_SR_HU = 0x40000,
        SpeechLive_SR_IT = 0x80000,
        SpeechLive_SR_NO = 0x100000,
        SpeechLive_SR_PL = 0x200000,
        SpeechLive_SR_PT = 0x400000,
        SpeechLive_SR_RU = 0x800000,
        SpeechLive_SR_SK = 0x1000000,
        SpeechLive_SR_ES = 0x2000000,
        SpeechLive_SR_ES_LAM = 0x4000000,
        SpeechLive_SR_SV = 0x8000000,
        SpeechLive_SR_TR = 0x10000000,
    }

    internal enum enCopyDictationsCreateTargetFolders { NO, YES }

    internal enum enDictationRefreshMode
    {
        REFRESH_ONE_BY_ONE,
        REFRESH_WHEN_ALL_COPIED
    }

    /// <summary>
    /// This enum is public, unlike its internal neighbours, so it can appear in public signatures.
    /// </summary>
    public enum enDPMDownloadType
    {
        FromDPM,
        FromManualPath,
        FromSpeechAir,
    }

    internal enum enWebDriveSynchronizationMode
    {
        Off,
        UploadSynchronously,
        UploadInQueue
    }
}
