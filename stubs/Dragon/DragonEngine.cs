// Plain stand-in for the running Dragon speech engine: a session over the newest installed environment (see
// DragonEnvironment). It recognizes no speech. While its microphone is on, what it "hears" comes from a call to Dictate,
// or from the text file that the environment's DictationTextFile value names (each line a phrase, read when the
// microphone is turned on). A user is a folder (<UsersFolder value or the local application data>\Dragon Stand-In\Users,
// or the roaming folder) holding the file "language" (a culture name), the vocabulary (vocabulary.txt, one word a line)
// and the documents its language model was adapted to (adaptation.log). Files sent for transcription are recorded as
// values of the environment's Received key (file = author). The general training and the audio setup of a user run
// on their own and end a moment later (on the message loop of the caller); the training "hears" the lines of the
// DictationTextFile as the text read to it and has the user trained when it heard any. What they give is kept in the
// user's folder (the files "trained" and "audiosetup") once the user is saved.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Control = System.Windows.Forms.Control;
using WindowsFormsSynchronizationContext = System.Windows.Forms.WindowsFormsSynchronizationContext;
using Microsoft.Win32;

namespace Dragon.Engine
{
    public class DragonEngine
    {
        private readonly List<string> _heard = new List<string>();

        private DragonEngine(DragonEnvironment environment)
        {
            Environment = environment;
            IsRunning = true;
        }

        public event Action<bool> MicrophoneChanged;
        public event Action<string> PhraseRecognized;
        /// <summary>The general training or the audio setup ended (IsTrained and IsAudioSetUp tell what it gave).</summary>
        public event Action DialogEnded;

        private bool? _trained;
        private bool? _audioSetUp;

        public DragonEnvironment Environment { get; private set; }

        public bool IsRunning { get; private set; }

        public bool IsMicrophoneOn { get; private set; }

        /// <summary>The opened user's folder (null before OpenUser).</summary>
        public string UserFolder { get; private set; }

        /// <summary>Starts a session on the newest installed environment; fails when none is installed.</summary>
        public static DragonEngine Start()
        {
            DragonEnvironment environment = DragonEnvironment.GetInstalled().LastOrDefault();
            if (environment == null)
                throw new InvalidOperationException("No Dragon environment is installed.");
            return new DragonEngine(environment);
        }

        public void Shutdown()
        {
            SetMicrophone(false);
            IsRunning = false;
        }

        /// <summary>Opens a user: its folder must exist (in the roaming folder when one is given).</summary>
        public void OpenUser(string userName, string roamingFolder)
        {
            string users = string.IsNullOrEmpty(roamingFolder) ? Environment.UsersFolder : roamingFolder;
            string folder = Path.Combine(users, userName ?? "");
            if (string.IsNullOrEmpty(userName) || !Directory.Exists(folder))
                throw new DirectoryNotFoundException("The Dragon user " + userName + " does not exist in " + users + ".");
            UserFolder = folder;
            _trained = _audioSetUp = null;
        }

        public CultureInfo UserLanguage
        {
            get { return new CultureInfo(File.ReadAllText(Path.Combine(UserFolder, "language")).Trim()); }
        }

        public bool KnowsWord(string word)
        {
            string file = Path.Combine(UserFolder, "vocabulary.txt");
            return File.Exists(file) && File.ReadAllLines(file).Any(w => string.Equals(w.Split('\t')[0], word, StringComparison.OrdinalIgnoreCase));
        }

        public void AddWord(string writtenForm, string spokenForm)
        {
            File.AppendAllText(Path.Combine(UserFolder, "vocabulary.txt"), writtenForm + "\t" + spokenForm + "\n");
        }

        public void AdaptLanguageModel(string documentPath)
        {
            File.AppendAllText(Path.Combine(UserFolder, "adaptation.log"), documentPath + "\n");
        }

        public void SetMicrophone(bool on)
        {
            if (on == IsMicrophoneOn)
                return;
            IsMicrophoneOn = on;
            MicrophoneChanged?.Invoke(on);
            if (on)
            {
                foreach (string line in TextHeard())
                    Dictate(line);
            }
        }

        private string[] TextHeard()
        {
            string file = Environment.DictationTextFile;
            return !string.IsNullOrEmpty(file) && File.Exists(file) ? File.ReadAllLines(file).Where(l => l.Trim().Length > 0).ToArray() : new string[0];
        }

        public bool IsTrained
        {
            get { return _trained ?? File.Exists(Path.Combine(UserFolder, "trained")); }
        }

        public bool IsAudioSetUp
        {
            get { return _audioSetUp ?? File.Exists(Path.Combine(UserFolder, "audiosetup")); }
        }

        /// <summary>Starts the general training of the opened user.</summary>
        public void StartTraining()
        {
            RunLater(() => _trained = TextHeard().Length > 0);
        }

        /// <summary>Starts the audio setup (microphone calibration) of the opened user.</summary>
        public void StartAudioSetup()
        {
            RunLater(() => _audioSetUp = true);
        }

        /// <summary>Writes what the training and the audio setup gave into the user's folder.</summary>
        public void SaveUser()
        {
            if (_trained == true)
                File.WriteAllText(Path.Combine(UserFolder, "trained"), "");
            if (_audioSetUp == true)
                File.WriteAllText(Path.Combine(UserFolder, "audiosetup"), "");
        }

        /// <summary>Ends a dialog of the engine a moment later (on the caller's message loop): its result, then DialogEnded.</summary>
        private void RunLater(Action result)
        {
            Action action = () =>
            {
                result();
                DialogEnded?.Invoke();
            };
            // the caller's loop through a control of its thread (under Mono the posts of every window thread's
            // synchronization context go to the first such thread)
            Control caller = SynchronizationContext.Current is WindowsFormsSynchronizationContext ? new Control() : null;
            IntPtr created = caller?.Handle ?? IntPtr.Zero;
            Timer timer = null;
            timer = new Timer(_ =>
            {
                timer.Dispose();
                if (caller != null)
                    caller.BeginInvoke((Action)(() => { caller.Dispose(); action(); }));
                else
                    action();
            }, null, 300, Timeout.Infinite);
        }

        /// <summary>The engine "hears" the text; only while the microphone is on. False when it was not heard.</summary>
        public bool Dictate(string text)
        {
            if (!IsMicrophoneOn)
                return false;
            _heard.Add(text);
            PhraseRecognized?.Invoke(text);
            return true;
        }

        /// <summary>Takes up the speech of an existing dictation file (the phrases heard before, a line each).</summary>
        public void OpenSpeech(string path)
        {
            _heard.Clear();
            if (File.Exists(path))
                _heard.AddRange(File.ReadAllLines(path));
        }

        /// <summary>Writes the speech of the session (the phrases heard, a line each) to the dictation file.</summary>
        public void SaveSpeech(string path)
        {
            File.WriteAllLines(path, _heard);
        }

        /// <summary>Takes a dictation file for transcription and records that it got it.</summary>
        public void Transcribe(string author, string file)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(DragonEnvironment.ENVIRONMENTS_KEY + "\\" + Environment.Name + "\\Received"))
            {
                key.SetValue(file, author ?? "");
            }
        }
    }
}
