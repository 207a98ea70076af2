/*
 * Copies a user's calendar appointments and their recurrence patterns from in-memory lists into
 * Tbl_Appointment and Tbl_Appointment_Reoccurrence through OLE DB data adapters. SetAllDBAppItems
 * walks the appointment list and, for each item, either inserts a new row or overwrites the stored
 * row when the item changed after the user's sync date. SetAllDBAppointmentRecurItems does the
 * same keyed on AppointmentID, with no date check. Each method opens its own connection from
 * connString and shows database errors in a message box instead of throwing.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections;
using System.Windows.Forms;


namespace OfficeCalendarDataLibrary
{
	public partial class RemoteSingleton : MarshalByRefObject
	{
		/// <summary>
		/// Both branches first strip single quotes from the text fields and turn double quotes into
		/// spaces. ClsAppointment items are modified in place (property setters on a foreach
		/// variable only compile for a class), so the caller's objects keep the stripped text
		/// afterwards.
		/// </summary>
		public void SetAllDBAppItems(ref ArrayList OutlookAppItems,string username)
		{
            OleDbConnection cn = new OleDbConnection(connString); 
            string strsql;
            OleDbCommandBuilder commBuilder;
            DataSet myDataSet;
            DataRow myDataRow;
            OleDbDataAdapter DataAdapter;
            DataSet myDataSet2;

            try
            {
                // One connection stays open for the whole loop and is shared by every adapter
                // created inside it.
                cn.Open();       
                // Read once before the loop, so every item is compared against the same sync
                // point.
                DateTime SyncDateTime = getSyncDate(username);
                    
                foreach (ClsAppointment refData in OutlookAppItems)
                {
                    // Existence is decided by the UserID and EntryID pair. The else branch relies
                    // on this check having found a row for that same pair.
                    if(!CheckExistAppItem(refData.UserID, refData.EntryID))
                    {
                        // A null Subject is inserted. Otherwise the subject must contain neither
                        // "Birthday" nor "Anniversary", and the match is case-sensitive. For
                        // example, "Tom's Birthday" is skipped, but "tom's birthday" is inserted.
                        // Existing rows are updated whatever their subject says.
                        if((refData.Subject==null || (refData.Subject.IndexOf("Birthday") == -1 && refData.Subject.IndexOf("Anniversary") == -1)))
                        {
                            strsql = "Select * from Tbl_Appointment";

                            DataAdapter = new OleDbDataAdapter(strsql, cn);   

                            // The builder derives the INSERT command from this SELECT when Update
                            // runs. It is never referenced again, but it must be created before
                            // Update.
                            commBuilder = new OleDbCommandBuilder(DataAdapter);

                            myDataSet = new DataSet();
                            // Fill with no table name puts the result in a table called "Table",
                            // which is why the following lines look it up by that name. The fill
                            // also supplies the column schema that NewRow uses.
                            DataAdapter.Fill(myDataSet);

                            myDataRow = myDataSet.Tables["Table"].NewRow();
                            // Example: a Body of O'Neil "draft" becomes ONeil  draft , with the
                            // quote removed and each double quote replaced by a space. A null
                            // field is left null and written as such.
                            if(refData.Body!=null)
                            {
                                refData.Body = refData.Body.Replace("'","");
                                refData.Body = refData.Body.Replace('"' , ' ');							   
                            }
                            if(refData.Subject!=null)
                            {
                                refData.Subject = refData.Subject.Replace("'","");
                                refData.Subject = refData.Subject.Replace('"' , ' ');							   
                            }
                            if(refData.Location!=null)
                            {
                                refData.Location = refData.Location.Replace("'","");
                                refData.Location = refData.Location.Replace('"' , ' ');							   
                            }
                            if(refData.BillingInformation!=null)
                            {
                                refData.BillingInformation = refData.BillingInformation.Replace("'","");
                                refData.BillingInformation = refData.BillingInformation.Replace('"' , ' ');							   
                            }
                            if(refData.Categories!=null)
                            {
                                refData.Categories = refData.Categories.Replace("'","");
                                refData.Categories = refData.Categories.Replace('"' , ' ');							   
                            }
                            if(refData.NetMeetingDocPathName!=null)
                            {
                                refData.NetMeetingDocPathName = refData.NetMeetingDocPathName.Replace("'","");
                                refData.NetMeetingDocPathName = refData.NetMeetingDocPathName.Replace('"' , ' ');							   
                            }
                            if(refData.NetMeetingOrganizerAlias!=null)
                            {
                                refData.NetMeetingOrganizerAlias = refData.NetMeetingOrganizerAlias.Replace("'","");
                                refData.NetMeetingOrganizerAlias = refData.NetMeetingOrganizerAlias.Replace('"' , ' ');							   
                            }
                            if(refData.NetMeetingServer!=null)
                            {
                                refData.NetMeetingServer = refData.NetMeetingServer.Replace("'","");
                                refData.NetMeetingServer = refData.NetMeetingServer.Replace('"' , ' ');							   
                            }
                            if(refData.OptionalAttendees!=null)
                            {
                                refData.OptionalAttendees = refData.OptionalAttendees.Replace("'","");
                                refData.OptionalAttendees = refData.OptionalAttendees.Replace('"' , ' ');							   
                            }
                            if(refData.RequiredAttendees!=null)
                            {
                                refData.RequiredAttendees = refData.RequiredAttendees.Replace("'","");
                                refData.RequiredAttendees = refData.RequiredAttendees.Replace('"' , ' ');							   
                            }
				    
                            // The columns written here must exist in Tbl_Appointment. Assigning a
                            // name the table lacks throws an ArgumentException, which the
                            // OleDbException catch does not handle.
                            myDataRow["UserID"] = refData.UserID;
                            myDataRow["EntryID"] = refData.EntryID;
                            myDataRow["Subject"] = refData.Subject;
                            myDataRow["Location"] = refData.Location;
                            myDataRow["StartDate"] = refData.StartDate;
                            myDataRow["AllDayEvent"] = refData.AllDayEvent;
                            myDataRow["BillingInformation"] = refData.BillingInformation;
                            myDataRow["Body"] = refData.Body;
                            myDataRow["Categories"] = refData.Categories;
                            myDataRow["ConferenceServerAllowExternal"] = refData.ConferenceServerAllowExternal;
                            myDataRow["ConferenceServerPassword"] = refData.ConferenceServerPassword;
                            myDataRow["Duration"] = refData.Duration;
                            myDataRow["IsOnlineMeeting"] = refData.IsOnlineMeeting;
                            myDataRow["NetShowUrl"] = refData.NetShowUrl;
                            myDataRow["Mileage"] = refData.Mileage;
                            myDataRow["OptionalAttendees"] = refData.OptionalAttendees;
                            myDataRow["ReminderMinutesBeforeStart"] = refData.ReminderMinutesBeforeStart;
                            myDataRow["ReminderOverrideDefault"] = refData.ReminderOverrideDefault;
                            myDataRow["ReminderPlaySound"] = refData.ReminderPlaySound;
                            myDataRow["ReminderSet"] = refData.ReminderSet;
                            myDataRow["Remindersoundfile"] = refData.Remindersoundfile;
                            myDataRow["ReplyTime"] = refData.ReplyTime;
                            myDataRow["RequiredAttendees"] = refData.RequiredAttendees;
                            myDataRow["BusyStatus"] = refData.BusyStatus;
                            myDataRow["EndDate"] = refData.EndDate;
                            myDataRow["IsRecurring"] = refData.IsRecurring;
                            myDataRow["Importance"] = refData.Importance;
                            // Stored in UTC so the update branch can compare it against a
                            // UTC-converted modification time.
                            myDataRow["LastModifiedGMT"] = refData.LastModificationTime.ToUniversalTime();
                            myDataRow["NetMeetingAutoStart"] = refData.NetMeetingAutoStart;
                            myDataRow["NetMeetingDocPathName"] = refData.NetMeetingDocPathName;
                            myDataRow["NetMeetingServer"] = refData.NetMeetingServer;
                            myDataRow["NetMeetingType"] = refData.NetMeetingType;
                            myDataRow["Sensitivity"] = refData.Sensitivity;
                            myDataRow["NetMeetingOrganizerAlias"] = refData.NetMeetingOrganizerAlias;
                            myDataRow["MeetingStatus"] = refData.MeetingStatus;
                            // Set only on insert. The update branch never touches this column, so
                            // it keeps the time the row was first added.
                            myDataRow["RecordAddedGMT"] = System.DateTime.Now.ToUniversalTime();

                            myDataSet.Tables["Table"].Rows.Add(myDataRow);			   
                            // Only the newly added row has the Added state, so only that row is
                            // sent as an INSERT.
                            DataAdapter.Update(myDataSet);

                            myDataRow = null;
                            DataAdapter.Dispose();					
                        }
                    }
                    else
                    {
                        // Parameters are positional in OLE DB, so the two AddWithValue calls below
                        // must stay in the same order as the ? markers. Their names are ignored.
                        strsql= "Select * from Tbl_Appointment where UserID = ? and EntryID = ?" ;

                        DataAdapter = new OleDbDataAdapter(strsql, cn);   
                        DataAdapter.SelectCommand.Parameters.AddWithValue("@UserID", refData.UserID);
                        DataAdapter.SelectCommand.Parameters.AddWithValue("@EntryID", refData.EntryID);

                        // For UPDATE generation the SELECT has to return a primary key or unique
                        // column. Without one, Update throws.
                        commBuilder = new OleDbCommandBuilder(DataAdapter);

                        myDataSet2 = new DataSet();
                        DataAdapter.Fill(myDataSet2);

                        // Assumes the pair matches at least one row. If several match, only the
                        // first is edited.
                        myDataRow = myDataSet2.Tables["Table"].Rows[0];
                        // The comparison is strict. Example: modified at 10:05 UTC with a sync
                        // date of 10:00 means the row is updated. If the two times are equal, the
                        // item is skipped and its row is left unchanged.
                        if(refData.LastModificationTime.ToUniversalTime().CompareTo(SyncDateTime) > 0)
                        {
                            // BeginEdit and EndEdit group the assignments, so column-change
                            // validation runs once at EndEdit rather than per column.
                            myDataRow.BeginEdit();
                            if(refData.Body!=null)
                            {
                                refData.Body = refData.Body.Replace("'","");
                                refData.Body = refData.Body.Replace('"' , ' ');							   
                            }
                            if(refData.Subject!=null)
                            {
                                refData.Subject = refData.Subject.Replace("'","");
                                refData.Subject = refData.Subject.Replace('"' , ' ');							   
                            }
                            if(refData.Location!=null)
                            {
                                refData.Location = refData.Location.Replace("'","");
                                refData.Location = refData.Location.Replace('"' , ' ');							   
                            }
                            if(refData.BillingInformation!=null)
                            {
                                refData.BillingInformation = refData.BillingInformation.Replace("'","");
                                refData.BillingInformation = refData.BillingInformation.Replace('"' , ' ');							   
                            }
                            if(refData.Categories!=null)
                            {
                                refData.Categories = refData.Categories.Replace("'","");
                                refData.Categories = refData.Categories.Replace('"' , ' ');							   
                            }
                            if(refData.NetMeetingDocPathName!=null)
                            {
                                refData.NetMeetingDocPathName = refData.NetMeetingDocPathName.Replace("'","");
                                refData.NetMeetingDocPathName = refData.NetMeetingDocPathName.Replace('"' , ' ');							   
                            }
                            if(refData.NetMeetingOrganizerAlias!=null)
                            {
                                refData.NetMeetingOrganizerAlias = refData.NetMeetingOrganizerAlias.Replace("'","");
                                refData.NetMeetingOrganizerAlias = refData.NetMeetingOrganizerAlias.Replace('"' , ' ');							   
                            }
                            if(refData.NetMeetingServer!=null)
                            {
                                refData.NetMeetingServer = refData.NetMeetingServer.Replace("'","");
                                refData.NetMeetingServer = refData.NetMeetingServer.Replace('"' , ' ');							   
                            }
                            if(refData.OptionalAttendees!=null)
                            {
                                refData.OptionalAttendees = refData.OptionalAttendees.Replace("'","");
                                refData.OptionalAttendees = refData.OptionalAttendees.Replace('"' , ' ');							   
                            }
                            if(refData.RequiredAttendees!=null)
                            {
                                refData.RequiredAttendees = refData.RequiredAttendees.Replace("'","");
                                refData.RequiredAttendees = refData.RequiredAttendees.Replace('"' , ' ');							   
                            }
                            // UserID, EntryID and RecordAddedGMT are not reassigned, so the key
                            // and the insert timestamp survive the update.
                            myDataRow["Subject"] = refData.Subject;
                            myDataRow["Location"] = refData.Location;
                            myDataRow["StartDate"] = refData.StartDate;
                            myDataRow["AllDayEvent"] = refData.AllDayEvent;
                            myDataRow["BillingInformation"] = refData.BillingInformation;
                            myDataRow["Body"] = refData.Body;
                            myDataRow["Categories"] = refData.Categories;
                            myDataRow["ConferenceServerAllowExternal"] = refData.ConferenceServerAllowExternal;
                            myDataRow["ConferenceServerPassword"] = refData.ConferenceServerPassword;
                            myDataRow["Duration"] = refData.Duration;
                            myDataRow["IsOnlineMeeting"] = refData.IsOnlineMeeting;
                            myDataRow["NetShowUrl"] = refData.NetShowUrl;
                            myDataRow["Mileage"] = refData.Mileage;
                            myDataRow["Sensitivity"] = refData.Sensitivity;
                            myDataRow["OptionalAttendees"] = refData.OptionalAttendees;
                            myDataRow["ReminderMinutesBeforeStart"] = refData.ReminderMinutesBeforeStart;
                            myDataRow["ReminderOverrideDefault"] = refData.ReminderOverrideDefault;
                            myDataRow["ReminderPlaySound"] = refData.ReminderPlaySound;
                            myDataRow["ReminderSet"] = refData.ReminderSet;
                            myDataRow["Remindersoundfile"] = refData.Remindersoundfile;
                            myDataRow["ReplyTime"] = refData.ReplyTime;
                            myDataRow["RequiredAttendees"] = refData.RequiredAttendees;
                            myDataRow["BusyStatus"] = refData.BusyStatus;
                            myDataRow["EndDate"] = refData.EndDate;
                            myDataRow["IsRecurring"] = refData.IsRecurring;
                            myDataRow["Importance"] = refData.Importance;
                            myDataRow["NetMeetingAutoStart"] = refData.NetMeetingAutoStart;
                            myDataRow["NetMeetingDocPathName"] = refData.NetMeetingDocPathName;
                            myDataRow["NetMeetingServer"] = refData.NetMeetingServer;
                            myDataRow["NetMeetingType"] = refData.NetMeetingType;
                            myDataRow["NetMeetingOrganizerAlias"] = refData.NetMeetingOrganizerAlias;
                            myDataRow["MeetingStatus"] = refData.MeetingStatus;
                            // Refreshes the stored modification time to the item's current UTC
                            // value.
                            myDataRow["LastModifiedGMT"] = refData.LastModificationTime.ToUniversalTime();
                            myDataRow.EndEdit();

                            // Sends the edited row as an UPDATE built by commBuilder. Unchanged
                            // rows produce no command.
                            DataAdapter.Update(myDataSet2, "Table");	
                            myDataRow = null;
                            DataAdapter.Dispose();
                        }
                    }
                }
                // Reached only when every item succeeded. After any failure the finally block
                // closes the connection instead.
                cn.Close();
            }
            catch(OleDbException errMsg)
            {
                // Only OleDbExceptions are shown here. Other exception types propagate to the
                // caller after finally runs. Items processed before the failure stay written,
                // because each Update commits its row on its own.
                MessageBox.Show(errMsg.Message,"SetAllDBContactItems");
            }
            finally
            {
                // Ensures the connection is released on every path out of the try block.
                if(cn.State != ConnectionState.Closed )
                    cn.Close();
            }
		}
		/// <summary>
		/// Upserts recurrence rows keyed on AppointmentID. Unlike the appointment method, it has no
		/// modification-date check and no subject filter, so every list item is written on each
		/// call.
		/// </summary>
		public void SetAllDBAppointmentRecurItems(ref ArrayList AppRecurList)
		{
			OleDbConnection cn = new OleDbConnection(connString); 
			try
			{
				cn.Open();
				// Each iteration creates its own adapter and builder, so one item's rows never
				// affect another's.
				foreach (ClsAppReoccurence refData in AppRecurList)
				{
					string SqlStr = "Select * from Tbl_Appointment_Reoccurrence where AppointmentID = ?";

					OleDbDataAdapter DataAdapter = new OleDbDataAdapter(SqlStr, cn);
					DataAdapter.SelectCommand.Parameters.AddWithValue("@AppointmentID", refData.AppointmentID);

					// The builder produces the UPDATE for the existing-row branch, which needs a
					// key column in the SELECT.
					OleDbCommandBuilder commBuilder = new OleDbCommandBuilder(DataAdapter);

					DataSet dsRecord = new DataSet();
					DataAdapter.Fill(dsRecord);

					// Zero rows means no recurrence is stored for this appointment yet, and the
					// else branch inserts one.
					if(dsRecord.Tables[0].Rows.Count > 0)
					{
						// Only the first matching row is updated if several share the
						// AppointmentID.
						DataRow myDataRow = dsRecord.Tables["Table"].Rows[0];					

						myDataRow["StartTime"] = refData.StartTime;
						myDataRow["EndTime"] = refData.EndTime;
						myDataRow["Duration"] = refData.Duration;
						myDataRow["ReocurrenceType"] = refData.ReocurrenceType;
						// The property Interval is stored in the column named Interval1.
						myDataRow["Interval1"] = refData.Interval;
						myDataRow["DayOfWeek"] = refData.DayOfWeek;
						myDataRow["StartDate"] = refData.StartDate;
						myDataRow["NoEndDate"] = refData.NoEndDate;
						myDataRow["Occurrences"] = refData.Occurrences;
						myDataRow["EndDate"] = refData.EndDate;
						myDataRow["DayOfMonth"] = refData.DayOfMonth;
						myDataRow["Instance"] = refData.Instance;
						myDataRow["MonthOfYear"] = refData.MonthOfYear;
                
						// Sends an UPDATE for the modified row. UserID is not reassigned here, so
						// an existing row keeps its stored owner.
						DataAdapter.Update(dsRecord,"Table");				
						myDataRow = null;
					}
					else
					{
						// A separate adapter over the whole table, used only to get the schema for
						// NewRow and an INSERT command for the new row.
						string SqlStr2 = "Select * from Tbl_Appointment_Reoccurrence";
						OleDbDataAdapter DataAdapter2 = new OleDbDataAdapter(SqlStr2, cn);
						OleDbCommandBuilder commBuilder2 = new OleDbCommandBuilder(DataAdapter2);
						DataSet myDataSet = new DataSet();					
						// The table is named "Table" explicitly, matching the name the default
						// Fill uses elsewhere.
						DataAdapter2.Fill(myDataSet,"Table");					
						DataRow myDataRow2 = myDataSet.Tables["Table"].NewRow();					

						myDataRow2["AppointmentID"] = refData.AppointmentID;
						myDataRow2["StartTime"] = refData.StartTime;
						myDataRow2["EndTime"] = refData.EndTime;
						myDataRow2["Duration"] = refData.Duration;
						myDataRow2["ReocurrenceType"] = refData.ReocurrenceType;
						myDataRow2["Interval1"] = refData.Interval;
						myDataRow2["DayOfWeek"] = refData.DayOfWeek;
						myDataRow2["StartDate"] = refData.StartDate;
						myDataRow2["NoEndDate"] = refData.NoEndDate;
						myDataRow2["Occurrences"] = refData.Occurrences;
						myDataRow2["EndDate"] = refData.EndDate;
						myDataRow2["DayOfMonth"] = refData.DayOfMonth;
						myDataRow2["Instance"] = refData.Instance;
						myDataRow2["MonthOfYear"] = refData.MonthOfYear;					
						// Set only on insert, together with AppointmentID.
						myDataRow2["UserID"] = refData.UserID;					

						myDataSet.Tables["Table"].Rows.Add(myDataRow2);			   

						// The single Added row becomes one INSERT.
						DataAdapter2.Update(myDataSet);
						
						myDataRow2 = null;
					}
					
					// Disposes the lookup adapter on both branches.
					DataAdapter.Dispose();
				}
				
			}
			catch(System.Exception errMsg)
			{
				// Any exception ends the whole loop, and items after the failing one are not
				// written. Earlier items have already been committed one row at a time.
				MessageBox.Show(errMsg.Message,"SetAllDBAppointmentRecurItems");
			}
			finally
			{
				if(cn.State != ConnectionState.Closed )
					cn.Close();
			}
		}
	}
}
