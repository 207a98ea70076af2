/*
 * Backs a calendar server with an OleDb database: it stores and checks a license code, manages
 * user rows and sharing rights, and purges soft-deleted records. Every method opens its own
 * connection from the connection string read once in the constructor. Each method closes that
 * connection in a finally block, and most show errors in a message box and return a default value
 * instead of throwing. The license code has 15 characters. RegisterDemo builds it from a
 * machine-name code, the machine name's length and a value. CodeGetNumber recovers that value.
 * IsValidLicense checks the code against a machine name and either the demo period or the user
 * count.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Data.OleDb;
using System.Text;
using System.Windows.Forms;
using XCrypt;

namespace OfficeCalendarDataLibrary
{
	/// <summary>
	/// Singleton for OSS Data Access. 
	/// </summary>
	public partial class RemoteSingleton : MarshalByRefObject
	{
		/// <summary>
		/// Set once in the constructor and read by every method; no method changes it afterwards.
		/// </summary>
		private string connString;

		/// <summary>
		/// Instances derive from MarshalByRefObject, so remoting callers reach this object by
		/// reference, and each call runs against this one connection string.
		/// </summary>
		public RemoteSingleton()
		{
			connString = GetConnString();
		}

		public string GetServerVersionNumber()
		{
			// Application.ProductVersion describes the running executable, not this library's
			// assembly.
			return Application.ProductVersion;
		}

        /// <summary>
		/// Gets the index of a license
		/// 	
		/// </summary>
		/// <param name="LicenseCode" type="StringBuilder">
		///     <para>
		/// License code</para>
		/// </param>
		/// <returns>
		///     <para>
		/// Index number of your license type</para>
		/// </returns>
		private int CodeGetNumber(StringBuilder LicenseCode)
		{
			StringBuilder strTempSource;

			try 
			{
				// Reads positions 11, 2, 10 and 8 in that order. These are where RegisterDemo
				// stored value-hex digits 0, 1, 2 and 3, so the four characters rebuild the
				// original hex string.
				strTempSource = new StringBuilder("****", 4);
				strTempSource[0] = LicenseCode[11];
				strTempSource[1] = LicenseCode[2];
				strTempSource[2] = LicenseCode[10];
				strTempSource[3] = LicenseCode[8];
			
			
				// Parses the four characters as hex and divides by 7 as integers. For example,
				// "00D2" is 210, and 210 / 7 gives 30. A code shorter than 12 characters or a
				// non-hex character ends in the catch, which turns any failure into
				// InvalidCodeLicensingException carrying the code.
				return(Convert.ToInt32(Convert.ToString(Convert.ToInt32(strTempSource.ToString(), 16)/7),10));
			}
			catch
			{
				InvalidCodeLicensingException ex = new InvalidCodeLicensingException();
				ex.LicenseCode = LicenseCode.ToString();
				throw(ex);
			}
		}


		public string GetNumUsersForServerDisplay()
		{
			string strRet = "";
			bool IsDemo = false;

			OleDbConnection cnn = new OleDbConnection(connString);

			try
			{
				string strSQL = "Select * from Tbl_License";

				cnn.Open();
				OleDbCommand cmd = new OleDbCommand(strSQL, cnn);
				OleDbDataReader dr = cmd.ExecuteReader();

				while(dr.Read())
				{
					// Several license rows are allowed here. The number shown comes from the last
					// row read, and any row with a D marker switches the display to a date.
					StringBuilder strCode = new StringBuilder(dr.GetString(0),15);
					strRet = CodeGetNumber(strCode).ToString();
					// Position 7 is the D (demo) or U (full) marker that IsValidLicense also
					// checks.
					string LicenseType = strCode[7].ToString().ToUpper();
					if(LicenseType == "D")
						IsDemo = true;
				}
				dr.Close();
				cnn.Close();

				if(IsDemo)
				{
					// For a demo code the decoded value counts days from this base date, so the
					// user-count text is replaced by that date in short format. If no rows or an
					// error left strRet empty, the demo branch is never reached and "" is
					// returned.
					DateTime endDate = new DateTime(2004,1,1);
					endDate = endDate.AddDays(Convert.ToInt32(strRet));
					strRet = endDate.ToShortDateString();
				}
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "GetNumUsers");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			return strRet;
		}


		/// <summary>
		/// Number of admin users
		/// 		
		/// </summary>
		/// <returns>
		///     <para>
		/// int</para>
		/// </returns>
		public int AdminUserCount()
		{
			int iNumAdmin = 0;

			OleDbConnection cnn = new OleDbConnection(connString);
			OleDbCommand cmd;

			string strSQL = "";

			try
			{
				strSQL = "Select count(*) from tbl_user where usertype = 1";

				cnn.Open();
				cmd = new OleDbCommand(strSQL, cnn);

				OleDbDataReader dr = cmd.ExecuteReader();

				while(dr.Read())
				{
					// COUNT yields a single row, so the loop runs once. The result stays 0 if the
					// query fails.
					iNumAdmin = (int)dr[0];
				}
				dr.Close();
				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message);
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			return iNumAdmin;
		}



		public bool IsRegistered()
		{
			OleDbConnection cnn = new OleDbConnection(connString);

			bool IsRegistered = false;

			try
			{
				string strSQL = "Select * from Tbl_License";

				cnn.Open();
				OleDbCommand cmd = new OleDbCommand(strSQL, cnn);
				OleDbDataReader dr = cmd.ExecuteReader();

				// Any row at all counts as registered; the code's content is not checked here.
				if(dr.HasRows)
					IsRegistered = true;
				else
					IsRegistered = false;

				dr.Close();
				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "IsRegistered");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			return IsRegistered;
		}

		public bool RegisterDemo(string machineName)
		{
			OleDbConnection cnn = new OleDbConnection(connString);

			bool IsNew = true;

			try
			{
				//Don't register the demo if users have already been added
				string strSQL = "SELECT min(RecordAddedGMT) AS RAG FROM Tbl_User";

				cnn.Open();
				OleDbCommand cmd = new OleDbCommand(strSQL, cnn);
				OleDbDataReader dr = cmd.ExecuteReader();

				// MIN over an empty Tbl_User gives one row with a null value, whose text is empty,
				// so IsNew stays true. Any user row with a RecordAddedGMT blocks the demo insert.
				if(dr.Read())
					if(dr["RAG"].ToString().Length > 0)
						IsNew = false;
				dr.Close();
	
				if(IsNew)
				{
					// The demo value is the number of days from the base date to fourteen days
					// after today, plus one. IsValidLicense accepts the code until base date +
					// value + 1 passes, which is today + 16 days.
					TimeSpan LicenseStart = DateTime.Today.AddDays(14) - new DateTime(2004,1,1);
					int	StartDay = LicenseStart.Days+1;

					// The value is multiplied by 7 and written as hex, padded to four digits. For
					// example, StartDay 101 gives 707, which is "2C3" and becomes "02C3".
					StringBuilder strDays = new StringBuilder(Convert.ToString(Convert.ToInt32(StartDay)*7,16).PadLeft(4,Convert.ToChar("0")),4);
					// Indices 0 to 7 of this code are read below, so GetMachineNameCode must
					// return at least eight characters. A shorter code raises an error that ends
					// in the message box, and no row is inserted.
					StringBuilder strMachine = new StringBuilder(GetMachineNameCode(machineName),8);
					// The length is stored offset by 25 in two hex digits. A name of 8 characters
					// gives 33, which is "21". IsValidLicense reverses this by subtracting 25.
					StringBuilder strSourceLength = new StringBuilder(Convert.ToString(machineName.Length+25,16),2);

					// Position 7 is never overwritten, so the template's D stays as the demo
					// marker.
					StringBuilder strTempSource = new StringBuilder("DDDDDDDDDDDDDDD",15);

					strTempSource[0] = strMachine[4];
					strTempSource[1] = strMachine[7];
					strTempSource[2] = strDays[1];
					strTempSource[3] = strMachine[0];
					strTempSource[4] = strSourceLength[0];
					strTempSource[5] = strMachine[1];
					strTempSource[6] = strSourceLength[1];
					strTempSource[8] = strDays[3];
					strTempSource[9] = strMachine[3];
					strTempSource[10] = strDays[2];
					strTempSource[11] = strDays[0];
					strTempSource[12] = strMachine[2];
					strTempSource[13] = strMachine[6];
					strTempSource[14] = strMachine[5];
					// The code is upper-cased before storage, and IsValidLicense upper-cases
					// before comparing as well.
					strSQL = "INSERT INTO Tbl_License values ('" + strTempSource.ToString().ToUpper() + "')";

					cmd = new OleDbCommand(strSQL, cnn);
					cmd.ExecuteNonQuery();
					cmd.Dispose();
					cnn.Close();
				}
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "RegisterDemo");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			// IsNew reports only whether Tbl_User had no RecordAddedGMT. It stays true even when
			// the insert step raised an error and showed a message.
			return IsNew;
		}

		public int RegisterServer(string LicenseCode)
		{
			OleDbConnection cnn = new OleDbConnection(connString);

			// The existing license rows are deleted before the new code is inserted, whether or
			// not the new code is well formed.
			ClearLicenseCode();

			try
			{
				string strSQL = "INSERT INTO Tbl_License values (?)";

				cnn.Open();
				OleDbCommand cmd = new OleDbCommand(strSQL, cnn);
				cmd.Parameters.AddWithValue("?", LicenseCode.ToString().ToUpper());
				cmd.ExecuteNonQuery();
				cmd.Dispose();
				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "RegisterServer");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			// The decode runs after the insert. A malformed code is therefore already stored when
			// CodeGetNumber throws InvalidCodeLicensingException to the caller.
			return CodeGetNumber(new StringBuilder(LicenseCode,15));
		}


		

		public DateTime GetValidityPeriod()
		{
			int iValidDays= 0;

			OleDbConnection cnn = new OleDbConnection(connString);
			OleDbCommand cmd;

			DateTime dt = new DateTime(2004,1,1);

			try
			{
				string strSQL = "Select * from Tbl_License";

				cnn.Open();
				cmd = new OleDbCommand(strSQL, cnn);
				OleDbDataReader dr = cmd.ExecuteReader();

				while(dr.Read())
				{
					// The last row's value is kept. With no rows or an error, 0 days are added and
					// the base date itself is returned.
					iValidDays = CodeGetNumber(new StringBuilder(dr.GetString(0),15));
				}
				dr.Close();
				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "GetValidityPeriod");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			return dt.AddDays(iValidDays);
		}

		public bool IsValidLicense( string machineName)
		{
			OleDbConnection cnn = new OleDbConnection(connString);
			OleDbCommand cmd;
			StringBuilder sbLicCode = null;
			string strSQL;
			OleDbDataReader dr;



			try
			{
				strSQL = "Select * from Tbl_License";

				cnn.Open();
				cmd = new OleDbCommand(strSQL, cnn);
				dr = cmd.ExecuteReader();
			

				// Only the first row's LicenseCode column is used. With no row the method returns
				// false, and the finally block still runs.
				if(dr.Read())
				{
					sbLicCode = new StringBuilder(dr["LicenseCode"].ToString(), 15);
					cmd.Dispose();
					cnn.Close();
				}
				else
				{
					cmd.Dispose();
					cnn.Close();
					return(false);
				}
			}
			catch(Exception ex)
			{
				// Any failure while reading becomes TamperedCodeLicensingException, with the inner
				// error attached and the code if one was read.
				TamperedCodeLicensingException ep = new TamperedCodeLicensingException("OfficeCalendar has detected that the OfficeCalendar database has been changed by and external source and is no longer valid. Please visit the OfficeCalendar Knowledge Base at www.vendor-support.example for instructions to correct this issue.", ex);
				ep.LicenseCode = sbLicCode == null ? "" : sbLicCode.ToString();
				throw(ep);
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			// The stored code must be exactly 15 characters before the detailed checks run,
			// because they index positions up to 14.
			if(sbLicCode.ToString().Length != 15)

			{
				TamperedCodeLicensingException ep = new TamperedCodeLicensingException("OfficeCalendar has detected that the OfficeCalendar database has been changed by and external source and is no longer valid. Please visit the OfficeCalendar Knowledge Base at www.vendor-support.example for instructions to correct this issue.");
				ep.LicenseCode = sbLicCode.ToString();
				throw(ep);
			}


			// DeleteInvalids is true here, so a stored code that fails a check is removed from
			// Tbl_License.
			return(IsValidLicense(machineName, sbLicCode.ToString(), true));
		}

		public bool IsValidLicense(string machineName, string licenseCode, bool DeleteInvalids)
		{
			/***
			* 
			* License Code Generation
			* 
			* 15 position key with the following elements
			* (value = days from 01/01/04 for a demo, number of users otherwise;
			*  value hex = 4 digit hex number of value * 7):
			* 1st (0)		= 5th (4) element of the machine name code
			* 2nd (1)		= 8th (7) element of the machine name code
			* 3rd (2)		= 2nd (1) element of value hex
			* 4th (3)		= 1st (0) element of the machine name code
			* 5th (4)		= 1st (0) element of the hex number (length of the machinename + 25)
			* 6th (5)		= 2nd (1) element of the machine name code
			* 7th (6)		= 2nd (1) element of the hex number (length of the machinename + 25)
			* 8th (7)		= D for Demo Version, U for Full Version
			* 9th (8)		= 4th (3) element of value hex
			* 10th (9)		= 4th (3) element of the machine name code
			* 11th (10)		= 3rd (2) element of value hex
			* 12th (11)		= 1st (0) element of value hex
			* 13th (12)		= 3rd (2) element of the machine name code
			* 14th (13)		= 7th (6) element of the machine name code
			* 15th (14)		= 6th (5) element of the machine name code
			*/
			try
			{
				// Upper-casing here lets a code typed in lower case match the upper-case
				// machine-name code and the D/U markers.
				licenseCode = licenseCode.ToUpper();

				StringBuilder strKey = new StringBuilder(licenseCode,15);

				// The decode happens before any check. A code it cannot parse goes straight to the
				// outer catch without clearing the stored row.
				int iNoOfUsers = CodeGetNumber(strKey);

				StringBuilder strTempSource = new StringBuilder(GetMachineNameCode(machineName).ToUpper(),8);
				StringBuilder strTemp = new StringBuilder("**", 2);

				OleDbConnection cnn = new OleDbConnection(connString);
				OleDbCommand cmd;

				// Each failed check below clears the stored license when DeleteInvalids is true,
				// then throws. The outer bare catch absorbs every exception thrown in this try, so
				// a failed check ends as a false return.
				if(strKey[7] != Convert.ToChar("D") && strKey[7] != Convert.ToChar("U"))
				{
					if(DeleteInvalids)
					{
						ClearLicenseCode();
						TamperedCodeLicensingException ex = new TamperedCodeLicensingException();
						ex.LicenseCode = licenseCode;
						throw(ex);
					}
					InvalidCodeLicensingException ex2 = new InvalidCodeLicensingException();
					ex2.LicenseCode = licenseCode;
					throw(ex2);

				}

				// These eight positions must equal the machine-name code characters at the indices
				// RegisterDemo placed there. A code made on another machine differs in at least
				// one position unless the two machine-name codes agree.
				if(strKey[0] != strTempSource[4] || 
					strKey[1] != strTempSource[7] || 
					strKey[3] != strTempSource[0] || 
					strKey[5] != strTempSource[1] || 
					strKey[14] != strTempSource[5] ||
					strKey[9] != strTempSource[3] ||
					strKey[12] != strTempSource[2] ||
					strKey[13] != strTempSource[6])
				{
					if(DeleteInvalids)
					{
						ClearLicenseCode();
						TamperedCodeLicensingException ex = new TamperedCodeLicensingException();
						ex.LicenseCode = licenseCode;
						throw(ex);
					}
					InvalidCodeLicensingException ex2 = new InvalidCodeLicensingException();
					ex2.LicenseCode = licenseCode;
					throw(ex2);
				}

				// Positions 4 and 6 hold the hex of name length + 25. For example, "21" gives 33 -
				// 25 = 8, so the machine name must then be 8 characters long.
				strTemp[0] = strKey[4];
				strTemp[1] = strKey[6];

				if(machineName.Length != (Convert.ToInt32(strTemp.ToString(),16)-25))
				{
					if(DeleteInvalids)
					{
						ClearLicenseCode();
						TamperedCodeLicensingException ex = new TamperedCodeLicensingException();
						ex.LicenseCode = licenseCode;
						throw(ex);
					}
					InvalidCodeLicensingException ex2 = new InvalidCodeLicensingException();
					ex2.LicenseCode = licenseCode;
					throw(ex2);
				}

				if(strKey[7] == Convert.ToChar("D"))
				{
					//Check Demo Period
					DateTime dtValid = new DateTime(2004,1,1).AddDays(iNoOfUsers+1);

					if(dtValid < DateTime.Today)
					{
						ExpiredCodeLicensingException ex = new ExpiredCodeLicensingException();
						ex.LicenseCode = licenseCode;
						throw(ex);
					}

					//Check to make sure the clock wasn't rolled back
					DateTime maxSyncDate = DateTime.Now;
					// For example, a latest sync at 10:00 and newest appointment, task and contact
					// rows at 9:00, none and 11:00 give 9:00.
					DateTime tempSyncDate = DateTime.Now;
					string strSQL = "SELECT max(LastSyncGMT) AS RAG FROM Tbl_User";
					cnn.Open();
					cmd = new OleDbCommand(strSQL, cnn);
					OleDbDataReader dr = cmd.ExecuteReader();
					if(dr.Read())
						if(dr["RAG"].ToString().Length > 0)
							maxSyncDate = dr.GetDateTime(0);
					dr.Close();
				
					cmd = new OleDbCommand("Select max(RecordAddedGMT) AS RAG from Tbl_Appointment", cnn);
					dr = cmd.ExecuteReader();
					if(dr.Read())
						if(dr["RAG"].ToString().Length > 0)
						{
							tempSyncDate = dr.GetDateTime(0);
							if(tempSyncDate < maxSyncDate)
								maxSyncDate = tempSyncDate;
						}
					dr.Close();

					cmd = new OleDbCommand("Select max(RecordAddedGMT) AS RAG from Tbl_Task", cnn);
					dr = cmd.ExecuteReader();
					if(dr.Read())
						if(dr["RAG"].ToString().Length > 0)
						{
							tempSyncDate = dr.GetDateTime(0);
							if(tempSyncDate < maxSyncDate)
								maxSyncDate = tempSyncDate;
						}
					dr.Close();
					
					cmd = new OleDbCommand("Select max(RecordAddedGMT) AS RAG from Tbl_Contact", cnn);
					dr = cmd.ExecuteReader();
					if(dr.Read())
						if(dr["RAG"].ToString().Length > 0)
						{
							tempSyncDate = dr.GetDateTime(0);
							if(tempSyncDate < maxSyncDate)
								maxSyncDate = tempSyncDate;
						}
					dr.Close();
					// The stored values are treated as UTC by ToLocalTime. A value still ahead of
					// the local clock by more than two hours means the clock is behind the data,
					// so the code is treated as tampered.
					if(maxSyncDate.ToLocalTime() > DateTime.Now.AddHours(2))//2 hour grace period, to overcome users with GMT incorrect by an hour
					{
						TamperedCodeLicensingException ex = new TamperedCodeLicensingException();
						ex.LicenseCode = licenseCode;
						throw(ex);
					}
				}
				else
				{
					//Check number of Users
					int iNumUsers = 0;
					// This inner catch takes the user-limit exception thrown below, so its message
					// is shown in a box instead of reaching the outer catch.
					try
					{
						string strSQL = "Select COUNT(UserID) from Tbl_User";

						cnn.Open();
						cmd = new OleDbCommand(strSQL, cnn);
						OleDbDataReader dr = cmd.ExecuteReader();

						if(dr.Read())
						{
							iNumUsers = dr.GetInt32(0);
						}

						cmd.Dispose();
						cnn.Close();

						// The user-count check counts every row in Tbl_User, including
						// soft-deleted ones, because this query has no RecordDeletedGMT filter.
						if(iNumUsers>iNoOfUsers)
						{
							if(DeleteInvalids)
								ClearLicenseCode();
							UserLimitExceededLicensingException ex = new UserLimitExceededLicensingException();
							ex.LicenseCode = licenseCode;
							ex.LicensedUserCount = iNoOfUsers;
							ex.RegisteredUserCount = iNumUsers;
							throw(ex);
						}
					}
					catch(Exception err)
					{
						MessageBox.Show(err.Message, "IsValidLicense");
					}
					finally
					{
						if(cnn.State != ConnectionState.Closed)
						{
							cnn.Close();
						}
					}
				}



				return(true);
			}
			catch
			{
				return(false);
			}
		}

		private void ClearLicenseCode()
		{
			OleDbConnection cnn = new OleDbConnection(connString);

			try
			{
				// Deletes every license row. Callers rely on this to replace or revoke the single
				// stored code.
				string strSQL = "DELETE FROM Tbl_License";

				cnn.Open();
				OleDbCommand cmd = new OleDbCommand(strSQL, cnn);
				cmd.ExecuteNonQuery();
				cmd.Dispose();
				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "ClearLicenseCode");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}
		}


		public DataSet GetUserRightsList(string username)
		{
			OleDbConnection cnn = new OleDbConnection(connString);

			System.Data.DataSet ds = new DataSet();

			int iDBUserID = 0;

			try
			{
				// An unknown user name gives ID 0 from GetDBUserID, which normally matches no
				// rights rows.
				iDBUserID = GetDBUserID(username);
				// The WHERE on Tbl_UserRights.UserID drops the unmatched rows the RIGHT JOIN would
				// add, so only existing rights rows appear. Rows for soft-deleted other users and
				// the Notes folder type are excluded. Rows are ordered by other user, then folder
				// type.
				string strSQL = "SELECT Tbl_UserRights.UserID, Tbl_User.UserName, Tbl_UserRights.OtherUserID, Tbl_UserRights.FolderType, Tbl_UserRights.ReadRight, Tbl_UserRights.WriteRight, Tbl_UserRights.DeleteRight FROM Tbl_UserRights RIGHT JOIN tbl_user ON Tbl_User.UserID = Tbl_userrights.otheruserID WHERE Tbl_UserRights.UserID = " + iDBUserID + " and Tbl_User.RecordDeletedGMT is null and Tbl_UserRights.FolderType <> 'Notes' order by Tbl_UserRights.OtherUserID, Tbl_UserRights.FolderType";

				cnn.Open();
				OleDbDataAdapter da = new OleDbDataAdapter(strSQL, cnn);
				da.Fill(ds);
				da.Dispose();
				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "GetUserRightsList");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			// On error the DataSet is returned empty or partly filled.
			return(ds);
		}


		public void RemoveDeletedItems()
		{
			OleDbConnection cnn = new OleDbConnection(connString);

			try
			{
				string strSQL = "Select Min(LastSyncGMT) from Tbl_User";

				cnn.Open();
				OleDbCommand cmd = new OleDbCommand(strSQL, cnn);
				OleDbDataReader dr = cmd.ExecuteReader();
				DateTime purgeBefore = new DateTime();
				
				
				if(dr.Read())
				{
					DateTime dtMinSyncDate = DateTimeConvertNull(dr[0]);
					dtMinSyncDate = dtMinSyncDate.Date;
					// DateTimeConvertNull's result is compared with a fixed sentinel date. A match
					// leaves purgeBefore at its default value, and only a real sync time sets a
					// cutoff.
					if(dtMinSyncDate.CompareTo(Convert.ToDateTime("01/01/1900"))!= 0)
					{
						TimeSpan ts = TimeSpan.FromDays(30);//User sync is at least once every 30 days
						dtMinSyncDate = (DateTime)dr[0];
						// The cutoff is 30 days before the earliest user sync, taken with its time
						// of day. For example, if the least recently synced user synced 5 days
						// ago, items deleted more than 35 days ago are removed.
						purgeBefore = dtMinSyncDate.Subtract(ts);
					}
				}
				dr.Close();
				
				// The cutoff is written in invariant culture inside # delimiters. The four deletes
				// run one after another on one connection with no transaction, and a failure stops
				// the ones after it.
				strSQL = "Delete from Tbl_User where RecordDeletedGMT < #" + purgeBefore.ToString(CultureInfo.InvariantCulture) + "#";
				OleDbCommand delCmd = new OleDbCommand(strSQL, cnn);
				delCmd.ExecuteNonQuery();

				strSQL = "Delete from Tbl_Contact where RecordDeletedGMT < #" + purgeBefore.ToString(CultureInfo.InvariantCulture) + "#";
				delCmd = new OleDbCommand(strSQL, cnn);
				delCmd.ExecuteNonQuery();

				strSQL = "Delete from Tbl_Appointment where RecordDeletedGMT < #" + purgeBefore.ToString(CultureInfo.InvariantCulture) + "#";
				delCmd = new OleDbCommand(strSQL, cnn);
				delCmd.ExecuteNonQuery();

				strSQL = "Delete from Tbl_Task where RecordDeletedGMT < #" + purgeBefore.ToString(CultureInfo.InvariantCulture) + "#";
				delCmd = new OleDbCommand(strSQL, cnn);
				delCmd.ExecuteNonQuery();

				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "RemoveDeletedItems");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}
		}

		public ArrayList GetAllUserList()
		{
			OleDbConnection cnn = new OleDbConnection(connString);
			OleDbCommand cmd;
			ArrayList array = new ArrayList();

			try
			{
				string strSQL = "Select * from Tbl_User where RecordDeletedGMT is null";

				cnn.Open();
				cmd = new OleDbCommand(strSQL, cnn);
				OleDbDataReader dr = cmd.ExecuteReader();
				ClsUser useritem;

				while(dr.Read())
				{
					useritem = new ClsUser();

					// A null name column fails this cast. The message is shown and the users read
					// so far are returned.
					useritem.UserName = (string)dr["UserName"];
					useritem.FirstName = (string)dr["First_Name"];
					useritem.LastName = (string)dr["Last_Name"];

					array.Add(useritem);
				}

				useritem = null;

				dr.Close();
				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "GetAllUserList");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			return(array);
		}

		public void MarkDeleteUser(string username)
		{
			OleDbConnection cnn = new OleDbConnection(connString);

			int iDBUserID = 0;

			// Runs outside the try, on its own connection. An unknown name gives ID 0, and the
			// update then changes only a row whose UserID is 0.
			iDBUserID = GetDBUserID(username);

			try
			{
				// This soft delete hides the user from GetAllUserList and both authentication
				// methods. RemoveDeletedItems later removes the row. The timestamp text uses the
				// current culture's format.
				string strSQL = "Update Tbl_User set RecordDeletedGMT = '" + DateTime.Now.ToUniversalTime() + "' where UserID = " + iDBUserID + "";
				cnn.Open();
				OleDbCommand cmd = new OleDbCommand(strSQL, cnn);
				cmd.ExecuteNonQuery();
				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "MarkDeletedUser");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}
		}

		public ClsUser GetUserInfo(string username)
		{
			OleDbConnection cnn = new OleDbConnection(connString);
			OleDbCommand cmd;

			ClsUser objDet = new ClsUser();

			try
			{
				string strSQL = "Select * from Tbl_User where username = ?";

				cnn.Open();
				cmd = new OleDbCommand(strSQL, cnn);
				cmd.Parameters.AddWithValue("?", username ?? "");
				OleDbDataReader dr = cmd.ExecuteReader();

				// If several rows match, the last row's values are kept. With no match, a ClsUser
				// with default fields is returned.
				while(dr.Read())
				{
					objDet.UserName = (string)dr["UserName"];
					objDet.FirstName = (string)dr["First_Name"];
					objDet.LastName = (string)dr["Last_Name"];
					// The stored Pass is passed through decrypt, the counterpart of the encrypt
					// used when users register and log in.
					objDet.Pass = decrypt((string)dr["Pass"]);
					objDet.UserType = ((int)dr["UserType"]).ToString();
				}

				dr.Close();
				cnn.Close();
			}
			catch(System.Runtime.Remoting.RemotingException err)
			{
				MessageBox.Show(err.Message, "GetUserInfo");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			return(objDet);
		}

		public int GetDBUserID(string username)
		{
			OleDbConnection cnn = new OleDbConnection(connString);
			OleDbCommand cmd;

			int iUserID = 0;

			try
			{
				string strSQL = "Select UserID from Tbl_User where username = ?";

				cnn.Open();
				cmd = new OleDbCommand(strSQL, cnn);
				cmd.Parameters.AddWithValue("?", username ?? "");
				OleDbDataReader dr = cmd.ExecuteReader();

				if(dr.Read())
				{
					// Returns 0 when the name is not found or the query fails, and
					// GetUserRightsList and MarkDeleteUser pass that 0 on.
					iUserID = (int)dr["UserID"];
				}

				dr.Close();
				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "GetDBUserID");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			return(iUserID);
		}

		/***
		 * Updates a single right of a user on another user's folder
		 *		column 2 = read right
		 *		column 3 = write right
		 *		column 4 = delete right
		 ***/
		public void UpdateUserRights(long userid, long otheruserid, string foldertype, 
										   bool readright, bool writeright, bool deleteright, 
										   int column)
		{
			string strSQL = "";

			OleDbConnection cnn = new OleDbConnection(connString);

			try
			{
				// The column number picks which right is written, and the other two flags are
				// ignored. A bool is written into the text as True or False. Any other column
				// leaves the text empty, so the command fails and its error is shown.
				if(column == 2)
					strSQL = "Update Tbl_UserRights set readright = " + readright + " where userid = " + userid + " and otheruserid = " + otheruserid + " and foldertype = ?";
				else if(column == 3)
					strSQL = "Update Tbl_UserRights set writeright = " + writeright + " where userid = " + userid + " and otheruserid = " + otheruserid + " and foldertype = ?";
				else if(column == 4)
					strSQL = "Update Tbl_UserRights set deleteright = " + deleteright + " where userid = " + userid + " and otheruserid = " + otheruserid + " and foldertype = ?";

				cnn.Open();
				OleDbCommand cmd = new OleDbCommand(strSQL, cnn);
				cmd.Parameters.AddWithValue("?", foldertype ?? "");

				cmd.ExecuteNonQuery();
				cmd.Dispose();
				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "UpdateUserRights");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}
		}

		public bool AuthenticateUser(string username, string password, out long userid)
		{
			bool ret = false;
			OleDbDataReader dr;
			string strSQL;
			userid = -1;

			OleDbConnection cnn = new OleDbConnection(connString);

			try
			{
				strSQL = "Select UserID from Tbl_User where username = ?  and pass = ? and RecordDeletedGMT is null";

				cnn.Open();
				OleDbCommand cmd = new OleDbCommand(strSQL, cnn);
				cmd.Parameters.AddWithValue("?", username ?? "");
				// The password is encrypted first and compared with the stored value, so the plain
				// password is never compared in SQL.
				cmd.Parameters.AddWithValue("?", encrypt(password) ?? "");

				dr = cmd.ExecuteReader();

				if(dr.HasRows)
				{
					// userid keeps -1 unless a non-deleted user matches; with duplicates the first
					// row wins.
					dr.Read();
					userid = Convert.ToInt64(dr["UserID"]);
					ret = true;
				}

				dr.Close();
				cnn.Close();
			}
			catch(NullReferenceException err)
			{
				MessageBox.Show(err.Message, "AuthenticateUser");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			return(ret);
		}

		public bool ServerAuthenticateUser(string username, string password)
		{
			bool isSuccess = false;

			OleDbConnection cnn = new OleDbConnection(connString);

			try
			{
				// This is the same check as AuthenticateUser, limited to usertype 1, the type
				// AdminUserCount counts.
				string strSQL = "Select UserID from Tbl_User where username = ?  and pass = ? and usertype =1 and RecordDeletedGMT is null";

				cnn.Open();
				OleDbCommand cmd = new OleDbCommand(strSQL, cnn);
				cmd.Parameters.AddWithValue("?", username ?? "");
				cmd.Parameters.AddWithValue("?", encrypt(password) ?? "");

				OleDbDataReader dr = cmd.ExecuteReader();

				if(dr.HasRows)
					isSuccess = true;

				dr.Close();
				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "ServerAuthenticateUser");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			return(isSuccess);
		}

		/// <summary>
		/// Check register user 
		/// </summary>
		public bool CheckRegisterUser(string username, string firstname, string lastname)
		{
			OleDbConnection cnn = new OleDbConnection(connString);

			bool isSuccess = false;

			try
			{
				// Matches on the user name, or on the first and last name together. Soft-deleted
				// users count too, and an error returns false.
				string strSQL = "Select UserID from Tbl_User where UserName = ? or(first_name = ? and last_name= ?)";

				cnn.Open();
				OleDbCommand cmd = new OleDbCommand(strSQL, cnn);
				cmd.Parameters.AddWithValue("?", username ?? "");
				cmd.Parameters.AddWithValue("?", firstname ?? "");
				cmd.Parameters.AddWithValue("?", lastname ?? "");

				OleDbDataReader dr = cmd.ExecuteReader();

				if(dr.Read())
				{
					isSuccess = true;
				}

				dr.Close();
				cnn.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "CheckRegisterUser");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			return(isSuccess);
		}

		/// <summary>
		/// Registers a new user
		/// </summary>
		public bool RegisterUser(string username, string first_name, string last_name, string password)
		{
			// This text is parsed with the current culture, converted to UTC and written to
			// LastSyncGMT and FirstSyncGMT. RecordAddedGMT gets the current UTC time.
			string regDate = "1/1/1970";
			bool isRegistered = false;

			OleDbConnection cnn = new OleDbConnection(connString);

			try
			{
				// The duplicate check uses its own connection before this one opens. A true result
				// skips the insert and returns false.
				if(!CheckRegisterUser(username, first_name, last_name))
				{
					string strSQL = "INSERT INTO tbl_user " + "(UserName, First_Name, Last_Name, Pass, UserType, LastSyncGMT, RecordAddedGMT, FirstSyncGMT) " + "values " + "(?, ?, ?, ?, " + 0 + ", " + "#" + Convert.ToDateTime(regDate).ToUniversalTime().ToString(CultureInfo.InvariantCulture) + "#, " + "#" + DateTime.Now.ToUniversalTime().ToString(CultureInfo.InvariantCulture) + "#, " + "#" + Convert.ToDateTime(regDate).ToUniversalTime().ToString(CultureInfo.InvariantCulture) + "#" + ")";

					cnn.Open();
					OleDbCommand cmd = new OleDbCommand(strSQL, cnn);
					// The four ? placeholders are filled in order: name, first name, last name,
					// then the encrypted password. UserType is fixed at 0.
					cmd.Parameters.AddWithValue("?", username);
					cmd.Parameters.AddWithValue("?", first_name);
					cmd.Parameters.AddWithValue("?", last_name);
					cmd.Parameters.AddWithValue("?", encrypt(password));
					cmd.ExecuteNonQuery();
					isRegistered = true;

					cmd.Dispose();

					cnn.Close();
				}
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, "RegisterUser");
			}
			finally
			{
				if(cnn.State != ConnectionState.Closed)
				{
					cnn.Close();
				}
			}

			return(isRegistered);
		}
	}
}
