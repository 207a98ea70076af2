using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace OfficeCalendarDataLibrary
{
    public partial class RemoteSingleton : MarshalByRefObject
    {
        public DateTime AddAppointmentItem(ClsAppointment appointment)
        {
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {
                StringBuilder strSql = new StringBuilder("INSERT INTO Tbl_Appointment (");

                strSql.Append("UserID, EntryID, Subject, Location, StartDate, EndDate, AllDayEvent, BillingInformation, Body, ");
                strSql.Append("BusyStatus, Contacts, Categories, ConferenceServerAllowExternal, ConferenceServerPassword, Duration, EventAddress, ");
                strSql.Append("Importance, IsOnlineMeeting, IsRecurring, Label, MeetingStatus, NetMeetingAutoStart, NetMeetingDocPathName, ");
                strSql.Append("NetMeetingOrganizerAlias, NetMeetingServer, NetMeetingType, NetShowURL, Mileage, Sensitivity, OptionalAttendees, ");
                strSql.Append("ReminderMinutesBeforeStart, ReminderOverrideDefault, ReminderPlaySound, ReminderSet, ReminderSoundFile, ReplyTime, RequiredAttendees, ");
                strSql.Append("RecDayOfMonth, RecDayOfWeek, RecDuration, RecEndDate, RecEndTime, RecInstance, RecInterval, RecMonthOfYear, RecNoEndDate, ");
                strSql.Append("RecOccurences, RecReoccurenceType, RecStartDate, RecStartTime, ");
                strSql.Append("LastModifiedGMT, RecordAddedGMT ) VALUES ( ");

                
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.UserID));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.EntryID));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.Subject));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.Location));
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(appointment.StartDate.ToString()));
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(appointment.EndDate.ToString()));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.AllDayEvent));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.BillingInformation));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.Body));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.BusyStatus));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.Contacts));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.Categories));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.ConferenceServerAllowExternal));
                int passwordStart = strSql.Length;
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.ConferenceServerPassword));
                int passwordEnd = strSql.Length;
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.Duration));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.EventAddress));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.Importance));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.IsOnlineMeeting));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.IsRecurring));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.Label));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.MeetingStatus));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.NetMeetingAutoStart));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.NetMeetingDocPathName));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.NetMeetingOrganizerAlias));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.NetMeetingServer));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.NetMeetingType));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.NetShowUrl));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.Mileage));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.Sensitivity));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.OptionalAttendees));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.ReminderMinutesBeforeStart));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.ReminderOverrideDefault));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.ReminderPlaySound));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.ReminderSet));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.Remindersoundfile));
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(appointment.ReplyTime.ToString()));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(appointment.RequiredAttendees));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.RecDayOfMonth));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.RecDayOfWeek));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(appointment.RecDuration));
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
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(DateTime.UtcNow.ToString()));
                strSql.AppendFormat("#{0}#) ", ConvertNullForSQL(DateTime.UtcNow.ToString()));
                
                LogStep(strSql.ToString().Remove(passwordStart, passwordEnd - passwordStart).Insert(passwordStart, "'***', "));
                myConnection.Open();
                OleDbCommand myCommand = new OleDbCommand(strSql.ToString(), myConnection);
                myCommand.ExecuteNonQuery();
                myConnection.Close();

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "AddUserContactItem");
            }
            finally
            {
                if(myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
            // We now need to go and deal with the exception data if there is any
            ArrayList altmp = appointment.GetExceptions();
            if (altmp.Count > 0)
            {
                ProcessAppointmentExceptions(ref altmp, appointment.EntryID, appointment.UserID);
            }

            return DateTime.Now.ToUniversalTime();
        }

        public DateTime AddTaskItem(ClsTask task)
        {
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {
                StringBuilder strSql = new StringBuilder("INSERT INTO Tbl_Task (");

                strSql.Append("UserID, EntryID, ActualWork, BillingInformation, Body, Categories, Companies, Complete, ContactsName, DateCompleted, ");
                strSql.Append("DueDate, Importance, Mileage, Owner, PercentComplete, Priority, Sensitivity, StartDate, Status, Subject, TeamTask, TotalWork, ");
                strSql.Append("LastModifiedGMT, RecordAddedGMT ) VALUES ( ");

                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.UserID));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(task.EntryID));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.ActualWork));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(task.BillingInformation));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(task.Body));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(task.Categories));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(task.Companies));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.Complete));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(task.ContactsName));
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(task.DateCompleted.ToString()));
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(task.Duedate.ToString()));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.Importance));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(task.Mileage));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(task.Owner));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.PercentComplete));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(task.Priority));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.Sensitivity));
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(task.StartDate.ToString()));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.Status));
                strSql.AppendFormat("'{0}', ", ConvertNullForSQL(task.Subject));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.TeamTask));
                strSql.AppendFormat("{0}, ", ConvertNullForSQL(task.TotalWork));
                strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(DateTime.UtcNow.ToString()));
                strSql.AppendFormat("#{0}#) ", ConvertNullForSQL(DateTime.UtcNow.ToString()));

                LogStep(strSql.ToString());
                
                
                myConnection.Open();
                OleDbCommand myCommand = new OleDbCommand(strSql.ToString(), myConnection);
                myCommand.ExecuteNonQuery();
                myConnection.Close();

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "AddTaskItem");
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }

            return DateTime.Now.ToUniversalTime();
        }

        public void DeleteContactItem(String strEntryID)
        {
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {

                String selectString = "Update Tbl_Contact Set RecordDeletedGMT = #" + DateTime.Now.ToUniversalTime() + "# where EntryID = ?";

                myConnection.Open();
                OleDbCommand myCommand = new OleDbCommand(selectString, myConnection);
                myCommand.Parameters.AddWithValue("@EntryID", strEntryID ?? String.Empty);
                myCommand.ExecuteNonQuery();
                myConnection.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "DeleteContactItem");
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
        }

        public void DeleteAppItem(String strEntryID)
        {
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {
                String selectString = "Update Tbl_Appointment Set RecordDeletedGMT = #" + DateTime.Now.ToUniversalTime() + "# where EntryID = ?";

                myConnection.Open();
                OleDbCommand myCommand = new OleDbCommand(selectString, myConnection);
                myCommand.Parameters.AddWithValue("@EntryID", strEntryID ?? String.Empty);
                myCommand.ExecuteNonQuery();
                selectString = "DELETE FROM Tbl_AppointmentExceptions WHERE BaseEntryID = ?";
                myCommand = new OleDbCommand(selectString, myConnection);
                myCommand.Parameters.AddWithValue("@BaseEntryID", strEntryID ?? String.Empty);
                myCommand.ExecuteNonQuery();
                myConnection.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "DeleteAppItem");
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
        }

        public ArrayList GetDeletedUserList(String username, DateTime LastSyncDate)
        {   
            OleDbConnection myConnection = new OleDbConnection(connString);
            OleDbCommand DBCommand;
            ArrayList alUsers = new ArrayList();
            int thisUserID = GetDBUserID(username);
            try
            {

                String selectString = "Select * from Tbl_User where UserID <> " + thisUserID +
                    " and RecordDeletedGMT is not null and RecordDeletedGMT >= #" + LastSyncDate + "#";

                myConnection.Open();
                DBCommand = new OleDbCommand(selectString, myConnection);
                OleDbDataReader myReader = DBCommand.ExecuteReader();

                while (myReader.Read())
                {
                    ClsUser newUser = new ClsUser();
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
                MessageBox.Show(e.Message, "GetDeletedUserList");
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }

           return alUsers;
        }

        private void LogStep(string LogItem)
        {
            FileStream fs = new FileStream(@"C:\OfficeServerLog.txt", FileMode.Append, FileAccess.Write);
            StreamWriter m_streamWriter = new StreamWriter(fs);

            string sEvent = string.Format("{0} -- {1}", LogItem, DateTime.Now.ToString());
            m_streamWriter.WriteLine(sEvent);

            // Close the stream writer for this output item
            m_streamWriter.Close();
            fs.Close();
        }

        private void ProcessAppointmentExceptions(ref ArrayList alExceptions, String entryID, long userID)
        {
            OleDbConnection myConnection = new OleDbConnection(connString);
          
            try
            {
                OleDbCommand DBCommand = new OleDbCommand("Delete From Tbl_AppointmentExceptions WHERE BaseEntryID = ?", myConnection);
                DBCommand.Parameters.AddWithValue("@BaseEntryID", entryID ?? String.Empty);
                myConnection.Open();
                DBCommand.ExecuteNonQuery();

                foreach (ClsAppointment tmp in alExceptions)
                {
                    try
                    {
                        StringBuilder strSql = new StringBuilder("INSERT INTO Tbl_AppointmentExceptions (");

                        strSql.Append("UserID, EntryID, BaseEntryID, Subject, Location, StartDate, EndDate, AllDayEvent, BillingInformation, Body, ");
                        strSql.Append("BusyStatus, Contacts, Categories, ConferenceServerAllowExternal, ConferenceServerPassword, Duration, EventAddress, ");
                        strSql.Append("Importance, IsOnlineMeeting, IsRecurring, Label, MeetingStatus, NetMeetingAutoStart, NetMeetingDocPathName, ");
                        strSql.Append("NetMeetingOrganizerAlias, NetMeetingServer, NetMeetingType, NetShowURL, Mileage, Sensitivity, OptionalAttendees, ");
                        strSql.Append("ReminderMinutesBeforeStart, ReminderOverrideDefault, ReminderPlaySound, ReminderSet, ReminderSoundFile, ReplyTime, RequiredAttendees, ");
                        strSql.Append("RecDayOfMonth, RecDayOfWeek, RecDuration, RecEndDate, RecEndTime, RecInstance, RecInterval, RecMonthOfYear, RecNoEndDate, ");
                        strSql.Append("RecOccurences, RecReoccurenceType, RecStartDate, RecStartTime, ");
                        strSql.Append("LastModifiedGMT, RecordAddedGMT ) VALUES ( ");

                        
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(userID));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.EntryID));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(entryID));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.Subject));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.Location));
                        strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(tmp.StartDate.ToString()));
                        strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(tmp.EndDate.ToString()));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.AllDayEvent));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.BillingInformation));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.Body));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.BusyStatus));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.Contacts));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.Categories));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.ConferenceServerAllowExternal));
                        int passwordStart = strSql.Length;
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.ConferenceServerPassword));
                        int passwordEnd = strSql.Length;
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.Duration));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.EventAddress));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.Importance));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.IsOnlineMeeting));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.IsRecurring));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.Label));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.MeetingStatus));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.NetMeetingAutoStart));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.NetMeetingDocPathName));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.NetMeetingOrganizerAlias));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.NetMeetingServer));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.NetMeetingType));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.NetShowUrl));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.Mileage));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.Sensitivity));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.OptionalAttendees));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.ReminderMinutesBeforeStart));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.ReminderOverrideDefault));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.ReminderPlaySound));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.ReminderSet));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.Remindersoundfile));
                        strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(tmp.ReplyTime.ToString()));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.RequiredAttendees));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.RecDayOfMonth));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.RecDayOfWeek));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.RecDuration));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.RecEndDate.ToString()));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.RecEndTime.ToString()));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.RecInstance));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.RecInterval));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.RecMonthOfYear));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.RecNoEndDate));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.RecOccurrences));
                        strSql.AppendFormat("{0}, ", ConvertNullForSQL(tmp.RecReocurrenceType));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.RecStartDate.ToString()));
                        strSql.AppendFormat("'{0}', ", ConvertNullForSQL(tmp.RecStartTime.ToString()));
                        strSql.AppendFormat("#{0}#, ", ConvertNullForSQL(DateTime.UtcNow.ToString()));
                        strSql.AppendFormat("#{0}#) ", ConvertNullForSQL(DateTime.UtcNow.ToString()));

                        LogStep(strSql.ToString().Remove(passwordStart, passwordEnd - passwordStart).Insert(passwordStart, "'***', "));
                        DBCommand = new OleDbCommand(strSql.ToString(), myConnection);
                        DBCommand.ExecuteNonQuery();
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message, "ProcessAppointmentExceptions");
                    }
                }

                myConnection.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "ProcessAppExceptions");
            }
            finally
            {
                if (myConnection.State != ConnectionState.Closed)
                {
                    myConnection.Close();
                }
            }
        }

        public DataSet GetDBTaskItems(long UserID)
        {
            OleDbConnection myConnection = new OleDbConnection(connString);
            String selectString = "Select * from Tbl_Task where UserID = " + UserID;
            DataSet myData = new DataSet();
            try
            {

                OleDbDataAdapter myCommand = new OleDbDataAdapter(selectString, myConnection);
                OleDbCommandBuilder objCB_All = new OleDbCommandBuilder(myCommand);
                myCommand.Fill(myData, "Table");
                myConnection.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "GetDBContactItems");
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

        public DateTime GetServerCurrentTime()
        {
            DateTime result = DateTime.Now.ToUniversalTime();

            LogStep(result.ToString("h:mm:ss.fffffff"));
            return result;
        }

        public ClsRights GetUserRights(Int64 userID, Int64 otherUserID)
        {
            ClsRights thisRights = new ClsRights();
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {
                String selectString = "SELECT * from Tbl_UserRights WHERE USerID = " + userID + " AND OtherUSerID = " + otherUserID;

                myConnection.Open();
                OleDbCommand DBCommand = new OleDbCommand(selectString, myConnection);
                OleDbDataReader myReader = DBCommand.ExecuteReader();

                while (myReader.Read())
                {
                    switch (myReader["foldertype"].ToString().ToLower())
                    {
                        case "contacts":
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

        public Boolean CheckExistAppItem(Int64 UserID, String EntryID)
        {
            Boolean found = false;
            OleDbConnection myConnection = new OleDbConnection(connString);
            try
            {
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
                MessageBox.Show(e.Message, "CheckExistAppItem");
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
                MessageBox.Show(e.Message, "CheckExistContactItem");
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
