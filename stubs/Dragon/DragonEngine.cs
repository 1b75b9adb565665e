// Plain stand-in for the running Dragon speech engine: a session over the newest installed environment (see
// DragonEnvironment). It recognizes no speech. While its microphone is on, what it "hears" comes from a call to Dictate,
// or from the text file that the environment's DictationTextFile value names (each line a phrase, read when the
// microphone is turned on). A user is a folder (<UsersFolder value or the local application data>\Dragon Stand-In\Users,
// or the roaming folder) holding the file "language" (a culture name), the vocabulary (vocabulary.txt, one word a line)
// and the documents its language model was adapted to (adaptation.log). Files sent for transcription are recorded as
// values of the environment's Received key (file = author).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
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
            string file = on ? Environment.DictationTextFile : null;
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0))
                    Dictate(line);
            }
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
