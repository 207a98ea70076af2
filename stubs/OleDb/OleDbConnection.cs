// Stand-in for the Jet OLE DB provider's System.Data.OleDb classes, which Mono lacks. These files
// are compiled into the data library's own assembly, so its types win over System.Data.dll's of the
// same names. The connection hands on to SQLite through Mono.Data.Sqlite: the Data Source is a
// file path whose '\' are separators, and a missing database is made from the schema script of the
// same name ending in .sql beside it.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection : DbConnection
	{
		private string connectionString;
		internal SqliteConnection Inner;
		internal System.Collections.Generic.List<OleDbDataReader> Readers = new System.Collections.Generic.List<OleDbDataReader>();

		public OleDbConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public override string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value; }
		}

		public override string DataSource
		{
			get
			{
				foreach (string part in connectionString.Split(';'))
				{
					int equals = part.IndexOf('=');
					if (equals > 0 && part.Substring(0, equals).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
						return part.Substring(equals + 1).Trim().Replace('\\', '/');
				}
				throw new OleDbException("The connection string names no Data Source.", null);
			}
		}

		public override string Database { get { return DataSource; } }
		public override string ServerVersion { get { return "SQLite " + SqliteConnection.SQLiteVersion; } }

		public override ConnectionState State
		{
			get { return Inner == null ? ConnectionState.Closed : Inner.State; }
		}

		public override void Open()
		{
			try
			{
				string file = DataSource;
				string script = Path.ChangeExtension(file, ".sql");
				bool create = !File.Exists(file) && File.Exists(script);
				Inner = new SqliteConnection("Data Source=" + file);
				Inner.Open();
				using (SqliteCommand cmd = Inner.CreateCommand())
				{
					cmd.CommandText = "PRAGMA busy_timeout=30000; " + (create ? "PRAGMA journal_mode=WAL; " + File.ReadAllText(script) : "");
					cmd.ExecuteNonQuery();
				}
			}
			catch (SqliteException ex)
			{
				throw new OleDbException(ex.Message, ex);
			}
		}

		public override void Close()
		{
			if (Inner != null)
			{
				foreach (OleDbDataReader reader in Readers)
					reader.Close();
				Readers.Clear();
				Inner.Close();
				Inner = null;
			}
		}

		public override void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException();
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			throw new NotSupportedException();
		}

		protected override DbCommand CreateDbCommand()
		{
			return new OleDbCommand(null, this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Close();
			base.Dispose(disposing);
		}
	}

	// Serializable like the provider's own, so that a failure reaches a remoting caller.
	[Serializable]
	public class OleDbException : DbException
	{
		public OleDbException(string message, Exception inner) : base(message, inner)
		{
		}

		protected OleDbException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}
}
