/*
 * Builds a DataSet named DSDPMDL with one DPMFILES table, one row per dictation file, keyed by an
 * auto-increment integer. Most flag columns have defaults, so a row from NewDPMFILESRow starts out
 * marked for download, unencrypted and not sent anywhere. Rows are created through
 * NewRowFromBuilder, so they can be cast to DPMFILESRow, whose properties cast each column to its
 * type.
 */
using System;
using System.Data;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
    /// <summary>
    /// Typed DataSet of the dictations offered for download from a device (or for import):
    /// one DPMFILES row per dictation file.
    /// </summary>
    public class DSDPMDL : DataSet
    {
        private DPMFILESDataTable m_tableDPMFILES;

        public DSDPMDL()
        {
            DataSetName = "DSDPMDL";
            m_tableDPMFILES = new DPMFILESDataTable();
            Tables.Add(m_tableDPMFILES);
        }

        public DPMFILESDataTable DPMFILES
        {
            get { return m_tableDPMFILES; }
        }

        public class DPMFILESDataTable : DataTable
        {
            public DPMFILESDataTable() : base("DPMFILES")
            {
                // With the default seed 0 and step 1, added rows get keys 0, 1, 2 and so on, and
                // the primary key keeps them unique.
                DPMDL_AUTOINCREMENTColumn = Columns.Add("DPMDL_AUTOINCREMENT", typeof(int));
                DPMDL_AUTOINCREMENTColumn.AutoIncrement = true;
                PrimaryKey = new[] { DPMDL_AUTOINCREMENTColumn };
                DPMDL_TODOWNLOADColumn = Columns.Add("DPMDL_TODOWNLOAD", typeof(bool));
                // A new row starts out marked for download.
                DPMDL_TODOWNLOADColumn.DefaultValue = true;
                DPMDL_ISENCRYPTEDColumn = Columns.Add("DPMDL_ISENCRYPTED", typeof(bool));
                DPMDL_ISENCRYPTEDColumn.DefaultValue = false;
                DPMDL_FILESPECColumn = Columns.Add("DPMDL_FILESPEC", typeof(string));
                DPMDL_FILENAMEColumn = Columns.Add("DPMDL_FILENAME", typeof(string));
                // This column has no default; a row must be given a length before DPMDL_DICTLENGTH
                // is read, because its cast fails on DBNull.
                DPMDL_DICTLENGTHColumn = Columns.Add("DPMDL_DICTLENGTH", typeof(TimeSpan));
                DPMDL_SPECINSTR_FILENAMEColumn = Columns.Add("DPMDL_SPECINSTR_FILENAME", typeof(string));
                DPMDL_ISFILELONGERTHANMAXColumn = Columns.Add("DPMDL_ISFILELONGERTHANMAX", typeof(bool));
                DPMDL_ISFILELONGERTHANMAXColumn.DefaultValue = false;
                DPMDL_FILEDIRECTORYColumn = Columns.Add("DPMDL_FILEDIRECTORY", typeof(string));
                DPMDL_SENDTOSRColumn = Columns.Add("DPMDL_SENDTOSR", typeof(bool));
                DPMDL_SENDTOSRColumn.DefaultValue = false;
                DPMDL_DESTINATIONFOLDERColumn = Columns.Add("DPMDL_DESTINATIONFOLDER", typeof(string));
                // Starts as an empty string rather than DBNull, so the property reads "" on a
                // fresh row.
                DPMDL_DESTINATIONFOLDERColumn.DefaultValue = "";
                DPMDL_SENDTOEMAILColumn = Columns.Add("DPMDL_SENDTOEMAIL", typeof(bool));
                DPMDL_SENDTOEMAILColumn.DefaultValue = false;
                DPMDL_ISWEBDRIVEColumn = Columns.Add("DPMDL_ISWEBDRIVE", typeof(bool));
                DPMDL_ISWEBDRIVEColumn.DefaultValue = false;
                DPMDL_QUEUEFORSPEECHLIVETSORSRColumn = Columns.Add("DPMDL_QUEUEFORSPEECHLIVETSORSR", typeof(int));
                // An integer, 0 on a new row.
                DPMDL_QUEUEFORSPEECHLIVETSORSRColumn.DefaultValue = 0;
            }

            public DataColumn DPMDL_AUTOINCREMENTColumn { get; private set; }
            public DataColumn DPMDL_TODOWNLOADColumn { get; private set; }
            public DataColumn DPMDL_ISENCRYPTEDColumn { get; private set; }
            public DataColumn DPMDL_FILESPECColumn { get; private set; }
            public DataColumn DPMDL_FILENAMEColumn { get; private set; }
            public DataColumn DPMDL_DICTLENGTHColumn { get; private set; }
            public DataColumn DPMDL_SPECINSTR_FILENAMEColumn { get; private set; }
            public DataColumn DPMDL_ISFILELONGERTHANMAXColumn { get; private set; }
            public DataColumn DPMDL_FILEDIRECTORYColumn { get; private set; }
            public DataColumn DPMDL_SENDTOSRColumn { get; private set; }
            public DataColumn DPMDL_DESTINATIONFOLDERColumn { get; private set; }
            public DataColumn DPMDL_SENDTOEMAILColumn { get; private set; }
            public DataColumn DPMDL_ISWEBDRIVEColumn { get; private set; }
            public DataColumn DPMDL_QUEUEFORSPEECHLIVETSORSRColumn { get; private set; }

            /// <summary>
            /// The cast holds because NewRowFromBuilder creates every row of this table.
            /// </summary>
            public DPMFILESRow NewDPMFILESRow()
            {
                return (DPMFILESRow)NewRow();
            }

            public void AddDPMFILESRow(DPMFILESRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// NewRow creates its rows through this override, so every row of the table is a
            /// DPMFILESRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DPMFILESRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(DPMFILESRow);
            }
        }

        public class DPMFILESRow : DataRow
        {
            private readonly DPMFILESDataTable m_table;

            internal DPMFILESRow(DataRowBuilder builder) : base(builder)
            {
                // The owning table is kept so the properties can reach its column objects.
                m_table = (DPMFILESDataTable)Table;
            }

            /// <summary>
            /// The bool getters cast directly and rely on the column defaults; they throw if a
            /// column has been set to DBNull.
            /// </summary>
            public bool DPMDL_TODOWNLOAD { get { return (bool)this[m_table.DPMDL_TODOWNLOADColumn]; } set { this[m_table.DPMDL_TODOWNLOADColumn] = value; } }
            public bool DPMDL_ISENCRYPTED { get { return (bool)this[m_table.DPMDL_ISENCRYPTEDColumn]; } set { this[m_table.DPMDL_ISENCRYPTEDColumn] = value; } }
            /// <summary>
            /// The string getters use "as", so columns without a default, such as the file spec,
            /// read as null until set.
            /// </summary>
            public string DPMDL_FILESPEC { get { return this[m_table.DPMDL_FILESPECColumn] as string; } set { this[m_table.DPMDL_FILESPECColumn] = value; } }
            public string DPMDL_FILENAME { get { return this[m_table.DPMDL_FILENAMEColumn] as string; } set { this[m_table.DPMDL_FILENAMEColumn] = value; } }
            public TimeSpan DPMDL_DICTLENGTH { get { return (TimeSpan)this[m_table.DPMDL_DICTLENGTHColumn]; } set { this[m_table.DPMDL_DICTLENGTHColumn] = value; } }
            public string DPMDL_SPECINSTR_FILENAME { get { return this[m_table.DPMDL_SPECINSTR_FILENAMEColumn] as string; } set { this[m_table.DPMDL_SPECINSTR_FILENAMEColumn] = value; } }
            public bool DPMDL_ISFILELONGERTHANMAX { get { return (bool)this[m_table.DPMDL_ISFILELONGERTHANMAXColumn]; } set { this[m_table.DPMDL_ISFILELONGERTHANMAXColumn] = value; } }
            public string DPMDL_FILEDIRECTORY { get { return this[m_table.DPMDL_FILEDIRECTORYColumn] as string; } set { this[m_table.DPMDL_FILEDIRECTORYColumn] = value; } }
            public bool DPMDL_SENDTOSR { get { return (bool)this[m_table.DPMDL_SENDTOSRColumn]; } set { this[m_table.DPMDL_SENDTOSRColumn] = value; } }
            /// <summary>
            /// Reads "" on a new row because of the column's default.
            /// </summary>
            public string DPMDL_DESTINATIONFOLDER { get { return this[m_table.DPMDL_DESTINATIONFOLDERColumn] as string; } set { this[m_table.DPMDL_DESTINATIONFOLDERColumn] = value; } }
            public bool DPMDL_SENDTOEMAIL { get { return (bool)this[m_table.DPMDL_SENDTOEMAILColumn]; } set { this[m_table.DPMDL_SENDTOEMAILColumn] = value; } }
            public bool DPMDL_ISWEBDRIVE { get { return (bool)this[m_table.DPMDL_ISWEBDRIVEColumn]; } set { this[m_table.DPMDL_ISWEBDRIVEColumn] = value; } }
            /// <summary>
            /// The cast relies on the default 0; it throws if the column has been set to DBNull.
            /// </summary>
            public int DPMDL_QUEUEFORSPEECHLIVETSORSR { get { return (int)this[m_table.DPMDL_QUEUEFORSPEECHLIVETSORSRColumn]; } set { this[m_table.DPMDL_QUEUEFORSPEECHLIVETSORSRColumn] = value; } }
        }
    }
}
