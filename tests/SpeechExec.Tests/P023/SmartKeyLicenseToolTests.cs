/*
 * Runs SmartKeyLicenseTool.exe under mono with a product name and get, with HOME in a new temp
 * folder and no key present. It expects the tool to exit with 0 within 60 seconds.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SpeechExec.Tests.SmartKeyLicenseTool
{
    public class SmartKeyLicenseToolTests
    {
        [Fact]
        public void GetReportsNoFullLicenceWithoutAKey()
        {
            // The folder is not created beforehand and is removed afterwards only if the tool
            // created it.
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
    }
}
