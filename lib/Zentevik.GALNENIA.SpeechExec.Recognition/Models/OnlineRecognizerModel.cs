// Stand-in for the online recognizer over the Dragon engine (stubs/Dragon): it keeps the model's state, the profile in use
// and the opened dictation file and raises the model's events, but recognizes nothing and shows no correction dialog.
using System;
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Models
{
    /// <summary>The online recognizer: engine start and stop, the Dragon user and the dictation (.dra) it works on.</summary>
    public class OnlineRecognizerModel
    {
        private static readonly OnlineRecognizerModel s_instance = new OnlineRecognizerModel();
        private DragonProfile _openedProfile;

        public static OnlineRecognizerModel I
        {
            get { return s_instance; }
        }

        public event EventHandler Initialized;
        public event EventHandler PreviewUserChanged;
        public event EventHandler UserChanged;
        public event Action BeforeShowCorrectionDialog;
        public event Action AfterShowCorrectionDialog;

        public bool IsInitialized { get; private set; }

        public RecognitionState RecognitionState { get; private set; } = RecognitionState.NotInitialized;

        /// <summary>The profile the next <see cref="OpenUser"/> opens.</summary>
        public DragonProfile UsedDragonProfile { get; set; }

        /// <summary>True when the used profile is not the one opened.</summary>
        public bool IsUsedDragonProfileChanged
        {
            get { return UsedDragonProfile != null && UsedDragonProfile != _openedProfile; }
        }

        /// <summary>The dictation file opened last.</summary>
        public string DictationPath { get; private set; }

        public void Initialize()
        {
            IsInitialized = true;
            DragonInitializeMarker.IsInitialized = true;
            DragonInitializeMarker.DragonSubSytemCrashed = false;
            RecognitionState = RecognitionState.Stopped;
            Initialized?.Invoke(this, EventArgs.Empty);
        }

        public void Deinitialize()
        {
            IsInitialized = false;
            DragonInitializeMarker.IsInitialized = false;
            _openedProfile = null;
            DictationPath = null;
            RecognitionState = RecognitionState.NotInitialized;
        }

        public void OpenUser()
        {
            if (!IsInitialized)
                throw new InvalidOperationException("The recognizer is not initialized.");
            if (UsedDragonProfile == null)
                throw new InvalidOperationException("No Dragon profile is set.");
            PreviewUserChanged?.Invoke(this, EventArgs.Empty);
            _openedProfile = UsedDragonProfile;
            UserChanged?.Invoke(this, EventArgs.Empty);
        }

        public void OpenDictation(string draPath)
        {
            if (_openedProfile == null)
                throw new InvalidOperationException("No Dragon user is open.");
            DictationPath = draPath;
        }

        /// <summary>Saves the opened dictation; the stand-in holds no recognition data, so nothing is written.</summary>
        public void SaveDictation()
        {
            if (DictationPath == null)
                throw new InvalidOperationException("No dictation is open.");
        }

        public void ShowCorrectionDialog(int ownerHandle)
        {
            BeforeShowCorrectionDialog?.Invoke();
            AfterShowCorrectionDialog?.Invoke();
        }
    }
}
