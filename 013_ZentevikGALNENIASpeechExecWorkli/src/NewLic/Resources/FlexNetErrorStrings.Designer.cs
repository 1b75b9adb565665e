using SpExec.Core.UI.Wpf.Helpers;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources
{
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class FlexNetErrorStrings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal FlexNetErrorStrings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources.FlexNetErrorStrings", typeof(FlexNetErrorStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string FlexNetErrorsActivationRequestFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsActivationRequestFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsAddAsrFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsAddAsrFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsAsrAlreadyActivated
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsAsrAlreadyActivated", resourceCulture);
            }
        }

        internal static string FlexNetErrorsBadParameter
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsBadParameter", resourceCulture);
            }
        }

        internal static string FlexNetErrorsBaseError
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsBaseError", resourceCulture);
            }
        }

        internal static string FlexNetErrorsCantFind
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsCantFind", resourceCulture);
            }
        }

        internal static string FlexNetErrorsCantMalloc
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsCantMalloc", resourceCulture);
            }
        }

        internal static string FlexNetErrorsCloseError
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsCloseError", resourceCulture);
            }
        }

        internal static string FlexNetErrorsConfigurationError
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsConfigurationError", resourceCulture);
            }
        }

        internal static string FlexNetErrorsConnectionFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsConnectionFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsDeleteFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsDeleteFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsDisableFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsDisableFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsInitFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsInitFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsInsufficientLIcenses
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsInsufficientLIcenses", resourceCulture);
            }
        }

        internal static string FlexNetErrorsInsufficientRepairCount
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsInsufficientRepairCount", resourceCulture);
            }
        }

        internal static string FlexNetErrorsInternalError
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsInternalError", resourceCulture);
            }
        }

        internal static string FlexNetErrorsInvalidIndex
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsInvalidIndex", resourceCulture);
            }
        }

        internal static string FlexNetErrorsInvalidRequest
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsInvalidRequest", resourceCulture);
            }
        }

        internal static string FlexNetErrorsInvalidRequestType
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsInvalidRequestType", resourceCulture);
            }
        }

        internal static string FlexNetErrorsLoadFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsLoadFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsLocalRepair
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsLocalRepair", resourceCulture);
            }
        }

        internal static string FlexNetErrorsMaximumCountExceeded
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsMaximumCountExceeded", resourceCulture);
            }
        }

        internal static string FlexNetErrorsNoAsrFound
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsNoAsrFound", resourceCulture);
            }
        }

        internal static string FlexNetErrorsNoMatchingFulfillment
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsNoMatchingFulfillment", resourceCulture);
            }
        }

        internal static string FlexNetErrorsOpenError
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsOpenError", resourceCulture);
            }
        }

        internal static string FlexNetErrorsOperationsError
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsOperationsError", resourceCulture);
            }
        }

        internal static string FlexNetErrorsProcessResponseFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsProcessResponseFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsRepairRequestFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsRepairRequestFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsReturnIncomplete
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsReturnIncomplete", resourceCulture);
            }
        }

        internal static string FlexNetErrorsReturnOutOfChain
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsReturnOutOfChain", resourceCulture);
            }
        }

        internal static string FlexNetErrorsReturnRequestFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsReturnRequestFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsSendReceiveFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsSendReceiveFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsShortCodeActivationFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsShortCodeActivationFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsShortCodeCancelFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsShortCodeCancelFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsShortCodeGetPendingFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsShortCodeGetPendingFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsShortCodePending
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsShortCodePending", resourceCulture);
            }
        }

        internal static string FlexNetErrorsShortCodeRepairFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsShortCodeRepairFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsShortCodeResponseFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsShortCodeResponseFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsShortCodeReturnFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsShortCodeReturnFailed", resourceCulture);
            }
        }

        internal static string FlexNetErrorsShortCodeUnsupported
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsShortCodeUnsupported", resourceCulture);
            }
        }

        internal static string FlexNetErrorsSslError
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsSslError", resourceCulture);
            }
        }

        internal static string FlexNetErrorsTimedOut
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsTimedOut", resourceCulture);
            }
        }

        internal static string FlexNetErrorsUnknownResponse
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsUnknownResponse", resourceCulture);
            }
        }

        internal static string FlexNetErrorsUnsupportedRequestVersion
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsUnsupportedRequestVersion", resourceCulture);
            }
        }

        internal static string FlexNetErrorsUnsupportedResponse
        {
            get
            {
                return ResourceManager.GetString("FlexNetErrorsUnsupportedResponse", resourceCulture);
            }
        }

        internal static string FlexNetInitResultAllocationFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetInitResultAllocationFailed", resourceCulture);
            }
        }

        internal static string FlexNetInitResultAlreadyLoaded
        {
            get
            {
                return ResourceManager.GetString("FlexNetInitResultAlreadyLoaded", resourceCulture);
            }
        }

        internal static string FlexNetInitResultInitFailed
        {
            get
            {
                return ResourceManager.GetString("FlexNetInitResultInitFailed", resourceCulture);
            }
        }

        internal static string FlexNetInitResultInsufficientRights
        {
            get
            {
                return ResourceManager.GetString("FlexNetInitResultInsufficientRights", resourceCulture);
            }
        }

        internal static string FlexNetInitResultNotFound
        {
            get
            {
                return ResourceManager.GetString("FlexNetInitResultNotFound", resourceCulture);
            }
        }

        internal static string FlexNetInitResultNotLoaded
        {
            get
            {
                return ResourceManager.GetString("FlexNetInitResultNotLoaded", resourceCulture);
            }
        }

        internal static string FlexNetInitResultPlatformNotSupported
        {
            get
            {
                return ResourceManager.GetString("FlexNetInitResultPlatformNotSupported", resourceCulture);
            }
        }

        internal static string FlexNetInitResultPreptoolNotUsed
        {
            get
            {
                return ResourceManager.GetString("FlexNetInitResultPreptoolNotUsed", resourceCulture);
            }
        }

        internal static string FlexNetInitResultServiceNotInstalled
        {
            get
            {
                return ResourceManager.GetString("FlexNetInitResultServiceNotInstalled", resourceCulture);
            }
        }

        internal static string FlexNetInitResultUnknown
        {
            get
            {
                return ResourceManager.GetString("FlexNetInitResultUnknown", resourceCulture);
            }
        }
    }

    public class NewLicUIResourceBinding : UIResourceBindingBase
    {
        public NewLicUIResourceBinding()
        {
        }

        protected override void RegisterStringResourceManager()
        {
            AddTypeToResourceManagerMapping(Strings.ResourceManager);
        }
    }
}
