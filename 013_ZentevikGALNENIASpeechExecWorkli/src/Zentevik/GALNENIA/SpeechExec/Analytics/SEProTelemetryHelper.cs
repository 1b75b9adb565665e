/*
 * Builds the argument set for a telemetry event about a dictation: file extension, length,
 * encryption flag and, when recognition is requested, the Dragon edition and version.
 */
using System;
using System.IO;
using Zentevik.GALNENIA.SpeechExec.Recognition.Helpers;

namespace Zentevik.GALNENIA.SpeechExec.Analytics
{
    public static class SEProTelemetryHelper
    {
        public static string SEProTelemetryEvent_DeviceConnected = "Device connected";
        public static string SEProTelemetryEvent_TranscriptionFinished = "Transcription finished";

        public static SEProTelemetryArguments GetTelemetryArguments(string dictationPath, int dictationLength, bool isEncrypted, bool withRecognition)
        {
            string dragonNaturallySpeakingEdition = null;
            string dragonNaturallySpeakingVersion = null;
            // The Dragon details stay null unless recognition was requested and Dragon is
            // installed; any exception while reading them is logged, and the event is still built
            // without them.
            try
            {
                if (withRecognition)
                {
                    if (SingletonManager.DragonEnvironment.IsDragonInstalled)
                    {
                        dragonNaturallySpeakingEdition = $"{SingletonManager.DragonEnvironment.DragonProductInfo.DragonProduct}";
                        dragonNaturallySpeakingVersion = $"{SingletonManager.DragonEnvironment.DragonMajorVersion}.{SingletonManager.DragonEnvironment.DragonMinorVersion}";
                    }
                }
            }
            catch(Exception ex)
            {
                Trace.LogErrorC(ex);
            }

            // The extension is lower-cased without its dot, e.g. rec.DSS gives dss; the length is
            // divided by 1000 and rounded up, so 1500 gives 2 and 1000 gives 1.
            return new SEProTelemetryArguments
            {
                FileExtension = Path.GetExtension(dictationPath).Replace(".", String.Empty).ToLower(),
                DictationLength = ((int) Math.Ceiling(dictationLength / 1000.0)).ToString(),
                IsEncrypted = isEncrypted ? "yes" : "no",
                DragonNaturallySpeakingEdition = dragonNaturallySpeakingEdition,
                    DragonNaturallySpeakingVersion = dragonNaturallySpeakingVersion
            };
        }
    }
}
