/*
 * Collects the dictations left to the user for synchronization and tracks which ones have a
 * destination folder. AddFileToSynchronizeManually turns an IDictationProperty into a SYNCFILES
 * row. GetSynchronizableFiles lists the file names whose folder is filled in, optionally for one
 * author. GetDestinationFolderOfFiles maps that list back to folders in the same order. After the
 * copy, UpdateFileList drops the rows it handled and accepts the changes. File names and authors
 * are compared ignoring case throughout, and rows in the Deleted state are skipped everywhere.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DictController;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.DataSets
{
    /// <summary>
    /// Typed DataSet of the dictations that the local work folder synchronization leaves to the
    /// user: one SYNCFILES row per dictation with the destination folder the user picks.
    /// </summary>
    public class DSMANUALSYNC : DataSet
    {
        /// <summary>
        /// The only table of the set; it is created and added in the constructor.
        /// </summary>
        private SYNCFILESDataTable m_tableSYNCFILES;

        public DSMANUALSYNC()
        {
            DataSetName = "DSMANUALSYNC";
            m_tableSYNCFILES = new SYNCFILESDataTable();
            Tables.Add(m_tableSYNCFILES);
        }

        public SYNCFILESDataTable SYNCFILES
        {
            get { return m_tableSYNCFILES; }
        }

        /// <summary>
        /// Adds a row for the dictation with the given destination folder ("" = none chosen yet).
        /// </summary>
        public SYNCFILESRow AddFileToSynchronizeManually(IDictationProperty dictProp, string destinationFolder)
        {
            // NewRow goes through the table's NewRowFromBuilder override, so the result is a
            // SYNCFILESRow.
            SYNCFILESRow row = (SYNCFILESRow)SYNCFILES.NewRow();
            row.SYNC_FILENAME = dictProp.DictationFileName;
            row.SYNC_AUTHOR = dictProp.Author;
            row.SYNC_STATE = (int)dictProp.State;
            // The dictation length is handed to DateHelper to be stored as a TimeSpan in the
            // SYNC_FILELENGTH column.
            row.SYNC_FILELENGTH = DateHelper.intMillisecToTimeSpanSecondRounded(dictProp.DictationLength);
            row.SYNC_ENCRYPTED = dictProp.Encrypted;
            // A missing special instruction path is stored as "" so the column always holds a
            // string.
            row.SYNC_SPECINSTR_FILEPATH = dictProp.SpecialInstructionFileName ?? "";
            row.SYNC_DESTINATIONFOLDER = destinationFolder;
            // The table has no key, so adding the same dictation twice gives two rows;
            // GetDestinationFolderOfFiles then uses the first one it finds.
            SYNCFILES.Rows.Add(row);
            return row;
        }

        /// <summary>Whether at least one dictation has a destination folder (only those are synchronized).</summary>
        public bool IsDestinationFolderProvided
        {
            // Deleted rows are skipped because reading the fields of a deleted row throws. A row
            // whose folder is null or "" does not count.
            get { return SYNCFILES.Rows.Cast<SYNCFILESRow>().Any(r => r.RowState != DataRowState.Deleted && !string.IsNullOrEmpty(r.SYNC_DESTINATIONFOLDER)); }
        }

        /// <summary>The dictations that have a destination folder, only those of the author when one is given.</summary>
        public List<string> GetSynchronizableFiles(string author)
        {
            // An empty or null author keeps every author. Otherwise "smith" also matches a row
            // whose author is "SMITH".
            return SYNCFILES.Rows.Cast<SYNCFILESRow>()
                .Where(r => r.RowState != DataRowState.Deleted && !string.IsNullOrEmpty(r.SYNC_DESTINATIONFOLDER)
                            && (string.IsNullOrEmpty(author) || string.Equals(r.SYNC_AUTHOR, author, StringComparison.OrdinalIgnoreCase)))
                .Select(r => r.SYNC_FILENAME).ToList();
        }

        /// <summary>The destination folder of each file, in the order of the files; variables in them are resolved on request.</summary>
        public List<string> GetDestinationFolderOfFiles(List<string> files, bool resolvePaths)
        {
            var result = new List<string>();
            foreach (string file in files)
            {
                // This is a linear search for each requested file, matched ignoring case.
                SYNCFILESRow row = SYNCFILES.Rows.Cast<SYNCFILESRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted
                    && string.Equals(r.SYNC_FILENAME, file, StringComparison.OrdinalIgnoreCase));
                // A file with no row, or a row with a null folder, yields "", so the result always
                // has one entry per input file. For example, ["a.dss", "b.dss"] where only a.dss
                // has a row with folder D:\out gives ["D:\out", ""].
                string folder = row == null ? "" : row.SYNC_DESTINATIONFOLDER ?? "";
                // Only non-empty folders are passed to resolvePath, so "" entries stay "".
                result.Add(resolvePaths && folder != "" ? DirectoryHelper.resolvePath(folder) : folder);
            }
            return result;
        }

        /// <summary>Removes the dictations that the copy operation handled (the sources it reports); nothing when it was aborted.</summary>
        internal void UpdateFileList(Helpers.FileOpThreadParam result)
        {
            // With no result or no list of files in the operation, the table is left as it is.
            if (result == null || result.FilesInOperation == null)
                return;
            // The keys of FilesInOperation are the source files of the operation. Null keys are
            // dropped, and the set compares ignoring case, like the other lookups here.
            var handled = new HashSet<string>(result.FilesInOperation.AllKeys.Where(k => k != null), StringComparer.OrdinalIgnoreCase);
            // The ToList snapshot is needed because removing rows from Rows while enumerating Rows
            // itself would break the enumeration.
            foreach (SYNCFILESRow row in SYNCFILES.Rows.Cast<SYNCFILESRow>().ToList())
            {
                if (row.RowState != DataRowState.Deleted && handled.Contains(row.SYNC_FILENAME))
                    SYNCFILES.Rows.Remove(row);
            }
            // Commits the removals, and any other pending edits, so the remaining rows become
            // Unchanged.
            AcceptChanges();
        }

        public class SYNCFILESDataTable : DataTable
        {
            public SYNCFILESDataTable() : base("SYNCFILES")
            {
                SYNC_FILENAMEColumn = Columns.Add("SYNC_FILENAME", typeof(string));
                SYNC_AUTHORColumn = Columns.Add("SYNC_AUTHOR", typeof(string));
                SYNC_STATEColumn = Columns.Add("SYNC_STATE", typeof(int));
                SYNC_FILELENGTHColumn = Columns.Add("SYNC_FILELENGTH", typeof(TimeSpan));
                SYNC_ENCRYPTEDColumn = Columns.Add("SYNC_ENCRYPTED", typeof(bool));
                SYNC_SPECINSTR_FILEPATHColumn = Columns.Add("SYNC_SPECINSTR_FILEPATH", typeof(string));
                SYNC_DESTINATIONFOLDERColumn = Columns.Add("SYNC_DESTINATIONFOLDER", typeof(string));
            }

            public DataColumn SYNC_FILENAMEColumn { get; private set; }
            public DataColumn SYNC_AUTHORColumn { get; private set; }
            public DataColumn SYNC_STATEColumn { get; private set; }
            public DataColumn SYNC_FILELENGTHColumn { get; private set; }
            public DataColumn SYNC_ENCRYPTEDColumn { get; private set; }
            public DataColumn SYNC_SPECINSTR_FILEPATHColumn { get; private set; }
            public DataColumn SYNC_DESTINATIONFOLDERColumn { get; private set; }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SYNCFILESRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(SYNCFILESRow);
            }
        }

        public class SYNCFILESRow : DataRow
        {
            private readonly SYNCFILESDataTable m_table;

            internal SYNCFILESRow(DataRowBuilder builder) : base(builder)
            {
                m_table = (SYNCFILESDataTable)Table;
            }

            /// <summary>The full path of the dictation file (kept in SYNC_FILENAME).</summary>
            public string DictationFileFullPath { get { return SYNC_FILENAME; } }

            public string SYNC_FILENAME { get { return this[m_table.SYNC_FILENAMEColumn] as string; } set { this[m_table.SYNC_FILENAMEColumn] = value; } }
            public string SYNC_AUTHOR { get { return this[m_table.SYNC_AUTHORColumn] as string; } set { this[m_table.SYNC_AUTHORColumn] = value; } }
            /// <summary>
            /// The value-type getters cast directly, so they need a value in the column.
            /// AddFileToSynchronizeManually sets every column, so its rows can be read.
            /// </summary>
            public int SYNC_STATE { get { return (int)this[m_table.SYNC_STATEColumn]; } set { this[m_table.SYNC_STATEColumn] = value; } }
            public TimeSpan SYNC_FILELENGTH { get { return (TimeSpan)this[m_table.SYNC_FILELENGTHColumn]; } set { this[m_table.SYNC_FILELENGTHColumn] = value; } }
            public bool SYNC_ENCRYPTED { get { return (bool)this[m_table.SYNC_ENCRYPTEDColumn]; } set { this[m_table.SYNC_ENCRYPTEDColumn] = value; } }
            public string SYNC_SPECINSTR_FILEPATH { get { return this[m_table.SYNC_SPECINSTR_FILEPATHColumn] as string; } set { this[m_table.SYNC_SPECINSTR_FILEPATHColumn] = value; } }
            public string SYNC_DESTINATIONFOLDER { get { return this[m_table.SYNC_DESTINATIONFOLDERColumn] as string; } set { this[m_table.SYNC_DESTINATIONFOLDERColumn] = value; } }
        }
    }
}
