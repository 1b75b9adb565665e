// Stand-in for SQL Server Compact's SqlCeConnection: opens the given "Data Source=<file>" with SQLite.
using System;
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : IDisposable
    {
        internal SQLiteConnection Inner { get; }

        public SqlCeConnection(string connectionString)
        {
            Inner = new SQLiteConnection(connectionString + ";Read Only=True;FailIfMissing=True");
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }
}
