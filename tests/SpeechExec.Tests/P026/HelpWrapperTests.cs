using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using SpeechExec.Core.UI.Help;
using Xunit;

namespace SpeechExec.Tests.CoreUI
{
    /// <summary>The help-file lookup: a topic opens the help file found in the help folder, or the user is told what is missing.</summary>
    public class HelpWrapperTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "help-" + Guid.NewGuid().ToString("N"));

        /// <summary>Records the errors instead of showing message boxes.</summary>
        private class RecordingHelpWrapper : HelpWrapper
        {
            public string NotFound;
            public bool IdMissing;

            public RecordingHelpWrapper(string dir) : base(dir, RecognitionWindowHelpFileName) { }

            protected override void ShowHelpFileNotFoundError(string helpFileName) { NotFound = helpFileName; }

            protected override void ShowHelpIDMissingError() { IdMissing = true; }
        }

        public HelpWrapperTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void AMissingTopicOrFileIsReportedAndAFoundFileGoesToTheViewer()
        {
            var help = new RecordingHelpWrapper(m_dir);

            help.Help(0);
            Assert.True(help.IdMissing);

            help.Help(12);
            Assert.Equal(Path.Combine(m_dir, HelpWrapper.RecognitionWindowHelpFileName), help.NotFound);

            // With the file in place the wrapper starts the help viewer; it is absent here, and the
            // failure reaches the caller.
            File.WriteAllText(Path.Combine(m_dir, HelpWrapper.RecognitionWindowHelpFileName), "");
            help.NotFound = null;
            Assert.ThrowsAny<Exception>(() => help.Help(12));
            Assert.Null(help.NotFound);
        }

        [Fact]
        public void AHelpFileInAFolderWithASpace_ReachesTheViewerAsOnePath()
        {
            string helpDir = Path.Combine(m_dir, "Help Files");
            string viewerDir = Path.Combine(m_dir, "viewer");
            string argsFile = Path.Combine(m_dir, "args.txt");
            Directory.CreateDirectory(helpDir);
            Directory.CreateDirectory(viewerDir);
            File.WriteAllText(Path.Combine(helpDir, HelpWrapper.RecognitionWindowHelpFileName), "");
            // A viewer that writes each argument it is given on a line of its own.
            string viewer = Path.Combine(viewerDir, "hh.exe");
            File.WriteAllText(viewer, "#!/bin/sh\nprintf '%s\\n' \"$@\" > '" + argsFile + ".tmp'\nmv '" + argsFile + ".tmp' '" + argsFile + "'\n");
            Process.Start("chmod", "+x \"" + viewer + "\"").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", viewerDir + Path.PathSeparator + path);
            try
            {
                new RecordingHelpWrapper(helpDir).Help(12);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }

            for (int i = 0; i < 100 && !File.Exists(argsFile); i++)
                Thread.Sleep(100);
            Assert.Equal(new[] { "-mapid", "12", Path.Combine(helpDir, HelpWrapper.RecognitionWindowHelpFileName) }, File.ReadAllLines(argsFile));
        }
    }
}
