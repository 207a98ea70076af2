// Stand-in for the Jet OLE DB provider's System.Data.OleDb classes, compiled into the data
// library's own assembly (see OleDbConnection.cs). The command hands the given SQL on to SQLite and
// translates only what SQLite reads differently from Jet: #...# date literals (month first, as Jet
// reads them whatever the culture) and dates written in quotes in the culture's general form become
// one sortable form, SELECT TOP n becomes LIMIT n, and the ? markers are bound by position, whatever
// names the parameters carry.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbCommand : DbCommand
	{
		internal const string SortableDate = "yyyy-MM-dd HH:mm:ss";

		private OleDbConnection connection;
		private OleDbParameterCollection parameters = new OleDbParameterCollection();

		public OleDbCommand()
		{
		}

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			CommandText = commandText;
			this.connection = connection;
		}

		public override string CommandText { get; set; }
		public override int CommandTimeout { get; set; }
		public override CommandType CommandType { get; set; }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }

		public new OleDbConnection Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return connection; }
			set { connection = (OleDbConnection)value; }
		}

		public new OleDbParameterCollection Parameters
		{
			get { return parameters; }
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get { return parameters; }
		}

		protected override DbTransaction DbTransaction { get; set; }

		public override void Cancel()
		{
		}

		public override void Prepare()
		{
		}

		protected override DbParameter CreateDbParameter()
		{
			return new OleDbParameter();
		}

		public override int ExecuteNonQuery()
		{
			try
			{
				using (SqliteCommand cmd = CreateInner())
					return cmd.ExecuteNonQuery();
			}
			catch (SqliteException ex)
			{
				throw new OleDbException(ex.Message, ex);
			}
		}

		public override object ExecuteScalar()
		{
			using (DbDataReader reader = ExecuteDbDataReader(CommandBehavior.Default))
				return reader.Read() ? reader.GetValue(0) : null;
		}

		public new OleDbDataReader ExecuteReader()
		{
			return (OleDbDataReader)ExecuteDbDataReader(CommandBehavior.Default);
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			try
			{
				OleDbDataReader reader = new OleDbDataReader(CreateInner());
				connection.Readers.Add(reader);
				return reader;
			}
			catch (SqliteException ex)
			{
				throw new OleDbException(ex.Message, ex);
			}
		}

		private SqliteCommand CreateInner()
		{
			if (connection == null || connection.Inner == null)
				throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
			SqliteCommand cmd = connection.Inner.CreateCommand();
			cmd.CommandText = Translate(CommandText);
			foreach (OleDbParameter parameter in parameters)
			{
				SqliteParameter inner = cmd.CreateParameter();
				inner.Value = ToSqlite(parameter.Value);
				cmd.Parameters.Add(inner);
			}
			return cmd;
		}

		// A date, or a text that Jet would read as one, goes in the sortable form.
		internal static object ToSqlite(object value)
		{
			if (value == null)
				return DBNull.Value;
			DateTime date;
			if (value is string && IsJetDate((string)value, out date))
				value = date;
			if (value is DateTime)
				return Sortable((DateTime)value);
			return value;
		}

		// Text in the culture's general date form, which Jet reads as a date.
		private static bool IsJetDate(string text, out DateTime date)
		{
			return DateTime.TryParseExact(text, new string[] { "G", "g", "d" }, CultureInfo.CurrentCulture, DateTimeStyles.None, out date);
		}

		private static string Sortable(DateTime date)
		{
			return date.ToString(SortableDate, CultureInfo.InvariantCulture);
		}

		// Rewrites the parts of Jet's SQL that SQLite reads differently; text in quotes stays, but
		// for a date in the culture's general form.
		internal static string Translate(string sql)
		{
			StringBuilder result = new StringBuilder();
			int at = 0;
			while (at < sql.Length)
			{
				char c = sql[at];
				if (c == '\'')
				{
					int end = at + 1;
					while (end < sql.Length && (sql[end] != '\'' || (end + 1 < sql.Length && sql[end + 1] == '\'')))
						end += sql[end] == '\'' ? 2 : 1;
					string text = sql.Substring(at + 1, Math.Min(end, sql.Length) - at - 1);
					DateTime date;
					if (IsJetDate(text, out date))
						text = Sortable(date);
					result.Append('\'').Append(text).Append('\'');
					at = end + 1;
				}
				else if (c == '#')
				{
					int end = sql.IndexOf('#', at + 1);
					DateTime date = DateTime.Parse(sql.Substring(at + 1, end - at - 1), CultureInfo.InvariantCulture);
					result.Append('\'').Append(Sortable(date)).Append('\'');
					at = end + 1;
				}
				else
				{
					result.Append(c);
					at++;
				}
			}
			string translated = result.ToString();
			Match top = Regex.Match(translated, @"^\s*select\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);
			if (top.Success)
				translated = "Select " + translated.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
			return translated;
		}
	}
}
