/*
 * Tests two sides of delivery against a fresh temp folder that the constructor creates and Dispose
 * deletes. The first test round-trips e-mail and FTP profile lists through a saved user settings
 * file, where they are stored as base64 strings, and then finds the active profile by its stored
 * name. The other tests use a Delivery whose outbox, sent and receive folders sit under that temp
 * folder, and queue dictations through the queue helper. The mail test sends to a one-shot SMTP
 * responder on a loopback port. The FTP test uses a loopback port that nothing listens on, so the
 * upload fails.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using SpExec.Common.Profiles;
using SpExec.Common.Profiles.Delivery;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Delivery;
using Zentevik.GALNENIA.SpeechExec.Delivery.Templates;
using Zentevik.GALNENIA.SpeechExec.Shared;
using UserSettingsClass = Zentevik.GALNENIA.SpeechExec.Common.UserSettings.UserSettings;

namespace SpeechExec.Tests.Lib
{
    /// <summary>Delivery: the profile lists the Worklist keeps in the user settings, and dictations queued and sent as the DeliveryController does it, to listeners on this machine only.</summary>
    [Collection("Lib user folders")]
    public class DeliveryTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so the Guid suffix gives every test its
        /// own folder. The outbox and sent checks therefore only ever see that test's items.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-dlv-" + Guid.NewGuid().ToString("N"));

        public DeliveryTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            // The recursive delete also removes the outbox, sent and receive folders that Delivery
            // created under the test folder.
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void DeliveryProfileLists_SurviveTheSettingsFile_AndTheActiveProfileIsFoundByName()
        {
            // The environment is set up before any UserSettings object is built. The finally block
            // tears it down, so the next class in the shared collection does not inherit it.
            SpeechExecEnvironment.initialize(Path.Combine(m_dir, "none.xml"), "", "", "", "tester", "tester");
            try
            {
                // The settings file does not exist yet: initFromFile starts from it empty and
                // saveToFile creates it.
                string file = Path.Combine(m_dir, "user.sef");
                var mails = new ProfileCollection
                {
                    new MAPIProfile { ProfileName = "Outlook", EMailProtocolType = EMailProtocolTypeEnum.eSimpleMAPI },
                    new SMTPProfile { ProfileName = "Office SMTP", SpecialSettingString = "<Settings><SMTPServer>127.0.0.1</SMTPServer></Settings>" },
                };
                var sett = new UserSettingsClass(false, enWorklistUserRoleEnum.Author, false, false);
                sett.initFromFile(file);
                // Each profile list is kept as a single setting holding the whole collection
                // encoded as base64.
                sett.setItem(SettingIDs.WL_EMailProfiles, XMLProfileListHelper.toBase64(mails));
                sett.setItem(SettingIDs.WL_FTPProfiles, XMLProfileListHelper.toBase64(new ProfileCollection { new FTPProfile { ProfileName = "Typing pool" } }));
                // The active profile is stored as "office smtp" while the profile is named "Office
                // SMTP". The lookup below still finds it, which shows that the collection indexer
                // matches names without regard to case.
                sett.setItem(SettingIDs.ManDel_ActiveMailProfileID, "office smtp");
                sett.saveToFile(file);

                // A second instance reads the file from disk, so the asserts check what was saved,
                // not what is held in memory.
                var reread = new UserSettingsClass(false, enWorklistUserRoleEnum.Author, false, false);
                reread.initFromFile(file);
                ProfileCollection coll = XMLProfileListHelper.fromBase64(reread.getItem(SettingIDs.WL_EMailProfiles).Value);

                // The as cast yields null when the profile has another type, and IsType then fails
                // with a clear message instead of a cast exception.
                var active = coll[reread.getItem(SettingIDs.ManDel_ActiveMailProfileID).Value] as EMailProfileBase;
                Assert.IsType<SMTPProfile>(active);
                Assert.Equal("<Settings><SMTPServer>127.0.0.1</SMTPServer></Settings>", active.SpecialSettingString);
                Assert.Equal(EMailProtocolTypeEnum.eSimpleMAPI, ((MAPIProfile)coll["Outlook"]).EMailProtocolType);
                Assert.IsType<FTPProfile>(XMLProfileListHelper.fromBase64(reread.getItem(SettingIDs.WL_FTPProfiles).Value)["Typing pool"]);
            }
            finally
            {
                SpeechExecEnvironment.deinitialize();
            }
        }

        /// <summary>
        /// Puts every Delivery folder under the test folder, because the asserts inspect the outbox
        /// and sent directories directly.
        /// </summary>
        private Delivery newDelivery()
        {
            var delivery = new Delivery();
            delivery.Initialize(null, "", Path.Combine(m_dir, "outbox"), Path.Combine(m_dir, "sent"), Path.Combine(m_dir, "rcv"), "");
            return delivery;
        }

        /// <summary>Queues a dictation as DeliveryController.queueDictation does: prepare, copy the file in, preset contents, create the XML, submit.</summary>
        private static void queue(Delivery delivery, string plugInId, string dictation, string presetXml)
        {
            TemplateClass item = null;
            // PrepareSendDictation creates the template for the plug-in and returns the guid that
            // must be written back to OriginalGUID. The item's AttachmentPath is the folder the
            // sound file has to be copied into.
            delivery.PrepareSendDictation(plugInId, ref item, out string guid);
            File.WriteAllText(Path.Combine(item.AttachmentPath, dictation), "audio");
            item.DictationFile = dictation;
            // FTP items take their server from the FTP plug-in's applied settings and upload into
            // "in". Mail items take recipients and subject from the preset XML instead.
            if (item is FTP_Template ftp)
            {
                ftp.FTPServer = ((Zentevik.GALNENIA.SpeechExec.Delivery.PlugIns.FTPPlugIn)delivery.GetPlugIn("PlugInFTP")).FTPServer;
                ftp.MainPath = "in";
            }
            else
                ((MailTemplateClass)item).ApplySettingsAsXML(presetXml, false);
            item.OriginalGUID = guid;
            string xml = null;
            // aborted starts as true, so the assert proves that ApplySettingsAndCreateXML actively
            // cleared it.
            bool aborted = true;
            item.ApplySettingsAndCreateXML(null, ref xml, ref aborted);
            Assert.False(aborted);
            delivery.SubmitItem(item);
        }

        /// <summary>
        /// Runs a minimal SMTP dialogue for exactly one connection. It greets with 220, answers 354
        /// to DATA and reads the body up to the lone "." line, then answers 250 queued. It answers
        /// 221 to QUIT and stops, and answers 250 to anything else. It returns every line the
        /// client sent, headers and body included, so the test can search the transcript.
        /// </summary>
        private static Task<string> serveOneMail(TcpListener listener)
        {
            return Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    // A silent client makes ReadLine throw after 10 seconds instead of blocking
                    // the task forever, which keeps it inside the test's 15-second wait.
                    client.ReceiveTimeout = 10000;
                    var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                    // SMTP needs CRLF line endings, and AutoFlush sends each reply at once so the
                    // client never waits on a buffered response.
                    var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                    var log = new StringBuilder();
                    writer.WriteLine("220 localhost");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        log.AppendLine(line);
                        if (line.StartsWith("DATA"))
                        {
                            writer.WriteLine("354 go on");
                            // The null check also ends the body if the client disconnects before
                            // sending the terminating dot.
                            while ((line = reader.ReadLine()) != null && line != ".")
                                log.AppendLine(line);
                            writer.WriteLine("250 queued");
                        }
                        else if (line.StartsWith("QUIT"))
                        {
                            writer.WriteLine("221 bye");
                            break;
                        }
                        else
                            writer.WriteLine("250 ok");
                    }
                    return log.ToString();
                }
            });
        }

        [Fact]
        public void AQueuedDictation_IsMailedBySmtp_AndMovesToSentItems()
        {
            // Port 0 lets the operating system pick a free port; the chosen port is read back from
            // LocalEndpoint for the plug-in settings.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                Task<string> server = serveOneMail(listener);
                Delivery delivery = newDelivery();
                delivery.ApplyXMLSettingsString("PlugInPOPSMTP", "<Settings><SMTPServer>127.0.0.1</SMTPServer><Port>"
                    + ((IPEndPoint)listener.LocalEndpoint).Port + "</Port><From>author@example.org</From></Settings>");
                var preset = new MailTemplateClass { To = new[] { "typist@example.org" }, Subject = "Please type" };
                queue(delivery, "PlugInPOPSMTP", "letter1.dss", preset.ToXml());

                bool error = false;
                delivery.SendEmailsNow(ref error, out DeliveryFailInfo[] fails);

                // Waiting first guarantees the transcript is complete, that is, QUIT was seen or
                // the connection closed, before the asserts read server.Result.
                Assert.True(server.Wait(15000));
                // If sending failed, the first failure's message becomes the assert message.
                Assert.False(error, fails.Length > 0 ? fails[0].FailMessage : "");
                Assert.Contains("RCPT TO:<typist@example.org>", server.Result);
                Assert.Contains("Subject: Please type", server.Result);
                // The attachment's file name appears in the message body.
                Assert.Contains("letter1.dss", server.Result);
                // Each queued item occupies its own folder in the outbox, as the count of two
                // below shows. No folder left means the sent item left the queue.
                Assert.Empty(Directory.GetDirectories(Path.Combine(m_dir, "outbox")));
                Assert.Single(Directory.GetFiles(Path.Combine(m_dir, "sent"), "letter1.dss", SearchOption.AllDirectories));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void AnUploadThatFails_IsReportedAsFtpFailure_AndStaysInTheOutbox()
        {
            // Starting and stopping a listener yields a loopback port that was free a moment ago,
            // so the upload's connection attempt is refused.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop(); // nothing listens on this port now
            Delivery delivery = newDelivery();
            delivery.ApplyXMLSettingsString("PlugInFTP", "<Settings><FTPServer>127.0.0.1:" + port + "</FTPServer></Settings>");
            queue(delivery, "PlugInFTP", "letter2.dss", null);
            // A mail item is queued too, so the test can show that SendFtpNow leaves mail alone.
            queue(delivery, "PlugInPOPSMTP", "letter3.dss", new MailTemplateClass().ToXml());

            bool error = false;
            delivery.SendFtpNow(ref error, out DeliveryFailInfo[] fails);

            Assert.True(error);
            // Only the FTP item is reported: the mail item is neither sent nor counted as a
            // failure.
            DeliveryFailInfo fail = Assert.Single(fails);
            Assert.Equal(DeliveryFailInfoType.Ftp, fail.FailInfoType);
            Assert.Equal("letter2.dss", fail.DictationName);
            Assert.Equal(2, Directory.GetDirectories(Path.Combine(m_dir, "outbox")).Length); // the failed upload and the mail not yet sent
            // The sent folder is not even created when nothing was delivered.
            Assert.False(Directory.Exists(Path.Combine(m_dir, "sent")));
        }
    }
}
