/*
 * An exception that keeps its message twice: once in Message and once more in LocalizedMessage.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing.Exceptions
{
    public class DongleBaseException : Exception
    {
        public DongleBaseException(string localizedMessage) : base(localizedMessage)
        {
            LocalizedMessage = localizedMessage;
        }

        public string LocalizedMessage { get; }
    }
}
