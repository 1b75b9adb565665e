/*
 * Carries one CacheItem row from the SQL CE reader to the SQLite insert, where Hash is written as
 * hex text and the three flags as 1 or 0.
 */
using System;

namespace SqlCEScriptCreator {
	public class CacheItem {
		public string FileName { get; set; }
		public string Hierarchy { get; set; }
		public byte[] Hash { get; set; }
		public byte? Operation { get; set; }
		public int SubscriptionId { get; set; }
		public bool IsDirty { get; set; }
		public bool IsNewlyArrived { get; set; }
		public Guid WebDriveFolderId { get; set; }
		public bool IsBackgroundProcessed { get; set; }

		public Guid DictationId { get; set; }

		public DateTime? BeginUploadStarted { get; set; }
	}
}
