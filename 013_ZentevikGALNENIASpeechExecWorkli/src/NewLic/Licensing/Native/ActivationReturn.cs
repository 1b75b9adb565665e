using System;
using System.Runtime.InteropServices;

using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native
{
    /// <summary>
    /// Managed class encapsulating the CASIB_ACT_APP_RETURN legacy C interface.
    /// These are lib functions, which are called without any environment
    /// setting (CASIB_ENVIRONMENT or CASIB_SIGTOOL).
    /// </summary>
    internal class ActivationReturn : FLEXObject
    {
#pragma warning disable S1192 // String literals should not be duplicated

        #region Constructor and initializing

        /// <summary>
        /// Create a return via the legacy C interface. This version is ENTIRELY
        /// built on legacy interfaces.
        /// </summary>
        /// <param name="appLibrary">The library.</param>
        public ActivationReturn(CommonLibrary appLibrary) :
            base(appLibrary, flxActAppReturnDelete)
        {
            Trace.LogEnter(nameof(ActivationReturn), "ActivationReturn");
            Initialize(appLibrary);
        }

        /// <summary>
        /// Create a return via the legacy C interface.
        /// </summary>
        /// <param name="appLibrary">The app library.</param>
        protected virtual void Initialize(CommonLibrary appLibrary)
        {
            Trace.LogEnter(nameof(ActivationReturn), "Initialize");
            if (flxActAppReturnCreate(AppLibrary.Handle, out Handle) == 0)
            {
                throw new FlexNetRevocationFailedException(appLibrary.GetLastError());
            }
        }

        #endregion Constructor and initializing


        #region Public methods

        /// <summary>
        /// Set vendor data of the return.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void SetVendorData(string key, string value)
        {
            Trace.LogEnter(nameof(ActivationReturn), "SetVendorData", "{0}, {1}", key, value);
            flxActAppReturnVendorDataSet(Handle, key, value);
        }

        /// <summary>
        /// Set the product license specification to tell which features and
        /// versions are returned.  Does not work with two-way communications.
        /// </summary>
        /// <param name="prodLicenseSpec"></param>
        public virtual void SetProductLicenseSpecification(ProductLicenseSpecification prodLicenseSpec)
        {
            Trace.LogEnter(nameof(ActivationReturn), "SetProductLicenseSpecification");
            flxActAppReturnProdLicSpcSet(Handle, prodLicenseSpec.GetHandle());
        }

        /// <summary>
        /// Set the fulfillment ID to return the fulfillment.
        /// </summary>
        /// <param name="fulfillmentId"></param>
        public void SetFulfillmentId(string fulfillmentId)
        {
            Trace.LogEnter(nameof(ActivationReturn), "SetFulfillmentId", "{0}", fulfillmentId);
            flxActAppReturnFRIdSet(Handle, fulfillmentId);
        }

        /// <summary>
        /// Sends the activation return via HTTP/HTTPS.
        /// </summary>
        public virtual void SendActivationReturn()
        {
            Trace.LogEnter(nameof(ActivationReturn), "SendActivationReturn");
            if (flxActAppReturnSend(Handle, out FlexNetErrorCodes error) == 0)
            {
                if (error.MajorError == Enums.FlexNetMajorErrors.OperationsError)
                {
                    string errorDescription = AppLibrary.GetLastOperationsErrorDescription();
                    if (string.IsNullOrEmpty(errorDescription))
                    {
                        throw new FlexNetRevocationFailedException(error);
                    }
                    throw new FlexNetRevocationFailedException(error, errorDescription);
                }
                throw new FlexNetRevocationFailedException(error);
            }
        }

        /// <summary>
        /// Generates the short code and writes it to the file "filename.shortcode".
        /// This may be provided to the customer for transferring to another machine.
        /// The file extension must not be "sil", "sig", "shortcode", "slic", "flex" or "resync".
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>The Short Code</returns>
        public string ShortCodeGenerate(string filename)
        {
            Trace.LogEnter(nameof(ActivationReturn), "ShortCodeGenerate", "{0}", filename);
            if (flxActAppReturnShortCodeGenerate(Handle, filename, out IntPtr shortCode) == 0)
            {
                throw new FlexNetShortCodeException(AppLibrary.GetLastError());
            }
            return Marshal.PtrToStringAnsi(shortCode);
        }

        /// <summary>
        /// Places a short code pending IP address mismatch. This must be followed by a "UpToDate" business
        /// call to the server, at which point the full message will be saved.
        /// </summary>
        /// <param name="filename">The file that contains the request.</param>
        public string ShortCodePending(string filename)
        {
            Trace.LogEnter(nameof(ActivationReturn), "ShortCodePending", "{0}", filename);
            if (flxActAppReturnShortCodePending(Handle, filename, out IntPtr pendingShortCode) == 0)
            {
                throw new FlexNetShortCodeException(AppLibrary.GetLastError());
            }
            return Marshal.PtrToStringAnsi(pendingShortCode);
        }

        public void ShortCodeCancel(string filename)
        {
            Trace.LogEnter(nameof(ActivationReturn), "ShortCodeCancel", "{0}", filename);
            if (flxActAppReturnShortCodeCancel(Handle, filename) == 0)
            {
                throw new FlexNetShortCodeException(AppLibrary.GetLastError());
            }
        }

        /// <summary>
        /// Process a string that represents a server HTTP/HTTPS response.
        /// </summary>
        /// <param name="response"></param>
        /// <returns>True if the response reports a configuration (isConfig).</returns>
        public bool ProcessResponse(string response)
        {
            Trace.LogEnter(nameof(ActivationReturn), "ProcessResponse", "{0}", response);
            if (flxActAppReturnRespProcess(Handle, response, out uint isConfig) == 0)
            {
                throw new FlexNetRevocationFailedException(AppLibrary.GetLastError());
            }
            return (isConfig > 0);
        }
        /// <summary>
        /// Create a string that represents the XML to send the return to the server.
        /// </summary>
        /// <returns>string</returns>
        public string CreateRequest()
        {
            Trace.LogEnter(nameof(ActivationReturn), "CreateRequest");
            if (flxActAppReturnReqCreate(Handle, out IntPtr xmlString) == 0)
            {
                throw new FlexNetRevocationFailedException(AppLibrary.GetLastError());
            }
            return Marshal.PtrToStringAnsi(xmlString);
        }

        #endregion Public methods


        #region Externs

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppReturnCreate(IntPtr handle, out IntPtr returnHandle);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void flxActAppReturnDelete(IntPtr returnHandle);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void flxActAppReturnVendorDataSet(IntPtr returnHandle, string key, string value);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void flxActAppReturnProdLicSpcSet(IntPtr returnHandle, IntPtr prodLicenseSpec);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppReturnSend(IntPtr returnHandle, out FlexNetErrorCodes error);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppReturnShortCodeGenerate(IntPtr returnHandle, string filename, out IntPtr shortCode);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppReturnShortCodePending(IntPtr returnHandle, string filename, out IntPtr pendingShortCode);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppReturnShortCodeCancel(IntPtr returnHandle, string filename);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppReturnRespProcess(IntPtr returnHandle, string xmlString, out uint isConfig);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppReturnReqCreate(IntPtr returnHandle, out IntPtr xmlString);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void flxActAppReturnFRIdSet(IntPtr returnHanlde, string fullfillmentId);

#pragma warning restore S1192 // String literals should not be duplicated

        #endregion Externs
    }
}
