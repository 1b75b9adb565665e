/*
 * Keeps a login session's license active by pinging a licensing service in the background.
 * Initialize builds the single instance from a login result, and Start launches a long-running
 * loop. Once the ping interval has passed since the last attempt, the loop pings the service that
 * matches the license type and records the attempt time. Deinitialize cancels and waits for the
 * loop, then starts a logout ping, waits for it at most five seconds and clears the instance. When
 * the login result has an empty SpeechProfile ping ID, no loop or logout task is built.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Login;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data.SpeechProfile;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Enums;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Extensions;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;


namespace Zentevik.GALNENIA.SpeechExec.Worklist.Licensing
{
    public class LicenseChecker
    {
        #region Fields

        private static LicenseChecker _instance = null;
        private Task _licenseCheckerTask = null;
        /// <summary>
        /// Created only for the SpeechProfile license type and started by Logout during
        /// Deinitialize.
        /// </summary>
        private Task _logoutTask = null;
        private CancellationTokenSource _cancellation = null;
        /// <summary>
        /// Both the ping loop and the logout task write the last attempt time through
        /// LastPingAttemptDateTime, so access to it is locked.
        /// </summary>
        private object _lastPingDateTimeLockObj = new object();
        /// <summary>
        /// Holds the previous ping's status. Until the first ping it is the default value of zero.
        /// </summary>
        private HttpStatusCode _lastPingResult;
        private DateTime _lastPingDateTime;
        
        /// <summary>
        /// The interval in minutes between ping attempts, never below 1: a non-positive value from
        /// the login result becomes 60.
        /// </summary>
        private int _clientPingIntervalMinutes;
        /// <summary>
        /// The maximum time Deinitialize waits for the logout ping to finish.
        /// </summary>
        private static TimeSpan _timeout = TimeSpan.FromSeconds(5);

        #endregion

        #region Properties

        /// <summary>
        /// Throws InvalidOperationException when used before Initialize or after Deinitialize.
        /// </summary>
        internal static LicenseChecker I
        {
            get
            {
                if (_instance == null)
                {
                    throw new System.InvalidOperationException("LicenseChecker not yet initialized.");
                }
                return _instance;
            }
        }
        public string LoggedInUserEmail { get; private set; }
        public string LoggedInSpeechLiveAccountName { get; private set; }
        public int LoggedInSpeechLiveAccountID { get; private set; }

        /// <summary>
        /// A UTC time, set at construction and after every ping attempt whether it succeeded or
        /// failed. A failing service is therefore retried only after a full interval.
        /// </summary>
        private DateTime LastPingAttemptDateTime
        {
            get
            {
                lock (_lastPingDateTimeLockObj)
                {
                    return _lastPingDateTime;
                }
            }
            set
            {
                lock (_lastPingDateTimeLockObj)
                {
                    _lastPingDateTime = value;
                }
            }
        }

        #endregion

        #region Initialization

        public LicenseChecker(SpeechExecLicenseType licenseType, LoginResult loginResult)
        {
            Trace.LogEnter(nameof(LicenseChecker), nameof(LicenseChecker), "licenseType: {0}", licenseType);

            LoggedInUserEmail = loginResult.UserEmail;
            LoggedInSpeechLiveAccountName = loginResult.SpeechLiveAccountName;
            _lastPingDateTime = DateTime.UtcNow;
            _clientPingIntervalMinutes = loginResult.ClientPingIntervalMinutes <= 0 ? 60 : loginResult.ClientPingIntervalMinutes;

            int parsedLicenseID;
            // An unparsable license ID leaves LoggedInSpeechLiveAccountID at 0.
            if (int.TryParse(loginResult.LicenseID, out parsedLicenseID))
            {
                LoggedInSpeechLiveAccountID = parsedLicenseID;
            }

            // Returning here leaves _cancellation, _licenseCheckerTask and _logoutTask null.
            // Start, restart, cancel, wait and logout then do nothing.
            if (loginResult.SpeechProfilePingID == Guid.Empty)
            {
                //No need to handle pinging in that case
                return;
            }

            _cancellation = new CancellationTokenSource();

            _licenseCheckerTask = new Task(async () =>
            {
                while (true)
                {
                    if (_cancellation.IsCancellationRequested)
                    {
                        break;
                    }

                    // The first ping comes one full interval after construction. For example, with
                    // 60 minutes it comes about an hour after login. Until then the loop checks
                    // once a second, which also limits how long a cancellation goes unnoticed.
                    if (DateTime.UtcNow <= LastPingAttemptDateTime.Add(TimeSpan.FromMinutes(_clientPingIntervalMinutes)))
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(1)); // More then enough
                        continue;
                    }

                    switch (licenseType)
                    {
                        case SpeechExecLicenseType.SpeechLive:
                            await PingSpeechLiveService(loginResult);
                            break;
                        case SpeechExecLicenseType.SpeechProfile:
                            await PingSpeechProfileService(loginResult, false);
                            break;
                        default:
                            break;
                    }
                }

            }, _cancellation.Token, TaskCreationOptions.LongRunning);

            if (licenseType == SpeechExecLicenseType.SpeechProfile)
			{
				// The logout ping is only prepared here and not started; Logout starts it. Its
				// exceptions are traced at debug level instead of faulting the task.
				_logoutTask = new Task(() => { try { PingSpeechProfileService(loginResult, logout: true).Wait(); } catch(Exception ex) { Trace.LogDebug(ex); } });
			}
		}

        #endregion

        #region Start/Stop

        public void Start()
        {
            Trace.LogEnter(nameof(LicenseChecker), "Start");
            // Does nothing when no ping task was created.
            _licenseCheckerTask?.Start();
        }

        public void CheckIfRunningAndRestartIfNeeded()
        {
            Trace.LogEnter(nameof(LicenseChecker), "CheckIfRunningAndRestartIfNeeded");
            // Starts the task whenever its status is anything other than Running, for example
            // Created when Start was never called.
            if(_licenseCheckerTask != null && _licenseCheckerTask.Status != TaskStatus.Running)
            {
                _licenseCheckerTask.Start();
            }
        }

        private void Logout()
        {
			Trace.LogEnter(nameof(LicenseChecker), "Logout");

            if(_logoutTask != null)
			{
                _logoutTask.Start();
			}
		}

        /// <summary>
        /// Waits for whichever comes first, the logout task or the five-second timeout, and traces
        /// which one it was. Exceptions are traced and not rethrown, so Deinitialize always
        /// continues to clear the instance.
        /// </summary>
        private async Task WaitForLogoutOrTimeout()
        {
            Trace.LogEnterC("", "", "WaitForLogoutOrTimeout");
            try
            {
                if (_logoutTask != null)
                {
                    var result = await Task.WhenAny(_logoutTask, Task.Delay(_timeout));
                    if (result == _logoutTask)
                    {
                        Trace.Log("Logout task completed!");
                    }
                    else
                    {
                        Trace.LogErrorC("Logout task did not complete in " + _timeout.TotalSeconds.ToString() + " seconds!", null);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex);
            }
            return;
        }

        #endregion

        #region Ping services

        private async Task PingSpeechLiveService(LoginResult loginResult)
		{
			Trace.LogEnter(nameof(LicenseChecker), "PingSpeechLiveService");

			try
			{
				var result = await ObjectFactory.GetInstance<SpeechLiveServiceHelper>().ValidateDesktopLicense(new DesktopLicenseValidationPingData
				{
					DeviceId = MIDManager.MachineID,
					AccountId = loginResult.LicenseID,
					UserEmail = loginResult.UserEmail,
					UserRole = ((int)SpExec.Common.Environment.ApplicationInfo.I.Role).ToString(),
					ApplicationType = UserSettController.I.CurrentProductType.ToString()
				});

                // The status is traced only when it is not Forbidden and both this status and the
                // previous one satisfy IsNetworkError. Storing the status afterwards makes it the
                // comparison value for the next ping.
                if (result.StatusCode != HttpStatusCode.Forbidden &&
                    result.StatusCode.IsNetworkError() &&
                    _lastPingResult.IsNetworkError())
                {
                    Trace.Log($"SpeechLiveLicense PING received: {result.StatusCode}");
                }

                _lastPingResult = result.StatusCode;
            }
			catch (Exception ex)
			{
				// A failed ping is logged and the loop goes on; the finally block still records
				// the attempt time.
				Trace.LogError(ex);
			}
			finally
			{
				LastPingAttemptDateTime = DateTime.UtcNow;
			}
		}

		private async Task PingSpeechProfileService(LoginResult loginResult, bool logout)
		{
            Trace.LogEnter(nameof(LicenseChecker), "PingSpeechProfileService");

			try
			{
				var result = await ObjectFactory.GetInstance<SpeechProfileServiceHelper>().Ping(new SpeechProfilePingData
				{
					CRI = Guid.NewGuid(),
					PingIdentifier = loginResult.SpeechProfilePingID,
					Logout = logout
				});

                // Same trace rule as the SpeechLive ping, using the shared _lastPingResult.
                if (result.StatusCode != HttpStatusCode.Forbidden &&
                    result.StatusCode.IsNetworkError() &&
                    _lastPingResult.IsNetworkError())
                {
                    Trace.Log($"SpeechProfileLicense PING received: {result.StatusCode}");
                }

                _lastPingResult = result.StatusCode;
            }
			catch (Exception ex)
			{
                // Failures of the logout ping are dropped without tracing; only regular pings log
                // errors here.
                if (!logout)
                {
					Trace.LogError(ex);
				}
            }
			finally
			{
				LastPingAttemptDateTime = DateTime.UtcNow;
			}
		}

		#endregion

		#region UnplannedClose

		private void ShowLicensingWizardInvoked()
        {
            Trace.LogEnter(nameof(LicenseChecker), "ShowLicensingWizardInvoked");

            // When called off the UI thread, the method re-invokes itself on the main form's
            // thread and runs the else branch there.
            if (WorklistMainClass.I.MainForm.InvokeRequired)
            {
                WorklistMainClass.I.MainForm.Invoke(
                    new System.Action(ShowLicensingWizardInvoked));
            }
            else
            {
                // This call might be cancelled in case of no valid license
                if(!FunctionalityHandlers.ShowLicensingWizard(LicensingWizardPage.EnterLicense))
                {
                    // Exits the application when the licensing wizard returns false.
                    FunctionalityHandlers.exitApplication(); // exitApplication cannot be out of the if, because we need to properly close the apps in case of missing connection to backend
                }
            }
        }

        #endregion

        #region Deinitialization

        private void CancelLicenseCheckerTask()
        {
            Trace.LogEnter(nameof(LicenseChecker), "CancelLicenseCheckerTask");
            _cancellation?.Cancel();
        }

        private void WaitLicenseCheckerTaskToComplete()
        {
            Trace.LogEnter(nameof(LicenseChecker), "WaitLicenseCheckerTaskToComplete");
            // Blocks the calling thread until the ping task reports completion.
            _licenseCheckerTask?.Wait();
        } 

        #endregion

        #region Static methods

        /// <summary>
        /// Replaces the shared instance but does not start pinging; Start has to be called through
        /// I.
        /// </summary>
        public static void Initialize(SpeechExecLicenseType licenseType, LoginResult loginResult)
        {
            Trace.LogEnter(nameof(LicenseChecker), nameof(Initialize), "licenseType: {0}", licenseType);
            _instance = new LicenseChecker(licenseType, loginResult);
        }

        /// <summary>
        /// The order matters: the ping loop is cancelled and awaited before the logout ping is
        /// sent, and the instance is cleared only after the logout wait returns. Calling this again
        /// after that does nothing.
        /// </summary>
        public static void Deinitialize()
        {
            Trace.LogEnter(nameof(LicenseChecker), nameof(Deinitialize));
            if (_instance != null)
            {
                _instance.CancelLicenseCheckerTask();
                _instance.WaitLicenseCheckerTaskToComplete();
                _instance.Logout();
                _instance.WaitForLogoutOrTimeout().Wait();
                _instance = null;
            }
        }

        #endregion
    }
}
