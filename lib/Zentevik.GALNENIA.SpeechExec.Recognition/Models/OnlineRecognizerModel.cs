using System;
using Dragon.Engine;
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Models
{
    /// <summary>A change of the dictation text box that the engine asks for (Dragon's edit-control protocol, see GetChangesInformation).</summary>
    public delegate void MakeChangesHandler(ref int start, ref int numChars, ref string text, ref int selStart, ref int selNumChars);

    /// <summary>
    /// The online recognizer: engine start and stop, the Dragon user and the dictation (.dra) it works on. The engine's
    /// recognized phrases go into the dictation text box through GetChanges (what the box holds and where its caret is)
    /// and MakeChanges (what to replace), as Dragon's custom edit-control protocol does.
    /// </summary>
    public class OnlineRecognizerModel
    {
        private static readonly OnlineRecognizerModel s_instance = new OnlineRecognizerModel();
        private DragonEngine _engine;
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
        public event Action<RecognitionState> StateChanged;
        public event Action<GetChangesInformation> GetChanges;
        public event MakeChangesHandler MakeChanges;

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

        /// <summary>The running engine session (null when not initialized).</summary>
        public DragonEngine Engine
        {
            get { return _engine; }
        }

        /// <summary>Starts the engine; fails with DragonNotInstalledException when no engine is installed.</summary>
        public void Initialize()
        {
            try
            {
                _engine = DragonEngine.Start();
            }
            catch (InvalidOperationException ex)
            {
                throw new DragonNotInstalledException(ex.Message, RecognitionErrorStrings.DRAGON_NOT_INSTALLED, ex);
            }
            _engine.MicrophoneChanged += Engine_MicrophoneChanged;
            _engine.PhraseRecognized += Engine_PhraseRecognized;
            IsInitialized = true;
            DragonInitializeMarker.IsInitialized = true;
            DragonInitializeMarker.DragonSubSytemCrashed = false;
            RecognitionState = RecognitionState.Stopped;
            Initialized?.Invoke(this, EventArgs.Empty);
        }

        public void Deinitialize()
        {
            if (_engine != null)
            {
                _engine.Shutdown();
                _engine.MicrophoneChanged -= Engine_MicrophoneChanged;
                _engine.PhraseRecognized -= Engine_PhraseRecognized;
                _engine = null;
            }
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
            try
            {
                _engine.OpenUser(UsedDragonProfile.UserName, UsedDragonProfile.RoamingFolderPath);
            }
            catch (System.IO.IOException ex)
            {
                throw new DragonUserOpenException(ex.Message, RecognitionErrorStrings.DRAGON_USER_OPEN_FAILED, ex);
            }
            _openedProfile = UsedDragonProfile;
            UserChanged?.Invoke(this, EventArgs.Empty);
        }

        public void OpenDictation(string draPath)
        {
            if (_openedProfile == null)
                throw new InvalidOperationException("No Dragon user is open.");
            _engine.OpenSpeech(draPath);
            DictationPath = draPath;
        }

        /// <summary>Turns the engine's microphone on (dictation) or off.</summary>
        public void SetRecording(bool on)
        {
            if (_engine == null)
                throw new InvalidOperationException("The recognizer is not initialized.");
            _engine.SetMicrophone(on);
        }

        /// <summary>Saves the speech of the session into the opened dictation.</summary>
        public void SaveDictation()
        {
            if (DictationPath == null)
                throw new InvalidOperationException("No dictation is open.");
            _engine.SaveSpeech(DictationPath);
        }

        /// <summary>The engine's correction dialog; the engine stand-in shows none, the text box is left as it is.</summary>
        public void ShowCorrectionDialog(int ownerHandle)
        {
            BeforeShowCorrectionDialog?.Invoke();
            AfterShowCorrectionDialog?.Invoke();
        }

        private void Engine_MicrophoneChanged(bool on)
        {
            RecognitionState = on ? RecognitionState.Recording : RecognitionState.Stopped;
            StateChanged?.Invoke(RecognitionState);
        }

        /// <summary>A recognized phrase replaces the selection of the text box, a space apart from the word before it; the caret goes after it.</summary>
        private void Engine_PhraseRecognized(string phrase)
        {
            var info = new GetChangesInformation();
            GetChanges?.Invoke(info);
            if (!info.HaveChanges)
                return;
            int start = info.SelStart;
            int numChars = info.SelNumChars;
            string text = start > 0 && !char.IsWhiteSpace(info.Text[start - 1]) ? " " + phrase : phrase;
            int selStart = start + text.Length;
            int selNumChars = 0;
            MakeChanges?.Invoke(ref start, ref numChars, ref text, ref selStart, ref selNumChars);
        }
    }
}
