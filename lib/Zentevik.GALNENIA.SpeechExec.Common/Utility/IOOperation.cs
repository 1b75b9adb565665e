/*
 * Wraps System.IO calls in virtual methods so a subclass can replace any single file-system step.
 * The base class passes each call straight through, adding only fixed overwrite, recursion and
 * error-suppression choices.
 */
using System;
using System.IO;
using System.Text;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>File system operations, used through ObjectFactory so that callers can replace them.</summary>
    public class IOOperation
    {
        public virtual bool FileExists(string path) { return File.Exists(path); }

        public virtual bool DirectoryExists(string path) { return Directory.Exists(path); }

        public virtual void CreateDirectory(string path) { Directory.CreateDirectory(path); }

        /// <summary>
        /// Recursive, so the directory is removed together with all its files and subfolders.
        /// </summary>
        public virtual void DeleteDirectory(string path) { Directory.Delete(path, true); }

        public virtual void DeleteFile(string path) { File.Delete(path); }

        /// <summary>Deletes the file; with <paramref name="throwOnError"/> false a failure is ignored.</summary>
        public virtual void DeleteFile(string path, bool throwOnError)
        {
            // The exception filter lets the error propagate when throwOnError is true. Otherwise
            // any exception from File.Delete is swallowed, and the caller cannot tell whether the
            // file remains.
            try
            {
                File.Delete(path);
            }
            catch (Exception) when (!throwOnError)
            {
            }
        }

        /// <summary>
        /// Overwrites an existing destination, whereas MoveFile fails if the destination exists.
        /// </summary>
        public virtual void CopyFile(string source, string dest) { File.Copy(source, dest, true); }

        public virtual void MoveFile(string source, string dest) { File.Move(source, dest); }

        /// <summary>Writes the content of the stream to a new file.</summary>
        public virtual void CreateFile(Stream content, string path)
        {
            // File.Create truncates an existing file. Content is copied from the stream's current
            // position, and the caller keeps ownership of that stream.
            using (var file = File.Create(path))
                content.CopyTo(file);
        }

        public virtual string[] GetFilesInDirectory(string path) { return Directory.GetFiles(path); }

        /// <summary>
        /// Only a path is made: no file is created, and the name has no extension.
        /// </summary>
        public virtual string GetNewTempFilePath() { return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")); }

        public virtual Stream OpenFile(string path, FileMode mode, FileAccess access, FileShare share) { return new FileStream(path, mode, access, share); }

        public virtual string ReadAllText(string path) { return File.ReadAllText(path); }

        public virtual void WriteAllText(string path, string content, Encoding encoding) { File.WriteAllText(path, content, encoding); }

        /// <summary>Reads the stream to its end as UTF-8 text.</summary>
        public virtual string ReadStreamAll(Stream stream)
        {
            // Disposing the reader also disposes the passed stream, so callers cannot use it
            // afterwards.
            using (var reader = new StreamReader(stream, Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }
}
