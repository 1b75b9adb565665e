/*
 * Reaches the MAPI toolkit through the mail helper SE64Mailer.exe (part 021), which runs beside the
 * program: it is started with this process's id and name and publishes its factory over .NET Remoting
 * at ipc://SE64Mailer_<id>/Redemption64Factory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using SpExec.Email.Mapi.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Delivery.Mapi
{
    public static class RedemptionFactory
    {
        private const string HelperExe = "SE64Mailer.exe";
        private static readonly object s_lock = new object();
        private static bool s_channelRegistered;

        /// <summary>Prepares the client side of the Remoting connection; calling it again does nothing.</summary>
        public static void Initialize()
        {
            lock (s_lock)
            {
                if (!s_channelRegistered)
                {
                    ChannelServices.RegisterChannel(new IpcClientChannel(), false);
                    s_channelRegistered = true;
                }
            }
        }

        /// <summary>Starts the mail helper and opens a session in it.</summary>
        public static Redemption32Controller InitializeFor32BitExecution()
        {
            Initialize();
            Process current = Process.GetCurrentProcess();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HelperExe);
            // the helper checks this process by the name other processes see; under Mono that is the runtime's, not the program's
            string name = Path.GetFileNameWithoutExtension(current.MainModule.FileName);
            Process host = Process.Start(new ProcessStartInfo(exe, current.Id + " \"" + name + "\"") { UseShellExecute = false });
            var factory = (ISERedemptionFactory)Activator.GetObject(typeof(ISERedemptionFactory),
                "ipc://SE64Mailer_" + current.Id + "/Redemption64Factory");
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return new Redemption32Controller(factory.GetNewSession());
                }
                catch (Exception) when (attempt < 50 && !host.HasExited)
                {
                    Thread.Sleep(200); // the helper is still opening its channel
                }
            }
        }
    }
}
