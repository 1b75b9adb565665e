/*
 * Polls the cloud account on a background thread until transcription shows as enabled, then
 * records that in the app settings and the configuration view model. StartIfNeeded reads two
 * stored settings to decide whether to launch the thread. QueryThreadProc retries every ten
 * seconds and logs any error, leaving the loop once the enabling is applied. StopIfRunning aborts
 * the thread. The instance comes from ObjectFactory when one is registered, otherwise from a
 * lazily built default.
 */
using System;
using System.Threading;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.Common.Environment;
using SpExec.WebDrive.Client.Activation.Configuration.ViewModels;
using SpExec.WebDrive.Client.Activation.Enums;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.WebDriveServer;

namespace SpExec.WebDrive.Client.Activation.ClientSettings
{
    public class AccountScanner
    {
        private Thread _scannerThread;

        private static Lazy<AccountScanner> _instance = new Lazy<AccountScanner>(
            () => new AccountScanner());

        public static AccountScanner I
        {
            // A registered instance takes precedence on every access, so the lazy default is built
            // only if nothing is registered.
            get { return ObjectFactory.ContainsInstance<AccountScanner>() ? ObjectFactory.GetInstance<AccountScanner>() : _instance.Value; }
        }

        public virtual void StartIfNeeded()
        {
            Trace.LogEnter("AccountScanner", "StartIfNeeded");
            var wds = ObjectFactory.GetInstance<WebDriveSettingsController>();
            if (wds.Settings != null)
            {
	            var isWebDriveEnabled = wds.Settings.APPSETTINGS.GetSettingValue("WebDrive_UseWebDrive", false);
	            var isTranscriptionServiceEnabledInAccount = wds.Settings.APPSETTINGS.GetSettingValue("WebDrive_TranscriptionServiceEnabledInAccount", false);
	            // Once the scanner has stored the transcription flag as true, later calls see it
	            // and start no thread.
	            if (isWebDriveEnabled && !isTranscriptionServiceEnabledInAccount && (_scannerThread == null || !_scannerThread.IsAlive))
                {
                    _scannerThread = new Thread(QueryThreadProc);
                    _scannerThread.Priority = ThreadPriority.BelowNormal;
                    _scannerThread.Name = "SpeechDriveUploaderThread";
                    // As a background thread it does not keep the process alive at exit.
                    _scannerThread.IsBackground = true;
                    _scannerThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    _scannerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    _scannerThread.Start();
                }
            }
        }

        private void QueryThreadProc(object threadParam)
        {
            Trace.LogEnter("AccountScanner", "QueryThreadProc");
            // The loop ends only through the break below or by an abort from StopIfRunning.
            while (true)
            {
                try
                {
                    var sc = ObjectFactory.GetInstance<AzureController>().SELiveServiceClient;
                    // A null client is not an error; the thread just waits for the next cycle.
                    if (sc != null)
                    {
                        var tsa = sc.GetTranscriptionServiceAccountSettings();
                        if (tsa.IsTranscriptionServiceEnabled)
                        {
	                        // True only for the Standard edition with the Author role; it is
	                        // passed on to build the view model.
	                        var isStandardLic = SpExec.Common.Environment.ApplicationInfo.I.IsStandard && (SpExec.Common.Environment.ApplicationInfo.I.Role == Role.Author);
	                        var settings = ObjectFactory.GetInstance<WebDriveSettingsController>().Settings;
                            WebDriveConfigurationVM model = ObjectFactory.GetInstance<WebDriveConfigurationVM>(false, settings, isStandardLic);
                            model.TranscriptionServicePageVM.IsTranscriptionServiceAvailable = true;
                            // Storing this flag is what stops StartIfNeeded from starting the
                            // scanner again.
                            settings.APPSETTINGS.SetSettingValue("WebDrive_TranscriptionServiceEnabledInAccount", true);
                            // Multi-speaker options are set only when the account allows them, and
                            // the option defaults to asking.
                            if(tsa.IsMultiSpeakerTranscriptionEnabled)
                            {
                                model.TranscriptionServicePageVM.IsMultiSpeakersTranscriptionAvailable = true;
                                model.TranscriptionServicePageVM.SelectedNumberOfSpeakersOption = NumberOfSpeakersOption.AlwaysAsk;
                                settings.APPSETTINGS.SetSettingValue("WebDrive_MultiSpeakerTranscriptionEnabledInAccount", true);
                                settings.APPSETTINGS.SetSettingValue("WebDrive_TSNumberOfSpeakers", 1);
                            }
                            break;
                        }
                    }
                }
                catch(Exception exc)
                {
                    Trace.LogError(exc);
                }
                // Ten seconds pass between polls, including after a failed attempt.
                Thread.Sleep(10000);
            }
        }

        public virtual void StopIfRunning()
        {
            Trace.LogEnter("AccountScanner", "StopIfRunning");
            if (_scannerThread != null && _scannerThread.IsAlive)
            {
                // Abort raises ThreadAbortException inside the loop, and clearing the field lets
                // StartIfNeeded create a fresh thread later.
                _scannerThread.Abort();
                _scannerThread = null;
            }

        }

    }
}
