/*
 * Flags enum with one distinct bit per form, so several forms combine into one value.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
    /// <summary>
    /// Example: WorklistMain | GeneralSettings is 5, and (value &amp; flag) != 0 tests one form;
    /// None is 0.
    /// </summary>
    [Flags]
    internal enum OpenFormTypes
    {
        None = 0,
        WorklistMain = 1,
        OnlineRecorder = 2,
        GeneralSettings = 4,
        TrainUser = 8,
        Adaptation = 16,
        OpenUser = 32,
        DpmSourceTrainingInfo = 64,
        FlexNetLicenseWindow = 128,
        AdaptationProgress = 256,
        AddUnknownWords = 512,
        DigitalRecorderPlayer = 1024,
        CorrectionWindow = 2048
    }
}
