using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using UpdateServer;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.DPM.Enums;
using Zentevik.GALNENIA.SpeechExec.DPM.Helpers;

namespace Zentevik.GALNENIA.SpeechExec.Updater
{
    /// <summary>
    /// Checks the update server for a newer version of the application or of a device's firmware and downloads it
    /// (see stubs/UpdateServer: the server is not reachable from here and offers no update).
    /// </summary>
    public class SoftwareUpdater
    {
        public delegate void DownloadProgressEventHandler(string strFilename, int progressPercent, ref bool bCancelDownload);
        public delegate void UpdateCompleteEventHandler(object sender, UpdateCompleteEventArgs e);
        public delegate void QueryDownloadUpdateEventHandler(QueryDownloadUpdateEventArgs e);

        public event DownloadProgressEventHandler OnDownloadProgress;
        public event UpdateCompleteEventHandler OnUpdateComplete;
        public event QueryDownloadUpdateEventHandler OnQueryDownloadUpdate;

        public bool DownloadAsync { get; set; }
        /// <summary>The update configuration file naming the product to check for ("" for the default one).</summary>
        public string LocalConfigFile { get; set; }
        public bool ShowUI { get; set; }
        public ProxySettings Proxy { get; set; }
        public UpdaterErrorInformation ErrorInformation { get; private set; }

        /// <summary>Whether a newer version of the application is offered.</summary>
        public bool CheckForUpdates(IWin32Window owner, out bool connectionError)
        {
            connectionError = false;
            ErrorInformation = UpdaterErrorInformation.None;
            return findApplicationUpdate() != null;
        }

        /// <summary>Downloads a newer version of the application if one is offered and the user agrees; false when there is none.</summary>
        public bool CheckForUpdatesAndDownload(IWin32Window owner)
        {
            return download(findApplicationUpdate());
        }

        public bool CheckForDpmFirmwareUpdates(IWin32Window owner, enDpmDeviceType deviceType, string firmware, string firmwareBuild, string macAddress, out bool connectionError)
        {
            connectionError = false;
            ErrorInformation = UpdaterErrorInformation.None;
            return findFirmwareUpdate(deviceType, firmware, firmwareBuild) != null;
        }

        public bool CheckForDpmFirmwareUpdatesAndDownload(IWin32Window owner, enDpmDeviceType deviceType, string firmware, string firmwareBuild)
        {
            return download(findFirmwareUpdate(deviceType, firmware, firmwareBuild));
        }

        /// <summary>Firmware updates exist for the recorders of the last two generations with a known firmware version.</summary>
        public static bool IsFirmwareUpdatePossible(enDpmDeviceType deviceType, string firmware)
        {
            return !string.IsNullOrEmpty(firmware) && (Dpm3Helper.IsDpm3Device(deviceType) || Dpm3Helper.IsDpm4Device(deviceType));
        }

        /// <summary>Starts the downloaded installer.</summary>
        public static void StartInstallation(UpdateCompleteEventArgs updateResults)
        {
            if (updateResults != null && updateResults.Binaries != null && updateResults.Binaries.Count > 0)
            {
                Process.Start(updateResults.Binaries[0] as string);
            }
        }

        private string findApplicationUpdate()
        {
            string product = string.IsNullOrEmpty(LocalConfigFile) ? Assembly.GetEntryAssembly()?.GetName().Name : LocalConfigFile;
            return UpdateServerClient.FindUpdate(product, Assembly.GetEntryAssembly()?.GetName().Version.ToString());
        }

        private string findFirmwareUpdate(enDpmDeviceType deviceType, string firmware, string firmwareBuild)
        {
            return IsFirmwareUpdatePossible(deviceType, firmware) ? UpdateServerClient.FindUpdate(deviceType.ToString(), firmware + "." + firmwareBuild) : null;
        }

        /// <summary>Asks the user (QueryDownloadUpdate) and reports the result (UpdateComplete); the offered file is kept as it is named.</summary>
        private bool download(string address)
        {
            if (address == null)
            {
                return false;
            }
            var query = new QueryDownloadUpdateEventArgs(address) { DownloadUpdate = !ShowUI };
            OnQueryDownloadUpdate?.Invoke(query);
            if (!query.DownloadUpdate)
            {
                OnUpdateComplete?.Invoke(this, new UpdateCompleteEventArgs(false, true, null, null));
                return false;
            }
            bool cancel = false;
            OnDownloadProgress?.Invoke(address, 100, ref cancel);
            OnUpdateComplete?.Invoke(this, new UpdateCompleteEventArgs(!cancel, cancel, null, cancel ? null : new ArrayList { address }));
            return !cancel;
        }
    }
}
