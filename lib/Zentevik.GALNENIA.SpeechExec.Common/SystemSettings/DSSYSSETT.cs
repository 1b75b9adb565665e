/*
 * Builds an in-memory DataSet holding one FOLDERS table. All six of its columns are typed as
 * string, including the visibility and subfolder flags, so callers store those as text. The
 * constructor creates and registers the table, and the column properties return the DataColumn
 * objects that Columns.Add produced.
 */
using System.Data;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings
{
    /// <summary>
    /// Typed DataSet of the system settings: its FOLDERS table names the folder properties
    /// (type, display name, path, visibility, subfolder display) that folder property sheets edit.
    /// </summary>
    public class DSSYSSETT : DataSet
    {
        private FOLDERSDataTable m_tableFOLDERS;

        public DSSYSSETT()
        {
            DataSetName = "DSSYSSETT";
            m_tableFOLDERS = new FOLDERSDataTable();
            // Adding the table to Tables makes it part of this DataSet, so it can be reached by
            // the name FOLDERS as well as through the property.
            Tables.Add(m_tableFOLDERS);
        }

        public FOLDERSDataTable FOLDERS
        {
            get { return m_tableFOLDERS; }
        }

        public class FOLDERSDataTable : DataTable
        {
            /// <summary>
            /// The base constructor names the table FOLDERS. The order in which the columns are
            /// added here is the order of values in a row's ItemArray.
            /// </summary>
            public FOLDERSDataTable() : base("FOLDERS")
            {
                TYPEColumn = Columns.Add("TYPE", typeof(string));
                DISPLAY_NAMEColumn = Columns.Add("DISPLAY_NAME", typeof(string));
                PATHColumn = Columns.Add("PATH", typeof(string));
                VISIBLEColumn = Columns.Add("VISIBLE", typeof(string));
                ALLOW_SUBDIRS_IN_TREEColumn = Columns.Add("ALLOW_SUBDIRS_IN_TREE", typeof(string));
                ALLOW_SUBFILES_IN_LISTColumn = Columns.Add("ALLOW_SUBFILES_IN_LIST", typeof(string));
            }

            public DataColumn TYPEColumn { get; private set; }
            public DataColumn DISPLAY_NAMEColumn { get; private set; }
            public DataColumn PATHColumn { get; private set; }
            public DataColumn VISIBLEColumn { get; private set; }
            public DataColumn ALLOW_SUBDIRS_IN_TREEColumn { get; private set; }
            public DataColumn ALLOW_SUBFILES_IN_LISTColumn { get; private set; }
        }
    }
}
