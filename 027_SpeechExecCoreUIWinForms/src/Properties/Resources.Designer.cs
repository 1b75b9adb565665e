namespace SpeechExec.Core.UI.WinForms.Properties {
    /// <summary>The images of the core WinForms library.</summary>
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SpeechExec.Core.UI.WinForms.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap vista_shield_A_16x16 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("vista_shield_A_16x16"); }
        }
    }
}
