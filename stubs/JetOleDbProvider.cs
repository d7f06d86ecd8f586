// Stand-in for the Jet OLE DB provider, which Mono does not have (its OleDbConnection
// throws "OleDb is not implemented", even from its finalizer). It holds only the members
// of System.Data.OleDb that src/ calls, and hands each on to SQLite through Mono.Data.Sqlite:
// the file named by "Data Source" is opened as an SQLite database (a missing file fails, as
// with Jet), parameters are bound by position as OLE DB binds them (the names are ignored).
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		internal SqliteConnection Sqlite;

		public OleDbConnection(string connectionString)
		{
			DbConnectionStringBuilder given = new DbConnectionStringBuilder();
			given.ConnectionString = connectionString;
			SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
			sqlite.DataSource = (string)given["Data Source"];
			sqlite.FailIfMissing = true;
			Sqlite = new SqliteConnection(sqlite.ConnectionString);
		}

		public void Open()
		{
			Sqlite.Open();
		}

		public void Close()
		{
			Sqlite.Close();
		}
	}

	public class OleDbCommand
	{
		private SqliteCommand command;
		private OleDbParameterCollection parameters;
		private OleDbConnection connection;

		public OleDbCommand(string sql, OleDbConnection connection)
		{
			command = new SqliteCommand(sql, connection.Sqlite);
			parameters = new OleDbParameterCollection(command.Parameters);
			this.connection = connection;
		}

		public OleDbConnection Connection
		{
			get { return connection; }
		}

		public OleDbParameterCollection Parameters
		{
			get { return parameters; }
		}

		public OleDbDataReader ExecuteReader(CommandBehavior behavior)
		{
			return new OleDbDataReader(command.ExecuteReader(behavior));
		}

		public int ExecuteNonQuery()
		{
			return command.ExecuteNonQuery();
		}
	}

	public class OleDbParameter
	{
		internal object Value;

		public OleDbParameter(string name, object value)
		{
			Value = value;
		}
	}

	public class OleDbParameterCollection
	{
		private SqliteParameterCollection sqlite;

		internal OleDbParameterCollection(SqliteParameterCollection sqlite)
		{
			this.sqlite = sqlite;
		}

		public OleDbParameter Add(OleDbParameter parameter)
		{
			SqliteParameter positional = new SqliteParameter();
			positional.Value = parameter.Value;
			sqlite.Add(positional);
			return parameter;
		}

		public OleDbParameter AddWithValue(string name, object value)
		{
			return Add(new OleDbParameter(name, value));
		}
	}

	public class OleDbDataReader
	{
		private SqliteDataReader sqlite;

		internal OleDbDataReader(SqliteDataReader sqlite)
		{
			this.sqlite = sqlite;
		}

		public bool HasRows
		{
			get { return sqlite.HasRows; }
		}

		public bool Read()
		{
			return sqlite.Read();
		}

		public string GetString(int ordinal)
		{
			return sqlite.GetString(ordinal);
		}

		public bool IsDBNull(int ordinal)
		{
			return sqlite.IsDBNull(ordinal);
		}

		public int GetInt32(int ordinal)
		{
			return sqlite.GetInt32(ordinal);
		}

		public void Close()
		{
			sqlite.Close();
		}
	}
}
