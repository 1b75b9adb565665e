using System;
using System.Data;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.SR
{
    /// <summary>
    /// Typed DataSet of the dictations offered for speech recognition: one SRDICTS row per
    /// dictation, with the reason why it is excluded (empty when it is available).
    /// </summary>
    public class DSSRAVAILLIST : DataSet
    {
        private SRDICTSDataTable m_tableSRDICTS;

        public DSSRAVAILLIST()
        {
            DataSetName = "DSSRAVAILLIST";
            m_tableSRDICTS = new SRDICTSDataTable();
            Tables.Add(m_tableSRDICTS);
        }

        public SRDICTSDataTable SRDICTS
        {
            get { return m_tableSRDICTS; }
        }

        public class SRDICTSDataTable : DataTable
        {
            public SRDICTSDataTable() : base("SRDICTS")
            {
                SRD_SELECTEDColumn = Columns.Add("SRD_SELECTED", typeof(bool));
                SRD_FILESPECColumn = Columns.Add("SRD_FILESPEC", typeof(string));
                SRD_REJECTINFOColumn = Columns.Add("SRD_REJECTINFO", typeof(string));
            }

            public DataColumn SRD_SELECTEDColumn { get; private set; }
            public DataColumn SRD_FILESPECColumn { get; private set; }
            public DataColumn SRD_REJECTINFOColumn { get; private set; }

            public DataRow AddSRDICTSRow(bool selected, string fileSpec, string rejectInfo)
            {
                return Rows.Add(selected, fileSpec, rejectInfo);
            }
        }
    }
}
