/*
 * Checks what SEProTelemetry sends. An HttpListener on LocalEndpoint catches the first request a
 * tracked event produces, and the test checks that its body carries flattened properties. It also
 * checks, through reflection, that SpeechExecSpeechMikeApp leaves telemetry inactive.
 */
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Analytics;

namespace SpeechExec.Tests.Analytics
{
    public class SEProTelemetryTests
    {
        // ApplicationInsights.config beside the program points the channel here.
        private const string LocalEndpoint = "http://localhost:47001/v2/";

        /// <summary>
        /// The listener starts before Initialize, so the first request is captured; the method
        /// returns null if none arrives within the wait.
        /// </summary>
        private static string SendAndReceive(TelemetryClientApp app, int waitMilliseconds)
        {
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(LocalEndpoint);
                listener.Start();
                Task<HttpListenerContext> received = listener.GetContextAsync();

                SEProTelemetry.Initialize(app);
                // A pair with a null value and a nested array under a null name are passed; the
                // test expects the null pair dropped and the nested bool sent as "yes".
                SEProTelemetry.TrackEvent("DictationFinished",
                    ("device", "DS9500"), ("ignored", null),
                    (null, new (string, object)[] { ("priority", true) }));
                // Flush runs on another task, so this method can go on to wait for the request.
                Task.Run(() => SEProTelemetry.Flush());

                if (!received.Wait(waitMilliseconds))
                    return null;
                HttpListenerRequest request = received.Result.Request;
                // The body is decompressed only when the request says it is gzip-encoded.
                Stream body = request.Headers["Content-Encoding"] == "gzip" ? new GZipStream(request.InputStream, CompressionMode.Decompress) : request.InputStream;
                string text = new StreamReader(body).ReadToEnd();
                // Answering 200 lets the sender count the upload as delivered.
                received.Result.Response.StatusCode = 200;
                received.Result.Response.Close();
                return text;
            }
        }

        [Fact]
        public void AnEventGoesFlattenedToTheEndpointOnThisMachine()
        {
            string sent = SendAndReceive(TelemetryClientApp.Dictate, 30000);

            Assert.NotNull(sent);
            Assert.Contains("\"name\":\"DictationFinished\"", sent);
            Assert.Contains("\"device\":\"DS9500\"", sent);
            Assert.Contains("\"priority\":\"yes\"", sent);
            Assert.Contains("\"machineName\":", sent);
            Assert.DoesNotContain("ignored", sent);
        }

        [Fact]
        public void TheWorklistsAppWithoutKeyLeavesTelemetryOff()
        {
            SEProTelemetry.Initialize(TelemetryClientApp.SpeechExecSpeechMikeApp);
            // IsActive is a non-public static property, so it is read through reflection.
            Assert.False((bool)typeof(SEProTelemetry).GetProperty("IsActive", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }
    }
}
