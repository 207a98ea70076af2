// Stand-in for the Jet OLE DB provider's System.Data.OleDb classes, compiled into the data
// library's own assembly (see OleDbConnection.cs). The reader returns values as Jet does: integers
// as Int32 (Jet's Long), Yes/No as Boolean and Date/Time as DateTime, also for an aggregate such as
// Min or Count, which SQLite gives no declared type.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbDataReader : DbDataReader
	{
		private static readonly Regex SortableDate = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$");
		private SqliteCommand command;
		private SqliteDataReader inner;

		internal OleDbDataReader(SqliteCommand command)
		{
			this.command = command;
			inner = command.ExecuteReader();
		}

		public override Type GetFieldType(int ordinal)
		{
			Type type = inner.GetFieldType(ordinal);
			return type == typeof(long) ? typeof(int) : type;
		}

		public override object GetValue(int ordinal)
		{
			object value = inner.GetValue(ordinal);
			if (value is long)
				return Convert.ToInt32(value);
			// Unlike Jet, which returns text as String, a text value in a column with no declared
			// type comes back as a DateTime whenever it has the shape of the sortable pattern: a
			// four-digit year, month and day, a space, then hours, minutes and seconds.
			if (value is string && inner.GetDataTypeName(ordinal) == "" && SortableDate.IsMatch((string)value))
				return DateTime.ParseExact((string)value, OleDbCommand.SortableDate, CultureInfo.InvariantCulture);
			return value;
		}

		public override int GetValues(object[] values)
		{
			int count = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < count; i++)
				values[i] = GetValue(i);
			return count;
		}

		public override object this[int ordinal] { get { return GetValue(ordinal); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
		public override int Depth { get { return 0; } }
		public override int FieldCount { get { return inner.FieldCount; } }
		public override bool HasRows { get { return inner.HasRows; } }
		public override bool IsClosed { get { return inner.IsClosed; } }
		public override int RecordsAffected { get { return inner.RecordsAffected; } }

		public override bool Read() { return inner.Read(); }
		public override bool NextResult() { return inner.NextResult(); }
		// The statement is let go with the reader, so that closing the connection ends its locks.
		public override void Close()
		{
			inner.Close();
			command.Dispose();
		}
		public override string GetName(int ordinal) { return inner.GetName(ordinal); }
		public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
		public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
		public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
		/// <summary>
		/// Passed on from SQLite unchanged, so it does not apply the Int64-to-Int32 mapping that
		/// GetFieldType and GetValue make.
		/// </summary>
		public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }

		public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
		public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
		public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
		public override DateTime GetDateTime(int ordinal) { return (DateTime)GetValue(ordinal); }
		public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
		public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
		public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
		public override Guid GetGuid(int ordinal) { return (Guid)GetValue(ordinal); }
		public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
		public override int GetInt32(int ordinal) { return (int)GetValue(ordinal); }
		public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
		public override string GetString(int ordinal) { return (string)GetValue(ordinal); }

		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
		{
			return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
		}

		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
		{
			return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
		}
	}
}
