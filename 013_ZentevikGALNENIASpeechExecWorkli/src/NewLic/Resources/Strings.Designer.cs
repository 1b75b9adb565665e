namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Strings {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Strings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources.Strings", typeof(Strings).Assembly);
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

        internal static string CloseHandleFailed {
            get {
                return ResourceManager.GetString("CloseHandleFailed", resourceCulture);
            }
        }

        internal static string ErrorConnectionFailedToOperationServer {
            get {
                return ResourceManager.GetString("ErrorConnectionFailedToOperationServer", resourceCulture);
            }
        }

        internal static string ErrorCouldNotRetrieveLicenseInfo {
            get {
                return ResourceManager.GetString("ErrorCouldNotRetrieveLicenseInfo", resourceCulture);
            }
        }

        internal static string ErrorInActivationServer {
            get {
                return ResourceManager.GetString("ErrorInActivationServer", resourceCulture);
            }
        }

        internal static string ErrorIncorrectProductKeyForActivation {
            get {
                return ResourceManager.GetString("ErrorIncorrectProductKeyForActivation", resourceCulture);
            }
        }

        internal static string ErrorInvalidKeyFoundAtStartup {
            get {
                return ResourceManager.GetString("ErrorInvalidKeyFoundAtStartup", resourceCulture);
            }
        }

        internal static string ErrorLicensingServiceNotFound {
            get {
                return ResourceManager.GetString("ErrorLicensingServiceNotFound", resourceCulture);
            }
        }

        internal static string ErrorNoLicenseAvailableForActivation {
            get {
                return ResourceManager.GetString("ErrorNoLicenseAvailableForActivation", resourceCulture);
            }
        }

        internal static string ErrorSpeechExecCannotBeStartedInTerminalServicesClient {
            get {
                return ResourceManager.GetString("ErrorSpeechExecCannotBeStartedInTerminalServicesClient", resourceCulture);
            }
        }

        internal static string ErrorSpeechExecCannotBeStartedLicenseInformationCorrupted {
            get {
                return ResourceManager.GetString("ErrorSpeechExecCannotBeStartedLicenseInformationCorrupted", resourceCulture);
            }
        }

        internal static string ErrorSpeechExecCannotBeStartedNoBaseLic {
            get {
                return ResourceManager.GetString("ErrorSpeechExecCannotBeStartedNoBaseLic", resourceCulture);
            }
        }

        internal static string ErrorSpeechExecCannotBeStartedNoLicInfo {
            get {
                return ResourceManager.GetString("ErrorSpeechExecCannotBeStartedNoLicInfo", resourceCulture);
            }
        }

        internal static string FlexNetOnlineConfugurationFailed {
            get {
                return ResourceManager.GetString("FlexNetOnlineConfugurationFailed", resourceCulture);
            }
        }

        internal static string OfflineActivationFaxPhoneTemplate {
            get {
                return ResourceManager.GetString("OfflineActivationFaxPhoneTemplate", resourceCulture);
            }
        }

        internal static string ProductName_PDBI {
            get {
                return ResourceManager.GetString("ProductName_PDBI", resourceCulture);
            }
        }

        internal static string ProductName_PDCO {
            get {
                return ResourceManager.GetString("ProductName_PDCO", resourceCulture);
            }
        }

        internal static string ProductName_PTBI {
            get {
                return ResourceManager.GetString("ProductName_PTBI", resourceCulture);
            }
        }

        internal static string ProductName_PTCO {
            get {
                return ResourceManager.GetString("ProductName_PTCO", resourceCulture);
            }
        }

        internal static string ResetLicenseWarning {
            get {
                return ResourceManager.GetString("ResetLicenseWarning", resourceCulture);
            }
        }

        internal static string TextActivatingProduct {
            get {
                return ResourceManager.GetString("TextActivatingProduct", resourceCulture);
            }
        }

        internal static string TextActivationShortCode {
            get {
                return ResourceManager.GetString("TextActivationShortCode", resourceCulture);
            }
        }

        internal static string TextEmergencyLicenseInfo {
            get {
                return ResourceManager.GetString("TextEmergencyLicenseInfo", resourceCulture);
            }
        }

        internal static string TextExpirationDate {
            get {
                return ResourceManager.GetString("TextExpirationDate", resourceCulture);
            }
        }

        internal static string TextFlexNetErrorDetails {
            get {
                return ResourceManager.GetString("TextFlexNetErrorDetails", resourceCulture);
            }
        }

        internal static string TextFulfillmentId {
            get {
                return ResourceManager.GetString("TextFulfillmentId", resourceCulture);
            }
        }

        internal static string TextNoMoreActivationsAvailable {
            get {
                return ResourceManager.GetString("TextNoMoreActivationsAvailable", resourceCulture);
            }
        }

        internal static string TextProductActivated {
            get {
                return ResourceManager.GetString("TextProductActivated", resourceCulture);
            }
        }

        internal static string TextProductKey {
            get {
                return ResourceManager.GetString("TextProductKey", resourceCulture);
            }
        }

        internal static string TextProductName {
            get {
                return ResourceManager.GetString("TextProductName", resourceCulture);
            }
        }

        internal static string TextProductRevoked {
            get {
                return ResourceManager.GetString("TextProductRevoked", resourceCulture);
            }
        }

        internal static string TextRevokingProduct {
            get {
                return ResourceManager.GetString("TextRevokingProduct", resourceCulture);
            }
        }

        internal static string TextSREnableLocation {
            get {
                return ResourceManager.GetString("TextSREnableLocation", resourceCulture);
            }
        }

        internal static string TextState {
            get {
                return ResourceManager.GetString("TextState", resourceCulture);
            }
        }

        internal static string TextTimeMismatch {
            get {
                return ResourceManager.GetString("TextTimeMismatch", resourceCulture);
            }
        }

        internal static string TitleProductActivated {
            get {
                return ResourceManager.GetString("TitleProductActivated", resourceCulture);
            }
        }
    }
}
