using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dragon.Engine;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Models;
using Zentevik.GALNENIA.SpeechMagic.SmXAudioLib;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>The suite's access to the installed Dragon speech engine.</summary>
    public class DragonWrapper
    {
        /// <summary>Set by tools that change Dragon's settings, so that the wrapper leaves Dragon's compatibility module as it is.</summary>
        public static bool DenyCompatibilityModuleReparation { get; set; }

        /// <summary>Ends the engine at once (at system shutdown or after a hang). The stand-in engine runs no process of its own,
        /// so this ends the online recognizer's session.</summary>
        public static void KillDragon()
        {
            KillDragon(0, false);
        }

        /// <summary>Ends the engine at once; the stand-in engine has no process to wait for or restart, so both values go unused.</summary>
        public static void KillDragon(int timeout, bool restart)
        {
            OnlineRecognizerModel.I.Deinitialize();
        }

        /// <summary>A dialog of Dragon (general training, audio setup) was closed; the state Dragon is in now.</summary>
        public event Action<RecognitionState> DialogClosed;

        /// <summary>Stops Dragon's dictation before its profile is changed or trained.</summary>
        public DragonStopper DragonStopper { get; } = new DragonStopper();

        /// <summary>Whether the used profile lives in a roaming location.</summary>
        public bool IsRoamingUsed
        {
            get { return !string.IsNullOrEmpty(UsedDragonProfile?.RoamingFolderPath); }
        }

        /// <summary>The audio engine whose playback device volume the recognition window sets; the host hands it in.</summary>
        public SmAudioClass SmAudio { get; set; }

        /// <summary>The profile the recognizer opens (and has open).</summary>
        public DragonProfile UsedDragonProfile
        {
            get { return OnlineRecognizerModel.I.UsedDragonProfile; }
        }

        /// <summary>Whether a double click on a word opens the correction (the engine's correction option).</summary>
        public bool UseDoubleClickForCorrection
        {
            get { return OnlineRecognizerModel.I.Engine?.Environment.DoubleClickForCorrection ?? false; }
        }

        /// <summary>The language of the opened Dragon user.</summary>
        public CultureInfo GetCurrentSpeakerCulture()
        {
            DragonEngine engine = OnlineRecognizerModel.I.Engine;
            if (engine?.UserFolder == null)
                throw new InvalidOperationException("No Dragon user is open.");
            return engine.UserLanguage;
        }

        /// <summary>Keeps the used profile up to date with the user the engine has open (the user may switch it in the engine).</summary>
        public void CheckDragonProfileChanged()
        {
            DragonEngine engine = OnlineRecognizerModel.I.Engine;
            DragonProfile used = UsedDragonProfile;
            if (engine?.UserFolder == null || used == null)
                return;
            string openedUser = System.IO.Path.GetFileName(engine.UserFolder);
            if (!string.Equals(openedUser, used.UserName, StringComparison.OrdinalIgnoreCase))
                OnlineRecognizerModel.I.UsedDragonProfile = new DragonProfile(openedUser, used.Topic, used.DictationSource, used.OfflineSpeaker, used.RoamingFolderPath);
        }

        /// <summary>Starts Dragon's general training of the opened user; DialogClosed is raised when it ends.</summary>
        public void TrainUser(IWin32Window parent)
        {
            RunDialog(engine => engine.StartTraining());
        }

        /// <summary>Starts Dragon's audio setup (microphone calibration) of the opened user; DialogClosed is raised when it ends.</summary>
        public void RunAudioSetupForOpenedUser(IWin32Window parent)
        {
            RunDialog(engine => engine.StartAudioSetup());
        }

        private void RunDialog(Action<DragonEngine> start)
        {
            DragonEngine engine = OpenedEngine;
            Action ended = null;
            ended = () =>
            {
                engine.DialogEnded -= ended;
                DialogClosed?.Invoke(OnlineRecognizerModel.I.RecognitionState);
            };
            engine.DialogEnded += ended;
            start(engine);
        }

        public bool IsAudioSetUpForOpenedProfile()
        {
            return OpenedEngine.IsAudioSetUp;
        }

        /// <summary>Saves the opened user (what its training and audio setup gave).</summary>
        public void SaveUser()
        {
            OpenedEngine.SaveUser();
        }

        /// <summary>Whether the profile is marked trained for the dictation source (see DragonProfileManager.UpdateIsTrained).</summary>
        public bool IsProfileTrained(string userPath, string user, int dictationSource)
        {
            string marks = DragonProfileManager.TrainedMarksFile(userPath, user);
            return File.Exists(marks) && File.ReadAllLines(marks).Contains(dictationSource.ToString());
        }

        public void DeInitialize()
        {
            OnlineRecognizerModel.I.Deinitialize();
        }

        private static DragonEngine OpenedEngine
        {
            get
            {
                DragonEngine engine = OnlineRecognizerModel.I.Engine;
                if (engine?.UserFolder == null)
                    throw new InvalidOperationException("No Dragon user is open.");
                return engine;
            }
        }

        /// <summary>Closes the engine's correction window if it is open; the stand-in engine shows none.</summary>
        public void HideDragonCorrectionWindow()
        {
        }

        /// <summary>Points the installed Dragon (the newest environment) at the given roaming profile location. Returns 0 when done.</summary>
        public int UpdateRoamingSettings(string roamingLocation)
        {
            DragonEnvironment environment = DragonEnvironment.GetInstalled().LastOrDefault();
            if (environment == null)
                throw new InvalidOperationException("Dragon is not installed.");
            try
            {
                environment.SetRoamingLocation(roamingLocation);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("The roaming settings of Dragon could not be updated.", ex);
            }
            return 0;
        }
    }
}
