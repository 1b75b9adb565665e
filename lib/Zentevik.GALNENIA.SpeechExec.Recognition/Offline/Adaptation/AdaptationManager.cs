using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Dragon.Engine;
using Zentevik.GALNENIA.SpeechExec.Recognition.Adaptation;
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
using Zentevik.GALNENIA.SpeechExec.Recognition.Models;
using Zentevik.GALNENIA.SpeechExec.Recognition.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Offline.Adaptation
{
    /// <summary>Adapts the opened Dragon profile to a finished document: its unknown words and its language model.</summary>
    public class AdaptationManager
    {
        private static readonly AdaptationManager s_instance = new AdaptationManager();

        public static AdaptationManager I
        {
            get { return s_instance; }
        }

        private static DragonEngine Engine
        {
            get
            {
                DragonEngine engine = OnlineRecognizerModel.I.Engine;
                if (engine?.UserFolder == null)
                    throw new InvalidOperationException("No Dragon user is open.");
                return engine;
            }
        }

        /// <summary>Whether the profile lives in a roaming location.</summary>
        public bool IsRoamingUsed { get; set; }

        /// <summary>The profile the adaptation is for.</summary>
        public DragonProfile UsedProfile { get; set; }

        /// <summary>The roaming location of the profiles (and its local copy); whether all roaming profiles are adapted.</summary>
        public string RoamingPath { get; private set; }

        public string LocalRoamingPath { get; private set; }

        public bool UseAllRoamingProfilesForAdaptation { get; private set; }

        public void SetRoamingPath(string roamingPath, string localRoamingPath, bool useAllRoamingProfilesForAdaptation)
        {
            RoamingPath = roamingPath;
            LocalRoamingPath = localRoamingPath;
            UseAllRoamingProfilesForAdaptation = useAllRoamingProfilesForAdaptation;
        }

        /// <summary>The words of the text that the profile's vocabulary does not hold, each once, in their order.</summary>
        public string[] GetUnknownWordsForCurrentProfile(string text)
        {
            DragonEngine engine = Engine;
            return Regex.Matches(text ?? "", @"[\w']+").Cast<Match>().Select(m => m.Value)
                .Distinct(StringComparer.OrdinalIgnoreCase).Where(w => !engine.KnowsWord(w)).ToArray();
        }

        public void AddUnknownWordsToCurrentProfile(VocabularyEntry[] words)
        {
            DragonEngine engine = Engine;
            try
            {
                foreach (VocabularyEntry word in words)
                    engine.AddWord(word.WrittenForm, word.SpokenForm);
            }
            catch (IOException ex)
            {
                throw new AdaptationAddWordsException(ex.Message, RecognitionErrorStrings.ADAPTATION_ADD_WORDS_FAILED, ex);
            }
        }

        /// <summary>Adapts the profile's language model to the saved document.</summary>
        public void AdaptLanguageModel(string documentPath, DragonProfile profile)
        {
            if (!File.Exists(documentPath))
                throw new LanguageModelAdaptationException("The document " + documentPath + " does not exist.", RecognitionErrorStrings.LANGUAGE_MODEL_ADAPTATION_FAILED, null);
            try
            {
                Engine.AdaptLanguageModel(documentPath);
            }
            catch (IOException ex)
            {
                throw new LanguageModelAdaptationException(ex.Message, RecognitionErrorStrings.LANGUAGE_MODEL_ADAPTATION_FAILED, ex);
            }
        }
    }
}
