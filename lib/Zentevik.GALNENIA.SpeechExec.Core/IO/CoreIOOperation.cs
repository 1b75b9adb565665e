using System;
using System.IO;
using System.Text;

namespace Zentevik.GALNENIA.SpeechExec.Core.IO
{
    /// <summary>File operations used through ObjectFactory so that callers can replace them.</summary>
    public class CoreIOOperation
    {
        /// <summary>Deletes a file; returns false instead of throwing when it can't.</summary>
        public virtual bool TryDeleteFile(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                    File.Delete(fileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Writes the bytes to a new temporary file and returns its path.</summary>
        public virtual string CreateTempFile(byte[] content)
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, content);
            return path;
        }

        public virtual void CreateFile(string fileName, string content)
        {
            File.WriteAllText(fileName, content);
        }

        public virtual string GetSpecialFolderPath(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }

        /// <summary>Reads the next whitespace-separated word; null at the end of the stream.</summary>
        public virtual string ReadNextWord(TextReader reader)
        {
            int c;
            while ((c = reader.Peek()) >= 0 && char.IsWhiteSpace((char)c))
                reader.Read();
            if (c < 0)
                return null;
            var word = new StringBuilder();
            while ((c = reader.Peek()) >= 0 && !char.IsWhiteSpace((char)c))
                word.Append((char)reader.Read());
            return word.ToString();
        }
    }
}
