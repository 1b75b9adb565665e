/*
 * Holds the words of a document that the vocabulary lacks as a DataSet with one table. The
 * constructor builds UnknownWords and adds it to Tables. AddWords fills it with one row per word,
 * and the typed row reads and writes the two columns by name.
 */
using System.Data;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Data
{
    /// <summary>The words of a document that the profile's vocabulary does not know, with the spoken form the user gives each.</summary>
    public class DSUnknownWords : DataSet
    {
        public DSUnknownWords()
        {
            DataSetName = "DSUnknownWords";
            UnknownWords = new UnknownWordsDataTable();
            Tables.Add(UnknownWords);
        }

        public UnknownWordsDataTable UnknownWords { get; private set; }

        /// <summary>One row a word: WrittenForm as found in the text, SpokenForm empty until the user enters one.</summary>
        public class UnknownWordsDataTable : DataTable
        {
            public UnknownWordsDataTable()
                : base("UnknownWords")
            {
                Columns.Add("WrittenForm", typeof(string));
                // With this default, rows made by NewRow start with an empty spoken form instead
                // of DBNull, so the SpokenForm getter's string cast works before the user types
                // anything.
                Columns.Add("SpokenForm", typeof(string)).DefaultValue = string.Empty;
            }

            public void AddWords(string[] words)
            {
                // Each word becomes its own row, in array order, and duplicates are not merged:
                // ["a", "a"] gives two rows.
                foreach (string word in words)
                {
                    DataRow row = NewRow();
                    row["WrittenForm"] = word;
                    Rows.Add(row);
                }
            }

            protected override System.Type GetRowType()
            {
                return typeof(UnknownWordsRow);
            }

            /// <summary>
            /// Together with GetRowType, this makes NewRow and the table's rows UnknownWordsRow
            /// instances, so they can be cast to the typed row.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new UnknownWordsRow(builder);
            }
        }

        public class UnknownWordsRow : DataRow
        {
            internal UnknownWordsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string WrittenForm
            {
                get { return (string)this["WrittenForm"]; }
                set { this["WrittenForm"] = value; }
            }

            public string SpokenForm
            {
                get { return (string)this["SpokenForm"]; }
                set { this["SpokenForm"] = value; }
            }
        }
    }
}
