namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>A Dragon user profile the suite works with: the user, topic, the online and offline dictation sources and the roaming folder.</summary>
    public class DragonProfile
    {
        public DragonProfile(string userName, string topic, int speaker, int offlineSpeaker, string roamingPath)
        {
            UserName = userName;
            Topic = topic;
            DictationSource = speaker;
            OfflineSpeaker = offlineSpeaker;
            RoamingFolderPath = roamingPath;
        }

        public string UserName { get; private set; }
        public string Topic { get; private set; }
        public int DictationSource { get; private set; }
        public int OfflineSpeaker { get; private set; }
        public string RoamingFolderPath { get; private set; }
    }
}
