/*
 * Exception type for using the local cache repository before it has been initialized; like its
 * siblings, it adds only the standard constructors over the common SpeechExec base exception.
 */
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using System;

namespace SpExec.WebDrive.LocalCache.Exceptions {
    public class LocalCacheRepositoryNotInitializedException : SpeechExecBaseException {
        public LocalCacheRepositoryNotInitializedException() {
        }

        public LocalCacheRepositoryNotInitializedException(string message) : base(message) {
        }

        public LocalCacheRepositoryNotInitializedException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
