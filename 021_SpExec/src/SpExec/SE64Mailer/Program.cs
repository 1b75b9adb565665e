/*
 * The 64-bit mail helper process. Started by the mail code with the id and the name of the calling
 * process, it publishes the Redemption64Factory over .NET Remoting at
 * ipc://SE64Mailer_<caller id>/Redemption64Factory and lives until a session is closed,
 * ExitHostProcess is called or the calling process is gone.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;

namespace SpExec.SE64Mailer
{
    public static class Program
    {
        public const string ObjectUri = "Redemption64Factory";

        private static readonly ManualResetEvent s_exit = new ManualResetEvent(false);

        public static string GetPortName(int callerProcessId)
        {
            return "SE64Mailer_" + callerProcessId;
        }

        static int Main(string[] args)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("Program", "Main", "args = {0}", string.Join(" ", args));
            if (args.Length != 2 || !int.TryParse(args[0], out int callerProcessId))
            {
                Console.Error.WriteLine("Usage: SE64Mailer <caller process id> <caller process name>");
                return 1;
            }

            ChannelServices.RegisterChannel(new IpcServerChannel(GetPortName(callerProcessId)), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(Redemption64Factory), ObjectUri, WellKnownObjectMode.Singleton);
            SEProcessChecker.Initialize(callerProcessId, args[1]);

            s_exit.WaitOne();
            return 0;
        }

        /// <summary>Ends the helper process.</summary>
        public static void ExitApplication()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("Program", "ExitApplication");
            s_exit.Set();
        }
    }
}
