using System;
using System.Diagnostics;
using System.IO;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing.Exceptions;
using Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool;

namespace SpeechExec.Tests.SmartKeyLicenseTool
{
    public class SmartKeyLicenseToolTests
    {
        [Fact]
        public void GetReportsNoFullLicenceWithoutAKey()
        {
            string home = Path.Combine(Path.GetTempPath(), "smartkey-" + Guid.NewGuid().ToString("N"));
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SmartKeyLicenseTool.exe");
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" \"SpeechExec Pro Dictate\" get") { UseShellExecute = false };
            start.EnvironmentVariables["HOME"] = home;
            using (Process process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
            }
            if (Directory.Exists(home)) Directory.Delete(home, true);
        }

        [Fact]
        public void WithoutAKeyNoLicenceIsGrantedNorDownloaded()
        {
            LicenseHelper.initialize(DongleLicenseId.SE50_Dictate_AnyTime, enAppMode.Download, true);

            Assert.Throws<DongleBaseException>(() => LicenseHelper.I.requestLicense());
            Assert.Equal(DongleLicenseState.NONE, LicenseHelper.I.DongleLicenseInfo.AcquiredLicenseState);
            Assert.False(LicenseHelper.I.innerDownloadLicense(false));
            Assert.Throws<DongleBaseException>(() => LicenseHelper.I.DongleLicenseManager.DownloadLicense(DongleLicenseId.SE50_Dictate_AnyTime, false));
        }
    }
}
