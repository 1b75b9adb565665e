/*
 * Builds, in code, a DataSet with one table of recorder dictation files, typed through a DataTable
 * subclass and a DataRow subclass. The table overrides GetRowType and NewRowFromBuilder so that
 * each row it creates is a DPMFILESRow. Callers get a row from NewDPMFILESRow, fill its properties
 * and pass it to AddDPMFILESRow, and each property reads or writes the column of the same name.
 */
using System;
using System.Data;

namespace Zentevik.GALNENIA.SpeechExec.Common.Data
{
    /// <summary>A typed DataSet describing dictation files; DPMFILES lists dictations found on a recorder.</summary>
    public class DictationFileInfo : DataSet
    {
        public DictationFileInfo()
        {
            DataSetName = "DictationFileInfo";
            DPMFILES = new DPMFILESDataTable();
            // Adding the table to Tables ties it to this DataSet, so the table is written, cleared
            // and copied along with the DataSet.
            Tables.Add(DPMFILES);
        }

        public DPMFILESDataTable DPMFILES { get; private set; }

        /// <summary>The dictation files of a recorder: name, path, recording time, length and encryption.</summary>
        public class DPMFILESDataTable : DataTable
        {
            public DPMFILESDataTable() : base("DPMFILES")
            {
                // Columns allow DBNull by default, so a property getter on a column left unset
                // throws InvalidCastException; fill every column before reading a row.
                Columns.Add("DPMDL_FILENAME", typeof(string));
                Columns.Add("DPMDL_FILESPEC", typeof(string));
                Columns.Add("DPMDL_CREATIONDATETIME", typeof(DateTime));
                Columns.Add("DPMDL_DICTLENGTH", typeof(TimeSpan));
                Columns.Add("DPMDL_ISENCRYPTED", typeof(bool));
            }

            public DPMFILESRow NewDPMFILESRow()
            {
                return (DPMFILESRow)NewRow();
            }

            public void AddDPMFILESRow(DPMFILESRow row)
            {
                // Rows.Add throws ArgumentException for a row that already belongs to a table or
                // was created by another table.
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(DPMFILESRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DPMFILESRow(builder);
            }
        }

        public class DPMFILESRow : DataRow
        {
            /// <summary>
            /// The constructor is internal, so rows come only from the table's row builder.
            /// </summary>
            internal DPMFILESRow(DataRowBuilder builder) : base(builder) { }

            public string DPMDL_FILENAME
            {
                get { return (string)this["DPMDL_FILENAME"]; }
                set { this["DPMDL_FILENAME"] = value; }
            }

            public string DPMDL_FILESPEC
            {
                get { return (string)this["DPMDL_FILESPEC"]; }
                set { this["DPMDL_FILESPEC"] = value; }
            }

            public DateTime DPMDL_CREATIONDATETIME
            {
                get { return (DateTime)this["DPMDL_CREATIONDATETIME"]; }
                set { this["DPMDL_CREATIONDATETIME"] = value; }
            }

            public TimeSpan DPMDL_DICTLENGTH
            {
                get { return (TimeSpan)this["DPMDL_DICTLENGTH"]; }
                set { this["DPMDL_DICTLENGTH"] = value; }
            }

            public bool DPMDL_ISENCRYPTED
            {
                get { return (bool)this["DPMDL_ISENCRYPTED"]; }
                set { this["DPMDL_ISENCRYPTED"] = value; }
            }
        }
    }
}
