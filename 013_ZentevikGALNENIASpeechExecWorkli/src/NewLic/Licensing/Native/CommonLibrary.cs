//////////////////////////////////////////////////////////////////////////////
// File:    CommonLibrary.cs 
//
// Common Library class to work with all common operations
//////////////////////////////////////////////////////////////////////////////
using System;
using System.Runtime.InteropServices;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native
{
    /// <summary>
    /// Owns one native library session: CreateApplicationLibrary initializes the library and opens
    /// an application handle, the Set and Get methods configure that handle, and Dispose closes it
    /// and cleans the library up. Most operations are virtual, so a derived type can replace any
    /// native call.
    /// </summary>
    internal class CommonLibrary : IDisposable
    {
        #region Enums and Structs
        /// <summary>
        /// Native calls report success as a uint. Most checks below treat only FlexFalse as
        /// failure, so any nonzero result passes, while CloseHandle treats anything but FlexTrue as
        /// failure.
        /// </summary>
        internal const uint FlexFalse = 0;
        internal const uint FlexTrue = 1;
        #endregion

        #region Class Declarations
        /// <summary>
        /// Stays IntPtr.Zero until OpenHandle succeeds, and Dispose uses the zero value to decide
        /// whether there is a handle to close.
        /// </summary>
        private IntPtr _handle = IntPtr.Zero;
        #endregion

        #region Properties
        public IntPtr Handle
        {
            get { return _handle; }
            set { _handle = value; }
        }
        #endregion

        #region Public Methods

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate uint StatusCallback(IntPtr userData, uint oldStatus, uint newStatus);

        /// <summary>
        /// The library must be initialized before a handle can be opened, and both steps throw on
        /// failure, so a returned instance always holds an open application handle.
        /// </summary>
        public static CommonLibrary CreateApplicationLibrary()
        {
            Trace.LogEnter("CommonLibrary", "CreateApplicationLibrary");
            CommonLibrary tempLibrary = ObjectFactory.GetInstance<CommonLibrary>(false);
            tempLibrary.InitializeLibrary();
            tempLibrary.OpenHandle(ActivationModes.Application);
            return tempLibrary;
        }

        #endregion

        #region Constructor
        public CommonLibrary()
        {
            Trace.LogEnter("CommonLibrary", "CommonLibrary");
        }
        #endregion

        #region Public API Methods

        public virtual void InitializeLibrary()
        {
            Trace.LogEnter("CommonLibrary", "InitializeLibrary");
            // Passes a null runtime path and throws with the init result code on anything other
            // than success.
            FlexNetInitResults result = flxActCommonLibraryInit(null);
            if (result != FlexNetInitResults.Success)
            {
                throw new FlexNetInitializationFailedException(result);
            }
        }

        public virtual void OpenHandle(ActivationModes activationMode)
        {
            Trace.LogEnter("CommonLibrary", "OpenHandle");
            FlexNetErrorCodes error;
            // The native call fills both the handle and an error struct. The error is used only
            // when the call reports failure, and Handle is assigned only after success, so a
            // failed open leaves the previous value in place.
            if (flxActCommonHandleOpen(out IntPtr handle, activationMode, out error) == FlexFalse)
            {
                throw new FlexNetInitializationFailedException(error);
            }
            Handle = handle;
        }

        public virtual void CloseHandle()
        {
            Trace.LogEnter("CommonLibrary", "CloseHandle");
            // Throws if the native result is anything other than FlexTrue.
            if (flxActCommonHandleClose(Handle) != FlexTrue)
            {
                throw new FlexNetCloseHandleFailedException();
            }
        }

        public virtual void Cleanup()
        {
            Trace.LogEnter("CommonLibrary", "Cleanup");
            // Releases the library-wide state set up by InitializeLibrary; it takes no handle and
            // gives no result.
            flxActCommonLibraryCleanup();
        }
        
        public virtual FlexNetErrorCodes GetLastError()
        {
            Trace.LogEnter("CommonLibrary", "GetLastError");
            // Reads the error recorded for the open handle; the setters and LicenseSpecification
            // pass it into their exceptions right after a failed call.
            flxActCommonHandleGetError(Handle, out FlexNetErrorCodes result);
            return result;
        }

        public string GetLastErrorDescription()
        {
            Trace.LogEnter("CommonLibrary", "GetLastErrorDescription");
            // Only the major error is described, so the minor and system errors are left out of
            // the text.
            return GetDescriptionForEnum(GetLastError().MajorError);
        }

        public virtual string GetLastOperationsErrorDescription()
        {
            Trace.LogEnter("CommonLibrary", "GetLastOperationsErrorDescription");
            // PtrToStringAnsi copies the native ANSI string into a managed string and returns null
            // when the pointer is zero.
            return Marshal.PtrToStringAnsi(flxActCommonHandleGetLastOpsErrorString(Handle));
        }

        /// <summary>
        /// Looks up the enum member's field and returns its Description attribute, falling back to
        /// the member name. A value that matches no declared member makes ToString give digits, so
        /// GetField finds nothing and "Unknown Error" comes back.
        /// </summary>
        public static string GetDescriptionForEnum(Enum value)
        {
            Trace.LogEnter("CommonLibrary", "GetDescriptionForEnum", "{0}", value);
            var field = value.GetType().GetField(value.ToString());
            if (field == null)
            {
                return "Unknown Error";
            }

            var attribs = (System.ComponentModel.DescriptionAttribute[])field.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            return attribs.Length > 0 ? attribs[0].Description : value.ToString();
        }
        
        /// <summary>
        /// The configuration setters share one pattern: failure throws
        /// FlexNetOnlineConfigurationFailedException carrying the handle's last error.
        /// </summary>
        public virtual void SetActivationServer(string serverAddress)
        {
            Trace.LogEnter("CommonLibrary", "SetActivationServer", "{0}", serverAddress);
            if (flxActCommonHandleSetRemoteServer(Handle, serverAddress) == FlexFalse) 
            {
                throw new FlexNetOnlineConfigurationFailedException(GetLastError());
            }
        }
        
        public virtual string GetActivationServer()
        {
            Trace.LogEnter("CommonLibrary", "GetActivationServer");
            return Marshal.PtrToStringAnsi(flxActCommonHandleGetRemoteServer(Handle));
        }

        public virtual void SetCommunicationType(CommunicationTypes communicationType)
        {
            Trace.LogEnter("CommonLibrary", "SetCommunicationType");
            if (flxActCommonHandleSetCommType(Handle, communicationType) == FlexFalse)
            {
                throw new FlexNetOnlineConfigurationFailedException(GetLastError());
            }
        }
        
        public virtual CommunicationTypes GetCommunicationType()
        {
            Trace.LogEnter("CommonLibrary", "GetCommunicationType");
            return flxActCommonHandleGetCommType(Handle);
        }
        
        public virtual void SetProxy(string host, int port, string userName, string password)
        {
            // The password is replaced by asterisks in the trace so it never reaches the log,
            // while host, port and user name are logged as given.
            Trace.LogEnter("CommonLibrary", "SetProxy", "{0}, {1}, {2}, {3}", host, port, userName, "*****");
            // The port is cast to ulong to match the native signature, and the native call takes
            // it before the host.
            if (flxActCommonHandleSetProxyDetails(Handle, (ulong)port, host, userName, password) == FlexFalse)
            {
                throw new FlexNetOnlineConfigurationFailedException(GetLastError());
            }
        }
        
        /// <summary>
        /// Reports failure as false instead of throwing, and GetLastError on this instance then
        /// gives the cause.
        /// </summary>
        public virtual bool RepairLocalTrustedStorage()
        {
            Trace.LogEnter("CommonLibrary", "RepairLocalTrustedStorage");
            return flxActCommonRepairLocalTrustedStorage(Handle) == FlexTrue;
        }

        public virtual bool DeleteProduct(string productId)
        {
            Trace.LogEnter("CommonLibrary", "DeleteProduct", "{0}", productId);
            // Like RepairLocalTrustedStorage, this returns false on failure rather than throwing.
            return flxActCommonHandleDeleteProduct(Handle, productId) == FlexTrue;
        }
        #endregion

        #region Dispose Members

        /// <summary>
        /// Closes the handle, cleans up the library and then suppresses the finalizer.
        /// </summary>
        public virtual void Dispose()
        {
            Trace.LogEnter("CommonLibrary", "Dispose");
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Passes false, and Dispose(bool) makes native calls only when disposing is true, so this
        /// path only marks the instance as disposed.
        /// </summary>
        ~CommonLibrary()
        {
            Dispose(false);
        }

        /// <summary>
        /// Set only after close and cleanup have run, so the second and later calls to Dispose
        /// return at once.
        /// </summary>
        private bool disposed = false;

        private void Dispose(bool disposing)
        {
            Trace.LogEnter("CommonLibrary", "Dispose", "{0}", disposing);
            if (disposed)
                return;
            // Cleanup runs whether or not a handle was open. If CloseHandle throws, Cleanup is
            // skipped and disposed stays false.
            if (disposing)
            {
                if (Handle != IntPtr.Zero)
                {
                    CloseHandle();
                }
                Cleanup();
            }
            disposed = true;
        }
        #endregion

        #region DLL Imports
        /// <summary>
        /// All imports use the C calling convention and marshal strings as ANSI char pointers.
        /// </summary>
        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern FlexNetInitResults flxActCommonLibraryInit(string runtimepath);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern uint flxActCommonHandleOpen(out IntPtr handle, ActivationModes mode, out FlexNetErrorCodes error);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern uint flxActCommonHandleClose(IntPtr handle);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void flxActCommonLibraryCleanup();

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void flxActCommonHandleGetError(IntPtr handle, out FlexNetErrorCodes error);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern uint flxActCommonHandleSetRemoteServer(IntPtr handle, string targetServer);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr flxActCommonHandleGetRemoteServer(IntPtr handle);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern uint flxActCommonHandleSetCommType(IntPtr handle, CommunicationTypes communicationType);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern CommunicationTypes flxActCommonHandleGetCommType(IntPtr handle);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern uint flxActCommonHandleSetStatusCallback(IntPtr handle, StatusCallback callback, IntPtr callerData);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern uint flxActCommonHandleSetProxyDetails(IntPtr handle, ulong port, string host, string userid,
            string password);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr flxActCommonHandleGetLastOpsErrorString(IntPtr handle);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern uint flxActCommonRepairLocalTrustedStorage(IntPtr licenseSpecHandle);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern uint flxActCommonHandleDeleteProduct(IntPtr applicationActivation, string productID);

        #endregion
    }
}
