/*
 * A typed DataSet that holds a single LOGENTRY table with three string columns, keyed on LOG_ID.
 * The table overrides NewRowFromBuilder and GetRowType, so every row it creates is a LOGENTRYRow.
 * That is what lets FindByLOG_ID and NewLOGENTRYRow cast their results. Each row keeps a reference
 * to its table so that its typed properties can reach the column objects without a lookup by name.
 */
using System;
using System.Data;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
    /// <summary>
    /// Typed DataSet of the summary window: one LOGENTRY row per log item, keyed by LOG_ID.
    /// </summary>
    public class DSLOG : DataSet
    {
        /// <summary>
        /// The only table of the set; the constructor creates it and adds it to Tables, so the
        /// DataSet owns it for its lifetime.
        /// </summary>
        private LOGENTRYDataTable m_tableLOGENTRY;

        public DSLOG()
        {
            DataSetName = "DSLOG";
            m_tableLOGENTRY = new LOGENTRYDataTable();
            Tables.Add(m_tableLOGENTRY);
        }

        public LOGENTRYDataTable LOGENTRY
        {
            get { return m_tableLOGENTRY; }
        }

        public class LOGENTRYDataTable : DataTable
        {
            public LOGENTRYDataTable() : base("LOGENTRY")
            {
                LOG_IDColumn = Columns.Add("LOG_ID", typeof(string));
                LOG_NAMEColumn = Columns.Add("LOG_NAME", typeof(string));
                LOG_DESCColumn = Columns.Add("LOG_DESC", typeof(string));
                // Making LOG_ID the primary key makes the column unique and non-null, lets
                // Rows.Find look it up, and makes Rows.Add reject a second row with the same
                // LOG_ID.
                PrimaryKey = new[] { LOG_IDColumn };
            }

            public DataColumn LOG_IDColumn { get; private set; }
            public DataColumn LOG_NAMEColumn { get; private set; }
            public DataColumn LOG_DESCColumn { get; private set; }

            public LOGENTRYRow FindByLOG_ID(string logId)
            {
                // Rows.Find returns null when no row has that key, so the cast passes null through
                // to the caller.
                return (LOGENTRYRow)Rows.Find(logId);
            }

            public LOGENTRYRow NewLOGENTRYRow()
            {
                // NewRow goes through NewRowFromBuilder, so the cast always holds; the row stays
                // detached until it is given to AddLOGENTRYRow.
                return (LOGENTRYRow)NewRow();
            }

            public void AddLOGENTRYRow(LOGENTRYRow row)
            {
                Rows.Add(row);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Every row this table builds is a LOGENTRYRow, which is what the casts in the
                // finders depend on.
                return new LOGENTRYRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(LOGENTRYRow);
            }
        }

        public class LOGENTRYRow : DataRow
        {
            private readonly LOGENTRYDataTable m_table;

            internal LOGENTRYRow(DataRowBuilder builder) : base(builder)
            {
                // Caches the owning table so the properties below can index by the column objects
                // it exposes.
                m_table = (LOGENTRYDataTable)Table;
            }

            /// <summary>
            /// The "as string" cast turns a DBNull field into null instead of throwing.
            /// </summary>
            public string LOG_ID { get { return this[m_table.LOG_IDColumn] as string; } set { this[m_table.LOG_IDColumn] = value; } }
            public string LOG_NAME { get { return this[m_table.LOG_NAMEColumn] as string; } set { this[m_table.LOG_NAMEColumn] = value; } }
            public string LOG_DESC { get { return this[m_table.LOG_DESCColumn] as string; } set { this[m_table.LOG_DESCColumn] = value; } }
        }
    }
}
