/*
 * Holds one table, MODE, with a single string column. The constructor builds that table and adds
 * it to the set. The table's overrides make the rows it creates MODERow objects, so callers read
 * the DLL name through a typed property instead of by column name.
 */
using System;
using System.Data;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.LotusNotesInterop
{
    /// <summary>
    /// Typed DataSet of the XML file that names the Lotus Notes interop DLL: one MODE table whose
    /// first row may carry M_MANUAL_DLL_NAME.
    /// </summary>
    public class DSLOTUSDLL : DataSet
    {
        private MODEDataTable m_tableMODE;

        public DSLOTUSDLL()
        {
            DataSetName = "DSLOTUSDLL";
            m_tableMODE = new MODEDataTable();
            Tables.Add(m_tableMODE);
        }

        public MODEDataTable MODE
        {
            get { return m_tableMODE; }
        }

        public class MODEDataTable : DataTable
        {
            public MODEDataTable() : base("MODE")
            {
                // The column is kept so that rows index by DataColumn instead of looking the name
                // up on every access.
                M_MANUAL_DLL_NAMEColumn = Columns.Add("M_MANUAL_DLL_NAME", typeof(string));
            }

            public DataColumn M_MANUAL_DLL_NAMEColumn { get; private set; }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Rows the table builds come from here, so NewRow returns a MODERow that the typed
                // property can be read from.
                return new MODERow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(MODERow);
            }
        }

        public class MODERow : DataRow
        {
            private readonly MODEDataTable m_table;

            internal MODERow(DataRowBuilder builder) : base(builder)
            {
                m_table = (MODEDataTable)Table;
            }

            /// <summary>
            /// A missing value is stored as DBNull, and casting that to string throws
            /// InvalidCastException, so check IsM_MANUAL_DLL_NAMENull first.
            /// </summary>
            public string M_MANUAL_DLL_NAME { get { return (string)this[m_table.M_MANUAL_DLL_NAMEColumn]; } set { this[m_table.M_MANUAL_DLL_NAMEColumn] = value; } }

            public bool IsM_MANUAL_DLL_NAMENull()
            {
                return IsNull(m_table.M_MANUAL_DLL_NAMEColumn);
            }
        }
    }
}
