/*
 * Tests the activation starter's main window and command-line parsing with its helpers replaced.
 * ObjectFactory is given a recording ProcessHelper, a dictionary-backed RegistryKeyHandler, a
 * recording MessageBoxDisplayer and a fresh ActivationController, and Dispose unregisters them
 * along with CommandLineArguments. Install makes a folder per application type, optionally with an
 * empty program file, and records it as the Path value under Root plus the type. OpenMainWindow
 * sets the command line and shows the form on a WinFormsTestThread, then hands the first page
 * after the progress page to the test. The parsing tests call CommandLineParser and
 * ActivationCommandLineInformation directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SELive.ActivationStarter.Activation;
using SELive.ActivationStarter.Activation.InputArguments;
using SELive.ActivationStarter.Activation.Registry;
using SELive.ActivationStarter.Constants;
using SELive.ActivationStarter.Controls;
using SELive.ActivationStarter.Controls.Pages;
using SELive.ActivationStarter.Controls.Pages.BasePages;
using SELive.ActivationStarter.Enums;
using SELive.ActivationStarter.Exceptions;
using SELive.ActivationStarter.Forms;
using SELive.ActivationStarter.Utility;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Threading;

namespace SpeechExec.Tests.P022
{
    public class ActivationStarterTests : IDisposable
    {
        /// <summary>
        /// Keys are Root plus the type name, for example Root followed by ProDictate.
        /// </summary>
        private const string Root = @"SOFTWARE\Zentevik Speech\SpeechExec\";
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "activation-" + Guid.NewGuid().ToString("N"));
        private readonly RecordingProcessHelper m_processes = new RecordingProcessHelper();
        private readonly InstalledApplications m_registry = new InstalledApplications();
        private readonly RecordingMessageBoxDisplayer m_messages = new RecordingMessageBoxDisplayer();

        /// <summary>Records the starts instead of starting programs or the browser.</summary>
        private class RecordingProcessHelper : ProcessHelper
        {
            public readonly List<string> Started = new List<string>();
            /// <summary>
            /// Starts are recorded and null is returned, so no program or browser is opened.
            /// </summary>
            public override Process Start(string fileNameOrUrl) { Started.Add(fileNameOrUrl); return null; }
            /// <summary>
            /// File name and arguments are joined with no separator, so the recorded arguments
            /// begin with their own leading space.
            /// </summary>
            public override Process Start(string fileName, string arguments) { Started.Add(fileName + arguments); return null; }
        }

        /// <summary>The installed applications' HKLM keys (key → Path value).</summary>
        private class InstalledApplications : RegistryKeyHandler
        {
            public readonly Dictionary<string, string> Paths = new Dictionary<string, string>();
            public override string GetHKLMRegistryValue(string subKey, string valueName)
            {
                string path;
                // Only Path values under recorded keys are found; anything else returns null, as
                // if the value were absent.
                return valueName == "Path" && Paths.TryGetValue(subKey, out path) ? path : null;
            }
        }

        private class RecordingMessageBoxDisplayer : MessageBoxDisplayer
        {
            public readonly List<string> Errors = new List<string>();
            /// <summary>
            /// Records the message and answers OK without showing a dialog.
            /// </summary>
            public override DialogResult ShowError(IWin32Window owner, string errorMessage) { Errors.Add(errorMessage); return DialogResult.OK; }
        }

        public ActivationStarterTests()
        {
            Directory.CreateDirectory(m_folder);
            ObjectFactory.RegisterInstance<ProcessHelper>(m_processes);
            ObjectFactory.RegisterInstance<RegistryKeyHandler>(m_registry);
            ObjectFactory.RegisterInstance<MessageBoxDisplayer>(m_messages);
            // Type inference registers this object as ActivationController, the type that Dispose
            // unregisters.
            ObjectFactory.RegisterInstance(new ActivationController());
        }

        public void Dispose()
        {
            // CommandLineArguments is removed along with the replaced helpers, so each test sets
            // its own command line.
            foreach (Type type in new[] { typeof(ProcessHelper), typeof(RegistryKeyHandler), typeof(MessageBoxDisplayer), typeof(ActivationController), typeof(CommandLineArguments) })
                ObjectFactory.UnregisterInstance(type);
            Directory.Delete(m_folder, true);
        }

        private string Install(SEAppType appType, string exeName)
        {
            string folder = Path.Combine(m_folder, appType.ToString());
            Directory.CreateDirectory(folder);
            // With a null name, the application is registered but its folder holds no program.
            if (exeName != null)
                File.WriteAllText(Path.Combine(folder, exeName), "");
            m_registry.Paths[Root + appType] = folder;
            // For a null name, Path.Combine with "" returns just the folder.
            return Path.Combine(folder, exeName ?? "");
        }

        private static CommandLineArguments Arguments(string commandLine)
        {
            // A new instance, unlike OpenMainWindow, which sets the shared CommandLineArguments.I.
            var arguments = new CommandLineArguments();
            arguments.SetCommandLineAfterProcessStart(new[] { commandLine });
            return arguments;
        }

        /// <summary>Opens the main window as Program does and waits for the page that follows the progress page.</summary>
        private static void OpenMainWindow(string commandLine, Action<Form, BasePage> onPage)
        {
            CommandLineArguments.I.SetCommandLineAfterProcessStart(new[] { commandLine });
            WinFormsTestThread.Run(() =>
            {
                Form form = FormFactory.Create<FrmActivationStarterMain>();
                form.Show();
                BasePage page = null;
                // The assignment inside the condition keeps the found page; if the form closes
                // first, page stays null.
                WinFormsTestThread.PumpUntil(() => form.IsDisposed || (page = form.Controls.OfType<BasePage>().FirstOrDefault(p => !(p is StartupProgressPage))) != null);
                onPage(form, page);
                // A click that starts a program closes the form itself, so Close runs only when
                // the form is still open.
                if (!form.IsDisposed)
                    form.Close();
            });
        }

        private static List<ActivationApplicationItemControlBase> Items(BasePage page)
        {
            // Cast throws if the flow panel holds any control that is not an application item.
            return ((ApplicationItemListPresenterBaseControl)page).flowPanel.Controls.Cast<ActivationApplicationItemControlBase>().ToList();
        }

        private static void Click(ActivationApplicationItemControlBase item)
        {
            // Calls the item's link action directly, as a click on its link would.
            item.LinkClickAction(new ActivationApplicationItemLinkClickedEventArgs(item));
        }

        [Fact]
        public void AClickOnAnInstalledApplicationStartsItWithTheSubscriptionAndUserInfo()
        {
            string proDictate = Install(SEAppType.ProDictate, "SEPDict.exe");
            // Dictate is left out because its program file is missing, and Transcribe because the
            // role is A.
            Install(SEAppType.Dictate, null);                  // registered, but its program is gone
            Install(SEAppType.Transcribe, "SETrans.exe");      // not for authors

            OpenMainWindow("spexec:activateselive&id=act1&subsId=42&extra1=dXNlcg==&role=A", (form, page) =>
            {
                Assert.IsType<SelectApplicationForActivationPage>(page);
                ActivationApplicationItemControlBase item = Assert.Single(Items(page));
                Assert.Equal(SEAppType.ProDictate, item.ApplicationType);

                Click(item);

                // subsId 42 becomes /subscription:42, and extra1 is passed on unchanged after the
                // program's full path.
                Assert.Equal(new[] { proDictate + " /subscription:42 /extra1:dXNlcg==" }, m_processes.Started);
                Assert.True(form.IsDisposed);
            });
        }

        [Fact]
        public void WithoutASuitableApplicationTheDownloadPageOpensTheDownloadAddress()
        {
            Install(SEAppType.Transcribe, "SETrans.exe");

            OpenMainWindow("spexec:activateselive&id=act1&subsId=42&extra1=u1&role=A", (form, page) =>
            {
                Assert.IsType<NoSuitableApplicationFoundPage>(page);
                List<ActivationApplicationItemControlBase> items = Items(page);
                // With only Transcribe installed and role A, the page offers downloads for Dictate
                // and ProDictate in that order.
                Assert.Equal(new[] { SEAppType.Dictate, SEAppType.ProDictate }, items.Select(i => i.ApplicationType).ToArray());
                Assert.Equal("Download SpeechExec Pro Dictate", items[1].LinkText);

                Click(items[1]);

                // The click opens the download address through ProcessHelper.Start and closes the
                // form.
                Assert.Equal(new[] { ApplicationDownloadURLs.ProDictateDownloadURL }, m_processes.Started);
                Assert.True(form.IsDisposed);
            });
        }

        [Fact]
        public void AnInvalidCommandLineIsReportedAndTheWindowCloses()
        {
            // A subsId that is not a number is reported once, the form closes, and nothing is
            // started.
            OpenMainWindow("spexec:activateselive&id=act1&subsId=forty-two&extra1=u1&role=A", (form, page) =>
            {
                Assert.True(form.IsDisposed);
                Assert.Single(m_messages.Errors);
                Assert.Empty(m_processes.Started);
            });
        }

        [Fact]
        public void TheCommandLineGivesRoleSubscriptionAndUserInfo()
        {
            var information = new ActivationCommandLineInformation();
            // Parsing tolerates a leading space, upper-case protocol and action, and spaces around
            // the subsId value, so " 7 " becomes 7; extra1 keeps everything after its first '=',
            // giving "a=b", and role t gives Transcription.
            information.Initialize(new CommandLineParser().Parse(Arguments(" SPEXEC:ActivateSELive&id=act1&subsId= 7 &extra1=a=b&role=t")));

            Assert.Equal(SERole.Transcription, information.SEAppRole);
            Assert.Equal("act1", information.ActivationIDString);
            Assert.Equal(7, information.SubscriptionID);
            Assert.Equal("a=b", information.UserInfo);
        }

        [Theory]
        [InlineData("activateselive&id=1&subsId=1&extra1=u&role=A")]          // not the spexec: protocol
        [InlineData("spexec:  ")]                                            // nothing after the protocol
        [InlineData("spexec:subscription&id=1&subsId=1&extra1=u&role=A")]    // another action
        [InlineData("spexec:activateselive&id")]                             // a parameter without a value
        [InlineData("spexec:activateselive&id=1&subsId=one&extra1=u&role=A")] // subscription not a number
        [InlineData("spexec:activateselive&id=1&subsId=1&extra1=u&role=X")]   // unknown role
        [InlineData("spexec:activateselive&id=1&subsId=1&role=A")]            // no user info
        public void AnInvalidCommandLineIsRejected(string commandLine)
        {
            // Every one of these command lines must throw InvalidCommandLineException.
            Assert.Throws<InvalidCommandLineException>(() =>
                new ActivationCommandLineInformation().Initialize(new CommandLineParser().Parse(Arguments(commandLine))));
        }
    }
}
