/*
 * Builds a DataSet named DSADUSERLIST with one ADU table of two string columns, login name and
 * displayed name, created in the constructor and reached through the ADU property.
 */
using System;
using System.Data;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Admin
{
    /// <summary>
    /// Typed DataSet of the Active Directory users of a group: one ADU row per user.
    /// </summary>
    public class DSADUSERLIST : DataSet
    {
        private ADUDataTable m_tableADU;

        public DSADUSERLIST()
        {
            DataSetName = "DSADUSERLIST";
            // Created and added in the constructor, so ADU is never null.
            m_tableADU = new ADUDataTable();
            Tables.Add(m_tableADU);
        }

        public ADUDataTable ADU
        {
            get { return m_tableADU; }
        }

        public class ADUDataTable : DataTable
        {
            public ADUDataTable() : base("ADU")
            {
                ADU_LOGINNAMEColumn = Columns.Add("ADU_LOGINNAME", typeof(string));
                ADU_DISPLAYED_NAMEColumn = Columns.Add("ADU_DISPLAYED_NAME", typeof(string));
            }

            public DataColumn ADU_LOGINNAMEColumn { get; private set; }
            public DataColumn ADU_DISPLAYED_NAMEColumn { get; private set; }

            public DataRow AddADURow(string loginName, string displayedName)
            {
                // Values go in column order, login name first, and the new row is returned.
                return Rows.Add(loginName, displayedName);
            }
        }
    }
}
