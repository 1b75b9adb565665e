namespace SpExec.WebDrive.Client.Exceptions
{
    using SpExec.WebDrive.LocalCache.Model;
    using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
    using System;

    /// <summary>
    /// This exception indicates that the local changes of a dictation could not be sent to SpeechDrive; the inner exception tells why.
    /// </summary>
    public class SynchronizeFromClientException : SpeechExecBaseException
    {
        public SynchronizeFromClientException(CacheItemChangeInfo[] dictationCacheItemChanges, Exception innerException)
            : base("The local changes of the dictation could not be synchronized to SpeechDrive.", innerException)
        {
            DictationCacheItemChanges = dictationCacheItemChanges;
        }

        /// <summary>The cache items of the dictation with their pending operations.</summary>
        public CacheItemChangeInfo[] DictationCacheItemChanges { get; private set; }

        /// <summary>Set once the error has been handled (the user was asked), so that it is not shown again.</summary>
        public bool IsSilent { get; set; }
    }
}
