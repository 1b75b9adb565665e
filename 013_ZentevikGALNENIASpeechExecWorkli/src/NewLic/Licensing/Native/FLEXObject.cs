//////////////////////////////////////////////////////////////////////////////
// File:
//             FLEXObject.cs
// DESCRIPTION:
//	           Base class for FLEX objects.
///////////////////////////////////////////////////////////////////////////////

using System;
using System.Runtime.InteropServices;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native
{
    /// <summary>
    /// Base for wrappers around a native object created from a CommonLibrary handle. A derived
    /// class stores the native handle in Handle and passes its delete function as cleanup, and
    /// Dispose calls that function once.
    /// </summary>
    internal abstract class FLEXObject : IDisposable
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void CleanupDelegate(IntPtr handle);

        /// <summary>
        /// Only referenced here and never disposed, so the library's lifetime is left to the
        /// caller.
        /// </summary>
        protected CommonLibrary AppLibrary;
        // this should be object-specific cleanup
        protected CleanupDelegate HandleDelete;
        protected IntPtr Handle = IntPtr.Zero;
        protected bool Disposed;

        public FLEXObject(CommonLibrary appLibrary, CleanupDelegate cleanup)
        {
            Trace.LogEnter("FLEXObject", "FLEXObject");
            AppLibrary = appLibrary;
            HandleDelete = cleanup;
        }

        public IntPtr GetHandle()
        {
            Trace.LogEnter("FLEXObject", "GetHandle");
            return Handle;
        }

        public virtual void Dispose()
        {
            Trace.LogEnter("FLEXObject", "Dispose");
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~FLEXObject()
        {
            Dispose(false);
        }

        /// <summary>
        /// Runs on both the Dispose path and the finalizer path. The delete is skipped when no
        /// handle was set or no cleanup was given, and Handle is zeroed after the delete so it
        /// can't run twice.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Trace.LogEnter("FLEXObject", "Dispose", "{0}", disposing);
            if (Disposed)
                return;
            if (Handle != IntPtr.Zero && HandleDelete != null)
            {
                HandleDelete(Handle);
                Handle = IntPtr.Zero;
            }
            Disposed = true;
        }
    }
}
