// Stand-in for the Jet OLE DB provider's System.Data.OleDb classes, compiled into the data
// library's own assembly (see OleDbConnection.cs). The adapter fills through the stand-in's reader;
// on Update, the command builder gives each added, changed or deleted row its command.
using System;
using System.Data;
using System.Data.Common;

namespace System.Data.OleDb
{
	public class OleDbDataAdapter : DbDataAdapter
	{
		internal event EventHandler<RowUpdatingEventArgs> RowUpdating;

		public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
		{
			SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
		}

		public OleDbDataAdapter(OleDbCommand selectCommand)
		{
			SelectCommand = selectCommand;
		}

		public new OleDbCommand SelectCommand
		{
			get { return (OleDbCommand)base.SelectCommand; }
			set { base.SelectCommand = value; }
		}

		protected override void OnRowUpdating(RowUpdatingEventArgs value)
		{
			if (RowUpdating != null)
				RowUpdating(this, value);
		}
	}

	public class OleDbCommandBuilder : DbCommandBuilder
	{
		private OleDbDataAdapter adapter;
		private string table;
		private string key;

		public OleDbCommandBuilder(OleDbDataAdapter adapter)
		{
			this.adapter = adapter;
			adapter.RowUpdating += BuildRowCommand;
		}

		// Derives the INSERT, UPDATE or DELETE for one row from the adapter's SELECT: its table, the
		// row's columns, and the table's key, which are looked up once for the adapter's rows.
		private void BuildRowCommand(object sender, RowUpdatingEventArgs e)
		{
			if (e.Command != null)
				return;
			OleDbConnection connection = adapter.SelectCommand.Connection;
			if (table == null)
			{
				table = System.Text.RegularExpressions.Regex.Match(adapter.SelectCommand.CommandText, @"\bfrom\s+(\w+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Groups[1].Value;
				using (OleDbCommand info = new OleDbCommand("PRAGMA table_info(" + table + ")", connection))
				using (OleDbDataReader reader = info.ExecuteReader())
				{
					while (reader.Read())
					{
						if (Convert.ToInt32(reader["pk"]) > 0)
							key = (string)reader["name"];
					}
				}
			}

			OleDbCommand command = new OleDbCommand(null, connection);
			System.Text.StringBuilder columns = new System.Text.StringBuilder();
			System.Text.StringBuilder markers = new System.Text.StringBuilder();
			DataRow row = e.Row;
			foreach (DataColumn column in row.Table.Columns)
			{
				if (column.ColumnName.Equals(key, StringComparison.OrdinalIgnoreCase) || e.StatementType == StatementType.Delete)
					continue;
				if (columns.Length > 0)
				{
					columns.Append(", ");
					markers.Append(", ");
				}
				columns.Append(column.ColumnName).Append(e.StatementType == StatementType.Update ? " = ?" : "");
				markers.Append("?");
				command.Parameters.AddWithValue("?", row[column]);
			}

			if (e.StatementType == StatementType.Insert)
			{
				command.CommandText = "INSERT INTO " + table + " (" + columns + ") VALUES (" + markers + ")";
			}
			else
			{
				command.CommandText = (e.StatementType == StatementType.Update ? "UPDATE " + table + " SET " + columns : "DELETE FROM " + table) + " WHERE " + key + " = ?";
				command.Parameters.AddWithValue("?", row[key, DataRowVersion.Original]);
			}
			e.Command = command;
		}

		protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
		{
		}

		protected override string GetParameterName(int parameterOrdinal)
		{
			return "?";
		}

		protected override string GetParameterName(string parameterName)
		{
			return "?";
		}

		protected override string GetParameterPlaceholder(int parameterOrdinal)
		{
			return "?";
		}

		protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
		{
		}
	}
}
