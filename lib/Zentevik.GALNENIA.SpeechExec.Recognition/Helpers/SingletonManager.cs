/*
 * Hands out one instance each of the Dragon wrapper, environment info and profile manager, each
 * built on its first read and then kept in a static field.
 */
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Helpers
{
    /// <summary>The single instances of the recognition engine's wrappers.</summary>
    public static class SingletonManager
    {
        /// <summary>
        /// Each field stays null until its property is first read.
        /// </summary>
        private static DragonWrapper s_dragonWrapper;
        private static DragonEnvironmentInfo s_dragonEnvironment;
        private static DragonProfileManager s_dragonProfileManager;

        public static DragonWrapper DragonWrapper
        {
            // The ?? assignment builds the wrapper on the first read, then returns that same
            // object.
            get { return s_dragonWrapper ?? (s_dragonWrapper = new DragonWrapper()); }
        }

        public static DragonEnvironmentInfo DragonEnvironment
        {
            get { return s_dragonEnvironment ?? (s_dragonEnvironment = new DragonEnvironmentInfo()); }
        }

        public static DragonProfileManager DragonProfileManager
        {
            get { return s_dragonProfileManager ?? (s_dragonProfileManager = new DragonProfileManager()); }
        }
    }
}
