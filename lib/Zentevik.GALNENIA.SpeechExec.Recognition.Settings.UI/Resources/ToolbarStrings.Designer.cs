namespace Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Resources {
    /// <summary>The texts of the recognition and correction toolbars and status bars.</summary>
    public class ToolbarStrings {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ToolbarStrings() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Resources.ToolbarStrings", typeof(ToolbarStrings).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string AUDIO_STATE_STOP {
            get { return ResourceManager.GetString("AUDIO_STATE_STOP", Culture); }
        }

        public static string AUDIO_STATE_RECORDING {
            get { return ResourceManager.GetString("AUDIO_STATE_RECORDING", Culture); }
        }

        public static string AUDIO_STATE_RECORDSTANDBY {
            get { return ResourceManager.GetString("AUDIO_STATE_RECORDSTANDBY", Culture); }
        }

        public static string AUDIO_STATE_PLAYBACK {
            get { return ResourceManager.GetString("AUDIO_STATE_PLAYBACK", Culture); }
        }

        public static string AUDIO_STATE_FASTFORWARD {
            get { return ResourceManager.GetString("AUDIO_STATE_FASTFORWARD", Culture); }
        }

        public static string AUDIO_STATE_FASTREWIND {
            get { return ResourceManager.GetString("AUDIO_STATE_FASTREWIND", Culture); }
        }

        public static string AUDIO_STATE_WAITINGFORRECOGNITION {
            get { return ResourceManager.GetString("AUDIO_STATE_WAITINGFORRECOGNITION", Culture); }
        }

        public static string TOOL_CAPTION_FONTNAME {
            get { return ResourceManager.GetString("TOOL_CAPTION_FONTNAME", Culture); }
        }

        public static string TOOL_CAPTION_FONTSIZE {
            get { return ResourceManager.GetString("TOOL_CAPTION_FONTSIZE", Culture); }
        }

        public static string TOOL_CAPTION_FONTCOLOR {
            get { return ResourceManager.GetString("TOOL_CAPTION_FONTCOLOR", Culture); }
        }

        public static string TOOL_CAPTION_VOLUME {
            get { return ResourceManager.GetString("TOOL_CAPTION_VOLUME", Culture); }
        }

        public static string TOOL_CAPTION_SPEED {
            get { return ResourceManager.GetString("TOOL_CAPTION_SPEED", Culture); }
        }

        public static string TOOL_CAPTION_TONE {
            get { return ResourceManager.GetString("TOOL_CAPTION_TONE", Culture); }
        }

        public static string MENU_CAPTION_FILE {
            get { return ResourceManager.GetString("MENU_CAPTION_FILE", Culture); }
        }

        public static string MENU_CAPTION_EDIT {
            get { return ResourceManager.GetString("MENU_CAPTION_EDIT", Culture); }
        }

        public static string MENU_CAPTION_DICTATION {
            get { return ResourceManager.GetString("MENU_CAPTION_DICTATION", Culture); }
        }

        public static string MENU_CAPTION_SR {
            get { return ResourceManager.GetString("MENU_CAPTION_SR", Culture); }
        }

        public static string MENU_CAPTION_SETTINGS {
            get { return ResourceManager.GetString("MENU_CAPTION_SETTINGS", Culture); }
        }

        public static string MENU_CAPTION_HELP {
            get { return ResourceManager.GetString("MENU_CAPTION_HELP", Culture); }
        }

        public static string VOLUME {
            get { return ResourceManager.GetString("VOLUME", Culture); }
        }

        public static string SPEED {
            get { return ResourceManager.GetString("SPEED", Culture); }
        }

        public static string TONE {
            get { return ResourceManager.GetString("TONE", Culture); }
        }

        public static string BALANCE {
            get { return ResourceManager.GetString("BALANCE", Culture); }
        }

        public static string TOOL_CAPTION_FINISH {
            get { return ResourceManager.GetString("TOOL_CAPTION_FINISH", Culture); }
        }

        public static string BUTTON_TOOLTIP_FINISH {
            get { return ResourceManager.GetString("BUTTON_TOOLTIP_FINISH", Culture); }
        }

        public static string TOOL_CAPTION_SENDTOCORRECTION {
            get { return ResourceManager.GetString("TOOL_CAPTION_SENDTOCORRECTION", Culture); }
        }

        public static string TOOL_CAPTION_CANCEL {
            get { return ResourceManager.GetString("TOOL_CAPTION_CANCEL", Culture); }
        }

        public static string TOOL_CAPTION_CLOSE {
            get { return ResourceManager.GetString("TOOL_CAPTION_CLOSE", Culture); }
        }
   

        public static string TOOL_CAPTION_SUSPEND {
            get { return ResourceManager.GetString("TOOL_CAPTION_SUSPEND", Culture); }
        }

        public static string TOOL_CAPTION_SUSPEND_SHORT {
            get { return ResourceManager.GetString("TOOL_CAPTION_SUSPEND_SHORT", Culture); }
        }

        public static string TOOL_CAPTION_FINISH_SHORT {
            get { return ResourceManager.GetString("TOOL_CAPTION_FINISH_SHORT", Culture); }
        }

        public static string MSG_PP_EDIT {
            get { return ResourceManager.GetString("MSG_PP_EDIT", Culture); }
        }

        public static string MSG_PP_CLOSE {
            get { return ResourceManager.GetString("MSG_PP_CLOSE", Culture); }
        }

        public static string MSG_PP_FITTED {
            get { return ResourceManager.GetString("MSG_PP_FITTED", Culture); }
        }

        public static string MSG_PP_PRINT {
            get { return ResourceManager.GetString("MSG_PP_PRINT", Culture); }
        }

        public static string MSG_PP_TWO_PAGES {
            get { return ResourceManager.GetString("MSG_PP_TWO_PAGES", Culture); }
        }

        public static string MSG_PP_PG {
            get { return ResourceManager.GetString("MSG_PP_PG", Culture); }
        }

        public static string MSG_PP_ONE_PAGE {
            get { return ResourceManager.GetString("MSG_PP_ONE_PAGE", Culture); }
        }

        public static string MSG_SB_COL {
            get { return ResourceManager.GetString("MSG_SB_COL", Culture); }
        }

        public static string MSG_SB_ROW {
            get { return ResourceManager.GetString("MSG_SB_ROW", Culture); }
        }

        public static string MSG_SB_LINE {
            get { return ResourceManager.GetString("MSG_SB_LINE", Culture); }
        }

        public static string MSG_SB_INS {
            get { return ResourceManager.GetString("MSG_SB_INS", Culture); }
        }
    }
}
