/*
 * Holds a file's full path as it was given. FileName is the part after the last directory
 * separator of that path.
 */
using System.IO;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>One file of a dictation.</summary>
    public class FileNode
    {
        public FileNode(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; private set; }

        public string FileName
        {
            get { return Path.GetFileName(FullPath); }
        }
    }
}
