/*
 * Keeps an in-memory queue of dictations waiting to upload, with one row per dictation keyed by
 * its id. The local cache's entries are loaded with Initialize, which replaces all rows. The
 * public members named Synchronized take a single private lock, so every read and change they make
 * happens under it. Each of these methods looks up, adds, reorders or removes rows, then wraps the
 * row it touched in a QueuedItemInfo or returns its UploadState. Rows come out as typed
 * UploadQueueRow objects because the table overrides its row factory.
 */
using System;
using System.Data;
using System.Linq;

using SpExec.WebDrive.LocalCache.Model;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue
{
    /// <summary>
    /// Typed DataSet of the SpeechLive upload queue: one UploadQueue row per queued dictation.
    /// The "Synchronized" members lock the table, the uploader thread and the UI both use it.
    /// </summary>
    public class DSUploadQueue : DataSet
    {
        private UploadQueueDataTable m_tableUploadQueue;

        public DSUploadQueue()
        {
            DataSetName = "DSUploadQueue";
            // The table builds its own columns and primary key, so the queue can be used as soon
            // as it is constructed.
            m_tableUploadQueue = new UploadQueueDataTable();
            Tables.Add(m_tableUploadQueue);
        }

        public UploadQueueDataTable UploadQueue
        {
            get { return m_tableUploadQueue; }
        }

        public class UploadQueueDataTable : DataTable
        {
            private readonly object m_lock = new object();

            public UploadQueueDataTable() : base("UploadQueue")
            {
                DictationIdColumn = Columns.Add("DictationId", typeof(Guid));
                FilenameColumn = Columns.Add("Filename", typeof(string));
                StateColumn = Columns.Add("State", typeof(byte));
                PriorityColumn = Columns.Add("Priority", typeof(byte));
                QueuedTimeColumn = Columns.Add("QueuedTime", typeof(DateTime));
                WebFolderIdColumn = Columns.Add("WebFolderId", typeof(Guid));
                HierarchyColumn = Columns.Add("Hierarchy", typeof(string));
                // Rows.Find works only when the table has a primary key, and both findRow(Guid)
                // and the duplicate check in AddItemSynchronized use it. The key also makes
                // Rows.Add throw if a DictationId is added twice.
                PrimaryKey = new[] { DictationIdColumn };
            }

            public DataColumn DictationIdColumn { get; private set; }
            public DataColumn FilenameColumn { get; private set; }
            public DataColumn StateColumn { get; private set; }
            public DataColumn PriorityColumn { get; private set; }
            public DataColumn QueuedTimeColumn { get; private set; }
            public DataColumn WebFolderIdColumn { get; private set; }
            public DataColumn HierarchyColumn { get; private set; }

            /// <summary>
            /// Count reads without taking m_lock, while CountSynchronized reads under it.
            /// </summary>
            public int Count
            {
                get { return Rows.Count; }
            }

            public int CountSynchronized
            {
                get { lock (m_lock) { return Rows.Count; } }
            }

            /// <summary>Replaces the queue with the given content of the local cache.</summary>
            public void Initialize(CacheItemInfoToUpload[] queueContent)
            {
                lock (m_lock)
                {
                    // The old rows are cleared first, so afterwards the table holds only
                    // queueContent. Two items in queueContent with the same DictationId would
                    // break the primary key, and the second Rows.Add would throw.
                    Clear();
                    foreach (var item in queueContent)
                    {
                        addItem(item);
                    }
                    // This commits every added row, so RowState returns to Unchanged.
                    AcceptChanges();
                }
            }

            public QueuedItemInfo AddItemSynchronized(CacheItemInfoToUpload cacheItem)
            {
                lock (m_lock)
                {
                    // If the dictation is already queued, its existing row is returned unchanged
                    // and cacheItem's values are ignored, so adding the same item twice leaves a
                    // single row.
                    UploadQueueRow row = findRow(cacheItem.DictationId) ?? addItem(cacheItem);
                    row.AcceptChanges();
                    return new QueuedItemInfo(row);
                }
            }

            public QueuedItemInfo GetItemSynchronized(CacheItemInfoWithoutId cacheItem)
            {
                lock (m_lock)
                {
                    UploadQueueRow row = findRow(cacheItem);
                    return (row != null) ? new QueuedItemInfo(row) : null;
                }
            }

            /// <summary>The item to upload next: highest priority first, then the oldest.</summary>
            public QueuedItemInfo GetFirstQueuedItemInfoSynchronized()
            {
                lock (m_lock)
                {
                    // For example, given (priority 2, earlier time) and (priority 5, later time),
                    // the priority-5 row comes first. Rows with equal priority go oldest first. An
                    // empty table gives null.
                    UploadQueueRow row = Rows.Cast<UploadQueueRow>()
                        .OrderByDescending(r => r.Priority)
                        .ThenBy(r => r.QueuedTime)
                        .FirstOrDefault();
                    return (row != null) ? new QueuedItemInfo(row) : null;
                }
            }

            public QueuedItemInfo UpdateItemStateSynchronized(Guid dictationId, UploadState state)
            {
                lock (m_lock)
                {
                    UploadQueueRow row = findRow(dictationId);
                    // An unknown id changes nothing and returns null, not an exception.
                    if (row == null)
                    {
                        return null;
                    }
                    row.State = (byte)state;
                    row.AcceptChanges();
                    return new QueuedItemInfo(row);
                }
            }

            /// <summary>Removes the item; returns the state it had (NotInQueue if it was not queued).</summary>
            public UploadState RemoveItemSynchronized(Guid dictationId)
            {
                lock (m_lock)
                {
                    return removeRow(findRow(dictationId));
                }
            }

            /// <summary>
            /// Removes the item only if it exists locally alone; returns its state either way.
            /// </summary>
            public UploadState RemoveItemSynchronizedIfLocalDictation(CacheItemInfoWithoutId cacheItem)
            {
                lock (m_lock)
                {
                    UploadQueueRow row = findRow(cacheItem);
                    // A missing row falls through to removeRow, which returns NotInQueue. A row
                    // whose state is NotUploadedAndExistsOnlyLocally is removed, and that state is
                    // returned.
                    if (row != null && (UploadState)row.State != UploadState.NotUploadedAndExistsOnlyLocally)
                    {
                        return (UploadState)row.State;
                    }
                    return removeRow(row);
                }
            }

            /// <summary>
            /// The row is filled and added, but its changes are not committed here. Initialize and
            /// AddItemSynchronized call AcceptChanges afterwards.
            /// </summary>
            private UploadQueueRow addItem(CacheItemInfoToUpload item)
            {
                CacheItemInfoWithHash info = item.CacheItemInfo.CacheItemInfoWithHash;
                UploadQueueRow row = (UploadQueueRow)NewRow();
                row.DictationId = item.DictationId;
                row.Filename = info.FileName;
                row.Hierarchy = info.Hierarchy;
                row.WebFolderId = info.WebDriveFolderId;
                row.Priority = (byte)item.Priority;
                row.QueuedTime = item.QueuedTime;
                // Only LocalCacheOperation.New marks the dictation as existing only locally. Every
                // other operation marks it as already on the server.
                row.State = (byte)(item.CacheItemInfo.Operation == LocalCacheOperation.New
                    ? UploadState.NotUploadedAndExistsOnlyLocally
                    : UploadState.NotUploadedAndExistsOnServer);
                Rows.Add(row);
                return row;
            }

            private UploadQueueRow findRow(Guid dictationId)
            {
                return (UploadQueueRow)Rows.Find(dictationId);
            }

            /// <summary>
            /// This is a linear scan that returns the first match. The folder id must be equal,
            /// while file name and hierarchy are compared ignoring case. A DBNull value reads as
            /// null through the row getters, and two nulls compare as equal.
            /// </summary>
            private UploadQueueRow findRow(CacheItemInfoWithoutId cacheItem)
            {
                return Rows.Cast<UploadQueueRow>().FirstOrDefault(r =>
                    r.WebFolderId == cacheItem.WebDriveFolderId
                    && string.Compare(r.Filename, cacheItem.FileName, true) == 0
                    && string.Compare(r.Hierarchy, cacheItem.Hierarchy, true) == 0);
            }

            private UploadState removeRow(UploadQueueRow row)
            {
                if (row == null)
                {
                    // A null row, meaning not found, still gives a state, so callers always get a
                    // result.
                    return UploadState.NotInQueue;
                }
                // The state is read before Rows.Remove, because the row's values cannot be read
                // once it is detached.
                UploadState state = (UploadState)row.State;
                Rows.Remove(row);
                AcceptChanges();
                return state;
            }

            /// <summary>
            /// Overriding this makes NewRow create UploadQueueRow instances, which lets addItem and
            /// the Rows.Cast calls cast rows to UploadQueueRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new UploadQueueRow(builder);
            }

            /// <summary>
            /// This reports the typed row class to the DataTable, to match NewRowFromBuilder.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(UploadQueueRow);
            }
        }

        public class UploadQueueRow : DataRow
        {
            private readonly UploadQueueDataTable m_table;

            internal UploadQueueRow(DataRowBuilder builder) : base(builder)
            {
                // The owning table is cast once here, so each property below can reach the typed
                // column objects without casting again.
                m_table = (UploadQueueDataTable)Table;
            }

            public Guid DictationId { get { return (Guid)this[m_table.DictationIdColumn]; } set { this[m_table.DictationIdColumn] = value; } }
            /// <summary>
            /// The string properties use "as string", so a DBNull cell reads as null. The Guid,
            /// byte and DateTime properties cast the cell directly.
            /// </summary>
            public string Filename { get { return this[m_table.FilenameColumn] as string; } set { this[m_table.FilenameColumn] = value; } }
            public byte State { get { return (byte)this[m_table.StateColumn]; } set { this[m_table.StateColumn] = value; } }
            public byte Priority { get { return (byte)this[m_table.PriorityColumn]; } set { this[m_table.PriorityColumn] = value; } }
            public DateTime QueuedTime { get { return (DateTime)this[m_table.QueuedTimeColumn]; } set { this[m_table.QueuedTimeColumn] = value; } }
            public Guid WebFolderId { get { return (Guid)this[m_table.WebFolderIdColumn]; } set { this[m_table.WebFolderIdColumn] = value; } }
            public string Hierarchy { get { return this[m_table.HierarchyColumn] as string; } set { this[m_table.HierarchyColumn] = value; } }
        }
    }
}
