using System;

namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>A password that opened an encrypted dictation, with the dictation's file.</summary>
    public class PasswordEventArgs : EventArgs
    {
        public PasswordEventArgs(string password, string fileName)
        {
            Password = password;
            FileName = fileName;
        }

        public string Password { get; }

        public string FileName { get; }
    }
}
