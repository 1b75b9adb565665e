using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using UpdateServer;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.DPM.Enums;
using Zentevik.GALNENIA.SpeechExec.DPM.Helpers;

namespace Zentevik.GALNENIA.SpeechExec.Updater
{
    /// <summary>
    /// Checks the update server for a newer version of the application or of a device's firmware and downloads it
    /// (see stubs/UpdateServer: the server is not reachable from here; its stand-in offers the files of a local folder, if one is named).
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
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckForUpdates(IWin32Window owner, out bool connectionError)
        {
            connectionError = false;
            ErrorInformation = UpdaterErrorInformation.None;
            return findApplicationUpdate(Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()) != null;
        }

        /// <summary>Downloads a newer version of the application if one is offered and the user agrees; false when there is none.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckForUpdatesAndDownload(IWin32Window owner)
        {
            return download(findApplicationUpdate(Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()));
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

        /// <param name="program">The program to update: the process's entry assembly, or the one that asks where the process has
        /// none (a program run inside another's application domain). Its name, dots and all, is the product unless the update
        /// configuration file names another.</param>
        private string findApplicationUpdate(Assembly program)
        {
            string product = string.IsNullOrEmpty(LocalConfigFile) ? program.GetName().Name : Path.GetFileNameWithoutExtension(LocalConfigFile);
            return UpdateServerClient.FindUpdate(product, program.GetName().Version.ToString());
        }

        private string findFirmwareUpdate(enDpmDeviceType deviceType, string firmware, string firmwareBuild)
        {
            return IsFirmwareUpdatePossible(deviceType, firmware) ? UpdateServerClient.FindUpdate(deviceType.ToString(), firmware + "." + firmwareBuild) : null;
        }

        /// <summary>
        /// Asks the user (QueryDownloadUpdate), downloads the offered file into the temp folder (through the proxy, if one
        /// is set) and reports the result with the downloaded file (UpdateComplete).
        /// </summary>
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
            string file = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(address).LocalPath));
            bool cancel = false;
            try
            {
                using (var client = new WebClient())
                {
                    if (Proxy != null && Proxy.IsProxyServerUsed())
                    {
                        client.Proxy = new WebProxy(Proxy.ProxyServerAddress, Proxy.ProxyServerPort);
                        if (Proxy.UseCustomProxyAuthentication)
                        {
                            client.Proxy.Credentials = new NetworkCredential(Proxy.CustomAuthenticationUserName, Proxy.CustomAuthenticationPassword);
                        }
                    }
                    client.DownloadFile(address, file);
                }
            }
            catch (WebException ex)
            {
                OnUpdateComplete?.Invoke(this, new UpdateCompleteEventArgs(false, false, ex, null));
                return false;
            }
            OnDownloadProgress?.Invoke(file, 100, ref cancel);
            if (cancel)
            {
                File.Delete(file);
            }
            OnUpdateComplete?.Invoke(this, new UpdateCompleteEventArgs(!cancel, cancel, null, cancel ? null : new ArrayList { file }));
            return !cancel;
        }
    }
}
