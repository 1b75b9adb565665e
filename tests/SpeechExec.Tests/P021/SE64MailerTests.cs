/*
 * Starts a sleep process as the caller and SE64Mailer.exe under mono with the caller's process ID.
 * It then reaches the host's remoted ISERedemptionFactory over an IPC channel and checks when the
 * host exits. The host must end with code 0 once a session is closed, and it must also end when
 * its caller is killed. Dispose kills whatever is still running and removes the temp HOME.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using SpExec.Email.Mapi.Shared;
using Xunit;

namespace SpeechExec.Tests.SE64Mailer
{
    public class SE64MailerTests : IDisposable
    {
        private readonly string m_home = Path.Combine(Path.GetTempPath(), "se64-" + Guid.NewGuid().ToString("N"));
        private readonly Process m_caller;
        private readonly Process m_host;

        static SE64MailerTests()
        {
            // The static constructor runs once per AppDomain, so the client channel is registered
            // only once for all tests.
            ChannelServices.RegisterChannel(new IpcClientChannel(), false);
        }

        public SE64MailerTests()
        {
            Directory.CreateDirectory(m_home);
            m_caller = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false });
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SE64Mailer.exe");
            // The host gets the caller's process ID and the word sleep as its arguments.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + m_caller.Id + " sleep") { UseShellExecute = false };
            start.EnvironmentVariables["HOME"] = m_home;
            m_host = Process.Start(start);
        }

        public void Dispose()
        {
            if (!m_caller.HasExited) m_caller.Kill();
            if (!m_host.WaitForExit(10000)) m_host.Kill();
            Directory.Delete(m_home, true);
        }

        private ISERedemptionFactory Connect()
        {
            // The port name is derived from the caller's process ID, so the test finds the host
            // that was started for this caller.
            string url = "ipc://" + global::SpExec.SE64Mailer.Program.GetPortName(m_caller.Id) + "/" + global::SpExec.SE64Mailer.Program.ObjectUri;
            for (int attempt = 0; ; attempt++)
            {
                // GetObject only makes a proxy; GetProfileNames is the first real call and shows
                // whether the host is listening yet.
                var factory = (ISERedemptionFactory)Activator.GetObject(typeof(ISERedemptionFactory), url);
                try
                {
                    factory.GetProfileNames();
                    return factory;
                }
                catch (Exception) when (attempt < 100)
                {
                    System.Threading.Thread.Sleep(200);
                }
            }
        }

        [Fact]
        public void TheRemotedFactoryAnswersAndClosingItsSessionEndsTheHost()
        {
            ISERedemptionFactory factory = Connect();

            ISERedemptionSession session = factory.GetNewSession();
            try { session.Close(); } catch (Exception) { /* the host may end before it answers */ }

            Assert.True(m_host.WaitForExit(10000));
            // Closing the session ends the host with exit code 0 within 10 seconds.
            Assert.Equal(0, m_host.ExitCode);
        }

        [Fact]
        public void TheHostEndsWhenItsCallerIsGone()
        {
            Connect();
            // With its caller gone, the host must exit on its own.
            m_caller.Kill();

            Assert.True(m_host.WaitForExit(10000));
        }
    }
}
