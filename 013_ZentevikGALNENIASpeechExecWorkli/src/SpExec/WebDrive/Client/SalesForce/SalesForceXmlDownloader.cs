/*
 * Fetches a definitions XML file from a fixed base URL and parses it into SalesForceDefinitions.
 * StartDownload clears the previous result and hands the URL, a timeout and an extension to
 * AzureXmlDownloader, together with ProcessXml and two error loggers. ProcessXml treats the task's
 * string result as a local file path, parses that file, and deletes it afterwards.
 */
using System;
using System.Threading.Tasks;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using SpExec.WebDrive.Client.Advert;

namespace SpExec.WebDrive.Client.SalesForce
{
    public class SalesForceXmlDownloader
    {
		public SalesForceXmlDownloader()
		{
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("SalesForceXmlDownloader", "SalesForceXmlDownloader");
			SalesForceXmlFileName = "SESF_All_10.0.xml"; //Default SalesForce Version!
		}
         
        public SalesForceXmlDownloader(string salesForceXmlFileName)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("SalesForceXmlDownloader", "SalesForceXmlDownloader");
            SalesForceXmlFileName = salesForceXmlFileName;
        }

        public string SalesForceXmlFileName { get; private set; }
        public Definitions SalesForceDefinitions { get; private set; }

        private const string SalesForceActionUrl = "http://ads.vendor.example/sesforcecommdef/";
        private const int SalesForceXmlDownloadTimeoutSeconds = 20;

        public Task StartDownload()
        {

            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("SalesForceXmlDownloader", "StartDownload");

            // Reset first so that readers see null until a new download parses successfully,
            // rather than a stale result.
            SalesForceDefinitions = null;

            // No separator is added here; the base URL already ends with a slash.
            string salesForceXmlUrl = SalesForceActionUrl + SalesForceXmlFileName;
            return new AzureXmlDownloader(salesForceXmlUrl, SalesForceXmlDownloadTimeoutSeconds, ".xml").StartDownload(ProcessXml, ex =>
            {
                Zentevik.GALNENIA.SpeechExec.Trace.Log("Error occurred while downloading SalesForce xml from: " + salesForceXmlUrl + " " + ex.Message);
                Zentevik.GALNENIA.SpeechExec.Trace.LogDebug("Error occurred while downloading SalesForce xml from: ", ex);
            },
            ex =>
            {
                Zentevik.GALNENIA.SpeechExec.Trace.LogError("Error occured while processing SalesForce xml from: " + salesForceXmlUrl, ex);
            });
        }

        private string ProcessXml(Task<string> downloadTask)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("SalesForceXmlDownloader", "ProcessXml", "{0}", downloadTask.Result);

            try
            {
                // Parsed into a temporary object and assigned only after DeserializeFromFile
                // returns, so a parse failure leaves SalesForceDefinitions null.
                Definitions tmpDef = new Definitions();
                tmpDef.DeserializeFromFile(downloadTask.Result);
                SalesForceDefinitions = tmpDef;

                return downloadTask.Result;
            }
            finally
            {
                // Runs whether parsing succeeded or threw, so the downloaded file is removed in
                // both cases.
                IOOperation oIO = new IOOperation();
                oIO.DeleteFile(downloadTask.Result, false);
            }
        }
    }
}
