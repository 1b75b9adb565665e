/*
 * Runs RestoreSettings.exe under mono with /s, with XDG_CONFIG_HOME pointed at a temporary folder
 * so the run touches only that folder. The test lays out a current settings folder and a "_pre"
 * folder suffixed with the exe's product version. It then expects the old content back in the
 * current folder and neither versioned folder left behind.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SpeechExec.Tests.P008
{
    public class RestoreSettingsTests
    {
        private static int RunRestore(string configHome)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RestoreSettings.exe");
            // The exe path is quoted so that a build folder containing spaces stays one argument.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" /s") { UseShellExecute = false };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = configHome;
            using (Process process = Process.Start(start))
            {
                // After a minute the assertion fails, so a hung process can't block the run.
                Assert.True(process.WaitForExit(60000));
                return process.ExitCode;
            }
        }

        [Fact]
        public void ThePreUpgradeFolderReplacesTheCurrentSettings()
        {
            string home = Path.Combine(Path.GetTempPath(), "restore-" + Guid.NewGuid().ToString("N"));
            string current = Path.Combine(home, "Zentevik Speech", "SpeechExec");
            // The folder suffix uses the product version of the same exe that runs, so the two
            // always match.
            string version = FileVersionInfo.GetVersionInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RestoreSettings.exe")).ProductVersion;
            Directory.CreateDirectory(current);
            File.WriteAllText(Path.Combine(current, "user.xml"), "new");
            Directory.CreateDirectory(current + "_pre" + version);
            File.WriteAllText(Path.Combine(current + "_pre" + version, "user.xml"), "old");
            try
            {
                RunRestore(home);

                Assert.Equal("old", File.ReadAllText(Path.Combine(current, "user.xml")));
                Assert.False(Directory.Exists(current + "_pre" + version));
                Assert.False(Directory.Exists(current + "_" + version));
            }
            finally
            {
                // Removes the whole temporary home whether the asserts passed or not.
                Directory.Delete(home, true);
            }
        }
    }
}
