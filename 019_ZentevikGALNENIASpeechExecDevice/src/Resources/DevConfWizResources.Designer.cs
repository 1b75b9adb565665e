namespace Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard.Resources {
    /// <summary>The texts and pedal preview images of the device configuration wizard.</summary>
    public class DevConfWizResources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DevConfWizResources() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard.Resources.DevConfWizResources", typeof(DevConfWizResources).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string FCPedalStop {
            get { return ResourceManager.GetString("FCPedalStop", Culture); }
        }

        public static string FCPedalPlay {
            get { return ResourceManager.GetString("FCPedalPlay", Culture); }
        }

        public static string FCPedalPlayStopToggle {
            get { return ResourceManager.GetString("FCPedalPlayStopToggle", Culture); }
        }

        public static string FCPedalEOL {
            get { return ResourceManager.GetString("FCPedalEOL", Culture); }
        }

        public static string FCPedalFastRewind {
            get { return ResourceManager.GetString("FCPedalFastRewind", Culture); }
        }

        public static string FCPedalFastForward {
            get { return ResourceManager.GetString("FCPedalFastForward", Culture); }
        }

        public static string FCPedalRecord {
            get { return ResourceManager.GetString("FCPedalRecord", Culture); }
        }

        public static string FCPedalInsert {
            get { return ResourceManager.GetString("FCPedalInsert", Culture); }
        }

        public static string FCPedalPriority {
            get { return ResourceManager.GetString("FCPedalPriority", Culture); }
        }

        public static string FCPedalCommand {
            get { return ResourceManager.GetString("FCPedalCommand", Culture); }
        }

        public static string FCPedalTrigger {
            get { return ResourceManager.GetString("FCPedalTrigger", Culture); }
        }

        public static string FCPedalNoEvent {
            get { return ResourceManager.GetString("FCPedalNoEvent", Culture); }
        }

        public static string FCPlayPedalBehaviorPlay {
            get { return ResourceManager.GetString("FCPlayPedalBehaviorPlay", Culture); }
        }

        public static string FCPlayPedalBehaviorPlayStopToggle {
            get { return ResourceManager.GetString("FCPlayPedalBehaviorPlayStopToggle", Culture); }
        }

        public static string TEXT_PEDAL_STYLE_1_AUTHOR {
            get { return ResourceManager.GetString("TEXT_PEDAL_STYLE_1_AUTHOR", Culture); }
        }

        public static string TEXT_PEDAL_STYLE_2_AUTHOR {
            get { return ResourceManager.GetString("TEXT_PEDAL_STYLE_2_AUTHOR", Culture); }
        }

        public static string TEXT_PEDAL_STYLE_3_AUTHOR {
            get { return ResourceManager.GetString("TEXT_PEDAL_STYLE_3_AUTHOR", Culture); }
        }

        public static string TEXT_PEDAL_STYLE_1_TRANSCRIPTIONIST {
            get { return ResourceManager.GetString("TEXT_PEDAL_STYLE_1_TRANSCRIPTIONIST", Culture); }
        }

        public static string TEXT_PEDAL_STYLE_2_TRANSCRIPTIONIST {
            get { return ResourceManager.GetString("TEXT_PEDAL_STYLE_2_TRANSCRIPTIONIST", Culture); }
        }

        public static string TEXT_PEDAL_STYLE_3_TRANSCRIPTIONIST {
            get { return ResourceManager.GetString("TEXT_PEDAL_STYLE_3_TRANSCRIPTIONIST", Culture); }
        }

        public static string TEXT_HANDS_FREE_RECORDING_MODE {
            get { return ResourceManager.GetString("TEXT_HANDS_FREE_RECORDING_MODE", Culture); }
        }

        public static string ERR_MESSAGE_TEXT_NO_FOOTCONTROL_NO_RETRY {
            get { return ResourceManager.GetString("ERR_MESSAGE_TEXT_NO_FOOTCONTROL_NO_RETRY", Culture); }
        }

        public static string TitleVECWarning {
            get { return ResourceManager.GetString("TitleVECWarning", Culture); }
        }

        public static string NEXT_BUTTON_TEXT_NEXT {
            get { return ResourceManager.GetString("NEXT_BUTTON_TEXT_NEXT", Culture); }
        }

        public static string NEXT_BUTTON_TEXT_FINISH {
            get { return ResourceManager.GetString("NEXT_BUTTON_TEXT_FINISH", Culture); }
        }

        public static global::System.Drawing.Bitmap AuthClassic {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("AuthClassic", Culture); }
        }

        public static global::System.Drawing.Bitmap AuthInternational {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("AuthInternational", Culture); }
        }

        public static global::System.Drawing.Bitmap AuthAdvanced {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("AuthAdvanced", Culture); }
        }

        public static global::System.Drawing.Bitmap TranClassic {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("TranClassic", Culture); }
        }

        public static global::System.Drawing.Bitmap TranInternational {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("TranInternational", Culture); }
        }

        public static global::System.Drawing.Bitmap TranInternationalWithoutEOL {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("TranInternationalWithoutEOL", Culture); }
        }

        public static global::System.Drawing.Bitmap TranAdvancedA {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("TranAdvancedA", Culture); }
        }

        public static global::System.Drawing.Bitmap TranAdvancedB {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("TranAdvancedB", Culture); }
        }

        public static global::System.Drawing.Bitmap Custom2310 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Custom2310", Culture); }
        }

        public static global::System.Drawing.Bitmap Custom2320 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Custom2320", Culture); }
        }

        public static global::System.Drawing.Bitmap Custom4Button {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Custom4Button", Culture); }
        }

        public static global::System.Drawing.Bitmap AuthHandsFreeRec2320 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("AuthHandsFreeRec2320", Culture); }
        }

        public static global::System.Drawing.Bitmap TranTrancriptionMode2320 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("TranTrancriptionMode2320", Culture); }
        }

        public static global::System.Drawing.Bitmap Blank {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Blank", Culture); }
        }
    }
}
