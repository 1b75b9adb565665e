/*
 * Drives DCWizard and FootControlWizard against in-memory foot controls.
 * FootControlDevice.Connected is a static list, which the constructor and Dispose both clear;
 * pedal assignments are set and read through the shared SpeechMikeManager.I. Most tests seed the
 * assignments, let LoadPage read the layout from them, then select a layout radio button on the
 * wizard's page and step to the end. They finish by checking the assignments written back to the
 * device. Dispose also restores AppType.I.SetRole(true), because one test sets it to false.
 */
using System;
using System.Windows.Forms;
using SpeechMikeDevices;
using Zentevik.GALNENIA.SpeechExec.AudioManager;
using Zentevik.GALNENIA.SpeechExec.AudioManager.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard;
using Xunit;

namespace SpeechExec.Tests.DeviceConfigurationWizard
{
    /// <summary>
    /// The foot control wizard as the Worklist opens it: it reads the pedal layout from the connected foot
    /// control, lets the user pick another one and stores it in the device on Finish.
    /// </summary>
    public class FootControlWizardTests : IDisposable
    {
        /// <summary>
        /// This is the same shared instance the wizard reads from and writes to.
        /// </summary>
        private static readonly SpeechMikeManager Mike = SpeechMikeManager.I;

        public FootControlWizardTests()
        {
            // Clearing the list stops devices connected by an earlier test from counting as a
            // second foot control.
            FootControlDevice.Connected.Clear();
        }

        public void Dispose()
        {
            AppType.I.SetRole(true);
            FootControlDevice.Connected.Clear();
        }

        /// <summary>
        /// The number selects the device model; 9999 is one the wizard does not know.
        /// </summary>
        private static void Connect(int lfhNumber)
        {
            FootControlDevice.Connected.Add(new FootControlDevice(lfhNumber));
        }

        /// <summary>
        /// Find searches nested controls as well; if the name is missing, [0] throws.
        /// </summary>
        private static void Pick(DCWizard wizard, string radioName)
        {
            ((RadioButton)wizard.Page.Controls.Find(radioName, true)[0]).Checked = true;
        }

        /// <summary>
        /// Two steps reach the last page, and the third completes the wizard and stores the layout.
        /// </summary>
        private static void Finish(DCWizard wizard)
        {
            wizard.ShowNextPage();
            wizard.ShowNextPage();
            Assert.True(wizard.Page.IsLastPage);
            wizard.ShowNextPage();
        }

        private static SpeechMikeControlDeviceEvent Pedal(SpeechMikeDeviceID configuration, int pedal)
        {
            return Mike.GetFootControlPedalMessage(configuration, pedal);
        }

        [Fact]
        public void AFourPedalLayoutIsReadChangedAndStored()
        {
            AppType.I.SetRole(false);
            Connect(2330);
            var fourPedals = SpeechMikeDeviceID.FootControl3Buttons;
            // The seeded layout is 1 PlayStop, 2 None, 3 REW, 4 FWD, which LoadPage must recognize
            // as the classic style.
            Mike.SetFootControlPedalMessage(fourPedals, 3, SpeechMikeControlDeviceEvent.REW);
            Mike.SetFootControlPedalMessage(fourPedals, 1, SpeechMikeControlDeviceEvent.PlayStop);
            Mike.SetFootControlPedalMessage(fourPedals, 4, SpeechMikeControlDeviceEvent.FWD);
            Mike.SetFootControlPedalMessage(fourPedals, 2, SpeechMikeControlDeviceEvent.None);

            using (var wizard = new DCWizard())
            {
                Assert.True(wizard.LoadPage());
                Assert.Equal(enFootControlPedalStyle.TranClassic, wizard.Page.PedalStyle);
                Assert.True(((RadioButton)wizard.Page.Controls.Find("radPedalClassic", true)[0]).Checked);

                wizard.Show();
                Pick(wizard, "radPedalInternational");
                Finish(wizard);
                Assert.Equal(enDevConfWizResult.Success, wizard.Result);
            }

            // After switching to the international style, the pedals read 1 REW, 2 PlayStop, 3 FWD
            // and 4 Eol.
            Assert.Equal(SpeechMikeControlDeviceEvent.FWD, Pedal(fourPedals, 3));
            Assert.Equal(SpeechMikeControlDeviceEvent.REW, Pedal(fourPedals, 1));
            Assert.Equal(SpeechMikeControlDeviceEvent.Eol, Pedal(fourPedals, 4));
            // The play behaviour read from the device moves with the layout.
            Assert.Equal(SpeechMikeControlDeviceEvent.PlayStop, Pedal(fourPedals, 2));
            // A fresh wizard reads the style back from the device, which proves the layout was
            // stored.
            using (var wizard = new DCWizard())
            {
                Assert.Equal(enFootControlPedalStyle.TranInternational, wizard.GetFootControlPedalStyle());
            }
        }

        [Fact]
        public void AThreePedalCustomLayoutIsReplacedByHandsFreeRecording()
        {
            Connect(6220);
            var pool = SpeechMikeDeviceID.FootControlTranscrPool;
            Mike.SetFootControlPedalMessage(pool, 1, SpeechMikeControlDeviceEvent.Stop);
            Mike.SetFootControlPedalMessage(pool, 2, SpeechMikeControlDeviceEvent.Play);
            Mike.SetFootControlPedalMessage(pool, 3, SpeechMikeControlDeviceEvent.Eol);

            using (var wizard = new DCWizard())
            {
                int reinitialized = 0;
                // Counts ReInitializeAudioControl; finishing with the hands-free layout must raise
                // it exactly once.
                wizard.ReInitializeAudioControl += () => reinitialized++;
                Assert.True(wizard.LoadPage());
                Assert.Equal(enFootControlPedalStyle.Custom, wizard.Page.PedalStyle);
                // For device 6220 the title ends with the numbers " 2310, 2320".
                Assert.EndsWith(" 2310, 2320", wizard.Text);

                wizard.Show();
                Pick(wizard, "radPedalTranscriptionHandsFreeMode");
                Finish(wizard);
                Assert.Equal(1, reinitialized);
            }

            // Hands-free recording leaves pedal 2 on Play but turns pedal 1 into REW and pedal 3
            // into Record.
            Assert.Equal(SpeechMikeControlDeviceEvent.REW, Pedal(pool, 1));
            Assert.Equal(SpeechMikeControlDeviceEvent.Play, Pedal(pool, 2));
            Assert.Equal(SpeechMikeControlDeviceEvent.Record, Pedal(pool, 3));
        }

        [Fact]
        public void AnUnknownDeviceOrASecondFootControlIsNotConfigured()
        {
            Connect(9999);
            var page = new FootControlWizard();
            Assert.Equal(enDevConfWizResult.UnknownLFHNumber, page.GetDeviceInfo());

            // With the VEC vendor ID, the result is VECDeviceConnected even though the number 9999
            // is still unknown.
            FootControlDevice.Connected[0].VendorID = FootControlWizard.VECVendorID;
            Assert.Equal(enDevConfWizResult.VECDeviceConnected, page.GetDeviceInfo());

            Connect(2330);
            // A second connected device gives TooManyDevicesConnected.
            Assert.Equal(enDevConfWizResult.TooManyDevicesConnected, page.GetDeviceInfo());
        }

        [Fact]
        public void TheDeviceTypeTellsASpeechOneFromASpeechMikeAndAFootControl()
        {
            using (var wizard = new DCWizard())
            {
                // 6001 counts as SpeechOne and not as SpeechMike, 3500 as SpeechMike, and 2330 as
                // neither.
                Assert.True(wizard.IsSpeechOneDevice(6001));
                Assert.False(wizard.IsSpeechMikeDevice(6001));
                Assert.True(wizard.IsSpeechMikeDevice(3500));
                Assert.False(wizard.IsSpeechOneDevice(2330));
                Assert.False(wizard.IsSpeechMikeDevice(2330));
            }
        }
    }
}
