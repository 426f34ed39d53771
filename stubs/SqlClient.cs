// Stand-in for SQL Server's System.Data.SqlClient. No SQL Server can run here, so these
// classes hold just the members that PatientBLL and PatientController call, and hand every
// statement and parameter on to SQLite through Mono.Data.Sqlite. The connection string is
// SQLite's (Data Source=...). Compiled into each project that uses it (CS0436 silenced).
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnection
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();

        public string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = value; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }
    }

    public class SqlCommand
    {
        internal readonly SqliteCommand Inner = new SqliteCommand();
        private SqlConnection _connection;
        private readonly SqlParameterCollection _parameters;

        public SqlCommand()
        {
            _parameters = new SqlParameterCollection(Inner.Parameters);
        }

        public SqlConnection Connection
        {
            get { return _connection; }
            set { _connection = value; Inner.Connection = value.Inner; }
        }

        public string CommandText
        {
            get { return Inner.CommandText; }
            set { Inner.CommandText = value; }
        }

        public CommandType CommandType
        {
            get { return Inner.CommandType; }
            set { Inner.CommandType = value; }
        }

        public SqlParameterCollection Parameters
        {
            get { return _parameters; }
        }

        public IDataReader ExecuteReader()
        {
            return Inner.ExecuteReader();
        }

        public object ExecuteScalar()
        {
            return Inner.ExecuteScalar();
        }

        public int ExecuteNonQuery()
        {
            return Inner.ExecuteNonQuery();
        }
    }

    public class SqlParameter
    {
        // SQLite binds each value by its own type, so the SqlDbType is not needed.
        internal readonly SqliteParameter Inner;

        public SqlParameter(string parameterName, SqlDbType dbType)
        {
            Inner = new SqliteParameter(parameterName);
        }

        public object Value
        {
            get { return Inner.Value; }
            set { Inner.Value = value; }
        }
    }

    public class SqlParameterCollection
    {
        private readonly SqliteParameterCollection _inner;

        internal SqlParameterCollection(SqliteParameterCollection inner)
        {
            _inner = inner;
        }

        public void Add(SqlParameter parameter)
        {
            _inner.Add(parameter.Inner);
        }

        public void AddWithValue(string parameterName, object value)
        {
            _inner.AddWithValue(parameterName, value);
        }

        public void Clear()
        {
            _inner.Clear();
        }
    }

    public class SqlDataAdapter
    {
        private readonly SqliteDataAdapter _inner;

        public SqlDataAdapter(SqlCommand selectCommand)
        {
            _inner = new SqliteDataAdapter(selectCommand.Inner);
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return _inner.Fill(dataSet, srcTable);
        }
    }
}
