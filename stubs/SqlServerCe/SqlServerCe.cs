// Stand-in for the compact database provider (System.Data.SqlServerCe), which is not served here: the types and
// members that the plug-in calls, handing each call on to SQLite (Mono.Data.Sqlite over the system's libsqlite3).
// A connection string "Data Source=<file>" names the SQLite file.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeException : Exception
    {
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }

    public sealed class SqlCeConnection
    {
        internal readonly SqliteConnection Connection;

        public SqlCeConnection(string connectionString)
        {
            Connection = new SqliteConnection(connectionString);
        }

        public void Open()
        {
            try { Connection.Open(); }
            catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
        }

        public void Close() => Connection.Close();
    }

    public sealed class SqlCeParameterCollection
    {
        private readonly SqliteCommand m_command;

        internal SqlCeParameterCollection(SqliteCommand command) { m_command = command; }

        public void AddWithValue(string parameterName, object value) => m_command.Parameters.AddWithValue(parameterName, value);
    }

    public sealed class SqlCeCommand : IDisposable
    {
        internal readonly SqliteCommand Command;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            Command = new SqliteCommand(commandText, connection.Connection);
            Parameters = new SqlCeParameterCollection(Command);
        }

        public SqlCeParameterCollection Parameters { get; }

        public int ExecuteNonQuery()
        {
            try { return Command.ExecuteNonQuery(); }
            catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
        }

        public void Dispose() => Command.Dispose();
    }

    public sealed class SqlCeDataAdapter : IDisposable
    {
        private readonly SqliteDataAdapter m_adapter;

        public SqlCeDataAdapter(SqlCeCommand selectCommand)
        {
            m_adapter = new SqliteDataAdapter(selectCommand.Command);
        }

        /// <summary>Fills the named table of the data set with the rows of the select command; returns the row count.</summary>
        public int Fill(DataSet dataSet, string srcTable)
        {
            try { return m_adapter.Fill(dataSet, srcTable); }
            catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
        }

        public void Dispose() => m_adapter.Dispose();
    }
}
