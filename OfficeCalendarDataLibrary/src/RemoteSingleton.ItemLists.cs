/*
 * Reads appointment, task, note and contact rows from an OLE DB database for the partial
 * RemoteSingleton class, which derives from MarshalByRefObject and so can be used by reference
 * across application-domain boundaries. Every method opens its own connection from the shared
 * connString, runs one SELECT, and closes the connection both on the normal path and in a finally
 * block. The list methods copy each row into a new ClsAppointment, ClsNotes or ClsContact and
 * return them in an ArrayList. Several queries reach other users' rows through Tbl_UserRights,
 * matching a folder type and a read or write flag. Some narrow results to rows changed since the
 * sync date that getSyncDate gives for the name GetDBUserName returns. Errors are shown in a
 * message box, after which some methods rethrow and others return whatever they had collected.
 */
using System;
using System.Data.OleDb;
using System.Globalization;
using System.Windows.Forms;

namespace OfficeCalendarDataLibrary
{
    public partial class RemoteSingleton : MarshalByRefObject
    {
        #region DataBase Get Methods
        /// <summary>
        /// Reports whether Tbl_Task has at least one row for this user and EntryID. TOP 1 limits
        /// the read to a single row because only existence matters: a row read gives true, no row
        /// gives false. On any failure the message is shown and the exception is rethrown, so an
        /// error never comes back as a false answer.
        /// </summary>
        public bool CheckExistTaskItem(long UserID, string EntryID)
        {
            // Stays false unless the reader returns a row.
            bool boolexist = false;
            OleDbConnection cnn = new OleDbConnection(connString);
            try
            {
                string SQLSelect;
                OleDbCommand cmd;
                OleDbDataReader rdr;

                // UserID is a long, so it is concatenated as plain digits, while EntryID goes
                // through the positional ? placeholder. OLE DB binds parameters by position, not
                // by name, so the @EntryID name is only a label and the Add calls must follow the
                // order of the ? marks.
                SQLSelect = "Select Top 1 TaskID from Tbl_Task where UserID = " + UserID + " and EntryID = ?";
                cnn.Open();
                cmd = new OleDbCommand(SQLSelect, cnn);
                // A null EntryID is sent as an empty string, so the query compares against empty
                // text rather than receiving a parameter with no value.
                cmd.Parameters.AddWithValue("@EntryID", EntryID ?? string.Empty);
                rdr = cmd.ExecuteReader();
                if (rdr.Read())
                {
                    boolexist = true;
                }
                rdr.Close();
                cnn.Close();
                return boolexist;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "CheckExistTaskItem");
                // throw without an operand keeps the original stack trace. MessageBox.Show blocks
                // until the box is dismissed, so the caller sees the exception only after that.
                throw;
            }
            finally
            {
                // Runs on every exit. If Open, ExecuteReader or Read threw, the connection may
                // still be open and is closed here. On the normal path it was already closed
                // above, and this check skips it.
                if (cnn.State != System.Data.ConnectionState.Closed)
                {
                    cnn.Close();
                }
            }
        }
        /// <summary>
        /// Reports whether Tbl_Task_Reoccurrence holds any row for TaskID. Unlike
        /// CheckExistTaskItem, errors are not rethrown. After the message box the method returns
        /// the current flag, so a failed query and a task with no recurrence rows both normally
        /// give false.
        /// </summary>
        public bool CheckExistTaskRecItem(long TaskID)
        {
            bool boolexist = false;
            OleDbConnection cnn = new OleDbConnection(connString);
            try
            {
                string SQLSelect;
                OleDbCommand cmd;
                OleDbDataReader rdr;

                // TaskID is numeric and concatenated directly; the trailing empty string adds
                // nothing to the SQL text.
                SQLSelect = "Select Top 1 ReocurrenceID from Tbl_Task_Reoccurrence where TaskID = " + TaskID + "";
                cnn.Open();
                cmd = new OleDbCommand(SQLSelect, cnn);
                rdr = cmd.ExecuteReader();
                if (rdr.Read())
                {
                    boolexist = true;
                }
                rdr.Close();
                cnn.Close();
                return boolexist;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "CheckExistTaskRecItem");
                // boolexist is false here unless the failure came after a row was found, for
                // instance from rdr.Close or cnn.Close, in which case true is returned.
                return boolexist;
            }
            finally
            {
                if (cnn.State != System.Data.ConnectionState.Closed)
                {
                    cnn.Close();
                }
            }
        }
        /// <summary>
        /// Returns the AppointmentID of the Tbl_Appointment row whose EntryID matches, or 0 when no
        /// row matches. Errors are shown and rethrown.
        /// </summary>
        public long GetDBAppointmentId(string strEntryID)
        {
            // 0 is the no-match result, so callers must treat 0 as "not found".
            long lngAppointmentID = 0;
            OleDbConnection cnn = new OleDbConnection(connString);
            try
            {
                string SQLSelect;
                OleDbCommand cmd;
                OleDbDataReader rdr;

                SQLSelect = "Select AppointmentID from Tbl_Appointment where EntryID = ?";

                cnn.Open();
                cmd = new OleDbCommand(SQLSelect, cnn);
                cmd.Parameters.AddWithValue("@EntryID", strEntryID ?? string.Empty);
                rdr = cmd.ExecuteReader();
                // Every matching row is read and each overwrites the result, so the last one wins.
                // For example, if rows with IDs 5 and 9 both match and 9 is read second, 9 is
                // returned. With no ORDER BY, the read order is up to the database.
                while (rdr.Read())
                {
                    // Convert.ToInt64 accepts the column's integer type whatever its width.
                    lngAppointmentID = Convert.ToInt64(rdr["AppointmentID"]);
                }
                rdr.Close();
                cnn.Close();
                return lngAppointmentID;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GetDBAppointmentId");
                throw;
            }
            finally
            {
                if (cnn.State != System.Data.ConnectionState.Closed)
                {
                    cnn.Close();
                }
            }
        }

        /// <summary>
        /// Builds a fully populated ClsAppointment for every live appointment the user owns or may
        /// read. That covers rows with the user's own UserID, plus rows of users listed as
        /// OtherUserID on the user's Calendars rights with ReadRight set. Rows with
        /// RecordDeletedGMT filled in are left out. No sync filter is applied, so each call returns
        /// the whole set, and errors are shown and rethrown.
        /// </summary>
        public System.Collections.ArrayList GetDBAppointmentItems(int AppUserID)
        {
            System.Collections.ArrayList alstAppointmentsReturn = new System.Collections.ArrayList();
            // This call runs before the try block, so an exception from getSyncDate or
            // GetDBUserName reaches the caller directly, with no message box and before any
            // connection is opened.
            System.DateTime dtSync = getSyncDate(GetDBUserName(AppUserID));
            OleDbConnection cnn = new OleDbConnection(connString);
            try
            {
                string SQLSelect;
                OleDbCommand cmd;
                OleDbDataReader rdr;
                ClsAppointment objAppointment;

                // The outer parentheses keep the RecordDeletedGMT test applying to both sides of
                // the OR. Without them, AND would bind tighter, and the deleted test would cover
                // only the rights branch, so the user's own deleted rows would come back.
                SQLSelect = "Select * from Tbl_Appointment where (UserID = " + AppUserID + " or UserID in (Select OtherUserID from Tbl_UserRights where FolderType='Calendars' and ReadRight=true and userID =" + AppUserID + ")) and RecordDeletedGMT is null";
                cnn.Open();
                cmd = new OleDbCommand(SQLSelect, cnn);
                rdr = cmd.ExecuteReader();

                // Columns read with Convert.ToDateTime, ToBoolean or ToInt32 must not be NULL,
                // because Convert throws InvalidCastException on DBNull and the whole call ends in
                // the catch. Convert.ToString turns DBNull into an empty string, so text columns
                // may be NULL.
                while (rdr.Read())
                {
                    objAppointment = new ClsAppointment();
                    objAppointment.UserID = Convert.ToInt64(rdr["UserID"]);
                    objAppointment.EntryID = Convert.ToString(rdr["EntryID"]);
                    objAppointment.Subject = Convert.ToString(rdr["Subject"]);
                    objAppointment.Location = Convert.ToString(rdr["Location"]);
                    objAppointment.StartDate = Convert.ToDateTime(rdr["StartDate"]);
                    objAppointment.AllDayEvent = Convert.ToBoolean(rdr["AllDayEvent"]);
                    objAppointment.BillingInformation = Convert.ToString(rdr["BillingInformation"]);
                    objAppointment.Body = Convert.ToString(rdr["Body"]);
                    objAppointment.Categories = Convert.ToString(rdr["Categories"]);
                    objAppointment.ConferenceServerAllowExternal = Convert.ToBoolean(rdr["ConferenceServerAllowExternal"]);
                    objAppointment.ConferenceServerPassword = Convert.ToString(rdr["ConferenceServerPassword"]);
                    objAppointment.Duration = Convert.ToInt32(rdr["Duration"]);
                    objAppointment.IsOnlineMeeting = Convert.ToBoolean(rdr["IsOnlineMeeting"]);
                    objAppointment.NetShowUrl = Convert.ToString(rdr["NetShowUrl"]);
                    objAppointment.Mileage = Convert.ToString(rdr["Mileage"]);
                    objAppointment.OptionalAttendees = Convert.ToString(rdr["OptionalAttendees"]);
                    objAppointment.ReminderMinutesBeforeStart = Convert.ToInt32(rdr["ReminderMinutesBeforeStart"]);
                    objAppointment.ReminderOverrideDefault = Convert.ToBoolean(rdr["ReminderOverrideDefault"]);
                    objAppointment.ReminderPlaySound = Convert.ToBoolean(rdr["ReminderPlaySound"]);
                    objAppointment.ReminderSet = Convert.ToBoolean(rdr["ReminderSet"]);
                    objAppointment.Remindersoundfile = Convert.ToString(rdr["Remindersoundfile"]);
                    objAppointment.ReplyTime = Convert.ToDateTime(rdr["ReplyTime"]);
                    objAppointment.RequiredAttendees = Convert.ToString(rdr["RequiredAttendees"]);
                    objAppointment.BusyStatus = Convert.ToInt32(rdr["BusyStatus"]);
                    objAppointment.EndDate = Convert.ToDateTime(rdr["EndDate"]);
                    objAppointment.IsRecurring = Convert.ToBoolean(rdr["IsRecurring"]);
                    objAppointment.Importance = Convert.ToInt32(rdr["Importance"]);
                    objAppointment.NetMeetingAutoStart = Convert.ToBoolean(rdr["NetMeetingAutoStart"]);
                    objAppointment.NetMeetingDocPathName = Convert.ToString(rdr["NetMeetingDocPathName"]);
                    objAppointment.NetMeetingServer = Convert.ToString(rdr["NetMeetingServer"]);
                    objAppointment.NetMeetingType = Convert.ToInt32(rdr["NetMeetingType"]);
                    objAppointment.NetMeetingOrganizerAlias = Convert.ToString(rdr["NetMeetingOrganizerAlias"]);
                    objAppointment.MeetingStatus = Convert.ToInt32(rdr["MeetingStatus"]);
                    objAppointment.AppointmentID = Convert.ToInt32(rdr["AppointmentID"]);
                    // Sensitivity goes through Int16ConvertNull instead of Convert, unlike the
                    // other numeric fields in this row.
                    objAppointment.Sensitivity = Int16ConvertNull(rdr["Sensitivity"]);
                    alstAppointmentsReturn.Add(objAppointment);
                    // The list keeps its own reference to the object; clearing the local variable
                    // does not remove it from the list.
                    objAppointment = null;
                }
                rdr.Close();
                cnn.Close();
                return alstAppointmentsReturn;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GetDBAppointmentItems");
                // Message and stack trace are shown in two separate boxes, one after the other,
                // before the exception is rethrown.
                MessageBox.Show(ex.StackTrace, "GetDBAppointmentItems");
                throw;
            }
            finally
            {
                if (cnn.State != System.Data.ConnectionState.Closed)
                {
                    cnn.Close();
                }
            }
        }
        /// <summary>
        /// Lists the user's own live recurring appointments, limited to rows modified after the
        /// last sync when one exists. Each ClsAppointment carries only AppointmentID, UserID and
        /// EntryID; other fields keep whatever ClsAppointment holds by default. On error the
        /// message is shown and the rows collected so far are returned instead of an exception.
        /// </summary>
        public System.Collections.ArrayList GetDBAppointmentRecurItems(int AppUserID)
        {
            System.Collections.ArrayList alstAppointmentsReturn = new System.Collections.ArrayList();
            System.DateTime dtSync = getSyncDate(GetDBUserName(AppUserID));
            OleDbConnection cnn = new OleDbConnection(connString);
            try
            {
                string SQLSelect;
                OleDbCommand cmd;
                OleDbDataReader rdr;
                ClsAppointment objAppointment;
                // A sync date whose day is later than the 1970 cutoff counts as a previous sync
                // and turns on the time filter. .Date drops the time of day, so a sync on the
                // cutoff day itself, even at noon, compares equal, gives 0, and selects
                // everything. The cutoff string is parsed with the current culture, but 1/1 reads
                // the same in month-first and day-first orders.
                if (dtSync.Date.CompareTo(Convert.ToDateTime("1/1/1970")) > 0)
                {
                    // The # marks form a Jet SQL date literal. Formatting with InvariantCulture
                    // writes month/day/year with a 24-hour time, the order Jet reads in such
                    // literals, so the filter does not depend on the server's regional settings.
                    // IsRecurring is a Yes/No column used on its own as a condition. The
                    // comparison is strictly greater, so a row modified exactly at the sync
                    // instant is left out.
                    SQLSelect = "Select * from Tbl_Appointment where UserID = " + AppUserID + " and IsRecurring and RecordDeletedGMT is null and LastModifiedGMT > #" + dtSync.ToString(CultureInfo.InvariantCulture) + "#";
                }
                else
                {
                    // With no previous sync, every live recurring row of the user is returned.
                    SQLSelect = "Select * from Tbl_Appointment where UserID = " + AppUserID + " and IsRecurring and RecordDeletedGMT is null";
                }
                cnn.Open();
                cmd = new OleDbCommand(SQLSelect, cnn);
                rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    objAppointment = new ClsAppointment();
                    // Only these three columns are copied: enough to identify each row and its
                    // owner.
                    objAppointment.AppointmentID = Convert.ToInt64(rdr["AppointmentID"]);
                    objAppointment.UserID = Convert.ToInt64(rdr["UserID"]);
                    objAppointment.EntryID = Convert.ToString(rdr["EntryID"]);
                    alstAppointmentsReturn.Add(objAppointment);
                    objAppointment = null;
                }
                rdr.Close();
                cnn.Close();
                return alstAppointmentsReturn;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GetDBAppointmentRecurItems");
                // Rows read before the failure stay in the list, so the caller may get a partial
                // result with no sign of the error.
                return alstAppointmentsReturn;
            }
            finally
            {
                if (cnn.State != System.Data.ConnectionState.Closed)
                {
                    cnn.Close();
                }
            }
        }
        /// <summary>
        /// Lists live recurring appointments of other users for which the caller holds WriteRight
        /// on Calendars; the UserID &lt;&gt; test excludes the caller's own rows. After a previous
        /// sync, a row qualifies if it changed since then, or if its owner's FirstSyncGMT is later
        /// than the caller's sync date. Errors end in a message box, and the rows collected so far
        /// are returned.
        /// </summary>
        public System.Collections.ArrayList GetAllDBAppointmentRecurItems(int AppUserID)
        {
            System.Collections.ArrayList alstAppointmentsReturn = new System.Collections.ArrayList();
            System.DateTime dtSync = getSyncDate(GetDBUserName(AppUserID));
            OleDbConnection cnn = new OleDbConnection(connString);
            try
            {
                string SQLSelect;
                OleDbCommand cmd;
                OleDbDataReader rdr;
                ClsAppointment objAppointment;
                if (dtSync.Date.CompareTo(Convert.ToDateTime("1/1/1970")) > 0)
                {
                    // Example: if another user's first sync happened after the caller's last sync,
                    // that user's FirstSyncGMT exceeds dtSync. The second OR branch is then true
                    // for every one of their rows, so all of them return even when LastModifiedGMT
                    // is older than dtSync.
                    SQLSelect = "Select * from Tbl_Appointment where UserID <> " + AppUserID + " and UserID in (Select OtherUserID from Tbl_UserRights where FolderType='Calendars' and WriteRight=true and userID =" + AppUserID + ") and RecordDeletedGMT is null and IsRecurring and ( (LastModifiedGMT > #" + dtSync.ToString(CultureInfo.InvariantCulture) + "#) or (UserID in (Select UserID from Tbl_User where FirstSyncGMT > #" + dtSync.ToString(CultureInfo.InvariantCulture) + "#)) )";
                }
                else
                {
                    // With no previous sync, the time branches are dropped and every qualifying
                    // row is returned.
                    SQLSelect = "Select * from Tbl_Appointment where UserID <> " + AppUserID + " and UserID in (Select OtherUserID from Tbl_UserRights where FolderType='Calendars' and WriteRight=true and userID =" + AppUserID + ") and RecordDeletedGMT is null and IsRecurring";
                }
                cnn.Open();
                cmd = new OleDbCommand(SQLSelect, cnn);
                rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    objAppointment = new ClsAppointment();
                    objAppointment.AppointmentID = Convert.ToInt64(rdr["AppointmentID"]);
                    objAppointment.UserID = Convert.ToInt64(rdr["UserID"]);
                    objAppointment.EntryID = Convert.ToString(rdr["EntryID"]);
                    alstAppointmentsReturn.Add(objAppointment);
                    objAppointment = null;
                }
                rdr.Close();
                cnn.Close();
                return alstAppointmentsReturn;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GetDBAppointmentRecurItems");
                return alstAppointmentsReturn;
            }
            finally
            {
                if (cnn.State != System.Data.ConnectionState.Closed)
                {
                    cnn.Close();
                }
            }
        }

        /// <summary>
        /// Lists live notes owned by other users whose Notes folder the caller may read. After a
        /// previous sync, a note qualifies when it was modified or added after the sync date, or
        /// when its owner first synced after it. On error the notes read so far are returned.
        /// </summary>
        public System.Collections.ArrayList GetDBNoteItems(int NoteUserID)
        {
            System.Collections.ArrayList alstNotesReturn = new System.Collections.ArrayList();
            OleDbConnection cnn = new OleDbConnection(connString);
            // As in the appointment methods, this runs outside the try block, so its exceptions
            // reach the caller without a message box.
            System.DateTime dtSync = getSyncDate(GetDBUserName(NoteUserID));
            try
            {
                string SQLSelect;
                OleDbCommand cmd;
                OleDbDataReader rdr;
                ClsNotes objNotes;
                if (dtSync.Date.CompareTo(Convert.ToDateTime("1/1/1970")) > 0)
                {
                    // RecordAddedGMT is tested alongside LastModifiedGMT, so a note counts when
                    // either timestamp is later than the sync date.
                    SQLSelect = "Select * from Tbl_Notes where UserID <> " + NoteUserID + " and UserID in (Select OtherUserID from Tbl_UserRights where FolderType='Notes' and ReadRight=true and userID =" + NoteUserID + ") and RecordDeletedGMT is null and ( (LastModifiedGMT > #" + dtSync.ToString(CultureInfo.InvariantCulture) + "#) or (RecordAddedGMT > #" + dtSync.ToString(CultureInfo.InvariantCulture) + "#) or (UserID in (Select UserID from Tbl_User where FirstSyncGMT > #" + dtSync.ToString(CultureInfo.InvariantCulture) + "#)) )";
                }
                else
                {
                    SQLSelect = "Select * from Tbl_Notes where UserID <> " + NoteUserID + " and UserID in (Select OtherUserID from Tbl_UserRights where FolderType='Notes' and ReadRight=true and userID =" + NoteUserID + ") and RecordDeletedGMT is null";
                }
                cnn.Open();
                cmd = new OleDbCommand(SQLSelect, cnn);
                rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    objNotes = new ClsNotes();
                    objNotes.UserID = Convert.ToInt32(rdr["UserID"]);
                    // Text and date columns pass through ConvertNull and the result is cast to the
                    // property type.
                    objNotes.EntryID = (string)ConvertNull(rdr["EntryID"]);
                    objNotes.Body = (string)ConvertNull(rdr["Body"]);
                    objNotes.Categories = (string)ConvertNull(rdr["Categories"]);
                    objNotes.CreationTime = (System.DateTime)ConvertNull(rdr["CreationTime"]);
                    // Color, Height, Width, LeftPos and TopPos go through Convert.ToInt32, which
                    // throws on DBNull, so a NULL in any of them sends the call to the catch.
                    // LeftPos and TopPos fill the Left and Top properties.
                    objNotes.Color = Convert.ToInt32(rdr["Color"]);
                    objNotes.Height = Convert.ToInt32(rdr["Height"]);
                    objNotes.Width = Convert.ToInt32(rdr["Width"]);
                    objNotes.Left = Convert.ToInt32(rdr["LeftPos"]);
                    objNotes.Top = Convert.ToInt32(rdr["TopPos"]);
                    alstNotesReturn.Add(objNotes);
                    objNotes = null;
                }
                rdr.Close();
                cnn.Close();
                return alstNotesReturn;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GetDBNoteItems");
                // Any notes read before the failure are returned as a partial list.
                return alstNotesReturn;
            }
            finally
            {
                if (cnn.State != System.Data.ConnectionState.Closed)
                {
                    cnn.Close();
                }
            }

        }
        /// <summary>
        /// Returns fully populated appointments, with the row set chosen by GroupCalendar and no
        /// sync-date filter. Besides the fields GetDBAppointmentItems fills, each object also gets
        /// LastModificationTime from LastModifiedGMT. Errors are shown and rethrown.
        /// </summary>
        public System.Collections.ArrayList GetExistDBAppointmentItems(int AppUserID, bool GroupCalendar)
        {
            System.Collections.ArrayList alstAppointmentsReturn = new System.Collections.ArrayList();
            OleDbConnection cnn = new OleDbConnection(connString);
            try
            {
                string SQLSelect;
                OleDbCommand cmd;
                OleDbDataReader rdr;
                ClsAppointment objAppointment;
                // Example: for user 7 with GroupCalendar false, only rows whose UserID is not 7
                // and that are visible through Calendars read rights are returned. With true, rows
                // with UserID 7 are included, and rights are looked up under the GroupCalendar
                // folder type instead.
                if (GroupCalendar == false)
                {
                    SQLSelect = "Select * from Tbl_Appointment where UserID <> " + AppUserID + " and UserID in (Select OtherUserID from Tbl_UserRights where FolderType='Calendars' and ReadRight=true and userID =" + AppUserID + ") and RecordDeletedGMT is null";
                }
                else
                {
                    // As in GetDBAppointmentItems, the parentheses keep the RecordDeletedGMT test
                    // applying to both sides of the OR.
                    SQLSelect = "Select * from Tbl_Appointment where (UserID = " + AppUserID + " or UserID in (Select OtherUserID from Tbl_UserRights where FolderType='GroupCalendar' and ReadRight=true and userID =" + AppUserID + ")) and RecordDeletedGMT is null";
                }

                cnn.Open();
                cmd = new OleDbCommand(SQLSelect, cnn);
                rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    objAppointment = new ClsAppointment();
                    objAppointment.UserID = Convert.ToInt64(rdr["UserID"]);
                    objAppointment.EntryID = Convert.ToString(rdr["EntryID"]);
                    objAppointment.Subject = Convert.ToString(rdr["Subject"]);
                    objAppointment.Location = Convert.ToString(rdr["Location"]);
                    objAppointment.StartDate = Convert.ToDateTime(rdr["StartDate"]);
                    objAppointment.AllDayEvent = Convert.ToBoolean(rdr["AllDayEvent"]);
                    objAppointment.BillingInformation = Convert.ToString(rdr["BillingInformation"]);
                    objAppointment.Body = Convert.ToString(rdr["Body"]);
                    objAppointment.Categories = Convert.ToString(rdr["Categories"]);
                    objAppointment.ConferenceServerAllowExternal = Convert.ToBoolean(rdr["ConferenceServerAllowExternal"]);
                    objAppointment.ConferenceServerPassword = Convert.ToString(rdr["ConferenceServerPassword"]);
                    objAppointment.Duration = Convert.ToInt32(rdr["Duration"]);
                    objAppointment.IsOnlineMeeting = Convert.ToBoolean(rdr["IsOnlineMeeting"]);
                    objAppointment.NetShowUrl = Convert.ToString(rdr["NetShowUrl"]);
                    objAppointment.Mileage = Convert.ToString(rdr["Mileage"]);
                    objAppointment.OptionalAttendees = Convert.ToString(rdr["OptionalAttendees"]);
                    objAppointment.ReminderMinutesBeforeStart = Convert.ToInt32(rdr["ReminderMinutesBeforeStart"]);
                    objAppointment.ReminderOverrideDefault = Convert.ToBoolean(rdr["ReminderOverrideDefault"]);
                    objAppointment.ReminderPlaySound = Convert.ToBoolean(rdr["ReminderPlaySound"]);
                    objAppointment.ReminderSet = Convert.ToBoolean(rdr["ReminderSet"]);
                    objAppointment.Remindersoundfile = Convert.ToString(rdr["Remindersoundfile"]);
                    objAppointment.ReplyTime = Convert.ToDateTime(rdr["ReplyTime"]);
                    objAppointment.RequiredAttendees = Convert.ToString(rdr["RequiredAttendees"]);
                    objAppointment.BusyStatus = Convert.ToInt32(rdr["BusyStatus"]);
                    objAppointment.EndDate = Convert.ToDateTime(rdr["EndDate"]);
                    objAppointment.IsRecurring = Convert.ToBoolean(rdr["IsRecurring"]);
                    objAppointment.Importance = Convert.ToInt32(rdr["Importance"]);
                    objAppointment.NetMeetingAutoStart = Convert.ToBoolean(rdr["NetMeetingAutoStart"]);
                    objAppointment.NetMeetingDocPathName = Convert.ToString(rdr["NetMeetingDocPathName"]);
                    objAppointment.NetMeetingServer = Convert.ToString(rdr["NetMeetingServer"]);
                    objAppointment.NetMeetingType = Convert.ToInt32(rdr["NetMeetingType"]);
                    objAppointment.NetMeetingOrganizerAlias = Convert.ToString(rdr["NetMeetingOrganizerAlias"]);
                    objAppointment.MeetingStatus = Convert.ToInt32(rdr["MeetingStatus"]);
                    objAppointment.AppointmentID = Convert.ToInt32(rdr["AppointmentID"]);
                    objAppointment.Sensitivity = Int16ConvertNull(rdr["Sensitivity"]);
                    // LastModifiedGMT must be non-NULL here, since Convert.ToDateTime throws on
                    // DBNull and the call would end in the catch.
                    objAppointment.LastModificationTime = Convert.ToDateTime(rdr["LastModifiedGMT"]);
                    alstAppointmentsReturn.Add(objAppointment);
                    objAppointment = null;
                }
                rdr.Close();
                cnn.Close();
                return alstAppointmentsReturn;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GetExistDBAppointmentItems");
                throw;
            }
            finally
            {
                if (cnn.State != System.Data.ConnectionState.Closed)
                {
                    cnn.Close();
                }
            }

        }
        /// <summary>
        /// Returns every live contact of other users whose Contacts folder the caller may read,
        /// with no sync filter. Every column goes through ConvertNull or one of its typed variants,
        /// and plain results are cast to the property's type. Errors are shown and rethrown.
        /// </summary>
        public System.Collections.ArrayList GetExistDBContactItems(int ContactUserID)
        {
            System.Collections.ArrayList alstContactsReturn = new System.Collections.ArrayList();
            OleDbConnection cnn = new OleDbConnection(connString);
            try
            {
                string SQLSelect;
                OleDbCommand cmd;
                OleDbDataReader rdr;
                ClsContact objContact;

                SQLSelect = "Select * from Tbl_Contact where UserID <> " + ContactUserID + " and UserID in (Select OtherUserID from Tbl_UserRights where FolderType='Contacts' and ReadRight=true and userID =" + ContactUserID + ") and RecordDeletedGMT is null";
                cnn.Open();
                cmd = new OleDbCommand(SQLSelect, cnn);
                rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    objContact = new ClsContact();
                    objContact.Account = (string)ConvertNull(rdr["Account"]);
                    objContact.Anniversary = (System.DateTime)ConvertNull(rdr["Anniversary"]);
                    objContact.AssistantName = (string)ConvertNull(rdr["AssistantName"]);
                    objContact.AssistantTelephoneNumber = (string)ConvertNull(rdr["AssistantTelephoneNumber"]);
                    objContact.BillingInformation = (string)ConvertNull(rdr["BillingInformation"]);
                    objContact.Birthday = (System.DateTime)ConvertNull(rdr["Birthday"]);
                    objContact.Body = (string)ConvertNull(rdr["Body"]);
                    objContact.Business2TelephoneNumber = (string)ConvertNull(rdr["Business2TelephoneNumber"]);
                    // Columns are looked up by name at run time, and some property spellings
                    // differ from their columns. A column missing from Tbl_Contact fails only when
                    // the first row is read, and that exception reaches the catch.
                    objContact.BusinessaddressCity = (string)ConvertNull(rdr["BusinessAddressCity"]);
                    objContact.BusinessAddressCountry = (string)ConvertNull(rdr["BusinessAddressCountry"]);
                    objContact.BusinessAddressPostalCode = (string)ConvertNull(rdr["BusinessAddressPostalCode"]);
                    objContact.BusinessAddressPostOfficeBox = (string)ConvertNull(rdr["BusinessAddressPostOfficeBox"]);
                    objContact.BusinessAddressState = (string)ConvertNull(rdr["BusinessAddressState"]);
                    objContact.BusinessAddressStreet = (string)ConvertNull(rdr["BusinessAddressStreet"]);
                    objContact.BusinessFaxNumber = (string)ConvertNull(rdr["BusinessFaxNumber"]);
                    objContact.BusinessHomePage = (string)ConvertNull(rdr["BusinessHomePage"]);
                    objContact.BusinessTelephoneNumber = (string)ConvertNull(rdr["BusinessTelephoneNumber"]);
                    objContact.CallbackTelephoneNumber = (string)ConvertNull(rdr["CallbackTelephoneNumber"]);
                    objContact.CarTelephoneNumber = (string)ConvertNull(rdr["CarTelephoneNumber"]);
                    objContact.Contacts = (string)ConvertNull(rdr["Contacts"]);
                    objContact.Categories = (string)ConvertNull(rdr["Categories"]);
                    objContact.Companies = (string)ConvertNull(rdr["Companies"]);
                    objContact.Children = (string)ConvertNull(rdr["Children"]);
                    objContact.CompanyMainTelephoneNumber = (string)ConvertNull(rdr["CompanyMainTelephoneNumber"]);
                    objContact.CompanyName = (string)ConvertNull(rdr["CompanyName"]);
                    objContact.ComputerNetWorkName = (string)ConvertNull(rdr["ComputerNetworkName"]);
                    objContact.CustomerID = (string)ConvertNull(rdr["CustomerID"]);
                    objContact.Department = (string)ConvertNull(rdr["Department"]);
                    objContact.Email1Address = (string)ConvertNull(rdr["Email1Address"]);
                    objContact.Email1AddressType = (string)ConvertNull(rdr["Email1AddressType"]);
                    objContact.Email2Address = (string)ConvertNull(rdr["Email2Address"]);
                    objContact.Email2AddressType = (string)ConvertNull(rdr["Email2AddressType"]);
                    objContact.Email3Address = (string)ConvertNull(rdr["Email3Address"]);
                    objContact.Email3AddressType = (string)ConvertNull(rdr["Email3AddressType"]);
                    objContact.FileAs = (string)ConvertNull(rdr["FileAs"]);
                    objContact.FirstName = (string)ConvertNull(rdr["FirstName"]);
                    objContact.FtpSite = (string)ConvertNull(rdr["FTPSite"]);
                    objContact.FullName = (string)ConvertNull(rdr["FullName"]);
                    objContact.Gender = Int16ConvertNull(rdr["Gender"]);
                    objContact.GovernmentIDNumber = (string)ConvertNull(rdr["GovernmentIDNumber"]);
                    objContact.Hobby = (string)ConvertNull(rdr["Hobby"]);
                    objContact.Home2TelephoneNumber = (string)ConvertNull(rdr["Home2TelephoneNumber"]);
                    objContact.HomeAddressCity = (string)ConvertNull(rdr["HomeAddressCity"]);
                    objContact.HomeAddressCountry = (string)ConvertNull(rdr["HomeAddressCountry"]);
                    objContact.HomeAddressPostalCode = (string)ConvertNull(rdr["HomeAddressPostalCode"]);
                    objContact.HomeAddressPostOfficeBox = (string)ConvertNull(rdr["HomeAddressPostalCode"]);
                    objContact.HomeAddressPostOfficeBox = (string)ConvertNull(rdr["HomeAddressPostOfficeBox"]);
                    objContact.HomeAddressState = (string)ConvertNull(rdr["HomeAddressState"]);
                    objContact.HomeAddressStreet = (string)ConvertNull(rdr["HomeAddressStreet"]);
                    objContact.HomeFaxNumber = (string)ConvertNull(rdr["HomeFaxNumber"]);
                    objContact.HomeTelephoneNumber = (string)ConvertNull(rdr["HomeTelephoneNumber"]);
                    objContact.Importance = Int16ConvertNull(rdr["Importance"]);
                    objContact.Initials = (string)ConvertNull(rdr["Initials"]);
                    objContact.InternetFreeBusyAddress = (string)ConvertNull(rdr["InternetFreeBusyAddress"]);
                    objContact.IsdnNumber = (string)ConvertNull(rdr["ISDNNumber"]);
                    objContact.JobTitle = (string)ConvertNull(rdr["JobTitle"]);
                    objContact.Journal = BoolConvertNull(rdr["Journal"]);
                    // The Language property is filled from the LanguageName column.
                    objContact.Language = (string)ConvertNull(rdr["LanguageName"]);
                    objContact.Lastname = (string)ConvertNull(rdr["LastName"]);
                    objContact.MailingAddress = (string)ConvertNull(rdr["MailingAddress"]);
                    objContact.ManagerName = (string)ConvertNull(rdr["ManagerName"]);
                    objContact.Middlename = (string)ConvertNull(rdr["MiddleName"]);
                    objContact.Mileage = (string)ConvertNull(rdr["Mileage"]);
                    objContact.MobileTelephoneNumber = (string)ConvertNull(rdr["MobileTelephoneNumber"]);
                    objContact.NetMeetingAlias = (string)ConvertNull(rdr["NetMeetingAlias"]);
                    objContact.NetMeetingServer = (string)ConvertNull(rdr["NetMeetingServer"]);
                    objContact.NickName = (string)ConvertNull(rdr["NickName"]);
                    objContact.OfficeLocation = (string)ConvertNull(rdr["OfficeLocation"]);
                    objContact.OrganizationalIDNumber = (string)ConvertNull(rdr["OrganizationalIDNumber"]);
                    objContact.OtherAddressCity = (string)ConvertNull(rdr["OtherAddressCity"]);
                    objContact.OtherAddressCountry = (string)ConvertNull(rdr["OtherAddressCountry"]);
                    objContact.OtherAddressPostalCode = (string)ConvertNull(rdr["OtherAddressPostalCode"]);
                    objContact.OtherAddressPostOfficeBox = (string)ConvertNull(rdr["OtherAddressPostOfficeBox"]);
                    objContact.OtherAddressState = (string)ConvertNull(rdr["OtherAddressState"]);
                    objContact.OtherAddressStreet = (string)ConvertNull(rdr["OtherAddressStreet"]);
                    objContact.OtherFaxNumber = (string)ConvertNull(rdr["OtherFaxNumber"]);
                    objContact.OtherTelephoneNumber = (string)ConvertNull(rdr["OtherTelephoneNumber"]);
                    objContact.PagerNumber = (string)ConvertNull(rdr["PagerNumber"]);
                    objContact.PersonalHomePage = (string)ConvertNull(rdr["PersonalHomePage"]);
                    objContact.PrimaryTelephoneNumber = (string)ConvertNull(rdr["PrimaryTelephoneNumber"]);
                    objContact.Profession = (string)ConvertNull(rdr["Profession"]);
                    objContact.RadioTelephoneNumber = (string)ConvertNull(rdr["RadioTelephoneNumber"]);
                    objContact.ReferredBy = (string)ConvertNull(rdr["ReferredBy"]);
                    objContact.SelectedMailingAddress = Int16ConvertNull(rdr["SelectedMailingAddress"]);
                    objContact.Sensitivity = Int16ConvertNull(rdr["Sensitivity"]);
                    objContact.Spouse = (string)ConvertNull(rdr["Spouse"]);
                    objContact.Subject = (string)ConvertNull(rdr["Subject"]);
                    objContact.Suffix = (string)ConvertNull(rdr["Suffix"]);
                    objContact.TelexNumber = (string)ConvertNull(rdr["TelexNumber"]);
                    objContact.Title = (string)ConvertNull(rdr["Title"]);
                    objContact.TTYTDDTelephoneNumber = (string)ConvertNull(rdr["TTYTDDTelephoneNumber"]);
                    objContact.User1 = (string)ConvertNull(rdr["User1"]);
                    objContact.User2 = (string)ConvertNull(rdr["User2"]);
                    objContact.User3 = (string)ConvertNull(rdr["User3"]);
                    objContact.User4 = (string)ConvertNull(rdr["User4"]);
                    objContact.WebPage = (string)ConvertNull(rdr["WebPage"]);
                    // UserID uses the Int64 variant, so the contact's owner is held as a long.
                    objContact.UserID = Int64ConvertNull(rdr["UserID"]);
                    objContact.EntryID = (string)ConvertNull(rdr["EntryID"]);
                    // LastModificationTime comes from the LastModifiedGMT column.
                    objContact.LastModificationTime = (System.DateTime)ConvertNull(rdr["LastModifiedGMT"]);

                    alstContactsReturn.Add(objContact);
                    objContact = null;
                }
                rdr.Close();
                cnn.Close();
                return alstContactsReturn;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GetExistDBContactItems");
                throw;
            }
            finally
            {
                if (cnn.State != System.Data.ConnectionState.Closed)
                {
                    cnn.Close();
                }
            }

        }
        /// <summary>
        /// Selects the same rows as the no-sync branch of GetDBNoteItems, whatever the sync date:
        /// all live notes of other users whose Notes folder the caller may read. The row mapping is
        /// the same as in that method.
        /// </summary>
        public System.Collections.ArrayList GetExistDBNoteItems(int NoteUserID)
        {
            System.Collections.ArrayList alstNotesReturn = new System.Collections.ArrayList();
            OleDbConnection cnn = new OleDbConnection(connString);
            try
            {
                string SQLSelect;
                OleDbCommand cmd;
                OleDbDataReader rdr;
                ClsNotes objNotes;
                
                // No date terms are added here, so every call returns the full readable set.
                SQLSelect = "Select * from Tbl_Notes where UserID <> " + NoteUserID + " and UserID in (Select OtherUserID from Tbl_UserRights where FolderType='Notes' and ReadRight=true and userID =" + NoteUserID + ") and RecordDeletedGMT is null";
                cnn.Open();
                cmd = new OleDbCommand(SQLSelect, cnn);
                rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    objNotes = new ClsNotes();
                    objNotes.UserID = Convert.ToInt32(rdr["UserID"]);
                    objNotes.EntryID = (string)ConvertNull(rdr["EntryID"]);
                    objNotes.Body = (string)ConvertNull(rdr["Body"]);
                    objNotes.Categories = (string)ConvertNull(rdr["Categories"]);
                    objNotes.CreationTime = (System.DateTime)ConvertNull(rdr["CreationTime"]);
                    objNotes.Color = Convert.ToInt32(rdr["Color"]);
                    objNotes.Height = Convert.ToInt32(rdr["Height"]);
                    objNotes.Width = Convert.ToInt32(rdr["Width"]);
                    objNotes.Left = Convert.ToInt32(rdr["LeftPos"]);
                    objNotes.Top = Convert.ToInt32(rdr["TopPos"]);
                    alstNotesReturn.Add(objNotes);
                    objNotes = null;
                }
                rdr.Close();
                cnn.Close();
                return alstNotesReturn;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GetExistDBNoteItems");
                // As in GetDBNoteItems, the notes collected before the failure are returned
                // instead of an exception.
                return alstNotesReturn;
            }
            finally
            {
                if (cnn.State != System.Data.ConnectionState.Closed)
                {
                    cnn.Close();
                }
            }

        }
        #endregion
    }
}
