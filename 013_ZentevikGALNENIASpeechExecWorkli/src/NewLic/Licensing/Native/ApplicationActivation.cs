using System;
using System.Runtime.InteropServices;
using System.Security;

using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native
{
    /// <summary>
    /// Class for getting and managing application activation data (again the C layer)
    /// </summary>
    internal class ApplicationActivation : FLEXObject
    {
#pragma warning disable S1192 // String literals should not be duplicated

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppReturnCreate(IntPtr handle, out IntPtr applicationReturn);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppActivationCreate(IntPtr handle, out IntPtr applicationActivation);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void flxActAppActivationDelete(IntPtr applicationActivation);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppActivationDurationGet(IntPtr applicationActivation);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void flxActAppActivationDurationSet(IntPtr applicationActivation, ulong duration);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr flxActAppActivationEntitlementIdGet(IntPtr applicationActivation);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void flxActAppActivationEntitlementIdSet(IntPtr applicationActivation, string entitlementId);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr flxActAppActivationExpDateGet(IntPtr applicationActivation);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void flxActAppActivationExpDateSet(IntPtr applicationActivation, string expDate);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr flxActAppActivationProductIdGet(IntPtr applicationActivation);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void flxActAppActivationProductIdSet(IntPtr applicationActivation, string productId);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void flxActAppActivationVendorDataSet(IntPtr applicationActivation, string key, string value);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr flxActAppActivationVendorDataGet(IntPtr applicationActivation, string key);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppActivationReqCreate(IntPtr applicationActivation, out IntPtr xmlString);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppActivationSend(IntPtr applicationActivation, out FlexNetErrorCodes error);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppActivationShortCodePending(IntPtr applicationActivation, string filename, out IntPtr pendingShortCode);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppActivationShortCodeGenerate(IntPtr applicationActivation, string filename, out IntPtr shortCode);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppActivationShortCodeCancel(IntPtr applicationActivation, string filename);

        [DllImport("senl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint flxActAppActivationRespProcess(IntPtr applicationActivation, string xmlString, out uint isConfig);

#pragma warning restore S1192 // String literals should not be duplicated
        #region Constructor
        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="appLibrary">The Application Library</param>
        public ApplicationActivation(CommonLibrary appLibrary) :
            base(appLibrary, flxActAppActivationDelete)
        {
            Trace.LogEnter(nameof(ApplicationActivation), "ApplicationActivation");
            CreateActivationHandle(appLibrary);
        }
        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// This function creates and returns an ACT_APP_ACTIVATION handle for processing and storing application activation data.
        /// </summary>
        /// <param name="appLibrary"></param>
        public virtual void CreateActivationHandle(CommonLibrary appLibrary)
        {
            Trace.LogEnter(nameof(ApplicationActivation), "CreateActivationHandle");
            if (flxActAppActivationCreate(appLibrary.Handle, out Handle) == 0)
            {
                throw new FlexNetActivationFailedException(AppLibrary.GetLastError());
            }
        }

        /// <summary>
        /// This function returns the value of the activation duration from the application activation handle.
        /// </summary>
        /// <returns>The activation duration in days</returns>
        public ulong GetDuration()
        {
            Trace.LogEnter(nameof(ApplicationActivation), "GetDuration");
            return flxActAppActivationDurationGet(Handle);
        }

        /// <summary>
        /// This function sets the value of the activation duration in the application activation handle.
        /// </summary>
        /// <param name="duration">The activation duration in days</param>
        public void SetDuration(ulong duration)
        {
            Trace.LogEnter(nameof(ApplicationActivation), "SetDuration");
            flxActAppActivationDurationSet(Handle, duration);
        }

        /// <summary>
        /// This function returns the activation ID from the application activation handle.
        /// </summary>
        /// <returns>null-terminated string that contains the activation ID</returns>
        public string GetActivationId()
        {
            Trace.LogEnter(nameof(ApplicationActivation), "GetActivationId");
            return Marshal.PtrToStringAnsi(flxActAppActivationEntitlementIdGet(Handle));
        }

        /// <summary>
        /// This function sets the activation ID in the application activation handle.
        /// Either this function, flxActAppVendorDataSet(), or both must be called before sending the application activation request.
        /// </summary>
        /// <param name="activationId">The activation ID used for online activation.</param>
        public virtual void SetActivationId(string activationId)
        {
            Trace.LogEnter(nameof(ApplicationActivation), "SetActivationId");
            flxActAppActivationEntitlementIdSet(Handle, activationId);
        }

        /// <summary>
        /// This function returns the expiration date from the application activation handle.
        /// </summary>
        /// <returns></returns>
        public string GetExpirationDate()
        {
            Trace.LogEnter(nameof(ApplicationActivation), "GetExpirationDate");
            return Marshal.PtrToStringAnsi(flxActAppActivationExpDateGet(Handle));
        }

        /// <summary>
        /// This function sets the expiration date in the application activation handle.
        /// </summary>
        /// <param name="expirationDate">The expiration date in the format dd-mmm-yyyy for example: 03-oct-2011</param>
        public virtual void SetExpirationDate(string expirationDate)
        {
            Trace.LogEnter(nameof(ApplicationActivation), "SetExpirationDate");
            flxActAppActivationExpDateSet(Handle, expirationDate);
        }

        /// <summary>
        /// This function returns the activation product ID from the application activation handle.
        /// </summary>
        /// <returns></returns>
        public string GetProductId()
        {
            Trace.LogEnter(nameof(ApplicationActivation), "GetProductId");
            return Marshal.PtrToStringAnsi(flxActAppActivationProductIdGet(Handle));
        }
        /// <summary>
        /// This function sets the activation product ID in the application activation handle.
        /// </summary>
        /// <param name="productId">The product ID associated with the feature being activated.</param>
        public void SetProductId(string productId)
        {
            Trace.LogEnter(nameof(ApplicationActivation), "SetProductId");
            flxActAppActivationProductIdSet(Handle, productId);
        }



        /// <summary>
        /// This function sets any vendor-specific data in the application activation handle.
        /// Either this function, flxActAppActivationEntId(), or both must be called.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private void SetVendorData(string key, string value)
        {
            Trace.LogEnter(nameof(ApplicationActivation), "SetVendorData");
            flxActAppActivationVendorDataSet(Handle, key, value);
        }

        /// <summary>
        /// This function sets the Value of a vendor-specific key in the application activation handle.
        /// </summary>
        /// <param name="key">Key in which the value is to be set</param>
        /// <param name="value">Value to be set</param>
        public void SetVendorDataWithXmlEscaping(string key, string value)
        {
            Trace.LogEnter(nameof(ApplicationActivation), "SetVendorDataWithXmlEscaping");
            Trace.Log($"SetVendorDataWithXmlEscaping value before: {value}");
            var escapedValue = SecurityElement.Escape(value);
            Trace.Log($"SetVendorDataWithXmlEscaping value after: {escapedValue}");
            SetVendorData(key, escapedValue);
        }

        /// <summary>
        /// This function retrieves the values of vendor-specific data in the application activation handle.
        /// This function searches for the key in the list of available vendor keys.
        /// </summary>
        /// <param name="key">Key of the value to be retrieved</param>
        /// <returns>string</returns>
        public string GetVendorData(string key)
        {
            Trace.LogEnter(nameof(ApplicationActivation), "GetVendorData");
            return Marshal.PtrToStringAnsi(flxActAppActivationVendorDataGet(Handle, key));
        }

        /// <summary>
        /// This function creates the XML string of the activation request.
        /// </summary>
        public string CreateRequest()
        {
            if(flxActAppActivationReqCreate(Handle, out IntPtr xmlString) == 0)
            {
                throw new CreateRequestException(AppLibrary.GetLastErrorDescription());
            }
            return Marshal.PtrToStringAnsi(xmlString);
        }

        /// <summary>
        /// This function sends an activation request via HTTP/HTTPS using the application activation handle to create and send the XML request.
        /// </summary>
        /// 
        public virtual void SendActivationRequest()
        {
            Trace.LogEnter(nameof(ApplicationActivation), "SendActivationRequest");
            if (flxActAppActivationSend(Handle, out FlexNetErrorCodes error) == 0)
            {
                if (error.MajorError == Enums.FlexNetMajorErrors.OperationsError)
                {
                    string errorDescription = AppLibrary.GetLastOperationsErrorDescription();
                    if (string.IsNullOrEmpty(errorDescription))
                    {
                        throw new FlexNetActivationFailedException(error);
                    }
                    throw new FlexNetActivationFailedException(error, errorDescription);
                }

                throw new FlexNetActivationFailedException(error);
            }
        }

        /// <summary>
        /// When "true" is returned from the activation response, flxActAppShortCodePending() must be called.
        /// This function creates and stores a temporary shortcode for respVal and writes a file containing the shortcode response message.
        /// The file is needed to obtain information later returned from the license server.
        /// </summary>
        /// <param name="filename">The name of the file to output.</param>
        /// <returns>The Pending Short Code</returns>
        public virtual string ShortCodePending(string filename)
        {
            Trace.LogEnter(nameof(ApplicationActivation), "ShortCodePending", "{0}", filename);
            if (flxActAppActivationShortCodePending(Handle, filename, out IntPtr pendingShortCode) == 0)
            {
                throw new FlexNetShortCodeException(AppLibrary.GetLastError());
            }
            return Marshal.PtrToStringAnsi(pendingShortCode);
        }

        /// <summary>
        /// This function creates a shortcode for the specified entitlement ID.  The shortcode is saved with the specified filename to be transferred
        /// to the web portal.
        /// </summary>
        /// <param name="filename">The name of the file to output.</param>
        /// <returns>The Short Code</returns>
        public virtual string ShortCodeGenerate(string filename)
        {
            Trace.LogEnter(nameof(ApplicationActivation), "ShortCodeGenerate", "{0}", filename);
            if (flxActAppActivationShortCodeGenerate(Handle, filename, out IntPtr shortCode) == 0)
            {
                throw new FlexNetShortCodeException(AppLibrary.GetLastError());
            }
            return Marshal.PtrToStringAnsi(shortCode);
        }

        /// <summary>
        /// Cancels any "pending" data set in flxActAppActivationShortCodePending(). The file must have been saved in that function.
        /// </summary>
        /// <param name="filename">The file that contains the request.</param>
        public virtual void ShortCodeCancel(string filename)
        {
            Trace.LogEnter(nameof(ApplicationActivation), "ShortCodeCancel", "{0}", filename);
            if (flxActAppActivationShortCodeCancel(Handle, filename) == 0)
            {
                throw new FlexNetShortCodeException(AppLibrary.GetLastError());
            }
        }
        /// <summary>
        /// This function processes a "response" stored in a UTF-8 string.
        /// </summary>
        /// <param name="response">A null terminated string that encapsulates the server's reponse.</param>
        /// <returns>Boolean (if "true", then the entitlement ID has been successfully added to the activation handle, ready for xmit to the server.</returns>
        public virtual bool ProcessResponseCode(string response)
        {
            Trace.LogEnter(nameof(ApplicationActivation), "ProcessResponseCode");
            if (flxActAppActivationRespProcess(Handle, response, out uint isConfig) == 0)
            {
                throw new FlexNetShortCodeException(AppLibrary.GetLastError());
            }
            return (isConfig > 0);
        }
        #endregion Public Methods
    }

    public class CreateRequestException : Exception
    {
        public CreateRequestException()
        { }

        public CreateRequestException(string message) : base(message)
        { }
    }
    
}
