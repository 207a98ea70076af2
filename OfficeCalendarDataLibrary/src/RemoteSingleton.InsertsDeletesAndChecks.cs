/*
 * Inserts appointment and task records, marks contacts and appointments as deleted, and answers
 * lookups about deleted users, rights and existing items, all through connString. The inserts
 * follow the contact-write pattern: SQL built in a StringBuilder, text bound as positional ?
 * parameters through AppendTextParameter, other values as literal text, the statement logged by
 * LogStep, and one short-lived connection per call. After its insert, AddAppointmentItem passes
 * any exception items to ProcessAppointmentExceptions, which replaces the stored exception rows
 * for that appointment. Errors are shown in a message box. Most methods rethrow them, but
 * GetUserRights, CheckExistAppRecItem and CheckExistNoteItem swallow them and return what they
 * have.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace OfficeCalendarDataLibrary
{
    public partial class RemoteSingleton : MarshalByRefObject
    {
        /// <summary>
        /// Works in two stages: first the appointment row is inserted and its connection closed,
        /// then any exception items are stored through ProcessAppointmentExceptions on a connection
        /// of their own.
        /// </summary>
        public DateTime AddAppointmentItem(ClsAppointment appointment)
        {
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {
                OleDbCommand myCommand = new OleDbCommand("", myConnection);
                StringBuilder strSql = new StringBuilder("INSERT INTO Tbl_Appointment (");

                // The values appended below must follow this column order one for one. The ?
                // parameters must also be added in marker order, because OLE DB binds them by
                // position.
                strSql.Append("UserID, EntryID, Subject, Location, StartDate, EndDate, AllDayEvent, BillingInformation, Body, ");
                strSql.Append("BusyStatus, Contacts, Categories, ConferenceServerAllowExternal, ConferenceServerPassword, Duration, EventAddress, ");
                strSql.Append("Importance, IsOnlineMeeting, IsRecurring, Label, MeetingStatus, NetMeetingAutoStart, NetMeetingDocPathName, ");
                strSql.Append("NetMeetingOrganizerAlias, NetMeetingServer, NetMeetingType, NetShowURL, Mileage, Sensitivity, OptionalAttendees, ");
                strSql.Append("ReminderMinutesBeforeStart, ReminderOverrideDefault, ReminderPlaySound, ReminderSet, ReminderSoundFile, ReplyTime, RequiredAttendees, ");
                strSql.Append("RecDayOfMonth, RecDayOfWeek, RecDuration, RecEndDate, RecEndTime, RecInstance, RecInterval, RecMonthOfYear, RecNoEndDate, ");
                strSql.Append("RecOccurences, RecReoccurenceType, RecStartDate, RecStartTime, ");
                strSql.Append("LastModifiedGMT, RecordAddedGMT ) VALUES ( ");

                
                // UserID is an unquoted literal and binds no parameter. EntryID on the next line
                // is the first bound value.
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.UserID));
                AppendTextParameter(strSql, myCommand, appointment.EntryID);
                AppendTextParameter(strSql, myCommand, appointment.Subject);
                AppendTextParameter(strSql, myCommand, appointment.Location);
                // StartDate and EndDate are invariant-culture # date literals, not converted to
                // UTC.
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(appointment.StartDate.ToString(CultureInfo.InvariantCulture)));
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(appointment.EndDate.ToString(CultureInfo.InvariantCulture)));
                // AllDayEvent and the other non-text fields are written through ConvertNullForSQL
                // as unquoted literal text and add no ? marker.
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.AllDayEvent));
                AppendTextParameter(strSql, myCommand, appointment.BillingInformation);
                AppendTextParameter(strSql, myCommand, appointment.Body);
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.BusyStatus));
                AppendTextParameter(strSql, myCommand, appointment.Contacts);
                AppendTextParameter(strSql, myCommand, appointment.Categories);
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.ConferenceServerAllowExternal));
                AppendTextParameter(strSql, myCommand, appointment.ConferenceServerPassword);
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.Duration));
                AppendTextParameter(strSql, myCommand, appointment.EventAddress);
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.Importance));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.IsOnlineMeeting));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.IsRecurring));
                AppendTextParameter(strSql, myCommand, appointment.Label);
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.MeetingStatus));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.NetMeetingAutoStart));
                AppendTextParameter(strSql, myCommand, appointment.NetMeetingDocPathName);
                AppendTextParameter(strSql, myCommand, appointment.NetMeetingOrganizerAlias);
                AppendTextParameter(strSql, myCommand, appointment.NetMeetingServer);
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.NetMeetingType));
                AppendTextParameter(strSql, myCommand, appointment.NetShowUrl);
                AppendTextParameter(strSql, myCommand, appointment.Mileage);
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.Sensitivity));
                AppendTextParameter(strSql, myCommand, appointment.OptionalAttendees);
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.ReminderMinutesBeforeStart));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.ReminderOverrideDefault));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.ReminderPlaySound));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.ReminderSet));
                AppendTextParameter(strSql, myCommand, appointment.Remindersoundfile);
                // ReplyTime uses the same invariant # form as the start and end dates.
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(appointment.ReplyTime.ToString(CultureInfo.InvariantCulture)));
                AppendTextParameter(strSql, myCommand, appointment.RequiredAttendees);
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.RecDayOfMonth));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.RecDayOfWeek));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.RecDuration));
                // The recurrence dates and times use plain ToString() and are placed between
                // single quotes. Their text therefore follows the host's regional settings, unlike
                // the invariant-culture # dates.
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.RecEndDate.ToString()));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.RecEndTime.ToString()));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.RecInstance));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.RecInterval));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.RecMonthOfYear));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.RecNoEndDate));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.RecOccurrences));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.RecReocurrenceType));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.RecStartDate.ToString()));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.RecStartTime.ToString()));
                // Both stamps come from the server's UTC clock, read separately. The second one
                // closes the VALUES list.
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));
                strSql.AppendFormat("#{0}#) ", ConvertNullForSQL(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));
                
                // The log holds the SQL with ? markers, written before the connection opens.
                LogStep(strSql.ToString());
                myConnection.Open();
                myCommand.CommandText = strSql.ToString();
                myCommand.ExecuteNonQuery();
                // The appointment row is stored and the connection closed before the exceptions
                // are handled. A later failure in ProcessAppointmentExceptions leaves this row in
                // place without its exception rows.
                myConnection.Close();

            }
            catch (Exception e)
            {
                // The error is shown and rethrown, so the exception stage below does not run.
                MessageBox.Show(e.Message, "AddUserContactItem");
                throw;
            }
            finally
            {
                if(myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
            // We now need to go and deal with the exception data if there is any
            ArrayList alExceptions = appointment.GetExceptions();
            // An empty list skips the call, which leaves any existing exception rows for this
            // EntryID untouched. A non-empty list replaces them all.
            if (alExceptions.Count > 0)
            {
                // The parent's EntryID and UserID are passed so every exception row is tied to
                // this appointment. This call sits outside the try above, so its errors reach the
                // caller directly.
                ProcessAppointmentExceptions(ref alExceptions, appointment.EntryID, appointment.UserID);
            }

            // The UTC time is read after both stages have finished.
            return DateTime.Now.ToUniversalTime();
        }

        /// <summary>
        /// Inserts one task row with the same ordering rules as AddAppointmentItem: column list,
        /// literal values and positional parameters must all line up.
        /// </summary>
        public DateTime AddTaskItem(ClsTask task)
        {
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {
                OleDbCommand myCommand = new OleDbCommand("", myConnection);
                StringBuilder strSql = new StringBuilder("INSERT INTO Tbl_Task (");

                strSql.Append("UserID, EntryID, ActualWork, BillingInformation, Body, Categories, Companies, Complete, ContactsName, DateCompleted, ");
                strSql.Append("DueDate, Importance, Mileage, Owner, PercentComplete, Priority, Sensitivity, StartDate, Status, Subject, TeamTask, TotalWork, ");
                strSql.Append("LastModifiedGMT, RecordAddedGMT ) VALUES ( ");

                // UserID is written as an unquoted literal, so the first bound parameter is
                // EntryID.
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.UserID));
                AppendTextParameter(strSql, myCommand, task.EntryID);
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.ActualWork));
                AppendTextParameter(strSql, myCommand, task.BillingInformation);
                AppendTextParameter(strSql, myCommand, task.Body);
                AppendTextParameter(strSql, myCommand, task.Categories);
                AppendTextParameter(strSql, myCommand, task.Companies);
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.Complete));
                AppendTextParameter(strSql, myCommand, task.ContactsName);
                // DateCompleted, DueDate and StartDate are invariant-culture # literals without a
                // UTC conversion, as in UpdateTaskItem.
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(task.DateCompleted.ToString(CultureInfo.InvariantCulture)));
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(task.Duedate.ToString(CultureInfo.InvariantCulture)));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.Importance));
                AppendTextParameter(strSql, myCommand, task.Mileage);
                AppendTextParameter(strSql, myCommand, task.Owner);
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.PercentComplete));
                AppendTextParameter(strSql, myCommand, task.Priority);
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.Sensitivity));
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(task.StartDate.ToString(CultureInfo.InvariantCulture)));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.Status));
                AppendTextParameter(strSql, myCommand, task.Subject);
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.TeamTask));
                // Unlike UpdateTaskItem, TotalWork is followed by a comma here, because the two
                // server stamps close this list.
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.TotalWork));
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));
                strSql.AppendFormat("#{0}#) ", ConvertNullForSQL(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));

                // The statement text is logged with its ? markers before the connection is opened.
                LogStep(strSql.ToString());
                
                
                myConnection.Open();
                myCommand.CommandText = strSql.ToString();
                myCommand.ExecuteNonQuery();
                myConnection.Close();

            }
            catch (Exception e)
            {
                // The error is shown and rethrown; the finally block still closes the connection.
                MessageBox.Show(e.Message, "AddTaskItem");
                throw;
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }

            // The UTC time is read after the insert, separately from the stamps stored in the row.
            return DateTime.Now.ToUniversalTime();
        }

        /// <summary>
        /// Marks a contact as deleted without removing it: the row stays in Tbl_Contact and only
        /// RecordDeletedGMT is set to the current UTC time.
        /// </summary>
        public void DeleteContactItem(String strEntryID)
        {
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {

                // The time is joined into the text as an invariant-culture # literal, and only
                // EntryID is a parameter. With no UserID condition, every contact row carrying
                // this EntryID is marked.
                String sqlString = "Update Tbl_Contact Set RecordDeletedGMT = #" + DateTime.Now.ToUniversalTime().ToString(CultureInfo.InvariantCulture) + "# where EntryID = ?";

                myConnection.Open();
                OleDbCommand myCommand = new OleDbCommand(sqlString, myConnection);
                // A null EntryID is bound as an empty string, so it marks only rows whose EntryID
                // is empty.
                myCommand.Parameters.AddWithValue("@EntryID", strEntryID ?? String.Empty);
                myCommand.ExecuteNonQuery();
                myConnection.Close();
            }
            catch (Exception e)
            {
                // The error is shown and rethrown to the caller.
                MessageBox.Show(e.Message, "DeleteContactItem");
                throw;
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
        }

        /// <summary>
        /// Marks the appointment as deleted the same way as DeleteContactItem, but then removes its
        /// exception rows outright instead of marking them.
        /// </summary>
        public void DeleteAppItem(String strEntryID)
        {
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {
                String sqlString = "Update Tbl_Appointment Set RecordDeletedGMT = #" + DateTime.Now.ToUniversalTime().ToString(CultureInfo.InvariantCulture) + "# where EntryID = ?";

                myConnection.Open();
                OleDbCommand myCommand = new OleDbCommand(sqlString, myConnection);
                myCommand.Parameters.AddWithValue("@EntryID", strEntryID ?? String.Empty);
                myCommand.ExecuteNonQuery();
                // The second statement runs on the same open connection with a new command. The
                // two statements share no transaction, so if this delete fails the appointment
                // stays marked while its exception rows remain.
                sqlString = "DELETE FROM Tbl_AppointmentExceptions WHERE BaseEntryID = ?";
                myCommand = new OleDbCommand(sqlString, myConnection);
                myCommand.Parameters.AddWithValue("@BaseEntryID", strEntryID ?? String.Empty);
                myCommand.ExecuteNonQuery();
                myConnection.Close();
            }
            catch (Exception e)
            {
                // The error is shown and rethrown to the caller.
                MessageBox.Show(e.Message, "DeleteAppItem");
                throw;
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
        }

        /// <summary>
        /// Returns, as ClsUser objects, the other users whose RecordDeletedGMT is at or after
        /// LastSyncDate.
        /// </summary>
        public ArrayList GetDeletedUserList(String username, DateTime LastSyncDate)
        {   
            OleDbConnection myConnection = new OleDbConnection(connString);
            OleDbCommand DBCommand;
            ArrayList alUsers = new ArrayList();
            // The lookup runs before the try, so an error from GetDBUserID skips this method's
            // message box and propagates directly.
            int thisUserID = GetDBUserID(username);
            try
            {

                // The caller's own UserID is excluded. LastSyncDate is formatted as an invariant #
                // literal with no UTC conversion, so it must be on the same time basis as the
                // stamps, which the delete methods write in UTC. Because the test is >=, a user
                // deleted in exactly the LastSyncDate second is still returned.
                String selectString = "Select * from Tbl_User where UserID <> " + thisUserID +
                    " and RecordDeletedGMT is not null and RecordDeletedGMT >= #" + LastSyncDate.ToString(CultureInfo.InvariantCulture) + "#";

                myConnection.Open();
                DBCommand = new OleDbCommand(selectString, myConnection);
                OleDbDataReader myReader = DBCommand.ExecuteReader();

                while (myReader.Read())
                {
                    ClsUser newUser = new ClsUser();
                    // The fields are read with direct casts. UserID must hold an int, and the
                    // three name columns must hold strings; a NULL name fails the cast and makes
                    // the whole call throw after the message box.
                    newUser.UserID = (int)myReader["UserID"];
                    newUser.UserName = (string)myReader["UserName"];
                    newUser.FirstName = (string)myReader["First_Name"];
                    newUser.LastName = (string)myReader["Last_Name"];

                    alUsers.Add(newUser);
                    newUser = null;
                }

                myReader.Close();
                myConnection.Close();
            }
            catch (Exception e)
            {
                // The error is shown and rethrown; the list built so far is discarded.
                MessageBox.Show(e.Message, "GetDeletedUserList");
                throw;
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }

           // When no user matches, the list is empty, never null.
           return alUsers;
        }

        /// <summary>
        /// Appends one line to a fixed file: the given text, " -- " and the local time.
        /// FileMode.Append creates the file if it is missing. The file is opened and closed on
        /// every call, so nothing is held between calls. An IO error goes to the caller, and inside
        /// the write methods' try blocks it is shown and rethrown like a database error.
        /// </summary>
        private void LogStep(string LogItem)
        {
            FileStream fs = new FileStream(@"C:\OfficeServerLog.txt", FileMode.Append, FileAccess.Write);
            StreamWriter streamWriter = new StreamWriter(fs);

            // This uses local time in the current culture, unlike the UTC stamps written to the
            // database.
            streamWriter.WriteLine(string.Format("{0} -- {1}", LogItem, DateTime.Now.ToString()));

            // Close the stream writer for this output item
            streamWriter.Close();
            fs.Close();
        }

        /// <summary>
        /// Replaces the stored exceptions of one appointment. It first deletes every
        /// Tbl_AppointmentExceptions row with this BaseEntryID, then inserts one row per list
        /// element on the same connection. No transaction covers the whole run, so a failure part
        /// way leaves the old rows deleted and only the earlier new rows stored.
        /// </summary>
        private void ProcessAppointmentExceptions(ref ArrayList alExceptions, String entryID, long userID)
        {
            OleDbConnection myConnection = new OleDbConnection(connString);
          
            try
            {
                // A null entryID is bound as an empty string.
                OleDbCommand DBCommand = new OleDbCommand("Delete From Tbl_AppointmentExceptions WHERE BaseEntryID = ?", myConnection);
                DBCommand.Parameters.AddWithValue("@BaseEntryID", entryID ?? String.Empty);
                myConnection.Open();
                DBCommand.ExecuteNonQuery();

                // The foreach casts each element to ClsAppointment, so the list must hold only
                // that type; any other element throws InvalidCastException.
                foreach (ClsAppointment exceptionItem in alExceptions)
                {
                    try
                    {
                        // A new command is made for each item so that the previous item's bound
                        // parameters are not carried into the next statement.
                        DBCommand = new OleDbCommand("", myConnection);
                        StringBuilder strSql = new StringBuilder("INSERT INTO Tbl_AppointmentExceptions (");

                        strSql.Append("UserID, EntryID, BaseEntryID, Subject, Location, StartDate, EndDate, AllDayEvent, BillingInformation, Body, ");
                        strSql.Append("BusyStatus, Contacts, Categories, ConferenceServerAllowExternal, ConferenceServerPassword, Duration, EventAddress, ");
                        strSql.Append("Importance, IsOnlineMeeting, IsRecurring, Label, MeetingStatus, NetMeetingAutoStart, NetMeetingDocPathName, ");
                        strSql.Append("NetMeetingOrganizerAlias, NetMeetingServer, NetMeetingType, NetShowURL, Mileage, Sensitivity, OptionalAttendees, ");
                        strSql.Append("ReminderMinutesBeforeStart, ReminderOverrideDefault, ReminderPlaySound, ReminderSet, ReminderSoundFile, ReplyTime, RequiredAttendees, ");
                        strSql.Append("RecDayOfMonth, RecDayOfWeek, RecDuration, RecEndDate, RecEndTime, RecInstance, RecInterval, RecMonthOfYear, RecNoEndDate, ");
                        strSql.Append("RecOccurences, RecReoccurenceType, RecStartDate, RecStartTime, ");
                        strSql.Append("LastModifiedGMT, RecordAddedGMT ) VALUES ( ");

                        
                        // userID and the base entryID come from the parent appointment, not from
                        // the exception item. The item's own EntryID is bound first and the
                        // parent's second, matching EntryID and BaseEntryID in the column list.
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(userID));
                        AppendTextParameter(strSql, DBCommand, exceptionItem.EntryID);
                        AppendTextParameter(strSql, DBCommand, entryID);
                        AppendTextParameter(strSql, DBCommand, exceptionItem.Subject);
                        AppendTextParameter(strSql, DBCommand, exceptionItem.Location);
                        // Dates follow the AddAppointmentItem rules: start, end and reply times
                        // are invariant # literals, and recurrence dates are quoted text in the
                        // current culture.
                        strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(exceptionItem.StartDate.ToString(CultureInfo.InvariantCulture)));
                        strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(exceptionItem.EndDate.ToString(CultureInfo.InvariantCulture)));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.AllDayEvent));
                        AppendTextParameter(strSql, DBCommand, exceptionItem.BillingInformation);
                        AppendTextParameter(strSql, DBCommand, exceptionItem.Body);
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.BusyStatus));
                        AppendTextParameter(strSql, DBCommand, exceptionItem.Contacts);
                        AppendTextParameter(strSql, DBCommand, exceptionItem.Categories);
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.ConferenceServerAllowExternal));
                        AppendTextParameter(strSql, DBCommand, exceptionItem.ConferenceServerPassword);
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.Duration));
                        AppendTextParameter(strSql, DBCommand, exceptionItem.EventAddress);
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.Importance));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.IsOnlineMeeting));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.IsRecurring));
                        AppendTextParameter(strSql, DBCommand, exceptionItem.Label);
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.MeetingStatus));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.NetMeetingAutoStart));
                        AppendTextParameter(strSql, DBCommand, exceptionItem.NetMeetingDocPathName);
                        AppendTextParameter(strSql, DBCommand, exceptionItem.NetMeetingOrganizerAlias);
                        AppendTextParameter(strSql, DBCommand, exceptionItem.NetMeetingServer);
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.NetMeetingType));
                        AppendTextParameter(strSql, DBCommand, exceptionItem.NetShowUrl);
                        AppendTextParameter(strSql, DBCommand, exceptionItem.Mileage);
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.Sensitivity));
                        AppendTextParameter(strSql, DBCommand, exceptionItem.OptionalAttendees);
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.ReminderMinutesBeforeStart));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.ReminderOverrideDefault));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.ReminderPlaySound));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.ReminderSet));
                        AppendTextParameter(strSql, DBCommand, exceptionItem.Remindersoundfile);
                        strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(exceptionItem.ReplyTime.ToString(CultureInfo.InvariantCulture)));
                        AppendTextParameter(strSql, DBCommand, exceptionItem.RequiredAttendees);
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.RecDayOfMonth));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.RecDayOfWeek));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.RecDuration));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(exceptionItem.RecEndDate.ToString()));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(exceptionItem.RecEndTime.ToString()));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.RecInstance));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.RecInterval));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.RecMonthOfYear));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.RecNoEndDate));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.RecOccurrences));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(exceptionItem.RecReocurrenceType));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(exceptionItem.RecStartDate.ToString()));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(exceptionItem.RecStartTime.ToString()));
                        strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));
                        strSql.AppendFormat("#{0}#) ", ConvertNullForSQL(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));

                        // Each exception insert is logged before it runs.
                        LogStep(strSql.ToString());
                        DBCommand.CommandText = strSql.ToString();
                        DBCommand.ExecuteNonQuery();
                    }
                    catch (Exception exc)
                    {
                        // The inner handler shows a message box and rethrows. The outer handler
                        // then shows a second box for the same error before rethrowing to
                        // AddAppointmentItem's caller.
                        MessageBox.Show(exc.Message, "ProcessAppointmentExceptions");
                        throw;
                    }
                }

                // The connection is closed only after every item has been inserted.
                myConnection.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "ProcessAppExceptions");
                throw;
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
        }

        /// <summary>
        /// Returns all of the user's Tbl_Task rows in a DataSet table named "Table". Rows marked
        /// deleted are included, because RecordDeletedGMT is not checked.
        /// </summary>
        public DataSet GetDBTaskItems(long UserID)
        {
            OleDbConnection myConnection = new OleDbConnection(connString);
            // UserID is joined into the text as a number, not bound as a parameter.
            String selectString = "Select * from Tbl_Task where UserID = " + UserID;
            DataSet myData = new DataSet();
            try
            {

                OleDbDataAdapter myAdapter = new OleDbDataAdapter(selectString, myConnection);
                OleDbCommandBuilder objCB_All = new OleDbCommandBuilder(myAdapter);
                // Fill opens the closed connection itself and closes it again when done, so no
                // Open call is needed.
                myAdapter.Fill(myData, "Table");
                myConnection.Close();
            }
            catch (Exception e)
            {
                // The error is shown and rethrown to the caller.
                MessageBox.Show(e.Message, "GetDBContactItems");
                throw;
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
            return myData;
        }

        /// <summary>
        /// Returns the host's current UTC time and writes it to the log.
        /// </summary>
        public DateTime GetServerCurrentTime()
        {
            DateTime result = DateTime.Now.ToUniversalTime();

            // The format is 12-hour clock without AM/PM and with seven fractional digits. For
            // example, 14:05:09.1234567 is logged as 2:05:09.1234567, so the log line alone cannot
            // tell morning from afternoon.
            LogStep(result.ToString("h:mm:ss.fffffff"));
            return result;
        }

        /// <summary>
        /// Builds a ClsRights object for a pair of users from Tbl_UserRights. Each row holds the
        /// read, write and delete flags for one folder type.
        /// </summary>
        public ClsRights GetUserRights(Int64 userID, Int64 otherUserID)
        {
            ClsRights thisRights = new ClsRights();
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {
                // Both ids are joined into the text as numbers.
                String selectString = "SELECT * from Tbl_UserRights WHERE USerID = " + userID + " AND OtherUSerID = " + otherUserID;

                myConnection.Open();
                OleDbCommand DBCommand = new OleDbCommand(selectString, myConnection);
                OleDbDataReader myReader = DBCommand.ExecuteReader();

                while (myReader.Read())
                {
                    // The folder type is lowercased, so its case in the table does not matter.
                    // Unknown types are skipped, and types with no row keep ClsRights's initial
                    // values. If two rows share a type, the one read later overwrites the earlier.
                    switch (myReader["foldertype"].ToString().ToLower())
                    {
                        case "contacts":
                            // Convert.ToBoolean throws on a NULL right column; that error lands in
                            // the catch below.
                            thisRights.ContactRead = Convert.ToBoolean(myReader["ReadRight"]);
                            thisRights.ContactWrite = Convert.ToBoolean(myReader["WriteRight"]);
                            thisRights.ContactDelete = Convert.ToBoolean(myReader["DeleteRight"]);
                            break;
                        case "notes":
                            thisRights.NoteRead = Convert.ToBoolean(myReader["ReadRight"]);
                            thisRights.NoteWrite = Convert.ToBoolean(myReader["WriteRight"]);
                            thisRights.NoteDelete = Convert.ToBoolean(myReader["DeleteRight"]);
                            break;
                        case "calendars":
                            thisRights.AppointmentRead = Convert.ToBoolean(myReader["ReadRight"]);
                            thisRights.AppointmentWrite = Convert.ToBoolean(myReader["WriteRight"]);
                            thisRights.AppointmentDelete = Convert.ToBoolean(myReader["DeleteRight"]);
                            break;
                        case "tasks":
                            thisRights.TaskRead = Convert.ToBoolean(myReader["ReadRight"]);
                            thisRights.TaskWrite = Convert.ToBoolean(myReader["WriteRight"]);
                            thisRights.TaskDelete = Convert.ToBoolean(myReader["DeleteRight"]);
                            break;
                    }
                }

                myReader.Close();
                myConnection.Close();
            }
            catch (Exception e)
            {
                // The error is not rethrown. The caller receives whatever rights were set before
                // it and cannot tell a failed query from missing rows.
                MessageBox.Show(e.Message, "GetUserRights");
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }

            return thisRights;

        }

        /// <summary>
        /// Returns true when at least one appointment row for this user has the EntryID. Rows
        /// marked deleted also count, because RecordDeletedGMT is not checked.
        /// </summary>
        public Boolean CheckExistAppItem(Int64 UserID, String EntryID)
        {
            Boolean found = false;
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {
                // Top 1 is enough because only whether a row exists matters. UserID is joined in
                // as a number, while EntryID is a parameter.
                String selectString = "Select Top 1 AppointmentID from Tbl_Appointment where UserID = " + UserID + " and EntryID = ?";

                myConnection.Open();
                OleDbCommand DBCommand = new OleDbCommand(selectString, myConnection);
                DBCommand.Parameters.AddWithValue("@EntryID", EntryID ?? String.Empty);
                OleDbDataReader myReader = DBCommand.ExecuteReader();



                if (myReader.Read())
                {
                    found = true;
                }


                myReader.Close();
                myConnection.Close();
            }
            catch (Exception e)
            {
                // The error is rethrown, so the caller sees failures instead of a false result.
                MessageBox.Show(e.Message, "CheckExistAppItem");
                throw;
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
            return found;
        }
        /// <summary>
        /// Returns true when any recurrence row refers to this AppointmentID, which is joined into
        /// the text as a number.
        /// </summary>
        public Boolean CheckExistAppRecItem(Int64 AppointmentID)
        {
            Boolean found = false;
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {
                String selectString = "Select Top 1 ReocurrenceID from Tbl_Appointment_Reoccurrence where AppointmentID = " + AppointmentID + "";

                myConnection.Open();
                OleDbCommand DBCommand = new OleDbCommand(selectString, myConnection);
                OleDbDataReader myReader = DBCommand.ExecuteReader();



                if (myReader.Read())
                {
                    found = true;
                }


                myReader.Close();
                myConnection.Close();
            }
            catch (Exception e)
            {
                // The error is swallowed, so a failed query returns false, the same as having no
                // row.
                MessageBox.Show(e.Message, "CheckExistAppRecItem");
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
            return found;
        
        }
          
        /// <summary>
        /// Same check as CheckExistAppItem, applied to Tbl_Contact. Contacts marked deleted also
        /// count as existing.
        /// </summary>
        public Boolean CheckExistContactItem(Int64 UserID, String EntryID)
        {
            Boolean found = false;
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {
                String selectString = "Select Top 1 ContactID from Tbl_Contact where UserID = " + UserID + " and EntryID = ?";

                myConnection.Open();
                OleDbCommand DBCommand = new OleDbCommand(selectString, myConnection);
                DBCommand.Parameters.AddWithValue("@EntryID", EntryID ?? String.Empty);
                OleDbDataReader myReader = DBCommand.ExecuteReader();



                if (myReader.Read())
                {
                    found = true;
                }


                myReader.Close();
                myConnection.Close();
            }
            catch (Exception e)
            {
                // The error is rethrown, like in CheckExistAppItem.
                MessageBox.Show(e.Message, "CheckExistContactItem");
                throw;
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
            return found;
        }

        /// <summary>
        /// Same check applied to Tbl_Notes, but errors here do not reach the caller.
        /// </summary>
        public Boolean CheckExistNoteItem(Int64 UserID, String EntryID)
        {
            Boolean found = false;
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {
                String selectString = "Select Top 1 NotesID from Tbl_Notes where UserID = " + UserID + " and EntryID = ?";

                myConnection.Open();
                OleDbCommand DBCommand = new OleDbCommand(selectString, myConnection);
                DBCommand.Parameters.AddWithValue("@EntryID", EntryID ?? String.Empty);
                OleDbDataReader myReader = DBCommand.ExecuteReader();
                if (myReader.Read())
                {
                    found = true;
                }

                myReader.Close();
                myConnection.Close();
            }
            catch (Exception e)
            {
                // The error is swallowed, so a failed query returns false, the same as having no
                // note.
                MessageBox.Show(e.Message, "CheckExistNoteItem");
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
            return found;
        }


    }
}
