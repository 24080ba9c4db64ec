// Stand-in for System.Data.SQLite, the ADO.NET provider for SQLite. Its NuGet builds for .NET
// Framework carry only Windows native libraries, so this is a thin adapter over Mono's own
// provider, Mono.Data.Sqlite (Debian libmono-sqlite4.0-cil, which brings libsqlite3). It holds only
// the members the program calls; each one hands the work to the Mono class of the same role.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
	public class SQLiteConnection : IDisposable
	{
		internal readonly SqliteConnection Inner;

		public SQLiteConnection()
		{
			Inner = new SqliteConnection();
		}

		public SQLiteConnection(string connectionString)
		{
			Inner = new SqliteConnection(Native(connectionString));
		}

		public string ConnectionString
		{
			get { return Inner.ConnectionString; }
			set { Inner.ConnectionString = Native(value); }
		}

		/// <summary>
		/// The program writes Windows paths ('\'). The file calls in Mono map them (MONO_IOMAP), but
		/// the data source goes to the native library, so it is mapped here the same way.
		/// </summary>
		static string Native(string text)
		{
			return text == null || IO.Path.DirectorySeparatorChar == '\\' ? text : text.Replace('\\', '/');
		}

		public ConnectionState State
		{
			get { return Inner.State; }
		}

		public static void CreateFile(string databaseFileName)
		{
			SqliteConnection.CreateFile(Native(databaseFileName));
		}

		public void Open()
		{
			Inner.Open();
		}

		public void Close()
		{
			Inner.Close();
		}

		/// <summary>SQLite transactions cover the whole connection, so commands join it by themselves.</summary>
		public DbTransaction BeginTransaction()
		{
			return Inner.BeginTransaction();
		}

		public void Dispose()
		{
			Inner.Dispose();
		}
	}

	public class SQLiteParameter
	{
		internal readonly SqliteParameter Inner;

		public SQLiteParameter(string parameterName, object value)
		{
			Inner = new SqliteParameter(parameterName, value);
		}
	}

	public class SQLiteParameterCollection
	{
		readonly SqliteParameterCollection inner;

		internal SQLiteParameterCollection(SqliteParameterCollection inner)
		{
			this.inner = inner;
		}

		public int Count
		{
			get { return inner.Count; }
		}

		public void AddWithValue(string parameterName, object value)
		{
			inner.AddWithValue(parameterName, value);
		}

		public void Add(SQLiteParameter parameter)
		{
			inner.Add(parameter.Inner);
		}

		public void Clear()
		{
			inner.Clear();
		}
	}

	public class SQLiteCommand : IDisposable
	{
		internal readonly SqliteCommand Inner = new SqliteCommand();
		SQLiteConnection connection;

		public SQLiteCommand()
		{
			Parameters = new SQLiteParameterCollection(Inner.Parameters);
		}

		public SQLiteCommand(SQLiteConnection connection) : this()
		{
			Connection = connection;
		}

		public SQLiteCommand(string commandText, SQLiteConnection connection) : this(connection)
		{
			CommandText = commandText;
		}

		public SQLiteConnection Connection
		{
			get { return connection; }
			set
			{
				connection = value;
				Inner.Connection = value == null ? null : value.Inner;
			}
		}

		public string CommandText
		{
			get { return Inner.CommandText; }
			set { Inner.CommandText = value; }
		}

		public SQLiteParameterCollection Parameters { get; private set; }

		public int ExecuteNonQuery()
		{
			return Inner.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			return Inner.ExecuteScalar();
		}

		public SQLiteDataReader ExecuteReader()
		{
			return new SQLiteDataReader(Inner.ExecuteReader());
		}

		public void Dispose()
		{
			Inner.Dispose();
		}
	}

	public class SQLiteDataReader : IDisposable
	{
		readonly SqliteDataReader inner;

		internal SQLiteDataReader(SqliteDataReader inner)
		{
			this.inner = inner;
		}

		public bool IsClosed
		{
			get { return inner.IsClosed; }
		}

		public int FieldCount
		{
			get { return inner.FieldCount; }
		}

		public object this[int ordinal]
		{
			get { return inner[ordinal]; }
		}

		public object this[string name]
		{
			get { return inner[name]; }
		}

		public bool Read()
		{
			return inner.Read();
		}

		public object GetValue(int ordinal)
		{
			return inner.GetValue(ordinal);
		}

		public void Close()
		{
			inner.Close();
		}

		public void Dispose()
		{
			inner.Dispose();
		}
	}

	public class SQLiteDataAdapter : IDisposable
	{
		readonly SqliteDataAdapter inner;

		public SQLiteDataAdapter(SQLiteCommand command)
		{
			inner = new SqliteDataAdapter(command.Inner);
		}

		public SQLiteDataAdapter(string commandText, SQLiteConnection connection)
		{
			inner = new SqliteDataAdapter(commandText, connection.Inner);
		}

		public int Fill(DataTable dataTable)
		{
			return inner.Fill(dataTable);
		}

		public int Fill(DataSet dataSet)
		{
			return inner.Fill(dataSet);
		}

		public void Dispose()
		{
			inner.Dispose();
		}
	}
}
