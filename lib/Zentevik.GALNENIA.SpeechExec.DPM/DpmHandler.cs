/*
 * Connects the suite to one recorder at a time. A timer thread polls for the device, keeps what it
 * finds under a lock, and reports each appearance or loss through the connection events, on the
 * host's window thread when one is given. One DpmDeviceSettings instance holds the editable
 * settings: files load into and save from it, and transfers fill it from the device or write it to
 * the device, always leaving out the device's own keys. PIN, PUK, encryption key and reset work on
 * the device's settings directly, and the settings form calls back through the internal
 * on-methods, which forward to host events. Polling starts with Initialize and stops with
 * Deinitialize.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using Dpm.Device;
using Zentevik.GALNENIA.SpeechExec.DPM.Enums;
using Zentevik.GALNENIA.SpeechExec.DPM.Exceptions;
using Zentevik.GALNENIA.SpeechExec.DPM.Forms;
using Zentevik.GALNENIA.SpeechExec.DPM.Helpers;
using Zentevik.GALNENIA.SpeechExec.DPM.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.DPM
{
    /// <summary>
    /// The connection to a Digital Pocket Memo: watches for the device, holds the current set of device settings
    /// (imported from and exported to settings files, transferred to and from the device) and runs the settings dialogs.
    /// </summary>
    public class DpmHandler : IDpmHandler, IDPMAnalyticsInfo
    {
        /// <summary>
        /// The constructor starts PINChangeAttemptNumber at this value.
        /// </summary>
        public const int PIN_CHANGE_MAX_ATTEMPTS_COUNT = 3;
        /// <summary>
        /// The id that every connection event from the poller carries, since only one device is
        /// held.
        /// </summary>
        private const int DEVICE_ID = 1;
        /// <summary>
        /// Poll period in milliseconds; the first poll comes after half of it, 1000 ms after
        /// Initialize.
        /// </summary>
        private const int POLL_INTERVAL = 2000;

        // Settings that belong to the device itself and are never part of a settings file.
        private static readonly string[] DEVICE_KEYS = { "Firmware", "FirmwareBuild", "MAC", "ThirdParty", "PIN", "PUK", "EncryptionKey", "Clock" };

        /// <summary>
        /// Guards m_device, which the timer thread writes while callers on other threads read it.
        /// </summary>
        private readonly object m_lock = new object();
        private DpmDevice m_device;
        private System.Threading.Timer m_pollTimer;
        /// <summary>
        /// Keyword-1 author text for ApplyDefaultSettings when no active author is given; set by
        /// Initialize.
        /// </summary>
        private string m_defaultAuthorText;
        /// <summary>
        /// Author passed by onAcceptEncryption when the dialog supplies none.
        /// </summary>
        private string m_activeAuthor;

        public DpmHandler()
        {
            // The settings write back through writeSettingsToDevice, so ModifyKeyword1 can send
            // them to the connected device.
            DeviceSettings = new DpmDeviceSettings(writeSettingsToDevice);
            PINChangeAttemptNumber = PIN_CHANGE_MAX_ATTEMPTS_COUNT;
        }

        public event DeviceReadyEvent DeviceConnected;
        public event DeviceReadyEvent DeviceReady;
        public event DeviceDisconnectedEvent DeviceDisconnected;
        public event Action<IDPMAnalyticsInfo> DeviceReadyWithAnalyticsInfo;
        /// <summary>Raised when a device got connected; the host calls OnDeviceReady on its UI thread.</summary>
        public event Action<int> DPMEventDeviceReady;
        public event Func<int> RequestNumberOfDpms;
        /// <summary>
        /// Asked on the watcher's thread for the window on whose thread the connection events are raised. While it gives
        /// no window with a handle, a change of the connection is not taken, so it is reported once the window is there.
        /// Without a handler the events are raised on the watcher's thread.
        /// </summary>
        public event Func<Control> RequestSynchronizingObject;
        public event BarcodeStringScannedEvent BarcodeStringScanned;
        public event EventHandler ConfigurePINCodeButtonClicked;
        public event EventHandler ConfigurePUKCodeButtonClicked;
        public event Func<enEncryptionType, string, bool> AcceptEncryptionSettingButtonClicked;
        public event Action<bool> TransferKeywordsButtonClicked;
        public event Func<bool> DiscardEncryptionChanges;
        public event Func<enDpmDeviceType, bool> DiscardTransferSettingsToDifferentDeviceType;
        public event Action<string> ErrorDuringTransferSettings;

        public DpmDeviceSettings DeviceSettings { get; private set; }

        /// <summary>
        /// When true, the settings form shows the grid read-only, disables PIN, PUK and encryption,
        /// and leaves the settings unchanged on OK.
        /// </summary>
        public bool SettingsReadOnly { get; set; }

        public int PINChangeAttemptNumber { get; set; }

        public bool IsConnected
        {
            // A device counts as connected from the poll that found it until the poll that lost
            // it.
            get { return Device != null; }
        }

        public bool IsReady
        {
            get { return Device != null; }
        }

        public string DriveLetter
        {
            get
            {
                DpmDevice device = Device;
                // An empty string when no device is held.
                return device == null ? "" : device.Drive;
            }
        }

        /// <summary>The connected device's type; without a device, the type the current settings are for.</summary>
        public enDpmDeviceType DpmDeviceType
        {
            get
            {
                DpmDevice device = Device;
                // Reads the device's settings on every call; an absent or unknown DeviceType there
                // falls back to the settings' type.
                return device != null ? parseType(device.ReadSettings(), SettingsDeviceType) : SettingsDeviceType;
            }
        }

        public enDpmDeviceType DpmDeviceTypeUI
        {
            get { return DpmDeviceType; }
        }

        public bool IsDpm4Connected
        {
            get { return IsReady && DpmDeviceType.IsDpm4(); }
        }

        public bool IsThirdPartyDeviceConnected
        {
            get { return deviceBool("ThirdParty"); }
        }

        public string FirmwareVersion
        {
            get { return deviceValue("Firmware"); }
        }

        public string FirmwareBuildNumber
        {
            get { return deviceValue("FirmwareBuild"); }
        }

        public string MACAddress
        {
            get { return deviceValue("MAC"); }
        }

        public string LFHString
        {
            // The member name, for example DpmDeviceMobileRecorder10 for type 7.
            get { return DpmDeviceType.ToString(); }
        }

        /// <summary>Whether the connected device can be protected by PIN and PUK.</summary>
        public bool Security
        {
            get
            {
                enDpmDeviceType type = DpmDeviceType;
                return IsReady && (Dpm3Helper.IsDpm3Device(type) || Dpm3Helper.IsDpm4Device(type));
            }
        }

        public bool HasPUK
        {
            // Reads the device; no device and an empty PUK both count as no PUK.
            get { return !string.IsNullOrEmpty(deviceValue("PUK")); }
        }

        public enDownloadMode DownloadMode
        {
            // Accepts a member name or a number; a missing or unparsable value gives Automatic.
            get { return parseEnum(DeviceSettings["DownloadMode"], enDownloadMode.Automatic); }
        }

        public enDownloadFilter DownloadFilter
        {
            get { return parseEnum(DeviceSettings["DownloadFilter"], enDownloadFilter.All); }
        }

        public bool DeleteFilesAfterDownload
        {
            // Only the exact text "True" counts, so "true" or a missing entry gives false.
            get { return DeviceSettings["DeleteFilesAfterDownload"] == bool.TrueString; }
        }

        public bool ProMode
        {
            get { return DeviceSettings["ProMode"] == bool.TrueString; }
        }

        public bool IsRecordingFormatQP
        {
            // The comparison is case-sensitive, so "qp" does not count.
            get { return DeviceSettings["RecordingFormat"] == "QP"; }
        }

        public bool IsAuthorPinListUsed
        {
            get { return !string.IsNullOrEmpty(DeviceSettings["AuthorPinList"]); }
        }

        public string Keyword1String
        {
            // Content 0 is the active keyword-1 entry; the result is empty when there is none.
            get { return DeviceSettings.getKeywordContent(1, 0) ?? ""; }
        }

        private enDpmDeviceType SettingsDeviceType
        {
            // Without a valid DeviceType entry this is the enum's zero value, DpmDeviceDss.
            get { return parseType(DeviceSettings.Values, default(enDpmDeviceType)); }
        }

        private DpmDevice Device
        {
            get
            {
                // Read under the lock so callers see the device the poller last stored; callers
                // copy it into a local once and use that copy.
                lock (m_lock)
                {
                    return m_device;
                }
            }
        }

        public void Initialize(string defaultAuthorText, string activeAuthorProfileName)
        {
            m_defaultAuthorText = defaultAuthorText;
            m_activeAuthor = activeAuthorProfileName;
            // Polls on a thread-pool thread, first after 1000 ms and then every 2000 ms.
            m_pollTimer = new System.Threading.Timer(state => pollDevice(), null, POLL_INTERVAL / 2, POLL_INTERVAL);
        }

        public void Deinitialize()
        {
            if (m_pollTimer != null)
            {
                // Disposing stops further polls, but a poll that is already running still
                // completes.
                m_pollTimer.Dispose();
                m_pollTimer = null;
            }
        }

        /// <summary>Looks for the device and reports a connection or a disconnection.</summary>
        private void pollDevice()
        {
            // With a handler, polling waits until its window has a handle, because BeginInvoke
            // needs one; the change is then picked up by a later poll.
            Control ui = RequestSynchronizingObject?.Invoke();
            if (RequestSynchronizingObject != null && (ui == null || !ui.IsHandleCreated))
            {
                return;
            }
            // The search runs outside the lock, so a slow search does not block readers of Device.
            DpmDevice found = DpmDevice.Find();
            lock (m_lock)
            {
                // Only a change between no device and some device counts. If found and held are
                // both null or both set, nothing changes and the held object stays.
                if ((found == null) == (m_device == null))
                {
                    return;
                }
                m_device = found;
            }
            if (ui == null)
            {
                // Without a handler, the events fire on the timer thread.
                reportConnection(found != null);
            }
            else
            {
                // BeginInvoke queues the report on the window's thread and returns, so the poll
                // does not wait for the handlers.
                ui.BeginInvoke(new Action<bool>(reportConnection), found != null);
            }
        }

        private void reportConnection(bool connected)
        {
            if (connected)
            {
                // DeviceConnected is raised first. Then either the host gets DPMEventDeviceReady
                // and calls OnDeviceReady itself, or readiness is reported at once.
                DeviceConnected?.Invoke(DEVICE_ID);
                if (DPMEventDeviceReady != null)
                {
                    DPMEventDeviceReady(DEVICE_ID);
                }
                else
                {
                    OnDeviceReady(DEVICE_ID);
                }
            }
            else
            {
                DeviceDisconnected?.Invoke(DEVICE_ID);
            }
        }

        public void OnDeviceReady(int id)
        {
            // The device may be gone by the time this runs; then nothing is raised.
            if (!IsReady)
            {
                return;
            }
            DeviceReady?.Invoke(id);
            DeviceReadyWithAnalyticsInfo?.Invoke(this);
        }

        public void DisplaySymbol(enSymbol symbol)
        {
            DpmDevice device = Device;
            // Without a device the symbol is dropped instead of throwing.
            if (device != null)
            {
                device.ShowSymbol((int)symbol);
            }
        }

        public void SynchronizeDateTime()
        {
            // Throws DeviceNotFoundException without a device; the device clock is set to local
            // time.
            requireDevice().SetClock(DateTime.Now);
        }

        public string getTempSettFile()
        {
            // A fixed name in the user's temp folder, so repeated calls share one file.
            return Path.Combine(Path.GetTempPath(), "dpm_temp.ini");
        }

        /// <summary>Loads the settings file; with bImportToDPM the settings then go to the device.</summary>
        public void ImportSettings(string file, bool bImportToDPM)
        {
            // A failed load leaves the current settings as they were, and nothing is sent.
            DeviceSettings.Load(file);
            if (bImportToDPM)
            {
                TransferSettingsToDevice();
            }
        }

        /// <summary>Saves the settings to the file; with bExportFromDPM the device's settings are read first.</summary>
        public void ExportSettings(string file, bool bExportFromDPM)
        {
            if (bExportFromDPM)
            {
                // Read first, so the file holds the device's values without its own keys.
                TransferSettingsFromDevice();
            }
            DeviceSettings.Save(file);
        }

        public void TransferSettingsFromDevice()
        {
            Dictionary<string, string> values = requireDevice().ReadSettings();
            // Cleared before copying, so a setting absent on the device does not survive.
            // DeviceType is copied too, so the settings then match the device's type.
            DeviceSettings.Clear();
            foreach (var pair in values)
            {
                // Device-owned keys in DEVICE_KEYS stay out of the editable settings.
                if (Array.IndexOf(DEVICE_KEYS, pair.Key) < 0)
                {
                    DeviceSettings[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>Writes the settings to the device; false when they are for another device type and are not sent.</summary>
        public bool TransferSettingsToDevice()
        {
            DpmDevice device = requireDevice();
            // The device's own DeviceType, or the settings' type when the device reports none, is
            // compared with the type the settings were made for.
            enDpmDeviceType deviceType = parseType(device.ReadSettings(), SettingsDeviceType);
            if (deviceType != SettingsDeviceType)
            {
                // With no handler, or a handler that chooses to discard, nothing is written and
                // the result is false. For example, settings for type 7 on a type 12 device with
                // no handler return false.
                if (DiscardTransferSettingsToDifferentDeviceType == null || DiscardTransferSettingsToDifferentDeviceType(SettingsDeviceType))
                {
                    return false;
                }
                // The settings now carry the device's type, so a later transfer finds no mismatch.
                DeviceSettings["DeviceType"] = ((int)deviceType).ToString();
            }
            writeSettingsToDevice(DeviceSettings);
            return true;
        }

        private void writeSettingsToDevice(DpmDeviceSettings settings)
        {
            DpmDevice device = requireDevice();
            Dictionary<string, string> values = device.ReadSettings();
            var written = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Device-owned keys are copied from the device, so a settings write never takes PIN,
            // PUK, key or firmware values from the settings.
            foreach (string key in DEVICE_KEYS)
            {
                if (values.ContainsKey(key))
                {
                    written[key] = values[key];
                }
            }
            foreach (var pair in settings.Values)
            {
                if (Array.IndexOf(DEVICE_KEYS, pair.Key) < 0)
                {
                    written[pair.Key] = pair.Value;
                }
            }
            // Set last, so the device keeps its own type even when the settings name another:
            // settings with DeviceType 7 on a device reporting 12 still write 12.
            if (values.ContainsKey("DeviceType"))
            {
                written["DeviceType"] = values["DeviceType"];
            }
            device.WriteSettings(written);
        }

        /// <summary>Replaces the settings with a starting set for the device type.</summary>
        public void ApplyDefaultSettings(enDpmDeviceType deviceType, StringCollection keywordPropertyNames, string activeAuthorProfileName, StringCollection keyword2Contents)
        {
            // Everything not set below is dropped, including settings loaded or read earlier.
            DeviceSettings.Clear();
            DeviceSettings["DeviceType"] = ((int)deviceType).ToString();
            for (int i = 0; i < keywordPropertyNames.Count; i++)
            {
                // Names map to keywords counted from 1: the names Author, Worktype give
                // Keyword1Name=Author and Keyword2Name=Worktype.
                DeviceSettings["Keyword" + (i + 1) + "Name"] = keywordPropertyNames[i];
            }
            // An empty or missing author uses the default text from Initialize; before Initialize
            // that text is null, which removes the entry.
            DeviceSettings.setKeywordContent(1, 0, string.IsNullOrEmpty(activeAuthorProfileName) ? m_defaultAuthorText : activeAuthorProfileName);
            for (int i = 0; i < keyword2Contents.Count; i++)
            {
                // Keyword 2's contents keep their order, starting at Content0.
                DeviceSettings.setKeywordContent(2, i, keyword2Contents[i]);
            }
        }

        public void ApplyDefaultSettingsForDpm4(enDpmDeviceType deviceType, StringCollection keywordPropertyNames, string activeAuthorProfileName, StringCollection keyword2Contents)
        {
            ApplyDefaultSettings(deviceType, keywordPropertyNames, activeAuthorProfileName, keyword2Contents);
            // DPM4 defaults are the common defaults plus ProMode set to True.
            DeviceSettings["ProMode"] = bool.TrueString;
        }

        public void ApplyRecordingProfileDefaultsForDpm4(enDpmDeviceType deviceType)
        {
            DeviceSettings["RecordingFormat"] = "DSS";
        }

        public void SetRecordingFormatToQP()
        {
            DeviceSettings["RecordingFormat"] = "QP";
            // Written only when a device is held; otherwise the change stays in the settings.
            if (IsReady)
            {
                writeSettingsToDevice(DeviceSettings);
            }
        }

        /// <summary>Sets a content of a keyword (keyword and index from 0); content 0 of keyword 0 is the author.</summary>
        public void setKeywordContentString(int keyword, int index, string value)
        {
            // Callers count keywords from 0 and the settings count from 1, so keyword 0, index 2
            // sets Keyword1Content2; a null value removes it.
            DeviceSettings.setKeywordContent(keyword + 1, index, value);
        }

        /// <summary>Sets the device's PIN; with a PUK on the device the PUK must be given. False when the PUK is wrong.</summary>
        public bool setPIN(string puk, string pin)
        {
            DpmDevice device = requireDevice();
            // Works on the device's full settings, not the editable ones, since PIN and PUK belong
            // to the device.
            Dictionary<string, string> values = device.ReadSettings();
            string storedPuk;
            // A stored, non-empty PUK must match exactly; when the device has no PUK, any puk
            // argument is accepted.
            if (values.TryGetValue("PUK", out storedPuk) && storedPuk.Length > 0 && storedPuk != puk)
            {
                return false;
            }
            values["PIN"] = pin;
            device.WriteSettings(values);
            return true;
        }

        /// <summary>Sets the device's PUK; a PUK can be set once.</summary>
        public void setPUK(string puk)
        {
            // Checked before the device is required: with no device, HasPUK is false and
            // requireDevice then throws DeviceNotFoundException.
            if (HasPUK)
            {
                throw new InvalidOperationException("The device already has a PUK.");
            }
            DpmDevice device = requireDevice();
            Dictionary<string, string> values = device.ReadSettings();
            values["PUK"] = puk;
            device.WriteSettings(values);
        }

        /// <summary>Replaces the device's encryption key; ArgumentException when the current key is not the device's.</summary>
        public void setEncryptionKey(string currentKey, string newKey)
        {
            DpmDevice device = requireDevice();
            Dictionary<string, string> values = device.ReadSettings();
            string storedKey;
            values.TryGetValue("EncryptionKey", out storedKey);
            // Null and empty count as the same key, so with no stored key a null or empty
            // currentKey passes.
            if ((storedKey ?? "") != (currentKey ?? ""))
            {
                throw new ArgumentException("The current encryption key is wrong.");
            }
            values["EncryptionKey"] = newKey ?? "";
            device.WriteSettings(values);
        }

        /// <summary>Puts the device back to its factory settings; false when a PUK protects it.</summary>
        public bool ResetDevice()
        {
            DpmDevice device = requireDevice();
            // The device is required first, so having no device throws instead of returning false.
            if (HasPUK)
            {
                return false;
            }
            Dictionary<string, string> values = device.ReadSettings();
            var kept = new Dictionary<string, string>();
            // Only identity and type entries survive; the PIN, encryption key, clock and all
            // editable settings are left out of what is written.
            foreach (string key in new[] { "DeviceType", "Firmware", "FirmwareBuild", "MAC", "ThirdParty" })
            {
                if (values.ContainsKey(key))
                {
                    kept[key] = values[key];
                }
            }
            device.WriteSettings(kept);
            return true;
        }

        public DialogResult ShowSettingsDialog(DpmSettingsDialogArgs args)
        {
            return showDialog(args, false);
        }

        public DialogResult ShowWizardDialog(DpmSettingsDialogArgs args)
        {
            return showDialog(args, true);
        }

        private DialogResult showDialog(DpmSettingsDialogArgs args, bool wizard)
        {
            // The form is disposed when the modal call returns, whatever the result.
            using (var dlg = new FrmDpmSettings(this, args, wizard))
            {
                return dlg.ShowDialog(args.Owner);
            }
        }

        internal void onConfigurePINCode(object sender)
        {
            ConfigurePINCodeButtonClicked?.Invoke(sender, EventArgs.Empty);
        }

        internal void onConfigurePUKCode(object sender)
        {
            ConfigurePUKCodeButtonClicked?.Invoke(sender, EventArgs.Empty);
        }

        internal bool onAcceptEncryption(enEncryptionType encryptionType, string authorProfileName)
        {
            // No handler means not accepted. A null author falls back to the one from Initialize,
            // because the settings-dialog args carry none.
            return AcceptEncryptionSettingButtonClicked != null && AcceptEncryptionSettingButtonClicked(encryptionType, authorProfileName ?? m_activeAuthor);
        }

        /// <summary>True when the user keeps unapplied encryption changes (the dialog stays open).</summary>
        internal bool onDiscardEncryptionChanges()
        {
            // No handler means false, so OK goes ahead.
            return DiscardEncryptionChanges != null && DiscardEncryptionChanges();
        }

        /// <summary>Writes the keywords to the device and reports the result.</summary>
        internal void onTransferKeywords()
        {
            bool success = false;
            try
            {
                // May ask the host about a device type mismatch before returning.
                success = TransferSettingsToDevice();
            }
            catch (ExDpmComException ex)
            {
                // A settings or device error goes to ErrorDuringTransferSettings with its code,
                // and TransferKeywordsButtonClicked is not raised.
                ErrorDuringTransferSettings?.Invoke(ex.ErrorString);
                return;
            }
            catch (Exception)
            {
            }
            // Raised with true only when the settings were written.
            TransferKeywordsButtonClicked?.Invoke(success);
        }

        private DpmDevice requireDevice()
        {
            // One snapshot of the held device, so a disconnect between the check and the use
            // cannot produce null here.
            DpmDevice device = Device;
            if (device == null)
            {
                throw new DeviceNotFoundException();
            }
            return device;
        }

        private string deviceValue(string key)
        {
            DpmDevice device = Device;
            string value = null;
            if (device != null)
            {
                // Reads all settings from the device on each call; a missing key leaves value
                // null.
                device.ReadSettings().TryGetValue(key, out value);
            }
            // No device or no such key gives an empty string, never null.
            return value ?? "";
        }

        private bool deviceBool(string key)
        {
            return deviceValue(key) == bool.TrueString;
        }

        private static enDpmDeviceType parseType(IEnumerable<KeyValuePair<string, string>> values, enDpmDeviceType fallback)
        {
            foreach (var pair in values)
            {
                int id;
                // The key is matched without case and the value must be a defined member: "7"
                // gives DpmDeviceMobileRecorder10, while "99" or "x" gives the fallback.
                if (string.Equals(pair.Key, "DeviceType", StringComparison.OrdinalIgnoreCase) && int.TryParse(pair.Value, out id)
                    && Enum.IsDefined(typeof(enDpmDeviceType), id))
                {
                    return (enDpmDeviceType)id;
                }
            }
            return fallback;
        }

        private static T parseEnum<T>(string value, T fallback) where T : struct
        {
            T ret;
            // Enum.TryParse accepts member names in matching case, or numbers; null or anything
            // else gives the fallback.
            return value != null && Enum.TryParse(value, out ret) ? ret : fallback;
        }
    }
}
