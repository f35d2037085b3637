// Stand-in for the Jet OLE DB provider, which can't be had off Windows (Mono's System.Data.OleDb
// throws "OleDb is not implemented"). It holds only the members that Form1.cs calls and hands them
// on to SQLite through Mono.Data.Sqlite, so the .mdb files are SQLite database files here. The Jet
// database password in the connection string is not checked.
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection : IDisposable
	{
		internal SqliteConnection connection;

		public OleDbConnection(string connectionString)
		{
			DbConnectionStringBuilder jet = new DbConnectionStringBuilder();
			jet.ConnectionString = connectionString;
			// As with Jet, a missing file fails to open instead of becoming a new empty database.
			SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
			sqlite.DataSource = (string)jet["Data Source"];
			sqlite.FailIfMissing = true;
			connection = new SqliteConnection(sqlite.ConnectionString);
		}

		public void Open()
		{
			connection.Open();
		}

		public void Dispose()
		{
			connection.Dispose();
		}
	}

	public class OleDbCommand : IDisposable
	{
		internal SqliteCommand command;

		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			// Jet SQL that SQLite does not take. SQLite's text columns take any length, so widening a
			// column leaves nothing to do but fail, as Jet does, where the table or the column is missing.
			cmdText = Regex.Replace(cmdText, @"^DELETE \* FROM", "DELETE FROM", RegexOptions.IgnoreCase);
			cmdText = Regex.Replace(cmdText, @"^ALTER TABLE (\w+) ALTER COLUMN (\w+) .*$", "SELECT $2 FROM $1 LIMIT 0", RegexOptions.IgnoreCase);
			command = new SqliteCommand(cmdText, connection.connection);
		}

		/// <summary>
		/// SQLite binds parameters whose names the statement does not hold by their order, so the
		/// `?` parameters bind in the order they were added, whatever their names, as OLE DB binds them.
		/// </summary>
		public SqliteParameterCollection Parameters
		{
			get { return command.Parameters; }
		}

		public int ExecuteNonQuery()
		{
			return command.ExecuteNonQuery();
		}

		public OleDbDataReader ExecuteReader()
		{
			return new OleDbDataReader(command.ExecuteReader());
		}

		public void Dispose()
		{
			command.Dispose();
		}
	}

	public class OleDbDataReader : IDisposable
	{
		SqliteDataReader reader;

		internal OleDbDataReader(SqliteDataReader reader)
		{
			this.reader = reader;
		}

		public int FieldCount
		{
			get { return reader.FieldCount; }
		}

		public bool Read()
		{
			return reader.Read();
		}

		public string GetName(int i)
		{
			return reader.GetName(i);
		}

		public bool IsDBNull(int i)
		{
			return reader.IsDBNull(i);
		}

		public string GetString(int i)
		{
			return reader.GetString(i);
		}

		public void Dispose()
		{
			reader.Dispose();
		}
	}

	public class OleDbDataAdapter : IDisposable
	{
		SqliteDataAdapter adapter;

		public OleDbDataAdapter(OleDbCommand selectCommand)
		{
			adapter = new SqliteDataAdapter(selectCommand.command);
		}

		public int Fill(DataSet dataSet, string srcTable)
		{
			return adapter.Fill(dataSet, srcTable);
		}

		public void Dispose()
		{
			adapter.Dispose();
		}
	}
}
