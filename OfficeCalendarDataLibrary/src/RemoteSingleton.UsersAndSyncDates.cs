/*
 * Reads and writes user, permission, sync-date, contact and appointment data in an OLE DB database
 * for a remotable singleton (a MarshalByRefObject), so callers in other processes use one
 * server-side object. Each method opens its own connection from connString and, in its finally
 * block, closes the connection if it is still open. A rights row with UserID A and OtherUserID B
 * is A's right over B's folder: SetDefaultRights writes these rows in both directions, and
 * GetAllUserList reads them back as twelve flags per listed user. The three sync-date setters
 * store UTC values in Tbl_User, and the matching getters read them back by the user ID that
 * GetDBUserID resolves. Errors are shown in a MessageBox; most methods then rethrow, but
 * UpdateUserInfo, getSyncStartDate and GetDBContactItems return normally after showing the
 * message.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.Globalization;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace OfficeCalendarDataLibrary{
    public partial class RemoteSingleton : System.MarshalByRefObject{


        #region Users, Rights and Sync Dates

        /// <summary>
        /// Adds four rows per other user (Contacts, Calendars, Notes, Tasks) giving UserID the
        /// User* flags over that user, then four more rows per other user giving that user the
        /// Other* flags over UserID. With three other users this adds 12 + 12 = 24 rows. Existing
        /// rows are loaded but not changed or removed. IsAdmin only ever promotes; false leaves
        /// UserType as it is.
        /// </summary>
        public void SetDefaultRights(int UserID, bool UserRead, bool UserWrite, bool UserDelete, bool OtherRead, bool OtherWrite, bool OtherDelete, bool IsAdmin)
        {
            OleDbConnection conn = new OleDbConnection(connString);
            try
            {
                // The edited user is left out of the list, so no row pairs a user with themself.
                // UserID is an int, so only digits go into the query text.
                string strSQL = "Select * from Tbl_User where UserID <> " + UserID + " ";
                string strSQL2 = "Select * from Tbl_UserRights";
                OleDbDataAdapter daUser;
                OleDbDataAdapter daRights;
                conn.Open();
                daUser = new OleDbDataAdapter(strSQL, conn);
                daRights = new OleDbDataAdapter(strSQL2, conn);
                // The command builder gives daRights an INSERT command derived from its SELECT.
                // Update needs that command to write the added rows.
                OleDbCommandBuilder cbRights = new OleDbCommandBuilder(daRights);
                DataSet dsUser = new DataSet();
                daUser.Fill(dsUser, "Table");	//Gets all users but the user editing their profile
                DataSet dsRights = new DataSet();
                // Rows loaded here are Unchanged, so Update sends only the rows added below.
                // Update(DataSet) works on the table named "Table" by default, which is why both
                // fills use that name.
                daRights.Fill(dsRights, "Table");

                DataRow dr;
                //Make sure we include all user in this to be set with rights
                foreach( DataRow du in dsUser.Tables[0].Rows )
                {
                    //Set the current selected user with the other's rights
                    dr = dsRights.Tables["Table"].NewRow();
                    dr["UserID"] = UserID;
                    // This cast needs Tbl_User.UserID to come back as a 32-bit integer; any other
                    // type throws InvalidCastException, which is shown and rethrown.
                    dr["OtherUserID"] = (int)du["UserID"];
                    dr["FolderType"] = "Contacts";
                    dr["ReadRight"] = UserRead;
                    dr["WriteRight"] = UserWrite;
                    dr["DeleteRight"] = UserDelete;
                    dsRights.Tables["Table"].Rows.Add(dr);
                    // Each Update call sends only rows still in the Added state and accepts them
                    // on success, so a row is never inserted twice across the repeated calls.
                    daRights.Update(dsRights);
                    dr = null;

                    dr = dsRights.Tables["Table"].NewRow();
                    dr["UserID"] = UserID;
                    dr["OtherUserID"] = (int)du["UserID"];
                    dr["FolderType"] = "Calendars";
                    dr["ReadRight"] = UserRead;
                    dr["WriteRight"] = UserWrite;
                    dr["DeleteRight"] = UserDelete;
                    dsRights.Tables["Table"].Rows.Add(dr);
                    daRights.Update(dsRights);
                    dr = null;

                    dr = dsRights.Tables["Table"].NewRow();
                    dr["UserID"] = UserID;
                    dr["OtherUserID"] = (int)du["UserID"];
                    dr["FolderType"] = "Notes";
                    dr["ReadRight"] = UserRead;
                    dr["WriteRight"] = UserWrite;
                    dr["DeleteRight"] = UserDelete;
                    dsRights.Tables["Table"].Rows.Add(dr);
                    daRights.Update(dsRights);
                    dr = null;

                    dr = dsRights.Tables["Table"].NewRow();
                    dr["UserID"] = UserID;
                    dr["OtherUserID"] = (int)du["UserID"];
                    dr["FolderType"] = "Tasks";
                    dr["ReadRight"] = UserRead;
                    dr["WriteRight"] = UserWrite;
                    dr["DeleteRight"] = UserDelete;
                    dsRights.Tables["Table"].Rows.Add(dr);
                    daRights.Update(dsRights);
                    dr = null;
                }

                DataRow drOne;
                //And make sure we set them up on the other side
                foreach( DataRow du in dsUser.Tables[0].Rows )
                {
                    //Set the current selected user with the other's rights
                    drOne = dsRights.Tables["Table"].NewRow();
                    // The reverse direction: the other user is the owner of this rights row and
                    // the edited user is its target, so GetAllUserList run for that other user
                    // sees these Other* flags on the edited user's entry.
                    drOne["UserID"] = (int)du["UserID"];
                    drOne["OtherUserID"] = UserID;
                    drOne["FolderType"] = "Contacts";
                    drOne["ReadRight"] = OtherRead;
                    drOne["WriteRight"] = OtherWrite;
                    drOne["DeleteRight"] = OtherDelete;
                    dsRights.Tables["Table"].Rows.Add(drOne);
                    daRights.Update(dsRights);
                    drOne = null;

                    drOne = dsRights.Tables["Table"].NewRow();
                    drOne["UserID"] = (int)du["UserID"];
                    drOne["OtherUserID"] = UserID;
                    drOne["FolderType"] = "Calendars";
                    drOne["ReadRight"] = OtherRead;
                    drOne["WriteRight"] = OtherWrite;
                    drOne["DeleteRight"] = OtherDelete;
                    dsRights.Tables["Table"].Rows.Add(drOne);
                    daRights.Update(dsRights);
                    drOne = null;

                    drOne = dsRights.Tables["Table"].NewRow();
                    drOne["UserID"] = (int)du["UserID"];
                    drOne["OtherUserID"] = UserID;
                    drOne["FolderType"] = "Notes";
                    drOne["ReadRight"] = OtherRead;
                    drOne["WriteRight"] = OtherWrite;
                    drOne["DeleteRight"] = OtherDelete;
                    dsRights.Tables["Table"].Rows.Add(drOne);
                    daRights.Update(dsRights);
                    drOne = null;

                    drOne = dsRights.Tables["Table"].NewRow();
                    drOne["UserID"] = (int)du["UserID"];
                    drOne["OtherUserID"] = UserID;
                    drOne["FolderType"] = "Tasks";
                    drOne["ReadRight"] = OtherRead;
                    drOne["WriteRight"] = OtherWrite;
                    drOne["DeleteRight"] = OtherDelete;
                    dsRights.Tables["Table"].Rows.Add(drOne);
                    daRights.Update(dsRights);
                    drOne = null;
                }
                //If is an administrator, make an administrator
                if( IsAdmin )
                {
                    // The int is concatenated straight into the statement. This runs on the same
                    // open connection after all rights rows are written.
                    string strSQL3 = "Update Tbl_User set UserType = 1 where userid = " + UserID + "";
                    OleDbCommand cmd = new OleDbCommand(strSQL3, conn);
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }

                // These disposals run only when nothing failed. On the error path the finally
                // block still closes the connection.
                daRights.Dispose();
                daUser.Dispose();
                conn.Close();

            }
            catch(Exception er)
            {
                // The message is shown on the server side before the exception goes back to the
                // caller.
                MessageBox.Show(er.Message, "SetDefaultRights");
                throw;
            }
            finally
            {
                // Covers the error path, where the Close above was never reached.
                if(conn.State != ConnectionState.Closed)
                    conn.Close();
            }
        }

        /// <summary>
        /// Overwrites the first name, last name, password and UserType of every Tbl_user row whose
        /// username matches. If no row matches, nothing changes and no error is raised. A failure
        /// is shown but not rethrown, so the caller cannot tell it from success.
        /// </summary>
        public void UpdateUserInfo(string username, string FirstName, string LastName, string Pass, int usertype)
        {
            OleDbConnection conn = new OleDbConnection(connString);
            try
            {
                string sql = "UPDATE tbl_user SET ";
                sql += "First_Name = ?, ";
                sql += "Last_Name = ?, ";
                sql += "Pass = ?, ";
                // usertype is an int and goes into the text without quotes. The string fields are
                // bound as parameters instead.
                sql += "UserType = " + usertype.ToString();
                sql += " where username = ?";
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(sql, conn);
                // OleDb binds ? placeholders by position, not by name. These four values must stay
                // in the same order as the placeholders: First_Name, Last_Name, Pass, then
                // username in the WHERE clause.
                cmd.Parameters.AddWithValue("?", FirstName);
                cmd.Parameters.AddWithValue("?", LastName);
                // The stored value is whatever encrypt returns for Pass, not Pass itself.
                cmd.Parameters.AddWithValue("?", encrypt(Pass));
                // A null username becomes an empty string, so the update then matches only rows
                // whose username is empty.
                cmd.Parameters.AddWithValue("?", username ?? string.Empty);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                conn.Close();
            }
            catch(Exception er)
            {
                MessageBox.Show(er.Message, "UpdateUserInfo");
            }
            finally
            {
                if(conn.State != ConnectionState.Closed)
                    conn.Close();
            }
        }

        //Used to perform a test of the network
        public bool getHandShake()
        {
            // Touches no database or connection, so a true result depends only on the call
            // reaching this object.
            return true;
        }

        /// <summary>
        /// Returns LastSyncGMT for the user's ID. If no row matches, it returns default(DateTime),
        /// 0001-01-01 00:00:00. The value is returned as stored; setSyncDate writes it already
        /// converted to UTC.
        /// </summary>
        public DateTime getSyncDate(string username)
        {
            int UserID = GetDBUserID(username);
            DateTime rDate = new DateTime();
            OleDbConnection conn = new OleDbConnection(connString);
            try
            {
                string strSQL = "Select LastSyncGMT from Tbl_User where UserID = " + UserID + "";
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(strSQL, conn);
                OleDbDataReader dr = cmd.ExecuteReader();
                if(dr.Read())
                {
                    // A Null LastSyncGMT makes this cast throw InvalidCastException, which is
                    // shown and rethrown.
                    rDate = (DateTime)dr["LastSyncGMT"];
                }
                dr.Close();
                conn.Close();
            }
            catch(Exception er)
            {
                MessageBox.Show(er.Message, "getSyncDate");
                throw;
            }
            finally
            {
                if(conn.State != ConnectionState.Closed)
                    conn.Close();
            }

            return rDate;
        }

        //Returns date that mobile sync as last performed
        public DateTime getSyncStartDate(string username)
        {
            // Same pattern as getSyncDate but for SyncStartGMT, which setSyncStartDate writes. The
            // catch does not rethrow, so both a failure and a missing row return 0001-01-01.
            int UserID = GetDBUserID(username);
            DateTime rDate = new DateTime();
            OleDbConnection conn = new OleDbConnection(connString);
            try
            {
                string strSQL = "Select SyncStartGMT from Tbl_User where UserID = " + UserID + "";
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(strSQL, conn);
                OleDbDataReader dr = cmd.ExecuteReader();
                if(dr.Read())
                {
                    rDate = (DateTime)dr["SyncStartGMT"];
                }
                dr.Close();
                conn.Close();
            }
            catch(Exception er)
            {
                MessageBox.Show(er.Message, "getSyncStartDate");
            }
            finally
            {
                if(conn.State != ConnectionState.Closed)
                    conn.Close();
            }

            return rDate;
        }

        //Get's all users that we must get sync data for
        public System.Collections.ArrayList GetAllUserList(long OwnerUserID)
        {
            // Lists every user except OwnerUserID whose LastSyncGMT is later than the #1/2/1970#
            // literal. For each one it includes the owner's twelve right flags over that user,
            // three flags (read, write, delete) for each of four folder types. Each flag comes
            // from a correlated subquery that matches UserID = owner, OtherUserId = the listed
            // user and one FolderType.
            OleDbConnection conn = new OleDbConnection(connString);
            System.Collections.ArrayList retValue = new System.Collections.ArrayList();
            try
            {
                string strSQL = "";
                // The long is turned into text once and spliced into all twelve subqueries and the
                // final WHERE.
                string sUserID = OwnerUserID.ToString();
            
                strSQL = "SELECT UserID,UserName,First_Name,Last_Name,RecordAddedGMT,RecordDeletedGMT,"
                    +"(select ReadRight "
                    +" from Tbl_UserRights WHERE UserID = ";
                strSQL += sUserID;
                strSQL +=" AND OtherUserId = Tbl_User.UserID AND FolderType = 'Contacts') AS ContactReadRight, "
                + " (select WriteRight "
                + " from Tbl_UserRights WHERE UserID = ";
                strSQL +=  sUserID;
                strSQL += " AND OtherUserId = Tbl_User.UserID AND FolderType = 'Contacts') AS ContactWriteRight, "
                + " (select DeleteRight "
                + " from Tbl_UserRights WHERE UserID = ";
                strSQL +=  sUserID;
                strSQL += " AND OtherUserId = Tbl_User.UserID AND FolderType = 'Contacts') AS ContactDeleteRight, "
                + " (select ReadRight "
                + " from Tbl_UserRights WHERE UserID = ";
                strSQL +=  sUserID;
                strSQL += " AND OtherUserId = Tbl_User.UserID AND FolderType = 'Calendars') AS CalendarReadRight, "
                + " (select WriteRight "
                + " from Tbl_UserRights WHERE UserID = ";
                strSQL +=  sUserID;
                strSQL += " AND OtherUserId = Tbl_User.UserID AND FolderType = 'Calendars') AS CalendarWriteRight, "
                + " (select DeleteRight "
                + " from Tbl_UserRights WHERE UserID = ";
                strSQL +=  sUserID;
                strSQL += " AND OtherUserId = Tbl_User.UserID AND FolderType = 'Calendars') AS CalendarDeleteRight, "
                + " (select ReadRight "
                + " from Tbl_UserRights WHERE UserID = ";
                strSQL +=  sUserID;
                strSQL += " AND OtherUserId = Tbl_User.UserID AND FolderType = 'Tasks') AS TaskReadRight, "
                + " (select WriteRight "
                + " from Tbl_UserRights WHERE UserID = ";
                strSQL +=  sUserID;
                strSQL += " AND OtherUserId = Tbl_User.UserID AND FolderType = 'Tasks') AS TaskWriteRight, "
                + " (select DeleteRight "
                + " from Tbl_UserRights WHERE UserID = ";
                strSQL +=  sUserID;
                strSQL += " AND OtherUserId = Tbl_User.UserID AND FolderType = 'Tasks') AS TaskDeleteRight, "
                + " (select ReadRight "
                + " from Tbl_UserRights WHERE UserID = ";
                strSQL +=  sUserID;
                strSQL += " AND OtherUserId = Tbl_User.UserID AND FolderType = 'Notes') AS NoteReadRight, "
                + " (select WriteRight "
                + " from Tbl_UserRights WHERE UserID = ";
                strSQL +=  sUserID;
                strSQL += " AND OtherUserId = Tbl_User.UserID AND FolderType = 'Notes') AS NoteWriteRight, "
                + " (select DeleteRight "
                + " from Tbl_UserRights WHERE UserID = ";
                strSQL +=  sUserID;
                strSQL += " AND OtherUserId = Tbl_User.UserID AND FolderType = 'Notes') AS NoteDeleteRight"
                + " from Tbl_User Where LastSyncGMT > #1/2/1970#";
                strSQL += " AND UserID <> ";
                strSQL += sUserID;
            
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(strSQL, conn);
                OleDbDataReader dr = cmd.ExecuteReader();
                // Logs the full query text after the reader has opened, so a query that fails to
                // execute is not logged here.
                LogStep(strSQL);
                while(dr.Read())
                {
                    ClsUser user = new ClsUser();
                    // Direct casts: a Null in UserID, UserName, First_Name or Last_Name throws
                    // InvalidCastException, which is shown and rethrown.
                    user.UserID = (int)dr["UserID"];
                    user.UserName = (string)dr["UserName"];
                    user.FirstName = (string)dr["First_Name"];
                    user.LastName = (string)dr["Last_Name"];
                    user.RecordAddedGMT = Convert.ToDateTime(dr["RecordAddedGMT"]);
                    // DBNull.ToString() returns an empty string, so a Null RecordDeletedGMT takes
                    // the else branch.
                    if(dr["RecordDeletedGMT"].ToString() != string.Empty)
                    {
                        user.RecordDeletedGMT = Convert.ToDateTime(dr["RecordDeletedGMT"]);
                    }
                    else
                    {
                        // Marks "not deleted" with this sentinel. Day and month are both 1, so the
                        // culture's date order does not change the parsed value.
                        user.RecordDeletedGMT = Convert.ToDateTime("1/1/1970");
                    }
                    // If the owner has no rights row for this user and folder, the subquery yields
                    // Null and Convert.ToBoolean(DBNull) throws InvalidCastException. Every listed
                    // user therefore needs all four folder rows from the owner, as
                    // SetDefaultRights creates.
                    user.CanReadContacts = Convert.ToBoolean(dr["ContactReadRight"]);
                    user.CanWriteContacts = Convert.ToBoolean(dr["ContactWriteRight"]);
                    user.CanDeleteContacts = Convert.ToBoolean(dr["ContactDeleteRight"]);
                    user.CanReadCalendar = Convert.ToBoolean(dr["CalendarReadRight"]);
                    user.CanWriteCalendar = Convert.ToBoolean(dr["CalendarWriteRight"]);
                    user.CanDeleteCalendar = Convert.ToBoolean(dr["CalendarDeleteRight"]);
                    user.CanReadTasks = Convert.ToBoolean(dr["TaskReadRight"]);
                    user.CanWriteTasks = Convert.ToBoolean(dr["TaskWriteRight"]);
                    user.CanDeleteTasks = Convert.ToBoolean(dr["TaskDeleteRight"]);
                    user.CanReadNotes = Convert.ToBoolean(dr["NoteReadRight"]);
                    user.CanWriteNotes = Convert.ToBoolean(dr["NoteWriteRight"]);
                    user.CanDeleteNotes = Convert.ToBoolean(dr["NoteDeleteRight"]);
                    // The list holds ClsUser objects as object, so callers cast each element back.
                    retValue.Add(user);
                    user = null;
                }

                dr.Close();
                conn.Close();
            }
            catch(Exception er)
            {
                MessageBox.Show(er.Message, "GetAllUserList");
                throw;
            }
            finally
            {
                if(conn.State != ConnectionState.Closed)
                    conn.Close();
            }

            return retValue;
        }

        //Returns first sync date
        public DateTime getFirstSync(string username)
        {
            // Reads FirstSyncGMT in the same way getSyncDate reads LastSyncGMT. A missing row
            // gives 0001-01-01, and a Null value throws, which is shown and rethrown.
            int UserID = GetDBUserID(username);
            DateTime rDate = new DateTime();
            OleDbConnection conn = new OleDbConnection(connString);
            try
            {
                string strSQL = "Select FirstSyncGMT from Tbl_User where UserID = " + UserID + "";
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(strSQL, conn);
                OleDbDataReader dr = cmd.ExecuteReader();
                if(dr.Read())
                {
                    rDate = (DateTime)dr["FirstSyncGMT"];
                }
                dr.Close();
                conn.Close();
            }
            catch(Exception er)
            {
                MessageBox.Show(er.Message, "getFirstSync");
                throw;
            }
            finally
            {
                if(conn.State != ConnectionState.Closed)
                    conn.Close();
            }

            return rDate;
        }

        //Sets first sync date
        public void setFirstSync(string username, DateTime syncDate)
        {
            // Writes FirstSyncGMT for the user's ID. If no row has that ID, nothing is updated and
            // no error is raised.
            int UserID = GetDBUserID(username);
            OleDbConnection conn = new OleDbConnection(connString);
            try
            {
                // ToUniversalTime leaves a Utc value as is and treats Local or Unspecified values
                // as local time. Invariant formatting gives month/day/year with 24-hour time, for
                // example 03/07/… 14:05:00, inside the # date delimiters.
                string strSQL = "Update Tbl_User Set FirstSyncGMT = #" + syncDate.ToUniversalTime().ToString(CultureInfo.InvariantCulture) + "# where UserID = " + UserID + "";
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(strSQL, conn);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch(Exception er)
            {
                MessageBox.Show(er.Message, "setFirstSync");
                throw;
            }
            finally
            {
                if(conn.State != ConnectionState.Closed)
                    conn.Close();
            }
        }

        public void setSyncDate(string username, DateTime syncDate)
        {
            // Writes LastSyncGMT, the column GetAllUserList filters on. A user appears in other
            // users' lists only once this holds a date later than the literal in that filter.
            int UserID = GetDBUserID(username);
            OleDbConnection conn = new OleDbConnection(connString);
            try
            {
                // Same UTC conversion and invariant format as setFirstSync, so getSyncDate reads
                // back the UTC value.
                string strSQL = "Update Tbl_User Set LastSyncGMT = #" + syncDate.ToUniversalTime().ToString(CultureInfo.InvariantCulture) + "# where UserID = " + UserID + "";
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(strSQL, conn);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch(Exception er)
            {
                MessageBox.Show(er.Message, "setSyncDate");
                throw;
            }
            finally
            {
                if(conn.State != ConnectionState.Closed)
                    conn.Close();
            }
        }

        public void setSyncStartDate(string username, DateTime syncDate)
        {
            // Writes SyncStartGMT, the value getSyncStartDate returns, using the same UTC and
            // invariant-culture formatting as the other setters.
            int UserID = GetDBUserID(username);
            OleDbConnection conn = new OleDbConnection(connString);
            try
            {
                string strSQL = "Update Tbl_User Set SyncStartGMT = #" + syncDate.ToUniversalTime().ToString(CultureInfo.InvariantCulture) + "# where UserID = " + UserID + "";
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(strSQL, conn);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch(Exception er)
            {
                MessageBox.Show(er.Message, "setSyncStartDate");
                throw;
            }
            finally
            {
                if(conn.State != ConnectionState.Closed)
                    conn.Close();
            }
        }
        #endregion

        #region Contacts

        /// <summary>
        /// Returns every Tbl_Contact row for the user in a table named "Table". On error the
        /// message is shown and an empty DataSet comes back, with no exception.
        /// </summary>
        public DataSet GetDBContactItems(long userID)
        {
            OleDbConnection conn = new OleDbConnection(connString);
            string strSQL = "Select * from Tbl_Contact where UserID = " + userID.ToString();
            OleDbDataAdapter da;
            DataSet ds = new DataSet();
            try
            {
                //Contact Items by user
                da = new OleDbDataAdapter(strSQL,conn);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                // Fill opens the closed connection itself and closes it again when done, so no
                // explicit Open is needed here.
                da.Fill(ds,"Table");
                conn.Close();
            }
            catch(Exception er)
            {
                MessageBox.Show(er.Message, "GetDBContactItems");
            }
            finally
            {
                if(conn.State != ConnectionState.Closed)
                    conn.Close();
            }

            return ds;
        }

        #endregion

        #region Calendars
        /// <summary>
        /// Returns one DataSet with two tables: "Table" holds the user's appointments and
        /// "Exceptions" holds the Tbl_AppointmentExceptions rows with the same UserID. Callers find
        /// them by these names.
        /// </summary>
        public DataSet GetDBAppointmentItems(long UserID)
        {
            OleDbConnection conn = new OleDbConnection(connString);
            string strSQL = "Select * from Tbl_Appointment where UserID = " + UserID.ToString();
            string strSQL2 = "SELECT * FROM Tbl_AppointmentExceptions where UserID = " + UserID.ToString();
            OleDbDataAdapter da;
            OleDbDataAdapter daExceptions;
            DataSet ds = new DataSet();
            try
            {
                //Calendar Items by user
                da = new OleDbDataAdapter(strSQL,conn);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(ds,"Table");

                //Calendar Exceptions
                daExceptions = new OleDbDataAdapter(strSQL2,conn);
                OleDbCommandBuilder cbe = new OleDbCommandBuilder(daExceptions);
                // The connection is still closed here, so this Fill opens and closes it on its
                // own, as the first one did.
                daExceptions.Fill(ds,"Exceptions");
                conn.Close();

            }
            catch(Exception er)
            {
                MessageBox.Show(er.Message, "GetDBAppointmentItems");
                throw;
            }
            finally
            {
                if(conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            return ds;
        }

        /// <summary>
        /// Rewrites every column of the Tbl_Appointment row whose EntryID matches. It then deletes
        /// all stored exceptions for that appointment and hands the appointment's current exception
        /// list to ProcessAppointmentExceptions. It returns the current UTC time.
        /// </summary>
        public DateTime UpdateAppointmentItem(ClsAppointment appointment)
        {
            OleDbConnection conn = new OleDbConnection(connString);
            try
            {
                OleDbCommand cmd = new OleDbCommand("", conn);
                // Text columns go through AppendTextParameter along with cmd. Numbers, flags and
                // dates are written into the SQL text through ConvertNullForSQL.
                System.Text.StringBuilder strSQL = new System.Text.StringBuilder("Update Tbl_Appointment SET ");
                AppendTextParameter(strSQL, cmd, "Subject", appointment.Subject);
                AppendTextParameter(strSQL, cmd, "Location", appointment.Location);
                // Invariant culture keeps the month/day/year order that the # date delimiters
                // expect, whatever the server's culture is.
                strSQL.AppendFormat("StartDate = #{0}#, ", ConvertNullForSQL(appointment.StartDate.ToString(CultureInfo.InvariantCulture)));
                strSQL.AppendFormat("EndDate = #{0}#, ", ConvertNullForSQL(appointment.EndDate.ToString(CultureInfo.InvariantCulture)));
                strSQL.AppendFormat("AllDayEvent = {0}, ", ConvertNullForSQL(appointment.AllDayEvent));
                AppendTextParameter(strSQL, cmd, "BillingInformation", appointment.BillingInformation);
                AppendTextParameter(strSQL, cmd, "Body", appointment.Body);
                strSQL.AppendFormat("BusyStatus = {0}, ", ConvertNullForSQL(appointment.BusyStatus));
                AppendTextParameter(strSQL, cmd, "Contacts", appointment.Contacts);
                AppendTextParameter(strSQL, cmd, "Categories", appointment.Categories);
                strSQL.AppendFormat("ConferenceServerAllowExternal = {0}, ", ConvertNullForSQL(appointment.ConferenceServerAllowExternal));
                AppendTextParameter(strSQL, cmd, "ConferenceServerPassword", appointment.ConferenceServerPassword);
                strSQL.AppendFormat("Duration = {0}, ", ConvertNullForSQL(appointment.Duration));
                AppendTextParameter(strSQL, cmd, "EventAddress", appointment.EventAddress);
                strSQL.AppendFormat("Importance = {0}, ", ConvertNullForSQL(appointment.Importance));
                strSQL.AppendFormat("IsOnlineMeeting = {0}, ", ConvertNullForSQL(appointment.IsOnlineMeeting));
                strSQL.AppendFormat("IsRecurring = {0}, ", ConvertNullForSQL(appointment.IsRecurring));
                AppendTextParameter(strSQL, cmd, "Label", appointment.Label);
                strSQL.AppendFormat("MeetingStatus = {0}, ", ConvertNullForSQL(appointment.MeetingStatus));
                strSQL.AppendFormat("NetMeetingAutoStart = {0}, ", ConvertNullForSQL(appointment.NetMeetingAutoStart));
                AppendTextParameter(strSQL, cmd, "NetMeetingDocPathName", appointment.NetMeetingDocPathName);
                AppendTextParameter(strSQL, cmd, "NetMeetingOrganizerAlias", appointment.NetMeetingOrganizerAlias);
                AppendTextParameter(strSQL, cmd, "NetMeetingServer", appointment.NetMeetingServer);
                strSQL.AppendFormat("NetMeetingType = {0}, ", ConvertNullForSQL(appointment.NetMeetingType));
                AppendTextParameter(strSQL, cmd, "NetShowURL", appointment.NetShowUrl);
                AppendTextParameter(strSQL, cmd, "Mileage", appointment.Mileage);
                strSQL.AppendFormat("Sensitivity = {0}, ", ConvertNullForSQL(appointment.Sensitivity));
                AppendTextParameter(strSQL, cmd, "OptionalAttendees", appointment.OptionalAttendees);
                strSQL.AppendFormat("ReminderMinutesBeforeStart = {0}, ", ConvertNullForSQL(appointment.ReminderMinutesBeforeStart));
                strSQL.AppendFormat("ReminderOverrideDefault = {0}, ", ConvertNullForSQL(appointment.ReminderOverrideDefault));
                strSQL.AppendFormat("ReminderPlaySound = {0}, ", ConvertNullForSQL(appointment.ReminderPlaySound));
                strSQL.AppendFormat("ReminderSet = {0}, ", ConvertNullForSQL(appointment.ReminderSet));
                AppendTextParameter(strSQL, cmd, "ReminderSoundFile", appointment.Remindersoundfile);
                strSQL.AppendFormat("ReplyTime = #{0}#, ", ConvertNullForSQL(appointment.ReplyTime.ToString(CultureInfo.InvariantCulture)));
                AppendTextParameter(strSQL, cmd, "RequiredAttendees", appointment.RequiredAttendees);
                strSQL.AppendFormat("RecDayOfMonth = {0}, ", ConvertNullForSQL(appointment.RecDayOfMonth));
                strSQL.AppendFormat("RecDayOfWeek = {0}, ", ConvertNullForSQL(appointment.RecDayOfWeek));
                strSQL.AppendFormat("RecDuration = {0}, ", ConvertNullForSQL(appointment.RecDuration));
                // The Rec* start and end dates and times are written as quoted text from plain
                // ToString(), which uses the current culture, unlike the # literals above.
                strSQL.AppendFormat("RecEndDate = '{0}', ", ConvertNullForSQL(appointment.RecEndDate.ToString()));
                strSQL.AppendFormat("RecEndTime = '{0}', ", ConvertNullForSQL(appointment.RecEndTime.ToString()));
                strSQL.AppendFormat("RecInterval = {0}, ", ConvertNullForSQL(appointment.RecInterval));
                strSQL.AppendFormat("RecMonthOfYear = {0}, ", ConvertNullForSQL(appointment.RecMonthOfYear));
                strSQL.AppendFormat("RecNoEndDate = {0}, ", ConvertNullForSQL(appointment.RecNoEndDate));
                strSQL.AppendFormat("RecOccurences = {0}, ", ConvertNullForSQL(appointment.RecOccurrences));
                strSQL.AppendFormat("RecReoccurenceType = {0}, ", ConvertNullForSQL(appointment.RecReocurrenceType));
                strSQL.AppendFormat("RecStartDate = '{0}', ", ConvertNullForSQL(appointment.RecStartDate.ToString()));
                strSQL.AppendFormat("RecStartTime = '{0}', ", ConvertNullForSQL(appointment.RecStartTime.ToString()));
                // The last SET item has no trailing comma, so WHERE can follow it directly.
                // LastModifiedGMT is stamped with the server's current UTC time.
                strSQL.AppendFormat("LastModifiedGMT = #{0}# ", ConvertNullForSQL(System.DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));
                strSQL.Append("WHERE EntryID = ?");
                // Added last so that, with OleDb's positional binding, it matches the final ? in
                // the text. The WHERE clause is appended after every SET item.
                cmd.Parameters.AddWithValue("@EntryID", appointment.EntryID ?? String.Empty);
            
                // Logs a short readable form, not the statement that actually runs.
                LogStep("Update Tbl_Appointment WHERE EntryID = '" + ConvertNullForSQL(appointment.EntryID) + "'");
            
                conn.Open();
                // The text is assigned only once all parameters are in place, just before it runs.
                cmd.CommandText = strSQL.ToString();	//Update main
                cmd.ExecuteNonQuery();

                // Runs after the main update on the same connection. It clears every stored
                // exception for this appointment before the current list is processed below, so an
                // appointment with no exceptions is left with none.
                cmd = new OleDbCommand("DELETE FROM Tbl_AppointmentExceptions WHERE BaseEntryID = ?", conn);
                cmd.Parameters.AddWithValue("@BaseEntryID", appointment.EntryID ?? String.Empty);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch(Exception er)
            {
                MessageBox.Show(er.Message, "UpdateAppointmentItem");
                throw;
            }
            finally
            {
                if(conn.State != ConnectionState.Closed)
                    conn.Close();
            }

            //Perform Exceptions if they exist.
            System.Collections.ArrayList eList = appointment.GetExceptions();
            // Runs after the connection is closed and outside the try, so an exception here is not
            // shown by this method's catch block.
            if(eList.Count > 0)
                ProcessAppointmentExceptions(ref eList, appointment.EntryID, appointment.UserID);
		
            // Read after the exceptions step, so it can be slightly later than the LastModifiedGMT
            // written to the row.
            return System.DateTime.Now.ToUniversalTime();
        }
        #endregion
    }
}
