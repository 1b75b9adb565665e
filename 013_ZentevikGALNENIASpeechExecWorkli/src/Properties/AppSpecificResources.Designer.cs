namespace Zentevik.GALNENIA.SpeechExec.Worklist.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class AppSpecificResources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal AppSpecificResources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zentevik.GALNENIA.SpeechExec.Worklist.Properties.AppSpecificResources", typeof(AppSpecificResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Icon AppIcon {
            get {
                object obj = ResourceManager.GetObject("AppIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap AboutBoxImage {
            get {
                object obj = ResourceManager.GetObject("AboutBoxImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string DefaultToolbarXml {
            get {
                return ResourceManager.GetString("DefaultToolbarXml", resourceCulture);
            }
        }

        internal static string TextSplashScreenProductTitle {
            get {
                return ResourceManager.GetString("TextSplashScreenProductTitle", resourceCulture);
            }
        }

        internal static string TextSplashScreenProductTypeAndVersion {
            get {
                return ResourceManager.GetString("TextSplashScreenProductTypeAndVersion", resourceCulture);
            }
        }

        internal static string TextSplashScreenCopyrightText {
            get {
                return ResourceManager.GetString("TextSplashScreenCopyrightText", resourceCulture);
            }
        }
    }
}
