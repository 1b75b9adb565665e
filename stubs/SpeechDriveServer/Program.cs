// Replacement of the SpeechDrive servers (the broker and the regional web-drive service, which can't be reached from
// here): hosts both on http://127.0.0.1:<port> with the client's own contracts until its standard input closes.
using System;
using System.ServiceModel;
using SpExec.WebDrive.Client.Broker;
using SpExec.WebDrive.Client.WebDriveServer;

namespace SpeechDriveServer
{
    public static class Program
    {
        /// <summary>SpeechDriveServer.exe port blob-endpoint accounts.xml (the blob endpoint is azurite's, with its account).</summary>
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: SpeechDriveServer.exe <port> <blob endpoint, e.g. http://127.0.0.1:10000/devstoreaccount1> <accounts.xml>");
                return 1;
            }
            string address = "http://127.0.0.1:" + args[0];
            var service = new SpeechDriveService(address + "/regional", new Uri(args[1]), args[2]);
            var binding = new WSHttpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            // One host a contract: the broker answers at the root, and tells the regional service's address below it.
            using (var broker = new ServiceHost(service, new Uri(address + "/")))
            using (var regional = new ServiceHost(service, new Uri(address + "/regional/")))
            {
                broker.AddServiceEndpoint(typeof(ISELiveBroker), binding, "SELiveBroker.svc/SELiveBrokerServiceAddress");
                regional.AddServiceEndpoint(typeof(SELiveService), binding, "WebDriveServer.svc/SELiveServiceAddress");
                broker.Open();
                regional.Open();
                Console.WriteLine("SpeechDrive ready on {0} (blobs on {1})", address, args[1]);
                while (Console.In.ReadLine() != null)
                {
                }
                // no waiting for the clients' open sessions: the replacement ends at once
                regional.Abort();
                broker.Abort();
            }
            return 0;
        }
    }
}
