/*
 * Signals that a cache item with the same key already exists in the local cache database;
 * EFUpdateHelper raises it on an SQLite constraint violation.
 */
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using System;

namespace SpExec.WebDrive.LocalCache.Exceptions {
    public class CacheItemAlreadyExistsException : SpeechExecBaseException {
        public CacheItemAlreadyExistsException() {
        }

        public CacheItemAlreadyExistsException(string message) : base(message) {
        }

        public CacheItemAlreadyExistsException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
