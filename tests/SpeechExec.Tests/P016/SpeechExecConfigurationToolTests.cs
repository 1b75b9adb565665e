/*
 * Runs SpeechExecConfigurationTool.exe under mono as a child process and checks its exit codes and
 * the files it leaves behind. Each test instance gets a fresh temp folder that serves as HOME and
 * XDG_CONFIG_HOME for the child. Through MONO_REGISTRY_PATH, the same folder also roots Mono's
 * file-backed registry, so registry writes land in values.xml files that Values reads back. Tests
 * that need DragonKey first create it with the tool's own SetLocalMachineRegistryValue command.
 * Dispose then removes the whole folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SpeechExec.Tests.P016
{
    /// <summary>Runs the configuration tool as its callers do, with the user folders and Mono's registry in a temp folder.</summary>
    public class SpeechExecConfigurationToolTests : IDisposable
    {
        /// <summary>
        /// The tests create this key by writing a Version value under it; ChangeRoamingSettings
        /// fails until the key exists.
        /// </summary>
        private const string DragonKey = @"SOFTWARE\Dragon Stand-In\Environments\Dragon15";
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each test instance gets its own
        /// config and registry folder.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "setool-" + Guid.NewGuid().ToString("N"));
        private string m_registry;

        public SpeechExecConfigurationToolTests()
        {
            Directory.CreateDirectory(m_folder);
            // Only the path is set here; the folder appears when the tool first writes the
            // registry, and one test puts a plain file at this path instead.
            m_registry = Path.Combine(m_folder, "registry");
        }

        public void Dispose()
        {
            // The delete is recursive, so it also removes the registry tree and any XML the test
            // wrote.
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Wraps each argument in double quotes, waits at most 60 seconds for the child, and
        /// returns its exit code; a hang fails the assertion rather than blocking the run.
        /// </summary>
        private int Run(params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SpeechExecConfigurationTool.exe");
            // UseShellExecute must be false for EnvironmentVariables to reach the child.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\""))) { UseShellExecute = false };
            start.EnvironmentVariables["HOME"] = m_folder;
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = m_folder;
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = m_registry;
            using (Process process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000));
                return process.ExitCode;
            }
        }

        /// <summary>The values of a key as Mono's registry keeps them (values.xml in the key's folder, in lower case).</summary>
        private string Values(string key)
        {
            // Example: SOFTWARE\X maps to registry/LocalMachine/software/x/values.xml. A key with
            // no file yields "", so a Contains assertion on it fails and shows the empty text.
            string file = Path.Combine(m_registry, "LocalMachine", key.ToLowerInvariant().Replace('\\', '/'), "values.xml");
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        [Fact]
        public void UpdateDictPropConfXmlAddsTheMissingPropertiesOfTheLanguage()
        {
            string file = Path.Combine(m_folder, "DictPropConfig.xml");
            File.WriteAllText(file, "<DictationPropertyConfiguration><Property Identifier=\"Author\" Type=\"String\" DisplayName=\"Autor\" /></DictationPropertyConfiguration>");

            // The arguments are the file to update and the language code.
            Assert.Equal(0, Run("UpdateDictPropConfXml", file, "de"));

            string text = File.ReadAllText(file);
            Assert.Contains("Identifier=\"Priority\"", text);
            // Splitting on the Author attribute gives two parts exactly when it occurs once.
            Assert.Equal(2, text.Split(new[] { "Identifier=\"Author\"" }, StringSplitOptions.None).Length); // kept once
        }

        [Fact]
        public void SetLocalMachineRegistryValueWritesTheValue()
        {
            Assert.Equal(0, Run("SetLocalMachineRegistryValue", @"SOFTWARE\Zentevik Speech\SpeechExec\ProDictate", "Path", "/opt/se"));

            // The expected text includes the line break that Mono's registry writes between the
            // name and type attributes.
            Assert.Contains("<value name=\"Path\"\ntype=\"string\">/opt/se</value>", Values(@"SOFTWARE\Zentevik Speech\SpeechExec\ProDictate"));
        }

        [Fact]
        public void DragonUITrackingIsTurnedOnForOneApplicationAndOffForAllInEveryInstalledDragon()
        {
            Assert.Equal(0, Run("SetLocalMachineRegistryValue", DragonKey, "Version", "15"));

            // The value is written as an int 1 under the UITracking subkey of the key created
            // above.
            Assert.Equal(0, Run("TurnOnDragonUITracking", "SEPDict.exe"));
            Assert.Contains("<value name=\"SEPDict.exe\"\ntype=\"int\">1</value>", Values(DragonKey + @"\UITracking"));

            Assert.Equal(0, Run("TURN_OFF_DRAGON_UITRACKING_FOR_ALL_INSTALLED_DRAGON"));
            string values = Values(DragonKey + @"\UITracking");
            // All four applications get 0, including the one that was just set to 1.
            foreach (string application in new[] { "SEDict.exe", "SETrans.exe", "SEPDict.exe", "SEPTrans.exe" })
                Assert.Contains("<value name=\"" + application + "\"\ntype=\"int\">0</value>", values);
        }

        /// <summary>
        /// Runs the same command before and after DragonKey exists; without it the exit status is
        /// 500 &amp; 0xFF, which is 244.
        /// </summary>
        [Fact]
        public void ChangeRoamingSettingsSetsTheRoamingLocationOfDragonAndFailsWithoutDragon()
        {
            // 500 is the tool's exit code when Dragon can't be changed; Linux keeps its low byte.
            Assert.Equal(500 & 0xFF, Run("ChangeRoamingSettings", "/srv/roaming", "en"));

            Assert.Equal(0, Run("SetLocalMachineRegistryValue", DragonKey, "Version", "15"));
            Assert.Equal(0, Run("ChangeRoamingSettings", "/srv/roaming", "en"));
            Assert.Contains("<value name=\"RoamingLocation\"\ntype=\"string\">/srv/roaming</value>", Values(DragonKey));
        }

        [Fact]
        public void ExitCodesTellWrongArgumentsUnknownCommandsAndFailures()
        {
            // Both a missing command and a command with too few arguments give 1.
            Assert.Equal(1, Run());
            Assert.Equal(1, Run("UpdateDictPropConfXml", "only-the-file.xml"));
            Assert.Equal(2, Run("NoSuchCommand"));

            // a registry that can't be written (its folder is a file)
            File.WriteAllText(Path.Combine(m_folder, "registry"), "");
            // The registry path is now a file, so the write fails and the tool returns 3.
            Assert.Equal(3, Run("SetLocalMachineRegistryValue", @"SOFTWARE\X", "a", "b"));
        }
    }
}
