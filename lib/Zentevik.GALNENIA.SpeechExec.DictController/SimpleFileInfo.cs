using System;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>A file of a watched folder as it was last seen.</summary>
    public class SimpleFileInfo
    {
        public SimpleFileInfo(string fullName, DateTime lastWriteTime, long length)
        {
            FullName = fullName;
            LastWriteTime = lastWriteTime;
            Length = length;
        }

        public string FullName { get; private set; }

        public DateTime LastWriteTime { get; private set; }

        public long Length { get; private set; }
    }
}
