/*
 * Process starts and background work are wrapped in virtual methods so that a subclass can replace
 * them. StartElevated asks for administrator rights through the shell's runas verb. It blocks
 * until the process exits or the timeout passes, and turns a declined prompt into
 * UserCanceledElevationException.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Zentevik.GALNENIA.SpeechExec.Core.Threading
{
    /// <summary>Starts processes (plain or elevated) and background work.</summary>
    public class ProcessHelper
    {
        // Win32 error of a declined elevation prompt
        private const int ERROR_CANCELLED = 1223;

        public virtual Process Start(string fileNameOrUrl)
        {
            return Process.Start(fileNameOrUrl);
        }

        public virtual Process Start(string fileName, string arguments)
        {
            return Process.Start(fileName, arguments);
        }

        public virtual bool CheckProcessExists(string processName)
        {
            // Process.GetProcessesByName expects the name without its ".exe" extension.
            return Process.GetProcessesByName(processName).Length > 0;
        }

        /// <summary>Starts an executable with administrator rights, waits up to <paramref name="timeoutMilliseconds"/> and returns its exit code.</summary>
        public virtual int StartElevated(string appName, string appDirectory, string arguments, int timeoutMilliseconds)
        {
            // The runas verb takes effect only because UseShellExecute is true.
            var startInfo = new ProcessStartInfo(Path.Combine(appDirectory, appName), arguments)
            {
                UseShellExecute = true,
                Verb = "runas",
                WorkingDirectory = appDirectory
            };
            try
            {
                using (var process = Process.Start(startInfo))
                {
                    // A timeout of -1 waits without limit. On a timeout the started process keeps
                    // running; only its handle is disposed.
                    if (!process.WaitForExit(timeoutMilliseconds))
                        throw new TimeoutException(appName + " did not finish in time.");
                    return process.ExitCode;
                }
            }
            catch (Win32Exception ex) when (ex.NativeErrorCode == ERROR_CANCELLED)
            {
                // Only error 1223 is translated; other failures, such as a missing file, propagate
                // as Win32Exception.
                throw new UserCanceledElevationException("The user declined the elevation of " + appName, ex);
            }
        }

        /// <summary>Runs <paramref name="work"/> on a BackgroundWorker and <paramref name="completed"/> when it is done.</summary>
        public virtual BackgroundWorker StartActionInBackgroundWorker(DoWorkEventHandler work, RunWorkerCompletedEventHandler completed)
        {
            var worker = new BackgroundWorker();
            worker.DoWork += work;
            if (completed != null)
                worker.RunWorkerCompleted += completed;
            // Both handlers are attached before starting, so completion can't be missed.
            // RunWorkerCompleted is raised on the synchronization context of the calling thread,
            // which is the UI thread when called from one.
            worker.RunWorkerAsync();
            // The worker is returned so the caller can check IsBusy.
            return worker;
        }
    }
}
