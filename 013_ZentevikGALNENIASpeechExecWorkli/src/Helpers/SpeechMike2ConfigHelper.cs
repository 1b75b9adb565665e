

/*
 * Keeps one shared instance that owns a device configuration wizard object. It connects the device
 * manager's barcode, connect and disconnect events to the top-most form and the main toolbar, and
 * gives the wizard callbacks for hands-free mode and audio re-initialisation. Call initialize
 * first to create the instance and subscribe, and deinitialize last to deactivate the device,
 * unsubscribe and clear it. Most members rely on the wizard object existing in between. Connected
 * devices are sorted by number into unsupported kinds, and a warning lists those kinds until user
 * settings suppress them. A small UnsupportedDevice class carries a kind and a number and renders
 * one line of that warning.
 */
using Zentevik.GALNENIA.SpeechExec.Analytics;
using Zentevik.GALNENIA.SpeechExec.AudioManager;

using SpExec.Common.Environment;
using SpExec.Core.UI;
using SpExec.Functionality.Main;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using GALNENIA = Zentevik.GALNENIA.SpeechExec;
using PSPAM = Zentevik.GALNENIA.SpeechExec.AudioManager;
using GALNENIACom = Zentevik.GALNENIA.SpeechExec.Common;
using PSPCORE = Zentevik.GALNENIA.SpeechExec.Core;
using PSPCTRL = Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using PSPDCW = Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard;
using PSPDPM = Zentevik.GALNENIA.SpeechExec.DPM;
using PSPUICom = Zentevik.GALNENIA.SpeechExec.UICommon;
using PSPWLRes = Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using WF = Zentevik.GALNENIA.SpeechExec.Worklist.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    /// <summary>
    /// Singleton class that handles all SpeechMike configuration interaction with Worklist
    /// </summary>
    internal sealed class SpeechMike2ConfigHelper
    {
        
        private static SpeechMike2ConfigHelper m_I = null;

        /// <summary>
        /// DCWizard object used to handle actions related to the Device Configuration Wizard module.
        /// </summary>
        private PSPDCW.DCWizard m_mikeWiz = null;

        #region Constructor, other internal members

        /// <summary>
        /// This constructor it NOT INTENDED to be used by the end-user, objects of this type
        /// should only be instantiated using this pattern:
        /// <code>
        ///     SpeechMike2ConfigHelper.initialize();
        ///     ... use methods ...
        ///     SpeechMike2ConfigHelper.deinitialize();
        /// </code>
        /// </summary>
        private SpeechMike2ConfigHelper()
        {
        }


        /// <summary>
        /// DO NOT USE
        /// </summary>
        internal static SpeechMike2ConfigHelper I
        {
            get
            {
                return m_I;
            }
        }


        internal static void initialize()
        {
            // Tearing down any existing instance first means a repeated initialize removes the old
            // handlers from the shared device manager before subscribing new ones, instead of
            // leaving two sets of handlers attached.
            deinitialize();

            m_I = new SpeechMike2ConfigHelper();
            try
            {
                // If creating the wizard or any subscription throws, the catch tears down the
                // partial instance so m_I is null again, then rethrows the original exception to
                // the caller.
                m_I.initMike2Obj();
            }
            catch
            {
                deinitialize();
                throw;
            }
        }


        internal static void deinitialize()
        {
            if (m_I != null)
            {
                // With no wizard object there are no subscriptions left to remove, so only the
                // static reference is cleared.
                if (m_I.IsMikeObjValid)
                {
                    // The device is deactivated while the handlers are still attached, and only
                    // then are the events unsubscribed and the wizard released.
                    m_I.deactivateMike();
                    m_I.deinitMike2Obj();
                }

                m_I = null;
            }
        }

        #endregion


        #region Public methods

        internal void deactivateMike()
        {
            if (IsMikeObjValid)
            {
                // Errors from the device manager are only logged, so teardown and mode switches
                // carry on even when the device cannot be reached.
                try
                {
                    PSPAM.SpeechMikeManager.I.Deactivate();
                }
                catch (Exception ex)
                {
                    Trace.LogError("deactivateMike: " + ex.Message);
                }
            }
        }


        internal void activateMike()
        {
            if (IsMikeObjValid)
            {
                try
                {
                    PSPAM.SpeechMikeManager.I.Activate();
                }
                catch (Exception ex)
                {
                    Trace.LogError("activateMike: " + ex.Message);
                }
            }
        }


        /// <summary>
        /// Resets the EEPROM of the connected Speech Mike device
        /// </summary>
        internal void resetConnectedSpeechMikeDevice(PSPAM.Enums.SpeechMikeDeviceType deviceTpye)
        {
            // Without the wizard object there is nothing to reset; the method returns with no
            // message and no cursor change.
            if (!IsMikeObjValid)
            {
                return;
            }

            try
            {
                // The wait cursor is set on the top-most form, and the finally block restores the
                // default cursor whether the reset succeeds, fails or throws.
                WF.FormManager.I.TopMostForm.FormCursor = Cursors.WaitCursor;

                // Only the successful result shows a confirmation; any other result ends silently,
                // while exceptions are logged and shown as an error dialog.
                if (m_mikeWiz.ResetDevice(deviceTpye) == PSPDCW.enDevConfWizResult.enWizardSuccessful)
                {
                    MessageBox.Show(PSPUICom.Resources.UICommonStrings.MESSAGE_RESET_DEVICE_SUCCESSFUL,
                                    PSPUICom.Resources.UICommonStrings.FORM_TITLE_RESET_DEVICE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                ErrorHelper.ShowErrorMessage(ex);
            }
            finally
            {
                WF.FormManager.I.TopMostForm.FormCursor = Cursors.Default;
            }
        }


        /// <summary>
        /// Shows the speech mike device config wizard class
        /// </summary>
        internal void showSpeechMikeDeviceConfigWizard(PSPAM.Enums.SpeechMikeDeviceType deviceType)
        {
            // Requires initialize to have run, since unlike the reset method this does not check
            // IsMikeObjValid before using the wizard.
            m_mikeWiz.ShowWizard(WF.FormManager.I.TopMostForm, deviceType, false);
        }


        /// <summary>
        /// Shows the foot control wizard
        /// </summary>
        internal void showFootControlDeviceConfigWizard(bool openedFromNewUserWizard = false)
        {
            // Opens the same wizard for the foot control type and passes the flag through, so the
            // wizard can tell it was opened from the new-user wizard.
            m_mikeWiz.ShowWizard(WF.FormManager.I.TopMostForm, PSPAM.Enums.SpeechMikeDeviceType.FootControlUsb, openedFromNewUserWizard);
        }

        /// <summary>
        /// Shows at most one modal warning listing the unsupported devices whose kind is still
        /// enabled, then records in user settings that each listed kind should not be shown again.
        /// Example: with the DPM3 warning already suppressed and an array holding one SpeechMike2
        /// and one DPM3 entry, only the SpeechMike2 line is listed and only its setting is set to
        /// true.
        /// </summary>
        internal void ShowUnsupportedDeviceWarningIfNeeded(UnsupportedDevice[] devices)
        {
            // With this fixed to false, VEC entries are never listed and this method never writes
            // the VEC timestamp setting.
            var showVEC = false; // Make configurable when needed
            // A kind is shown while its do-not-show-again setting is still false.
            var showDPM3 = PSPCTRL.UserSettController.I.getBoolItem(GALNENIACom.Constants.SettingIDs.DPM_DPM3WarningDoNotShowAgain).BoolValue == false;            
            var showSpeechMike2 = PSPCTRL.UserSettController.I.getBoolItem(GALNENIACom.Constants.SettingIDs.SpeechM_SpeechMike2WarningDoNotShowAgain).BoolValue == false;
            // When every kind is suppressed the device array is not examined at all.
            if (!showVEC && !showDPM3 && !showSpeechMike2)
                return;

            var foundVEC = false;
            var foundDPM3 = false;
            var foundSpeechMike2 = false;

            var strDevices = "";
            // Each matching entry appends its ToString text, which ends in a newline, so
            // strDevices becomes one line per device.
            foreach (var device in devices)
            {                
                if (device.DeviceType == UnsupportedDeviceType.VECFootControl && showVEC)
                {
                    strDevices += device?.ToString();
                    foundVEC = true;
                }
                else if (device.DeviceType == UnsupportedDeviceType.DPM3 && showDPM3)
                {
                    strDevices += device?.ToString();
                    foundDPM3 = true;
                }
                else if (device.DeviceType == UnsupportedDeviceType.SpeechMike2 && showSpeechMike2)
                {
                    strDevices += device?.ToString();
                    foundSpeechMike2 = true;
                }
            }

            // If no entry matched an enabled kind, no dialog is created.
            if (!foundVEC && !foundDPM3 && !foundSpeechMike2)
                return;

            var vecw = new PSPDCW.Controls.VECWarning();
            vecw.UnsupportedDevices = strDevices;

            var wnd = new PSPDPM.Windows.WndAutoDismiss();
            wnd.Title = PSPDCW.Resources.DevConfWizResources.TitleVECWarning;
            wnd.Image = System.Drawing.SystemIcons.Information;
            wnd.AutoDismissTimeInSeconds = 0; // No auto-dimissable
            wnd.IsCancelButtonVisible = false; // No cancel button
            wnd.Content = vecw;
            // The dialog is modal and owned by the main form, so the settings below are written
            // only after the user closes it.
            wnd.ShowDialog(WorklistMainClass.I.MainForm.Handle);

            if (foundVEC)
            {
                // The VEC setting stores a UTC timestamp as an invariant-culture string rather
                // than a bool.
                string sCurrentTimeStamp = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
                PSPCTRL.UserSettController.I.setStringItemValue(GALNENIACom.Constants.SettingIDs.FootC_VECWarningDoNotShowAgain, sCurrentTimeStamp);
            }
            if (foundDPM3)
            {
                PSPCTRL.UserSettController.I.setBoolItemValue(GALNENIACom.Constants.SettingIDs.DPM_DPM3WarningDoNotShowAgain, true);
            }
            if (foundSpeechMike2)
            {
                PSPCTRL.UserSettController.I.setBoolItemValue(GALNENIACom.Constants.SettingIDs.SpeechM_SpeechMike2WarningDoNotShowAgain, true);
            }            
        }

        /// <summary>
        /// Queries device info index by index and classifies each device by its number. The
        /// SpeechMike2 and DPM3 kinds are added at most once each, carrying the first matching
        /// device's number. The vendor check adds one entry per matching device with number 0, so
        /// its ToString omits the parentheses.
        /// </summary>
        internal UnsupportedDevice[] GetUnsupportedDevices() 
        {
            List<UnsupportedDevice> devices = new List<UnsupportedDevice>();

            var footControlDevsCount = PSPAM.SpeechMikeManager.I.GetNumberOfDevices(PSPAM.Enums.SpeechMikeDeviceType.FootControlUsb);
            var allDevs = (PSPAM.Enums.SpeechMikeDeviceType)(-1); // All dev types
            var allDevsCount = PSPAM.SpeechMikeManager.I.GetNumberOfDevices(allDevs);
            var recordersCount = PSPAM.SpeechMikeManager.I.GetNumberOfDevices(PSPAM.Enums.SpeechMikeDeviceType.DictationDeviceUsb);

            PSPAM.SpeechMikeDeviceInfo deviceInfo = null;
            // The loop bound is the sum of the three counts, and any index for which GetDeviceInfo
            // returns null is skipped.
            for (var i = 0; i < footControlDevsCount + allDevsCount + recordersCount; ++i)
            {
                deviceInfo = PSPAM.SpeechMikeManager.I.GetDeviceInfo(i);
                if (deviceInfo != null)
                {
                    // The number lists are checked before the vendor ID, so a device matching a
                    // list is never also added as a vendor entry.
                    if (IsSpeechMike2Device(deviceInfo.LFHNumber))
                    {
                        if (!devices.Any(x => x.DeviceType == UnsupportedDeviceType.SpeechMike2))
                        {
                            devices.Add(new UnsupportedDevice(UnsupportedDeviceType.SpeechMike2, deviceInfo.LFHNumber));
                        }
                    }
                    else if (IsDpm3Device(deviceInfo.LFHNumber))
                    {
                        if (!devices.Any(x => x.DeviceType == UnsupportedDeviceType.DPM3))
                        {
                            devices.Add(new UnsupportedDevice(UnsupportedDeviceType.DPM3, deviceInfo.LFHNumber));
                        }
                    }
                    else if (deviceInfo.VendorID == 0x5f3)
                    {
                        devices.Add(new UnsupportedDevice(UnsupportedDeviceType.VECFootControl)); 
                    }
                }
            }

            return devices.ToArray();
        }

        #endregion


        #region Callbacks from DCWizard

        /// <summary>
        /// Invoked by the wizard, this reads the current hands-free setting from the play/record
        /// controller.
        /// </summary>
        private bool mikeWiz_GetHandsFreeMode()
        {
            return PSPCTRL.PlayRecController.I.AudioSettings_HandsFreeMode;
        }


        /// <summary>
        /// Returns false after showing and logging the error, so the wizard can tell the setting
        /// was not applied; otherwise it returns true.
        /// </summary>
        private bool mikeWiz_SetHandsFreeMode(bool bHandsFreeMode)
        {
            try
            {
                PSPCTRL.PlayRecController.I.AudioSettings_HandsFreeMode = bHandsFreeMode;
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowErrorMessage(ex);
                Trace.LogError(ex);
                return false;
            }

            return true;
        }
        
        
        private void mikeWiz_ReInitializeAudioControl()
        {
            PSPCTRL.PlayRecController.I.ReInitializeAudioControl();
        }


        #endregion


        #region Properties

        /// <summary>
        /// Gets the footcontrol pedal style
        /// </summary>
        internal PSPDCW.enFootControlPedalStyle FootControlPedalStyle
        {
            get
            {
                // Exceptions from the wizard reach the caller unchanged; the unknown style is
                // returned only if the call itself returns it.
                PSPDCW.enFootControlPedalStyle enPedalStyle = PSPDCW.enFootControlPedalStyle.enUnknownPedalStyle;
                try
                {
                    enPedalStyle = m_mikeWiz.GetFootControlPedalStyle();
                }
                catch
                {
                    throw;
                }
                return enPedalStyle;
            }
        }


        /// <summary>
        /// Builds the about-box line from the wizard's device name, firmware and serial number,
        /// replacing each missing piece with "-". It chooses the SpeechOne wording only when that
        /// device is the single one connected.
        /// </summary>
        internal string ConnectedSpeechMikeInfo
        {
            get
            {
                try
                {
                    PSPDCW.DeviceInfo devInfo = new PSPDCW.DeviceInfo();
                    m_mikeWiz.GetDeviceInfo(out devInfo);

                    if (devInfo != null)
                    {
                        PSPDCW.DeviceInfo deviceInfo = devInfo;
                        var firmwareVersion = deviceInfo.FirmwareVersion;
                        var deviceName = deviceInfo.DeviceName;
                        var serialNumber = deviceInfo.SerialNumber;

                        // Firmware is also shown as "-" under terminal services, even when the
                        // device reports a version.
                        if (String.IsNullOrEmpty(firmwareVersion) || PSPCORE.ObjectFactory.GetInstance<global::SpeechExec.Core.WinAPI.WinApiFunctionality>().IsRunningInTerminalServices)
                        {
                            firmwareVersion = "-";
                        }
                        if (String.IsNullOrEmpty(deviceName))
                        {
                            deviceName = "-";
                        }
                        if (String.IsNullOrEmpty(serialNumber))
                        {
                            serialNumber = "-";
                        }

                        // User only sees SpeechOne wording when:
                        // 1. 1x a SpeechOne device is connected
                        // 2. 0x different GALNENIA devices are connected
                        string format = IsSingleSpeechOneConnectedNoOtherSpeechMikes() ? PSPWLRes.WLStrings.SPEECHONE_ABOUT_BOX_INFO :
                                                                                         PSPWLRes.WLStrings.SPEECHMIKE_ABOUT_BOX_INFO;

                        // Arguments are passed as name, firmware and serial, and the chosen
                        // resource string decides where each appears.
                        return String.Format(format, deviceName, firmwareVersion, serialNumber);
                    }
                }
                catch (Exception ex)
                {
                    Trace.LogError("Error when reading connected SpMike info for about box." + ex.ToString());                    
                }
                // Reached when the wizard leaves devInfo null or any step throws; it always uses
                // the SpeechMike wording with three dashes.
                return String.Format(PSPWLRes.WLStrings.SPEECHMIKE_ABOUT_BOX_INFO, "-", "-", "-");
            }
        }


        /// <summary>
        /// Counts devices of the dictation-device type, and any exception from the device manager
        /// yields 0.
        /// </summary>
        internal int NumberOfDPMs
        {
            get
            {
                int numDevices = 0;
                try
                {
                    numDevices = PSPAM.SpeechMikeManager.I.GetNumberOfDevices(PSPAM.Enums.SpeechMikeDeviceType.DictationDeviceUsb);
                }
                catch
                {                    
                }
                return numDevices;
            }
        }
        /// <summary>
        /// A membership test on a fixed list of numbers, so any other number gives false.
        /// GetUnsupportedDevices checks it before the DPM3 list.
        /// </summary>
        private bool IsSpeechMike2Device(int lfhNumber)
        {
            switch (lfhNumber)
            {
                case 5260:
                case 5262:
                case 5270:
                case 5272:
                case 5274:
                case 5276:
                case 5280:
                case 5282:
                case 5284:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A membership test on a fixed list of numbers, so any other number gives false.
        /// </summary>
        private bool IsDpm3Device(int lfhNumber)
        {
            switch (lfhNumber)
            {
                case 9370:
                case 9375:
                case 9380:
                case 9390:
                case 9500:
                case 9520:
                case 955:
                case 9600:
                case 9620:
                    return true;
            }
            return false;
        }
        ///<summary>
        /// Check if the device is SpeechOne
        /// </summary>
        public bool IsSpeechOneDevice(int lfhNumber)
        {
            // Logs the call, then compares the number with a single fixed value.
            Trace.LogEnter("SpeechMike2ConfigHelper", "IsSpeechOneDevice", "lfhNumber: {0}", lfhNumber.ToString());
            return lfhNumber == 6001;
            
        }
        ///<summary>
        /// Check if a SpeechOne device is connected
        /// </summary>
        public bool IsSpeechOneConnected()
        {
            Trace.LogEnter("SpeechMike2ConfigHelper", "IsSpeechOneConnected");
            // True when the device manager reports at least one device of the combined SpeechOne
            // type.
            return PSPAM.SpeechMikeManager.I.GetNumberOfDevices(PSPAM.Enums.SpeechMikeDeviceType.SpeechOneCombinedDevice) > 0;
        }
        ///<summary>
        /// Check if a SpeechOne device is connected and no other GALNENIA devices are 
        /// connected
        /// </summary>
        public bool IsSingleSpeechOneConnectedNoOtherSpeechMikes()
        {
            Trace.LogEnter("SpeechMike2ConfigHelper", "IsSingleSpeechOneConnectedNoOtherSpeechMikes");
            // Only 1x GALNENIA device connected
            if(PSPAM.SpeechMikeManager.I.GetNumberOfDevices((PSPAM.Enums.SpeechMikeDeviceType)(-1)) != 1)
            {
                return false;
            }
            return IsSpeechOneConnected(); // That 1x device is a SpeechOne device
        }

        /// <summary>
        /// Returns true for null or empty input and false otherwise.
        /// </summary>
        private bool isNonInitializedSerialNummaString(string s)
        {
            if(s == null || s == "")
            {
                return true;
            }                
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the m_mikeWiz object is not null.
        /// </summary>
        private bool IsMikeObjValid
        {
            get
            {
                return (m_mikeWiz != null);
            }
        }

        #endregion


        /// <summary>
        /// Initialises the DCWizard class, and subscribes to its events.
        /// </summary>
        private void initMike2Obj()
        {
            // Because the wizard is assigned before any subscription, a failure in a later line
            // still leaves IsMikeObjValid true. The cleanup in initialize then removes whatever
            // handlers were added.
            m_mikeWiz = new PSPDCW.DCWizard();
            
            PSPAM.SpeechMikeManager.I.BarcodeScanned += OnBarcodeScanned;
            PSPAM.SpeechMikeManager.I.DeviceConnected += OnDeviceConnected;
            PSPAM.SpeechMikeManager.I.DeviceDisconnected += OnDeviceDisconnected;
            
            //subscribe callbacks needed by DCWizard
            m_mikeWiz.GetHandsFreeMode += mikeWiz_GetHandsFreeMode;
            m_mikeWiz.SetHandsFreeMode += mikeWiz_SetHandsFreeMode;
            m_mikeWiz.ReInitializeAudioControl += mikeWiz_ReInitializeAudioControl;
        }


        /// <summary>
        /// Unsubscribes from all events and releases the memory bound to DCWizard
        /// </summary>
        private void deinitMike2Obj()
        {
            if (m_mikeWiz != null)
            {
                try
                {
                    // Each removal has its own try block, so a failure on one event does not skip
                    // the remaining removals or the clearing of the wizard reference.
                    PSPAM.SpeechMikeManager.I.BarcodeScanned -= OnBarcodeScanned;
                }
                catch { }

                try
                {
                    PSPAM.SpeechMikeManager.I.DeviceConnected -= OnDeviceConnected;
                }
                catch { }

                try
                {
                    PSPAM.SpeechMikeManager.I.DeviceDisconnected -= OnDeviceDisconnected;
                }
                catch { }


                //remove subscriptions
                try
                {
                    m_mikeWiz.GetHandsFreeMode -= mikeWiz_GetHandsFreeMode;
                }
                catch { }

                try
                {
                    m_mikeWiz.SetHandsFreeMode -= mikeWiz_SetHandsFreeMode;
                }
                catch { }

                try
                {
                    m_mikeWiz.ReInitializeAudioControl -= mikeWiz_ReInitializeAudioControl;
                }
                catch { }

                // From here IsMikeObjValid is false, so activate, deactivate and reset become
                // no-ops until initialize runs again.
                m_mikeWiz = null;
            }
        }


        /// <summary>
        /// The scanned text is passed on only when the top-most form implements the barcode
        /// interface; otherwise the scan is dropped after logging.
        /// </summary>
        private void OnBarcodeScanned(string barcodeString)
        {
            Trace.LogEnter("SpeechMike2ConfigHelper", "OnBarcodeScanned", "{0}", barcodeString);

            GALNENIACom.Interfaces.IBarcodeScan barcodeScanForm = WF.FormManager.I.TopMostForm as GALNENIACom.Interfaces.IBarcodeScan;
            if (barcodeScanForm == null)
                return;

            // The arguments carry the raw scanned string plus three barcode user settings, and the
            // form decides how to use them.
            GALNENIACom.Interfaces.BarcodeScanArgs args = new GALNENIACom.Interfaces.BarcodeScanArgs(barcodeString);

            // fill in the args, so the active form can decide what to do with the data
            args.ConfirmScan = PSPCTRL.UserSettController.QuickAccess.BarCode_ConfirmScan;
            args.EventTriggeredScan = PSPCTRL.UserSettController.QuickAccess.BarCode_EnableEventTriggeredScan;
            args.ScanToPropertyIDs = PSPCTRL.UserSettController.QuickAccess.BarCode_ScanToPropertyIDs;

            // notify the top form, it is up to it to decide what to do with the data
            barcodeScanForm.NewBarcodeScanned(args);
        }

        /// <summary>
        /// Turns toolbar items on according to the kind of the connected device, using the wizard's
        /// number checks. A SpeechOne device shows its own settings item but not the generic one,
        /// and the foot control check is independent. This handler is attached only while the
        /// wizard exists, since it is unsubscribed before the wizard is cleared.
        /// </summary>
        private void OnDeviceConnected(PSPAM.SpeechMikeDeviceInfo deviceInfo)
        {
            Trace.LogEnter("SpeechMike2ConfigHelper", "OnDeviceConnected", "{0}", deviceInfo.LFHNumber);

            // The general speech mike connect event comes in first, but also fires for Footpedals and possibly other devices.
            // Therefore we want to know the exact device type of the connected device
            if (m_mikeWiz.IsSpeechMikeDevice(deviceInfo.LFHNumber) && !m_mikeWiz.IsSpeechOneDevice(deviceInfo.LFHNumber))
            {
                Worklist.WorklistMainClass.I.MainToolbarVM.SetFunctionalityVisibility(MainFunctionality.DisplaySpeechMikeSettings, true);
            }

            if (m_mikeWiz.IsSpeechOneDevice(deviceInfo.LFHNumber))
            {
                Worklist.WorklistMainClass.I.MainToolbarVM.SetFunctionalityVisibility(MainFunctionality.DisplaySpeechOneSettings, true);
            }

            if (m_mikeWiz.IsFootControlDevice(deviceInfo.LFHNumber))
            {
                WorklistMainClass.I.MainToolbarVM.SetFunctionalityVisibility(MainFunctionality.DisplayFootControlSettings, true);
            }

            try
            {
                // Telemetry failures are only logged, so they cannot undo the toolbar changes
                // above. The serial is hashed before sending, and missing serial or firmware parts
                // become null through the null-conditional calls.
                SEProTelemetry.TrackEvent(
                    Analytics.SEProTelemetryHelper.SEProTelemetryEvent_DeviceConnected,
                    ("lfh", deviceInfo.LFHNumber),
                    ("serial", deviceInfo.SerialNumber?.HashAndEncodeSerial()),
                    ("fw", deviceInfo.Firmware.Main?.FormatFirmwareVersion()),
                    ("fwPAB", deviceInfo.Firmware.AirBridge?.FormatFirmwareVersion()),
                    ("fwMobile", deviceInfo.Firmware.MobilePartMinor),
                    ("fwDock", deviceInfo.Firmware.DockPartMinor),
                    ("fwRC", deviceInfo.Firmware.RemoteControlMinor));
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }

        /// <summary>
        /// The handler receives no device details, so it recomputes toolbar visibility from the
        /// current counts. Each item is hidden when no device of its kind remains, and the foot
        /// control item is also shown again while any foot control is still present.
        /// </summary>
        private void OnDeviceDisconnected()
        {
            Trace.LogEnter("SpeechMike2ConfigHelper", "OnDeviceDisconnected");

            // Check for all speech mike devices: no device types excludes any type
            PSPAM.Enums.SpeechMikeDeviceType noDeviceTypes = (PSPAM.Enums.SpeechMikeDeviceType)(-2);
            if (PSPAM.SpeechMikeManager.I.GetNumberOfDevices(noDeviceTypes) == 0)
            {
                Worklist.WorklistMainClass.I.MainToolbarVM.SetFunctionalityVisibility(MainFunctionality.DisplaySpeechMikeSettings, false);
            }
            if (PSPAM.SpeechMikeManager.I.GetNumberOfDevices(PSPAM.Enums.SpeechMikeDeviceType.SpeechOneCombinedDevice) == 0)
            {
                Worklist.WorklistMainClass.I.MainToolbarVM.SetFunctionalityVisibility(MainFunctionality.DisplaySpeechOneSettings, false);
            }

            if (PSPAM.SpeechMikeManager.I.GetNumberOfDevices(PSPAM.Enums.SpeechMikeDeviceType.FootControlUsb) == 0)
            {
                WorklistMainClass.I.MainToolbarVM.SetFunctionalityVisibility(MainFunctionality.DisplayFootControlSettings, false);
            }
            else
            {
                WorklistMainClass.I.MainToolbarVM.SetFunctionalityVisibility(MainFunctionality.DisplayFootControlSettings, true);
            }
        }
    }

    /// <summary>
    /// Holds the kind of an unsupported device and its number, where 0 means no number was
    /// recorded, as for vendor-matched entries.
    /// </summary>
    internal class UnsupportedDevice
    {
        public UnsupportedDeviceType DeviceType { get; private set; }
        public int LFHNumber { get; private set; }
        public UnsupportedDevice(UnsupportedDeviceType deviceType)
        {
            DeviceType = deviceType;
            LFHNumber = 0;
        }

        public UnsupportedDevice(UnsupportedDeviceType deviceType, int lfhNumber)
        {
            DeviceType = deviceType;
            LFHNumber = lfhNumber;
        }

        /// <summary>
        /// Renders one warning line as "- ", the kind's name, the number in parentheses when it is
        /// non-zero, and a newline. SpeechMike2 and any unlisted kind share the SpeechMike wording.
        /// Example: a DPM3 entry with number 9380 gives "- Pocket Memo (9380)" followed by a
        /// newline.
        /// </summary>
        public override string ToString()
        {
            string name = "";
            switch (DeviceType)
            {
                case UnsupportedDeviceType.VECFootControl:
                    name = "A non-Zentevik foot control";
                    break;
                case UnsupportedDeviceType.DPM3:
                    name = "Pocket Memo";
                    break;
                case UnsupportedDeviceType.SpeechMike2:
                default:
                    name = "SpeechMike";
                    break;
            }
            string entry = "- " + name;
            if(LFHNumber != 0)
            {
                entry += " (" + LFHNumber.ToString() + ")";
            }
            entry += "\n";
            return entry;
        }
    }
}
