using System;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Resources {
    /// <summary>
    /// Contain helper methods to work with Worklist resources.
    /// </summary>
    internal sealed class WLResourcesHelper {
        /// <summary>
        /// The application title in the form text based on the application role
        /// </summary>
        internal static string FORM_TITLE_APP_ROLE_SPECIFIC {
            get {
                switch (WorklistMainClass.AppType) {
                    case Common.Enums.WorklistAppType.Dictate:
                        return WLStrings.FORM_TITLE_DICTATE;

                    case Common.Enums.WorklistAppType.Transcribe:
                        return WLStrings.FORM_TITLE_TRANSCRIBE;

                    case Common.Enums.WorklistAppType.Pro:
                    default:
                        if (Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.CommonRegistrySettings.CommonInstance != null
                            && Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.CommonRegistrySettings.CommonInstance.APPTYPE_NAME == "EnterpriseManager") {
                            return WLStrings.FORM_TITLE_ENTERPRISE_MANAGER;
                        } else {
                            return (RoleInfo.IsAuthor) ? WLStrings.FORM_TITLE_PRO_DICTATE : WLStrings.FORM_TITLE_PRO_TRANSCRIBE;
                        }

                }
            }
        }

        /// <summary>
        /// Restricted admin type specific
        /// </summary>
        internal readonly static string FORM_TITLE_ADMIN_TYPE_SPECIFIC = WorklistMainClass.CommandLineInfo == null ? "" : WorklistMainClass.CommandLineInfo.UserAdmin? WLStrings.FORM_TITLE_USER_ADMIN : WLStrings.FORM_TITLE_SYSTEM_ADMIN;

        /// <summary>
        /// Gets an image from the Worklist resources
        /// </summary>
        /// <param name="resID">resource identifier of the image</param>
        internal static System.Drawing.Image GetImage(string resID) {
            return WLResources.ResourceManager.GetObject(resID) as System.Drawing.Image;
        }

        /// <summary>
        /// Returns small image (16x16) by specified resource id.
        /// This method ensures lowercase naming convention and adds "_s" suffix to resource id.
        /// </summary>
        /// <param name="resID">Resource identificator.</param>
        internal static System.Drawing.Image GetSmallImage(string resID) {
            return GetImage(resID.ToLower(CultureInfo.InvariantCulture) + "_s");
        }

        /// <summary>
        /// Returns large image (32x32) by specified resource id.
        /// This method ensures lowercase naming convention and adds "_l" suffix to resource id.
        /// </summary>
        /// <param name="resID">Resource identificator.</param>
        internal static System.Drawing.Image GetLargeImage(string resID) {
            return GetImage(resID.ToLower(CultureInfo.InvariantCulture) + "_l");
        }
    }
}
