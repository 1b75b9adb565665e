// Stand-in for SQL Server Compact's SqlCeCommand: runs the query on the SQLite connection behind the SqlCeConnection.
using System;
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : IDisposable
    {
        private readonly SQLiteCommand m_command;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            m_command = new SQLiteCommand(commandText, connection.Inner);
        }

        public SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            return new SqlCeDataReader(m_command.ExecuteReader(behavior));
        }

        public void Dispose()
        {
            m_command.Dispose();
        }
    }
}
