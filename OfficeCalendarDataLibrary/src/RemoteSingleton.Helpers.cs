using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Windows.Forms;

namespace OfficeCalendarDataLibrary
{
	public partial class RemoteSingleton : MarshalByRefObject
	{
		#region Null Conversion

		// A DBNull column reads as an empty string; any other value is returned as it is.
		private object ConvertNull(object value)
		{
			if(value == DBNull.Value)
				return "";
			return value;
		}

		// Text that goes between quotes or # marks in SQL: null becomes empty, quotes are doubled.
		private string ConvertNullForSQL(object value)
		{
			if(value == null)
				return "";
			return value.ToString().Replace("'", "''");
		}

		// A text value of an INSERT: a ? marker in the SQL and the value, null as empty, bound to it.
		private void AppendTextParameter(StringBuilder sql, OleDbCommand command, object value)
		{
			sql.Append("?, ");
			command.Parameters.AddWithValue("?", value ?? "");
		}

		// A text column of an UPDATE: "column = ?" with the value bound to the marker.
		private void AppendTextParameter(StringBuilder sql, OleDbCommand command, string column, object value)
		{
			sql.Append(column).Append(" = ");
			AppendTextParameter(sql, command, value);
		}

		// A DBNull date reads as 01/01/1900.
		private DateTime DateTimeConvertNull(object value)
		{
			if(value == DBNull.Value)
				return new DateTime(1900, 1, 1);
			return Convert.ToDateTime(value);
		}

		private short Int16ConvertNull(object value)
		{
			if(value == DBNull.Value)
				return 0;
			return Convert.ToInt16(value);
		}

		private long Int64ConvertNull(object value)
		{
			if(value == DBNull.Value)
				return 0;
			return Convert.ToInt64(value);
		}

		private bool BoolConvertNull(object value)
		{
			if(value == DBNull.Value)
				return false;
			return Convert.ToBoolean(value);
		}

		#endregion

		private string GetDBUserName(long UserID)
		{
			OleDbConnection cnn = new OleDbConnection(connString);
			string strUserName = "";

			try
			{
				cnn.Open();
				OleDbCommand cmd = new OleDbCommand("Select UserName from Tbl_User where UserID = ?", cnn);
				cmd.Parameters.AddWithValue("?", UserID);
				OleDbDataReader dr = cmd.ExecuteReader();

				if(dr.Read())
				{
					strUserName = (string)dr["UserName"];
				}
				dr.Close();
				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "GetDBUserName");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			return strUserName;
		}

		// One more user may be added under the demo, or while fewer users are registered than the
		// licence allows, counted as IsValidLicense counts them.
		public bool AllowAdd()
		{
			OleDbConnection cnn = new OleDbConnection(connString);
			bool bAllow = false;

			try
			{
				cnn.Open();
				OleDbCommand cmd = new OleDbCommand("Select * from Tbl_License", cnn);
				OleDbDataReader dr = cmd.ExecuteReader();
				StringBuilder strCode = null;

				if(dr.Read())
				{
					strCode = new StringBuilder(dr["LicenseCode"].ToString(), 15);
				}
				dr.Close();

				if(strCode != null)
				{
					if(strCode[7].ToString().ToUpper() == "D")
					{
						bAllow = true;
					}
					else
					{
						cmd = new OleDbCommand("Select COUNT(UserID) from Tbl_User", cnn);
						dr = cmd.ExecuteReader();
						if(dr.Read())
						{
							bAllow = dr.GetInt32(0) < CodeGetNumber(strCode);
						}
						dr.Close();
					}
				}
				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "AllowAdd");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			return bAllow;
		}
	}
}
