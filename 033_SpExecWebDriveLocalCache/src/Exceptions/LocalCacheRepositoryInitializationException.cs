/*
 * Exception type for a failure while the local cache repository is being initialized; it adds only
 * the standard message and inner-exception constructors to the common base exception.
 */
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using System;

namespace SpExec.WebDrive.LocalCache.Exceptions {
    public class LocalCacheRepositoryInitializationException : SpeechExecBaseException {
        public LocalCacheRepositoryInitializationException() {
        }

        public LocalCacheRepositoryInitializationException(string message) : base(message) {
        }

        public LocalCacheRepositoryInitializationException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
