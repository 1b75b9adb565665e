/*
 * Builds a DataSet named DSDELPRG with one PROGRESS table of four string columns, keyed by PRG_ID.
 * The table overrides row creation, so NewPROGRESSRow, the indexer and FindByPRG_ID can cast to
 * PROGRESSRow, whose properties read and write the columns by name. A row is made with
 * NewPROGRESSRow, filled and then added with AddPROGRESSRow.
 */
using System;
using System.Data;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
    /// <summary>
    /// Typed DataSet of the delivery progress window: one PROGRESS row per delivery step, keyed by PRG_ID.
    /// </summary>
    public class DSDELPRG : DataSet
    {
        private PROGRESSDataTable m_tablePROGRESS;

        public DSDELPRG()
        {
            DataSetName = "DSDELPRG";
            m_tablePROGRESS = new PROGRESSDataTable();
            Tables.Add(m_tablePROGRESS);
        }

        public PROGRESSDataTable PROGRESS
        {
            get { return m_tablePROGRESS; }
        }

        public class PROGRESSDataTable : DataTable
        {
            public PROGRESSDataTable() : base("PROGRESS")
            {
                PRG_IDColumn = Columns.Add("PRG_ID", typeof(string));
                PRG_STEPNAMEColumn = Columns.Add("PRG_STEPNAME", typeof(string));
                PRG_STATUSColumn = Columns.Add("PRG_STATUS", typeof(string));
                PRG_DESCColumn = Columns.Add("PRG_DESC", typeof(string));
                // The key makes PRG_ID unique and non-null, so adding a second row with the same
                // ID throws a ConstraintException; it also lets FindByPRG_ID use Rows.Find.
                PrimaryKey = new[] { PRG_IDColumn };
            }

            public DataColumn PRG_IDColumn { get; private set; }
            public DataColumn PRG_STEPNAMEColumn { get; private set; }
            public DataColumn PRG_STATUSColumn { get; private set; }
            public DataColumn PRG_DESCColumn { get; private set; }

            /// <summary>
            /// The cast holds because NewRowFromBuilder creates every row of this table.
            /// </summary>
            public PROGRESSRow this[int index]
            {
                get { return (PROGRESSRow)Rows[index]; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public PROGRESSRow FindByPRG_ID(string progressId)
            {
                // Gives null when no row has this ID.
                return (PROGRESSRow)Rows.Find(progressId);
            }

            public PROGRESSRow NewPROGRESSRow()
            {
                return (PROGRESSRow)NewRow();
            }

            public void AddPROGRESSRow(PROGRESSRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// NewRow creates its rows through this override, so every row of the table is a
            /// PROGRESSRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new PROGRESSRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(PROGRESSRow);
            }
        }

        public class PROGRESSRow : DataRow
        {
            private readonly PROGRESSDataTable m_table;

            internal PROGRESSRow(DataRowBuilder builder) : base(builder)
            {
                // The owning table is kept so the properties can reach its column objects.
                m_table = (PROGRESSDataTable)Table;
            }

            /// <summary>
            /// Each getter uses "as", so an unset column reads as null instead of throwing.
            /// </summary>
            public string PRG_ID { get { return this[m_table.PRG_IDColumn] as string; } set { this[m_table.PRG_IDColumn] = value; } }
            public string PRG_STEPNAME { get { return this[m_table.PRG_STEPNAMEColumn] as string; } set { this[m_table.PRG_STEPNAMEColumn] = value; } }
            public string PRG_STATUS { get { return this[m_table.PRG_STATUSColumn] as string; } set { this[m_table.PRG_STATUSColumn] = value; } }
            public string PRG_DESC { get { return this[m_table.PRG_DESCColumn] as string; } set { this[m_table.PRG_DESCColumn] = value; } }
        }
    }
}
