// Stand-in for SQL Server Compact's SqlCeDataReader: reads the rows of the SQLite reader, values typed by the declared column types.
using System;
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeDataReader : IDisposable
    {
        private readonly SQLiteDataReader m_reader;

        internal SqlCeDataReader(SQLiteDataReader reader)
        {
            m_reader = reader;
        }

        public bool Read()
        {
            return m_reader.Read();
        }

        public object GetValue(int ordinal)
        {
            return m_reader.GetValue(ordinal);
        }

        public void Dispose()
        {
            m_reader.Dispose();
        }
    }
}
