// Replacement for SQL Server Compact (System.Data.SqlServerCe), which no registry serves here: the
// members the plug-in calls, handing on to Mono.Data.Sqlite under Mono and, on Windows, to System.Data.SQLite,
// which Mono's is a port of. The .sdf files it opens are SQLite files, and connection strings stay
// "datasource=<path>".
using System;
using System.Data;
#if SYSTEM_DATA_SQLITE
using SqliteCommand = System.Data.SQLite.SQLiteCommand;
using SqliteConnection = System.Data.SQLite.SQLiteConnection;
using SqliteDataReader = System.Data.SQLite.SQLiteDataReader;
using SqliteParameterCollection = System.Data.SQLite.SQLiteParameterCollection;
#else
using Mono.Data.Sqlite;
#endif

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : IDisposable
    {
        internal SqliteConnection Inner { get; }

        public SqlCeConnection(string connectionString)
        {
            string path = connectionString.Substring(connectionString.IndexOf('=') + 1);
            Inner = new SqliteConnection("Data Source=" + path + ";FailIfMissing=True");
        }

        public void Open() => Inner.Open();

        public void Dispose() => Inner.Dispose();
    }

    public class SqlCeCommand : IDisposable
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private SqlCeConnection connection;

        public SqlCeCommand()
        {
            Parameters = new SqlCeParameterCollection(inner.Parameters);
        }

        public SqlCeConnection Connection
        {
            get => connection;
            set
            {
                connection = value;
                inner.Connection = value.Inner;
            }
        }

        public string CommandText
        {
            get => inner.CommandText;
            set => inner.CommandText = value;
        }

        public SqlCeParameterCollection Parameters { get; }

        public void Prepare() => inner.Prepare();

        public SqlCeDataReader ExecuteReader() => new SqlCeDataReader(inner.ExecuteReader());

        public SqlCeDataReader ExecuteReader(CommandBehavior behavior) => new SqlCeDataReader(inner.ExecuteReader(behavior));

        public void Dispose() => inner.Dispose();
    }

    public class SqlCeParameter
    {
        public SqlCeParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; }
        public object Value { get; }
    }

    public class SqlCeParameterCollection
    {
        private readonly SqliteParameterCollection inner;

        internal SqlCeParameterCollection(SqliteParameterCollection inner)
        {
            this.inner = inner;
        }

        public SqlCeParameter Add(SqlCeParameter parameter)
        {
            inner.AddWithValue(parameter.ParameterName, parameter.Value);
            return parameter;
        }

        public void AddWithValue(string parameterName, object value) => inner.AddWithValue(parameterName, value);

        public void Clear() => inner.Clear();
    }

    public class SqlCeDataReader : IDisposable
    {
        private readonly SqliteDataReader inner;
        private bool onRow;

        internal SqlCeDataReader(SqliteDataReader inner)
        {
            this.inner = inner;
        }

        // As a data reader does, a column is read only from the row that Read moved to.
        public object this[string name] => onRow ? inner[name] : throw new InvalidOperationException("No data exists for the row/column.");

        public bool Read() => onRow = inner.Read();

        public void Dispose() => inner.Dispose();
    }
}
