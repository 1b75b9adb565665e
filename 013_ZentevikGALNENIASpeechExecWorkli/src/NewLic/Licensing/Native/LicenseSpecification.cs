//////////////////////////////////////////////////////////////////////////////
// File:
//             LicenseSpecification.cs
// DESCRIPTION:
//	           Object representation of a license specification.
///////////////////////////////////////////////////////////////////////////////

using System;
using System.Runtime.InteropServices;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native
{
    /// <summary>
    /// Wraps a native license specification. The constructor creates it against the library's
    /// application handle, the Populate methods fill it from trusted storage, products are read by
    /// index, and trial records are added or reset from a path. Native failures become exceptions
    /// carrying the library's last error, except in RemoveTrialASR.
    /// </summary>
    internal class LicenseSpecification : FLEXObject
    {
        #region DLL Imports

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern uint flxActCommonLicSpcCreate(IntPtr handle, out IntPtr licenseSpecHandle);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern void flxActCommonLicSpcDelete(IntPtr licenseSpecHandle);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern uint flxActCommonLicSpcPopulateFromTS(IntPtr licenseSpecHandle);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern uint flxActCommonLicSpcPopulateAllFromTS(IntPtr licenseSpecHandle);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern uint flxActCommonLicSpcGetNumberProducts(IntPtr licenseSpecHandle);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr flxActCommonLicSpcGet(IntPtr licenseSpecHandle, int index);

        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern uint flxActCommonLicSpcAddASRs(IntPtr licenseSpecHandle, string asrPath);

        /// <summary>
        /// A bool return is marshalled as a 4-byte Win32 BOOL by default, so any nonzero value
        /// reads as true.
        /// </summary>
        [DllImport("senl.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern bool flxActCommonResetTrialASRs(IntPtr licenseSpecHandle, string asrPath);
        
        #endregion

        /// <summary>
        /// Passes the native delete to the base class as cleanup, so Dispose frees the
        /// specification. Initialize is virtual and runs from this constructor, so an override runs
        /// before a derived class's constructor body.
        /// </summary>
        public LicenseSpecification(CommonLibrary appLibrary)
            : base(appLibrary, flxActCommonLicSpcDelete)
        {
            Trace.LogEnter("LicenseSpecification", "LicenseSpecification");
            Initialize();
        }

        protected virtual void Initialize()
        {
            Trace.LogEnter("LicenseSpecification", "Initialize");
            // Needs AppLibrary.Handle to be open. On failure the error is read from the library
            // handle, because the specification has none of its own yet.
            if (flxActCommonLicSpcCreate(AppLibrary.Handle, out Handle) == CommonLibrary.FlexFalse)
            {
                throw new FlexNetLicenseLoadFailedException(AppLibrary.GetLastError());
            }
        }

        public virtual void PopulateFromTrustedStorage()
        {
            Trace.LogEnter("LicenseSpecification", "PopulateFromTrustedStorage");
            // Zero means failure, so any nonzero result counts as success, the same rule as the
            // FlexFalse checks.
            if (flxActCommonLicSpcPopulateFromTS(Handle) == 0)
            {
                throw new FlexNetLicenseLoadFailedException(AppLibrary.GetLastError());
            }
        }

        public virtual void PopulateAllFromTrustedStorage()
        {
            Trace.LogEnter("LicenseSpecification", "PopulateAllFromTrustedStorage");
            if (flxActCommonLicSpcPopulateAllFromTS(Handle) == 0)
            {
                throw new FlexNetLicenseLoadFailedException(AppLibrary.GetLastError());
            }
        }

        /// <summary>
        /// The count is a uint, while GetProduct takes an int index.
        /// </summary>
        public virtual uint GetNumberOfProducts()
        {
            Trace.LogEnter("LicenseSpecification", "GetNumberOfProducts");
            return flxActCommonLicSpcGetNumberProducts(Handle);
        }

        public virtual ProductLicenseSpecification GetProduct(int index)
        {
            Trace.LogEnter("LicenseSpecification", "GetProduct", "{0}", index);
            IntPtr productHandle = flxActCommonLicSpcGet(Handle, index);
            // A zero pointer is the only failure signal. The returned handle is wrapped together
            // with the same CommonLibrary.
            if (productHandle == IntPtr.Zero)
            {
                throw new FlexNetLicenseLoadFailedException(AppLibrary.GetLastError());
            }
            return new ProductLicenseSpecification(AppLibrary, productHandle);
        }

        public virtual void AddTrialASR(string asrPath)
        {
            Trace.LogEnter("LicenseSpecification", "AddTrialASR", "{0}", asrPath);
            // Adding trial records throws on failure, while RemoveTrialASR only returns false, so
            // its callers must check the result.
            if (flxActCommonLicSpcAddASRs(Handle, asrPath) == CommonLibrary.FlexFalse)
            {
                throw new FlexNetTrialLicenseOperationFailed(AppLibrary.GetLastError());
            }
        }

        public virtual bool RemoveTrialASR(string asrPath)
        {
            Trace.LogEnter("LicenseSpecification", "RemoveTrialASR", "{0}", asrPath);
            return flxActCommonResetTrialASRs(Handle, asrPath);
        }
    }
}
