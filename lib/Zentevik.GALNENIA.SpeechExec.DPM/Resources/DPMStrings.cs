/*
 * Gives typed access to the device library's localized texts. Each property looks up its key
 * through one ResourceManager, created on first use, in the culture held by Culture. The returned
 * text is in that culture, or in the nearest fallback that has the entry.
 */
using System.Globalization;
using System.Resources;

namespace Zentevik.GALNENIA.SpeechExec.DPM.Resources
{
    /// <summary>The texts of the device library (DPMStrings.resx).</summary>
    public static class DPMStrings
    {
        /// <summary>
        /// Filled by the ResourceManager getter on first access and reused for every later lookup.
        /// </summary>
        private static ResourceManager s_resourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (s_resourceManager == null)
                {
                    // The base name must match the embedded resource's namespace-qualified name;
                    // otherwise lookups fail with MissingManifestResourceException instead of
                    // returning text.
                    s_resourceManager = new ResourceManager("Zentevik.GALNENIA.SpeechExec.DPM.Resources.DPMStrings", typeof(DPMStrings).Assembly);
                }
                return s_resourceManager;
            }
        }

        /// <summary>
        /// Null by default, which makes GetString use the current UI culture at lookup time; a
        /// value set here applies to every property read afterwards.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string ChangePinTitle
        {
            // Each key must equal the entry name in the resources exactly, because a misspelt key
            // is only noticed at run time, when GetString returns null.
            get { return ResourceManager.GetString("ChangePinTitle", Culture); }
        }

        public static string ChangePukTitle
        {
            get { return ResourceManager.GetString("ChangePukTitle", Culture); }
        }

        public static string MESSAGE_ERROR_IMPORT_DPM_SETTINGS_FAILED
        {
            get { return ResourceManager.GetString("MESSAGE_ERROR_IMPORT_DPM_SETTINGS_FAILED", Culture); }
        }

        public static string SettingsTitle
        {
            get { return ResourceManager.GetString("SettingsTitle", Culture); }
        }

        public static string WizardTitle
        {
            get { return ResourceManager.GetString("WizardTitle", Culture); }
        }

        public static string ColumnSetting
        {
            get { return ResourceManager.GetString("ColumnSetting", Culture); }
        }

        public static string ColumnValue
        {
            get { return ResourceManager.GetString("ColumnValue", Culture); }
        }

        public static string ButtonPin
        {
            get { return ResourceManager.GetString("ButtonPin", Culture); }
        }

        public static string ButtonPuk
        {
            get { return ResourceManager.GetString("ButtonPuk", Culture); }
        }

        public static string LabelEncryption
        {
            get { return ResourceManager.GetString("LabelEncryption", Culture); }
        }

        public static string ButtonApplyEncryption
        {
            get { return ResourceManager.GetString("ButtonApplyEncryption", Culture); }
        }

        public static string ButtonTransferKeywords
        {
            get { return ResourceManager.GetString("ButtonTransferKeywords", Culture); }
        }

        public static string ButtonOK
        {
            get { return ResourceManager.GetString("ButtonOK", Culture); }
        }

        public static string ButtonCancel
        {
            get { return ResourceManager.GetString("ButtonCancel", Culture); }
        }
    }
}
