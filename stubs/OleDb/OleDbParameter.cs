// Stand-in for the Jet OLE DB provider's System.Data.OleDb classes, compiled into the data
// library's own assembly (see OleDbConnection.cs). Parameters are bound by position to the ?
// markers, so their names and types only travel along.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace System.Data.OleDb
{
	public enum OleDbType
	{
		Integer = 3,
		Date = 7
	}

	public class OleDbParameter : DbParameter
	{
		/// <summary>
		/// DbType and OleDbType are separate here, so setting one leaves the other as it was,
		/// whereas the provider's parameter sets each from the other.
		/// </summary>
		public override DbType DbType { get; set; }
		/// <summary>
		/// Starts at 0, which is no ParameterDirection member, where the provider's parameter
		/// starts at Input.
		/// </summary>
		public override ParameterDirection Direction { get; set; }
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; }
		public override int Size { get; set; }
		public override string SourceColumn { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override DataRowVersion SourceVersion { get; set; }
		public override object Value { get; set; }
		public OleDbType OleDbType { get; set; }

		/// <summary>
		/// Does nothing here; the provider's resets the type to one inferred from Value.
		/// </summary>
		public override void ResetDbType()
		{
		}
	}

	public class OleDbParameterCollection : DbParameterCollection
	{
		private List<OleDbParameter> items = new List<OleDbParameter>();

		public OleDbParameter AddWithValue(string parameterName, object value)
		{
			OleDbParameter parameter = new OleDbParameter();
			parameter.ParameterName = parameterName;
			parameter.Value = value;
			items.Add(parameter);
			return parameter;
		}

		public OleDbParameter Add(string parameterName, OleDbType oleDbType)
		{
			OleDbParameter parameter = AddWithValue(parameterName, null);
			parameter.OleDbType = oleDbType;
			return parameter;
		}

		public override int Count { get { return items.Count; } }
		public override object SyncRoot { get { return items; } }
		public override bool IsFixedSize { get { return false; } }
		public override bool IsReadOnly { get { return false; } }
		public override bool IsSynchronized { get { return false; } }

		public override int Add(object value)
		{
			items.Add((OleDbParameter)value);
			return items.Count - 1;
		}

		public override void AddRange(Array values)
		{
			foreach (object value in values)
				Add(value);
		}

		public override void Clear()
		{
			items.Clear();
		}

		public override bool Contains(object value)
		{
			return items.Contains((OleDbParameter)value);
		}

		public override bool Contains(string value)
		{
			return IndexOf(value) >= 0;
		}

		public override void CopyTo(Array array, int index)
		{
			((ICollection)items).CopyTo(array, index);
		}

		public override IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		protected override DbParameter GetParameter(int index)
		{
			return items[index];
		}

		protected override DbParameter GetParameter(string parameterName)
		{
			return items[IndexOf(parameterName)];
		}

		public override int IndexOf(object value)
		{
			return items.IndexOf((OleDbParameter)value);
		}

		public override int IndexOf(string parameterName)
		{
			return items.FindIndex(p => p.ParameterName == parameterName);
		}

		public override void Insert(int index, object value)
		{
			items.Insert(index, (OleDbParameter)value);
		}

		public override void Remove(object value)
		{
			items.Remove((OleDbParameter)value);
		}

		public override void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		public override void RemoveAt(string parameterName)
		{
			items.RemoveAt(IndexOf(parameterName));
		}

		protected override void SetParameter(int index, DbParameter value)
		{
			items[index] = (OleDbParameter)value;
		}

		protected override void SetParameter(string parameterName, DbParameter value)
		{
			items[IndexOf(parameterName)] = (OleDbParameter)value;
		}
	}
}
