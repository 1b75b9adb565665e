/*
 * Tests DpmHandler against a temp folder that it treats as the connected device's drive, as the
 * DriveLetter assert shows. The folder is named through the environment variable DPM_STANDIN_DRIVE
 * and holds a DPMSETT.INI with a device type and firmware 2.1. Connect initializes the handler and
 * waits for DeviceReady. Dispose deinitializes the handler before it clears the variable and
 * deletes the folder. The tests cover settings import and export, a refused transfer to another
 * device type, an invalid character, PIN and PUK rules, the thread and timing of device events,
 * and deleting one dictation's files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SpeechExec.Tests.P022;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.DPM;
using Zentevik.GALNENIA.SpeechExec.DPM.Enums;
using Zentevik.GALNENIA.SpeechExec.DPM.Exceptions;
using Zentevik.GALNENIA.SpeechExec.DPM.Helpers;

namespace SpeechExec.Tests.Lib
{
    public class DpmHandlerTests : IDisposable
    {
        private readonly string m_drive = Path.Combine(Path.GetTempPath(), "dpm_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Each test instance owns its handler, and Dispose always deinitializes it.
        /// </summary>
        private readonly DpmHandler m_dpm = new DpmHandler();

        public DpmHandlerTests()
        {
            Directory.CreateDirectory(m_drive);
            // The device type is written as the enum's numeric value. The firmware line is what
            // FirmwareVersion later reports.
            File.WriteAllText(Path.Combine(m_drive, "DPMSETT.INI"), "DeviceType=" + (int)enDpmDeviceType.DpmDeviceMobileRecorder10 + "\nFirmware=2.1\n");
            Environment.SetEnvironmentVariable("DPM_STANDIN_DRIVE", m_drive);
        }

        public void Dispose()
        {
            m_dpm.Deinitialize();
            Environment.SetEnvironmentVariable("DPM_STANDIN_DRIVE", null);
            Directory.Delete(m_drive, true);
        }

        private void Connect()
        {
            using (var ready = new ManualResetEventSlim())
            {
                // The handler is attached before Initialize, so a ready event raised during
                // initialization is not missed.
                m_dpm.DeviceReady += id => ready.Set();
                m_dpm.Initialize("Author", "Smith");
                // Connect fails the test if no device is reported within 10 seconds.
                Assert.True(ready.Wait(10000));
            }
        }

        private string TempIni(string content)
        {
            // The INI goes into the parent of the device folder, not onto the device, so Dispose
            // does not delete it; the callers remove it in finally.
            string file = Path.Combine(m_drive, "..", Path.GetRandomFileName() + ".ini");
            File.WriteAllText(file, content);
            return Path.GetFullPath(file);
        }

        [Fact]
        public void ConnectedDeviceTakesImportedSettingsAndGivesThemBack()
        {
            Connect();
            Assert.Equal(m_drive, m_dpm.DriveLetter);
            Assert.True(m_dpm.IsDpm4Connected);
            string ini = TempIni("DeviceType=" + (int)enDpmDeviceType.DpmDeviceMobileRecorder10 + "\nDownloadMode=SemiAutomatic\nKeyword1Content0=Smith\n");
            try
            {
                m_dpm.ImportSettings(ini, true);
                m_dpm.ApplyDefaultSettings(enDpmDeviceType.DpmDeviceDss, new System.Collections.Specialized.StringCollection(), "", new System.Collections.Specialized.StringCollection());
                // ApplyDefaultSettings for another device type replaced the imported download mode
                // with Automatic.
                Assert.Equal(enDownloadMode.Automatic, m_dpm.DownloadMode);

                m_dpm.ExportSettings(ini, true);

                // After ExportSettings the handler again holds the imported values: SemiAutomatic
                // and the keyword. The firmware version still comes from the device's file, and
                // the exported file contains no Firmware entry.
                Assert.Equal(enDownloadMode.SemiAutomatic, m_dpm.DownloadMode);
                Assert.Equal("Smith", m_dpm.Keyword1String);
                Assert.Equal("2.1", m_dpm.FirmwareVersion);
                Assert.DoesNotContain("Firmware", File.ReadAllText(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }

        [Fact]
        public void SettingsForAnotherDeviceTypeAreNotSentWhenTheHostDiscardsThem()
        {
            Connect();
            enDpmDeviceType asked = enDpmDeviceType.DpmDeviceMobileRecorder10;
            // The host callback records which device type it was asked about and returns true to
            // discard the transfer.
            m_dpm.DiscardTransferSettingsToDifferentDeviceType += type => { asked = type; return true; };
            m_dpm.ApplyDefaultSettings(enDpmDeviceType.DpmDeviceDss, new System.Collections.Specialized.StringCollection(), "Smith", new System.Collections.Specialized.StringCollection());

            // The discarded transfer returns false and leaves the keyword out of the device's
            // settings file.
            Assert.False(m_dpm.TransferSettingsToDevice());
            Assert.Equal(enDpmDeviceType.DpmDeviceDss, asked);
            Assert.DoesNotContain("Smith", File.ReadAllText(Path.Combine(m_drive, "DPMSETT.INI")));
        }

        [Fact]
        public void InvalidCharacterInSettingsFileIsReportedWithItsErrorCode()
        {
            // The keyword contains the control character U+0001. The import runs without a
            // connected device and fails with the error code string.
            string ini = TempIni("Keyword1Content0=Sm\u0001ith\n");
            try
            {
                var ex = Assert.Throws<ExDpmComException>(() => m_dpm.ImportSettings(ini, false));
                Assert.Equal("dpmCtrlInvalidCharacter", ex.ErrorString);
            }
            finally
            {
                File.Delete(ini);
            }
        }

        [Fact]
        public void PinNeedsThePukAndResetIsRefusedOncePukIsSet()
        {
            Connect();
            // Setting the encryption key with a wrong current key throws an ArgumentException.
            Assert.Throws<ArgumentException>(() => m_dpm.setEncryptionKey("wrong", "new"));
            m_dpm.setPUK("9999");

            // Once a PUK is set, changing the PIN needs that PUK: the wrong one returns false and
            // 9999 returns true. A reset is then refused.
            Assert.False(m_dpm.setPIN("1111", "1234"));
            Assert.True(m_dpm.setPIN("9999", "1234"));
            Assert.False(m_dpm.ResetDevice());
        }

        /// <summary>
        /// Names a fixed file set, a.dss and its companion a.xml, as the dictation to delete.
        /// </summary>
        private class Deleter : DpmDictationDeleterBase
        {
            public override string[] GetDictationFiles()
            {
                return new[] { "a.dss", "a.xml" };
            }
        }

        [Fact]
        public void ADeviceConnectedAtStartIsReportedOnTheWindowsThreadOnceTheWindowIsThere_AndSoIsItsRemoval()
        {
            WinFormsTestThread.Run(() =>
            {
                using (var form = new Form())
                {
                    var reported = new List<string>();
                    // as DPMController joins it: the main window, which has no handle until it is shown
                    m_dpm.RequestSynchronizingObject += () => form;
                    // InvalidCharacter tells whether the event arrived on the form's thread or on
                    // another one, so the recorded text shows both timing and thread.
                    m_dpm.DeviceReady += id => reported.Add(form.InvokeRequired ? "ready, other thread" : "ready");
                    m_dpm.DeviceDisconnected += id => reported.Add(form.InvokeRequired ? "removed, other thread" : "removed");
                    m_dpm.Initialize("Author", "Smith");

                    // No event may be reported while the form has no window handle, even though
                    // the device was present at Initialize.
                    Assert.False(WinFormsTestThread.PumpUntil(() => reported.Count > 0, 3));
                    // Reading Handle creates the window, after which the pending ready event is
                    // delivered on the form's thread.
                    IntPtr handle = form.Handle;
                    Assert.True(WinFormsTestThread.PumpUntil(() => reported.Count == 1));
                    // Clearing the variable makes the device count as removed, and that report
                    // also arrives on the form's thread.
                    Environment.SetEnvironmentVariable("DPM_STANDIN_DRIVE", null);
                    Assert.True(WinFormsTestThread.PumpUntil(() => reported.Count == 2));
                    Assert.Equal(new[] { "ready", "removed" }, reported);
                }
            });
        }

        [Fact]
        public void DeleterRemovesOnlyTheDictationsFilesFromTheDevice()
        {
            Connect();
            Directory.CreateDirectory(Path.Combine(m_drive, "DICT"));
            foreach (string name in new[] { "a.dss", "a.xml", "b.dss" })
            {
                File.WriteAllText(Path.Combine(m_drive, "DICT", name), "x");
            }
            var deleter = new Deleter();

            // The dictation is given as a path relative to the drive, together with the drive
            // letter.
            Assert.True(deleter.DictationCanBeDeleted(m_dpm, Path.Combine("DICT", "a.dss"), m_dpm.DriveLetter));
            deleter.DeleteDictation(m_dpm);

            // Only the files the deleter named are gone; b.dss is left on the device.
            Assert.Equal(new[] { "b.dss" }, Array.ConvertAll(Directory.GetFiles(Path.Combine(m_drive, "DICT")), Path.GetFileName));
        }
    }
}
