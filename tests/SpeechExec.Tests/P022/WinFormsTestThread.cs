using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace SpeechExec.Tests.P022
{
    /// <summary>
    /// Runs window code on a thread of its own, as a program's UI thread, and keeps the log in a temp folder.
    /// Mono's WinForms context posts to the first thread that ever made one; each test thread gets its own context instead.
    /// </summary>
    internal static class WinFormsTestThread
    {
        private sealed class PumpContext : SynchronizationContext
        {
            public readonly ConcurrentQueue<Action> Posted = new ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback callback, object state)
            {
                Posted.Enqueue(() => callback(state));
            }
        }

        public static void Run(Action action)
        {
            if (Environment.GetEnvironmentVariable("XDG_CONFIG_HOME") == null)
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "speechexec-tests-config"));

            bool autoInstall = WindowsFormsSynchronizationContext.AutoInstall;
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Exception failure = null;
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new PumpContext());
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            WindowsFormsSynchronizationContext.AutoInstall = autoInstall;
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>Handles the window messages and posted work until the condition holds (true) or the time is up (false).</summary>
        public static bool PumpUntil(Func<bool> condition, double seconds = 20)
        {
            var context = (PumpContext)SynchronizationContext.Current;
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Action posted;
                while (context.Posted.TryDequeue(out posted))
                    posted();
                Thread.Sleep(20);
            }
            return true;
        }
    }
}
