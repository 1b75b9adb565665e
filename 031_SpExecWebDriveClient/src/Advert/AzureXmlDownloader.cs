/*
 * Downloads a URL on a task into a UTF-8 temporary file and can then hand that file's path to a
 * caller-supplied processor. StartDownload attaches a fault handler and the processing step to the
 * download, attaches a second fault handler to the processing step, and only then starts the
 * download. Download failures go to downloadFailed and processing failures go to processFailed,
 * each exception marked as handled.
 */
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Threading;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace SpExec.WebDrive.Client.Advert
{
    /// <summary>
    /// Downloads a wrapped XML list file.
    /// 
    /// Call StartDownload with an xml processing method.
    /// Handle exceptions with the returned task.
    /// 
    /// The XML is processed in the task, passed in as a temporary file path.
    /// </summary>
    public class AzureXmlDownloader
    {
        /// <summary>
        /// Used only when ObjectFactory has no WebRequest registered.
        /// </summary>
        private string _url;
        /// <summary>
        /// Given in seconds and converted to milliseconds for the request.
        /// </summary>
        private int _timeoutSeconds;
        /// <summary>
        /// Appended to the generated temp path; ".xml" by default.
        /// </summary>
        private string _tempFileExtension;

        public AzureXmlDownloader(string url, int timeoutSeconds, string tempFileExtension = ".xml")
        {
            Trace.LogEnter(nameof(AzureXmlDownloader), nameof(AzureXmlDownloader));
            _url = url;
            _timeoutSeconds = timeoutSeconds;
            _tempFileExtension = tempFileExtension;
        }

        public Task StartDownload(Func<Task<string>, string> processXml, Action<Exception> downloadFailed, Action<Exception> processFailed)
        {
            Trace.LogEnter(nameof(AzureXmlDownloader), nameof(StartDownload));
            var helper = ObjectFactory.GetInstance<TaskHelper>();

            // Created here and passed to StartTask only after every continuation below has been
            // attached.
            Task<string> downloadTask = helper.CreateNewTask(DownloadXml);

            helper.ContinueWith(downloadTask, t =>
                                              {
                                                  if (t.IsFaulted)
                                                  {
                                                      // Handle calls downloadFailed once for each inner
                                                      // exception of the AggregateException and returns
                                                      // true each time, so every exception counts as
                                                      // handled.
                                                      t.Exception.Handle(ex =>
                                                                         {
                                                                             downloadFailed(ex);
                                                                             return true;
                                                                         });
                                                  }
                                              },
                                TaskContinuationOptions.OnlyOnFaulted);

            // Requested with OnlyOnRanToCompletion so it follows only a successful download;
            // processXml receives the finished download task, whose Result is the temp file path.
            Task<string> processTask = helper.ContinueWith(
                downloadTask,
                processXml,
                TaskContinuationOptions.OnlyOnRanToCompletion);

            helper.ContinueWith(processTask, t =>
                                             {
                                                 if (t.IsFaulted)
                                                 {
                                                     // Same handling as for the download, but routed to
                                                     // processFailed; exceptions thrown inside processXml
                                                     // arrive here.
                                                     t.Exception.Handle(ex =>
                                                                        {
                                                                            processFailed(ex);
                                                                            return true;
                                                                        });
                                                 }
                                             },
                                TaskContinuationOptions.OnlyOnFaulted);

            helper.StartTask(downloadTask);

            // With no processor the caller gets the download task itself, whose result is the temp
            // file path.
            return (processXml == null) ? downloadTask : processTask;
        }

        /// <summary>
        /// DebuggerHidden makes the debugger step over this method and ignore breakpoints inside
        /// it.
        /// </summary>
        [System.Diagnostics.DebuggerHidden]
        private string DownloadXml()
        {
            Trace.LogEnter(nameof(AzureXmlDownloader), nameof(DownloadXml));

            var io = ObjectFactory.GetInstance<IOOperation>();

            // For a generated path P, the file written is P followed by the extension, for example
            // P + ".xml".
            var tempFilePath = io.GetNewTempFilePath() + _tempFileExtension;

            // A WebRequest registered in ObjectFactory takes precedence, and in that case _url is
            // not applied to it.
            var request = ObjectFactory.ContainsInstance<WebRequest>() ? ObjectFactory.GetInstance<WebRequest>() : WebRequest.Create(this._url);
            // For example, 30 seconds becomes 30000 ms.
            request.Timeout = _timeoutSeconds * 1000;
            // A network or HTTP error thrown here propagates out of the method and faults the
            // download task.
            using (var response = request.GetResponse())
            {
                using (var responseStream = response.GetResponseStream())
                {
                    var download = io.ReadStreamAll(responseStream);

                    // The whole response is read into memory and written as UTF-8; nothing here
                    // deletes the file, which is left for the caller's processor.
                    io.WriteAllText(tempFilePath, download, Encoding.UTF8);
                }
            }

            return tempFilePath;
        }
    }
}
