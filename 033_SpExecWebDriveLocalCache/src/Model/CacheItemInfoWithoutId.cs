/*
 * Identifies a cache item by file name, hierarchy, WebDrive folder and subscription, and defines
 * value equality over exactly those four fields for itself and every derived info class.
 */
using System;

namespace SpExec.WebDrive.LocalCache.Model {
    public class CacheItemInfoWithoutId {
        public string FileName { get; set; }

        public string Hierarchy { get; set; }

        public Guid WebDriveFolderId { get; set; }

        public int SubscriptionId { get; set; }

        public CacheItemInfoWithoutId(string fileName, string hierarchy, Guid webDriveFolderId, int subscriptionId) {
            FileName = fileName;
            Hierarchy = hierarchy;
            WebDriveFolderId = webDriveFolderId;
            SubscriptionId = subscriptionId;
        }

        public CacheItemInfoWithoutId(CacheItemInfoWithoutId instance) {
            FileName = instance.FileName;
            Hierarchy = instance.Hierarchy;
            WebDriveFolderId = instance.WebDriveFolderId;
            SubscriptionId = instance.SubscriptionId;
        }

        public override bool Equals(object obj) {
            var other = obj as CacheItemInfoWithoutId;

            if (other == null) {
                return false;
            }

            // Both names compare case-insensitively in the current culture; the folder id and the
            // subscription must match exactly.
            return string.Compare(FileName, other.FileName, true) == 0
                && string.Compare(Hierarchy, other.Hierarchy, true) == 0
                && WebDriveFolderId == other.WebDriveFolderId
                && SubscriptionId == other.SubscriptionId;
        }

        public override int GetHashCode() {
            // Joins the four fields with semicolons, e.g. "A.wav;root;<folder guid>;3", and hashes
            // them case-insensitively, so "a.WAV" and "A.wav" hash alike as Equals requires; null
            // names join as empty text.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(string.Join(";", new object[] { FileName, Hierarchy, WebDriveFolderId, SubscriptionId }));
        }
    }
}
