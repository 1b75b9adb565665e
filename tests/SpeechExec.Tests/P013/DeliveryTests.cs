using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Delivery.Templates;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace SpeechExec.Tests.P013
{
    /// <summary>
    /// The started Worklist's delivery by e-mail through the SMTP profile the user made in the preferences: File / Send e-mail
    /// queues the selected dictations in the outbox, File / Send now sends them to the SMTP server (a local sink) and moves
    /// them to Sent Items. (The preferences open here as the Settings command opens them, short of its WPF toolbar page.)
    /// </summary>
    [Collection("Lib user folders")]
    public class DeliveryTests : IClassFixture<StartedWorklist>, IDisposable
    {
        private readonly StartedWorklist m_worklist;
        private readonly SmtpSink m_sink;

        public DeliveryTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
            // the author's own two finished dictations, in a folder of his
            foreach (string name in new[] { "letter1", "letter2" })
            {
                string dictation = Path.Combine(Folder, name);
                if (File.Exists(dictation + ".wav"))
                    continue;
                File.WriteAllBytes(dictation + ".wav", new byte[64]);
                File.WriteAllText(dictation + ".xml", "<NewDataSet>" + string.Concat(new[] { "State=DictationFinished", "Author=" + Environment.UserName, "LastUserName=" + Environment.UserName }
                    .Select(p => p.Split('=')).Select(p => "<DictationProperties><PropertyIdentifier>" + p[0] + "</PropertyIdentifier><PropertyValue>"
                        + p[1] + "</PropertyValue></DictationProperties>")) + "</NewDataSet>");
            }
            m_sink = new SmtpSink();
        }

        private string Folder
        {
            get { return m_worklist.Run(() => UserSettController.I.getFolderItem(StartedWorklist.OtherFolderID).Path); }
        }

        public void Dispose()
        {
            m_sink.Dispose();
            m_worklist.Run(() =>
            {
                foreach (FrmDeliveryProgress progress in Application.OpenForms.OfType<FrmDeliveryProgress>().ToList())
                    progress.Close();
                foreach (string box in new[] { UserSettController.QuickAccess.USER_OUTBOX_PATH, UserSettController.QuickAccess.USER_SENT_FOLDER_PATH })
                    foreach (string item in Directory.GetDirectories(box))
                        Directory.Delete(item, true);
                return 0;
            });
        }

        /// <summary>
        /// The user makes his e-mail profile in the preferences (E-mail profile...): the SMTP server on this machine's port;
        /// the mails go to the typist.
        /// </summary>
        private void MakeMailProfile(int port)
        {
            Action<Form, string, string> fill = (form, setting, value) =>
            {
                Control[] cells = Descendants(form).OfType<TableLayoutPanel>().Single().Controls.Cast<Control>().ToArray();
                cells[Array.FindIndex(cells, c => c.Text == setting + ":") + 1].Text = value;
            };
            var seen = m_worklist.Run(() =>
            {
                using (var preferences = new FrmPreferences { SettingsObject = UserSettController.I.SettingsObject, UserRole = RoleInfo.UserRole })
                using (var answers = new ModalAnswers(
                    form => form.BeginInvoke((Action)(() =>
                    {
                        Descendants(form).OfType<Button>().Single(button => button.Text == "E-mail profile...").PerformClick();
                        Descendants(form).OfType<Button>().Single(button => button.Text == "OK").PerformClick();
                    })),
                    settings =>
                    {
                        fill(settings, "SMTPServer", "127.0.0.1");
                        fill(settings, "Port", port.ToString());
                        fill(settings, "From", "author@example.org");
                        Descendants(settings).OfType<Button>().Single(button => button.Text == "OK").PerformClick();
                    }))
                {
                    preferences.EditDeliveryProfile += DeliveryUIHelper.I.genericEditDeliveryProfile;
                    preferences.ShowDialog(m_worklist.Form);
                    UserSettController.I.setStringItemValue(SettingIDs.ManDel_MailContentsXML, new MailTemplateClass { To = new[] { "typist@example.org" } }.ToXml(), true);
                    return answers.Seen;
                }
            });
            Assert.Equal(2, seen.Count);
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }

        /// <summary>Selects the dictations (all of the folder when none is named) and clicks File / Send e-mail.</summary>
        private void SendEMail(params string[] dictations)
        {
            Assert.True(RecorderWorkflowTests.ShowFolder(m_worklist, StartedWorklist.OtherFolderID, 2));
            string folder = Folder;
            var seen = m_worklist.Run(() =>
            {
                if (dictations.Length == 0)
                    DictationCommandsTests.Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_SELECT_ALL);
                else
                    ((FileListController)MainGridController.ActiveController).SelectDictationRow(Path.Combine(folder, dictations[0]));
                return DictationCommandsTests.Click(MainToolbarInitHelper.MNU_FILE_TOP, FunctionalityID.MNU_FILE_SEND_EMAIL);
            });
            Assert.Equal(new[] { "MessageBoxForm: " + WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC }, seen);
        }

        /// <summary>Clicks File / Send now and waits for the delivery to end; the rows of its progress window.</summary>
        private UltraGridRow[] SendNow()
        {
            Func<UltraGrid> steps = () => Application.OpenForms.OfType<FrmDeliveryProgress>().Single().Controls.OfType<UltraGrid>().Single();
            Assert.Empty(m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_FILE_TOP, FunctionalityID.MNU_FILE_SEND_NOW)));
            Assert.True(m_worklist.WaitFor(() => !DeliveryController.I.IsDeliveryRunning
                && steps().Rows.Any(row => (string)row.Cells["PRG_STEPNAME"].Value == WLStrings.DELIVERY_STEP_FINISHED)));
            return m_worklist.Run(() => steps().Rows.Cast<UltraGridRow>().ToArray());
        }

        [Fact]
        public void SendEMailOfTwoDictations_QueuesTwoMails_ThatSendNowDeliversWithTheDictationsAttached_IntoSentItems()
        {
            MakeMailProfile(m_sink.Port);
            SendEMail();
            Assert.True(RecorderWorkflowTests.ShowFolder(m_worklist, "a_outbox", 2));

            SendNow();
            string[] mails = m_sink.Mails;
            Assert.Equal(2, mails.Length);
            Assert.All(mails, mail => Assert.Contains("typist@example.org", mail));
            Assert.Single(mails, mail => mail.Contains("letter1.wav"));
            Assert.Single(mails, mail => mail.Contains("letter2.wav"));
            Assert.True(RecorderWorkflowTests.ShowFolder(m_worklist, "a_sent", 2));
            Assert.True(RecorderWorkflowTests.ShowFolder(m_worklist, "a_outbox", 0));
        }

        [Fact]
        public void WithTheSmtpServerStopped_SendNow_TellsTheUserOfTheFailedMail_AndItStaysInTheOutbox()
        {
            MakeMailProfile(m_sink.Port);
            m_sink.Stop();
            SendEMail("letter1.wav");

            UltraGridRow mailing = SendNow().Single(row => (string)row.Cells["PRG_STEPNAME"].Value == WLStrings.DELIVERY_STEP_EMAIL_SENDING);
            Assert.Contains("letter1.wav", (string)mailing.Cells["PRG_DESC"].Value);
            Assert.True(RecorderWorkflowTests.ShowFolder(m_worklist, "a_outbox", 1));
            Assert.True(RecorderWorkflowTests.ShowFolder(m_worklist, "a_sent", 0));
        }

        /// <summary>A local SMTP server: a few lines of Python on a free port that store each mail received as a file.</summary>
        private sealed class SmtpSink : IDisposable
        {
            private const string Script = @"import os, socketserver, sys, threading
out = sys.argv[1]
class Mail(socketserver.StreamRequestHandler):
    def handle(self):
        say = lambda text: self.wfile.write((text + '\r\n').encode())
        say('220 sink')
        for line in self.rfile:
            verb = line[:4].upper()
            if verb == b'QUIT':
                return say('221 bye')
            if verb == b'DATA':
                say('354 end with .')
                data = b''.join(iter(lambda: (lambda l: b'' if l == b'.\r\n' else l)(self.rfile.readline()), b''))
                name = os.path.join(out, str(len(os.listdir(out))))
                open(name + '.part', 'wb').write(data)
                os.rename(name + '.part', name + '.eml')
            say('250 ok')
server = socketserver.ThreadingTCPServer(('127.0.0.1', 0), Mail)
print(server.server_address[1], flush=True)
threading.Thread(target=server.serve_forever, daemon=True).start()
sys.stdin.read()
";
            private readonly string m_folder = Path.Combine(Path.GetTempPath(), "se-smtp-" + Guid.NewGuid().ToString("N"));
            private readonly Process m_process;

            internal SmtpSink()
            {
                Directory.CreateDirectory(m_folder);
                File.WriteAllText(Path.Combine(m_folder, "sink.py"), Script);
                m_process = Process.Start(new ProcessStartInfo("python3", "sink.py .")
                {
                    WorkingDirectory = m_folder,
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true
                });
                Port = int.Parse(m_process.StandardOutput.ReadLine());
            }

            internal int Port { get; private set; }

            /// <summary>The mails received, in order.</summary>
            internal string[] Mails
            {
                get { return Directory.GetFiles(m_folder, "*.eml").OrderBy(f => f).Select(File.ReadAllText).ToArray(); }
            }

            /// <summary>The server ends when its input closes.</summary>
            internal void Stop()
            {
                if (m_process.HasExited)
                    return;
                m_process.StandardInput.Close();
                if (!m_process.WaitForExit(5000))
                    m_process.Kill();
            }

            public void Dispose()
            {
                Stop();
                m_process.Dispose();
                Directory.Delete(m_folder, true);
            }
        }
    }
}
