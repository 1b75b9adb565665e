/*
 * Carries one CacheItemToUpload row from the SQL CE reader to the SQLite insert.
 */
using System;

namespace SqlCEScriptCreator {
	public class CacheItemToUpload {
		public Guid DictationId { get; set; }
		public string AccountName { get; set; }
		public DateTime QueuedTime { get; set; }
		public byte Priority { get; set; }
		public string ExtraInfo01 { get; set; }
	}
}
