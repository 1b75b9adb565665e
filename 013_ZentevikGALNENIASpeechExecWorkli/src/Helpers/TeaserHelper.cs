/*
 * Decides at startup whether to show the SpeechLive promotional teaser.
 * ShowTeasersByNumberOfStartups filters on the user's opt-out flag and the startup count.
 * ShowSpeechLiveTeaser then shows the teaser only outside audio logon mode, and only while the
 * client state is unconfigured or disabled.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.UICommon.Windows.Teaser;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using SpExec.WebDrive.Client.Activation.ClientState;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    public class TeaserHelper
    {
        #region Public Methods

        /// <summary>
        /// Show teaser depending on the number of startups of SE application.
        /// Rule is:
        /// 2nd startup: SpeechLive teaser
        /// every 30th startup (but not every 90th): SpeechLive teaser
        /// </summary>
        public static void ShowTeasersByNumberOfStartups(int numberOfStartups, bool doNotShowTeasersAgain)
        {
            Trace.LogEnter("FrmWorkListMain", "ShowTeasersByNumberOfStartups");

            // The opt-out flag takes priority, so no startup count can bring the teaser back once
            // the user has declined it.
            if (doNotShowTeasersAgain)
                return;

            // Startup 2 qualifies, as does every multiple of 30 that is not a multiple of 90. For
            // example, 30, 60, 120 and 150 show the teaser, while 90 and 180 do not.
            if (numberOfStartups == 2)
            {
                ShowSpeechLiveTeaser();
            }
            else if (numberOfStartups % 30 == 0 && (numberOfStartups % 90 != 0)) // not each 90th startup
            {
                ShowSpeechLiveTeaser();
            }
        }

        #endregion

        #region Private Methods

        private static void ShowSpeechLiveTeaser()
        {
            Trace.LogEnter("FrmWorkListMain", "ShowSpeechLiveTeaser");
            // Users logged on in audio mode never get the teaser, whatever their client state.
            if (UserSettController.QuickAccess.WL_LogonType == SpeechExecLicenseType.AudioMode.ToString())
                return;

            AggregatedClientState currentClientState = ObjectFactory.GetInstance<ClientStateController>(false).ClientState;

            // Any other client state, such as an already configured one, suppresses the teaser.
            if (currentClientState == AggregatedClientState.UnConfigured || currentClientState == AggregatedClientState.InDisabledMode)
            {
                FunctionalityHandlers.ShowSpeechLiveOrSRTeaser(TeaserType.SpeechLive, true);
            }
        }

        #endregion
    }
}
