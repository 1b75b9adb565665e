/*
 * General failure of the local cache repository; EFUpdateHelper wraps each save error except
 * constraint violations in it, keeping the original exception as inner exception.
 */
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using System;

namespace SpExec.WebDrive.LocalCache.Exceptions {
    public class LocalCacheRepositoryException : SpeechExecBaseException {
        public LocalCacheRepositoryException() {
        }

        public LocalCacheRepositoryException(string message) : base(message) {
        }

        public LocalCacheRepositoryException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
