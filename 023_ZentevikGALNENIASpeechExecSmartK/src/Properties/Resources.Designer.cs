namespace Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool.Properties {
    /// <summary>The texts of the licence tool (Resources.resx).</summary>
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string MESSAGE_ERROR_NO_30DAY_LICENSE_DONGLE_CONNECTED => ResourceManager.GetString("MESSAGE_ERROR_NO_30DAY_LICENSE_DONGLE_CONNECTED", Culture);

        internal static string MESSAGE_ERROR_NO_FULL_LICENSE_DONGLE_CONNECTED => ResourceManager.GetString("MESSAGE_ERROR_NO_FULL_LICENSE_DONGLE_CONNECTED", Culture);

        internal static string MESSAGE_ERROR_NO_FULL_LICENSE_FOUND_ON_PC => ResourceManager.GetString("MESSAGE_ERROR_NO_FULL_LICENSE_FOUND_ON_PC", Culture);

        internal static string MESSAGE_ERROR_NO_FULL_OR_30DAY_LICENSE_DONGLE_CONNECTED => ResourceManager.GetString("MESSAGE_ERROR_NO_FULL_OR_30DAY_LICENSE_DONGLE_CONNECTED", Culture);

        internal static string MESSAGE_ERROR_NO_RECOVERY_LICENSE_DONGLE_CONNECTED => ResourceManager.GetString("MESSAGE_ERROR_NO_RECOVERY_LICENSE_DONGLE_CONNECTED", Culture);

        internal static string MESSAGE_ERROR_PLEASE_CONNECT_DONGLE => ResourceManager.GetString("MESSAGE_ERROR_PLEASE_CONNECT_DONGLE", Culture);

        internal static string MESSAGE_CONFIRM_DOWNLOADING_30DAY_LICENSE => ResourceManager.GetString("MESSAGE_CONFIRM_DOWNLOADING_30DAY_LICENSE", Culture);

        internal static string TEXT_30DAY_LICENSE_DOWNLOADED => ResourceManager.GetString("TEXT_30DAY_LICENSE_DOWNLOADED", Culture);

        internal static string TEXT_30DAY_LICENSE_FOUND => ResourceManager.GetString("TEXT_30DAY_LICENSE_FOUND", Culture);

        internal static string TEXT_DAYS_LEFT => ResourceManager.GetString("TEXT_DAYS_LEFT", Culture);

        internal static string TEXT_DOWNLOAD_LICENSE => ResourceManager.GetString("TEXT_DOWNLOAD_LICENSE", Culture);

        internal static string TEXT_DOWNLOAD_LICENSE_INSTRUCTION => ResourceManager.GetString("TEXT_DOWNLOAD_LICENSE_INSTRUCTION", Culture);

        internal static string TEXT_FULL_LICENSE_DONGLE_CONNECTED => ResourceManager.GetString("TEXT_FULL_LICENSE_DONGLE_CONNECTED", Culture);

        internal static string TEXT_FULL_LICENSE_DOWNLOADED => ResourceManager.GetString("TEXT_FULL_LICENSE_DOWNLOADED", Culture);

        internal static string TEXT_LICENSE_STATE => ResourceManager.GetString("TEXT_LICENSE_STATE", Culture);

        internal static string TEXT_NO_LICENSE => ResourceManager.GetString("TEXT_NO_LICENSE", Culture);

        internal static string TEXT_OLD_DONGLE_CONNECTED => ResourceManager.GetString("TEXT_OLD_DONGLE_CONNECTED", Culture);

        internal static string TEXT_SERIAL_NUMBER => ResourceManager.GetString("TEXT_SERIAL_NUMBER", Culture);

        internal static string TEXT_UPLOAD_LICENSE => ResourceManager.GetString("TEXT_UPLOAD_LICENSE", Culture);

        internal static string TEXT_UPLOAD_LICENSE_INSTRUCTION => ResourceManager.GetString("TEXT_UPLOAD_LICENSE_INSTRUCTION", Culture);
    }
}
