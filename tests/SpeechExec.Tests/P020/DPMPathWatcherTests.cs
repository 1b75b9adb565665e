/*
 * Checks that DPMPathWatcher.I raises ManualPathAvailableEvent on the window's thread each time
 * the watched folder comes back. Watch runs the watcher on a WinFormsTestThread with a form as its
 * owner, and the handler counts events there. Each scenario creates and deletes m_path while
 * pumping messages and checks the count.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SpeechExec.Tests.P022;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.DPMPathWatcher;

namespace SpeechExec.Tests.P020
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time, so two classes never drive the shared
    /// DPMPathWatcher.I at once.
    /// </summary>
    [Collection("Lib user folders")] // the Worklist's preferences tests join the same watcher
    public class DPMPathWatcherTests
    {
        // lower case: the watcher keeps the path in lower case
        private readonly string m_path = Path.Combine(Path.GetTempPath(), "dpm-" + Guid.NewGuid().ToString("N"));

        /// <summary>Watches m_path the way the Worklist does (I, Initialize, DPMPath, Start) and counts the events.</summary>
        private void Watch(Action<Func<int>> scenario)
        {
            WinFormsTestThread.Run(() =>
            {
                using (var form = new Form())
                {
                    // Reading Handle creates the window handle, which the form needs before calls
                    // can be marshalled to this thread.
                    IntPtr handle = form.Handle;
                    int fired = 0;
                    VoidDelegate handler = () =>
                    {
                        // Fails the test if the event arrives on any thread other than the form's.
                        Assert.False(form.InvokeRequired);
                        fired++;
                    };
                    DPMPathWatcher watcher = DPMPathWatcher.I;
                    // The order is Initialize, then DPMPath, then the subscription, and only then
                    // Start.
                    watcher.Initialize(m_path, form);
                    watcher.DPMPath = m_path;
                    watcher.ManualPathAvailableEvent += handler;
                    try
                    {
                        watcher.Start();
                        scenario(() => fired);
                    }
                    finally
                    {
                        // The watcher is a shared instance, so it is stopped and the handler is
                        // removed before the next test.
                        watcher.Stop();
                        watcher.ManualPathAvailableEvent -= handler;
                        if (Directory.Exists(m_path))
                            Directory.Delete(m_path);
                    }
                }
            });
        }

        [Fact]
        public void WhenThePathBecomesReachableTheEventFiresOnTheWindowsThread()
        {
            Watch(fired =>
            {
                // The folder does not exist yet, so no event may arrive within 2.5 seconds.
                Assert.False(WinFormsTestThread.PumpUntil(() => fired() > 0, 2.5));
                Directory.CreateDirectory(m_path);
                Assert.True(WinFormsTestThread.PumpUntil(() => fired() == 1));
            });
        }

        [Fact]
        public void TheEventFiresOncePerReturnOfThePath()
        {
            Watch(fired =>
            {
                // Pumps for 1.5 seconds so that the watcher has seen the folder missing before it
                // is created.
                WinFormsTestThread.PumpUntil(() => false, 1.5);
                Directory.CreateDirectory(m_path);
                Assert.True(WinFormsTestThread.PumpUntil(() => fired() == 1));
                // The count must stay at 1 while the folder stays present.
                Assert.False(WinFormsTestThread.PumpUntil(() => fired() > 1, 2.5));

                Directory.Delete(m_path);
                // Waits 2.5 seconds so that the watcher notices the folder is gone before it comes
                // back.
                WinFormsTestThread.PumpUntil(() => false, 2.5);
                Directory.CreateDirectory(m_path);
                Assert.True(WinFormsTestThread.PumpUntil(() => fired() == 2));
            });
        }
    }
}
