using System.IO;
using System.Linq;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>A dictation: its sound file and the files that belong to it (properties XML, spoken instructions).</summary>
    public class Dictation
    {
        public Dictation(string soundFileName)
        {
            SoundFileName = soundFileName;
        }

        public string SoundFileName { get; private set; }

        public string XMLFileName()
        {
            return DictFileMan.GetXmlFileName(SoundFileName);
        }

        public FileNode[] GetFilenames()
        {
            string[] names = null;
            new DictFileMan().GetDictationFiles(ref names, SoundFileName);
            string folder = Path.GetDirectoryName(SoundFileName);
            return names.Select(n => new FileNode(Path.Combine(folder, n))).ToArray();
        }
    }
}
