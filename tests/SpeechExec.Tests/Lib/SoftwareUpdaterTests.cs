/*
 * Checks the software updater against a local offer folder that the UPDATE_STANDIN_FOLDER
 * environment variable points it to. The constructor creates the folder and sets the variable, and
 * Dispose clears both. A random product name keeps offers from other runs from matching. With an
 * empty folder the test expects no download and no completion event. With three installers
 * offered, it expects only the newest one copied into the temp folder.
 */
using System;
using System.IO;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Updater;

namespace SpeechExec.Tests.Lib
{
    /// <summary>The software updater as the Worklist's update helper drives it, over the update server stand-in's offer.</summary>
    public class SoftwareUpdaterTests : IDisposable
    {
        private readonly string m_offer = Path.Combine(Path.GetTempPath(), "se-updates-" + Guid.NewGuid().ToString("N"));
        private readonly string m_product = "SpeechExec" + Guid.NewGuid().ToString("N");

        public SoftwareUpdaterTests()
        {
            Directory.CreateDirectory(m_offer);
            Environment.SetEnvironmentVariable("UPDATE_STANDIN_FOLDER", m_offer);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("UPDATE_STANDIN_FOLDER", null);
            Directory.Delete(m_offer, true);
        }

        [Fact]
        public void TheNewestOfferedUpdateIsDownloadedIntoAFile_AndNothingWithoutAnOffer()
        {
            // as the Worklist: the update configuration file beside the program names the product
            var updater = new SoftwareUpdater { LocalConfigFile = Path.Combine(m_offer, m_product + ".xml") };
            UpdateCompleteEventArgs result = null;
            updater.OnUpdateComplete += (s, e) => result = e;
            Assert.False(updater.CheckForUpdatesAndDownload(null));
            Assert.Null(result);

            File.WriteAllText(Path.Combine(m_offer, m_product + "_0.1.exe"), "older");
            // The files are written out of version order, and 99.2 must win over both 99.1 and
            // 0.1.
            File.WriteAllText(Path.Combine(m_offer, m_product + "_99.2.exe"), "installer");
            File.WriteAllText(Path.Combine(m_offer, m_product + "_99.1.exe"), "old installer");
            Assert.True(updater.CheckForUpdates(null, out bool connectionError));
            Assert.True(updater.CheckForUpdatesAndDownload(null));

            Assert.True(result.UpdateSucceeded);
            string file = (string)Assert.Single(result.Binaries);
            // GetDirectoryName drops the trailing separator that GetTempPath keeps, so the
            // separator is added back before comparing.
            Assert.Equal(Path.GetTempPath(), Path.GetDirectoryName(file) + Path.DirectorySeparatorChar);
            Assert.Equal("installer", File.ReadAllText(file));
            // The download lies outside the offer folder, so Dispose would not remove it.
            File.Delete(file);
        }
    }
}
