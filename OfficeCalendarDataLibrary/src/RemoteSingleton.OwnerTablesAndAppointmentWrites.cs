/*
 * Reads and writes one user's sync data in the office database through OLE DB. Three reader
 * methods load the user's contact, note or task rows added before the sync start date. Each
 * appends three Boolean flag columns and presets them, so the caller starts with every row marked
 * RemoveFromOC and the deleted rows also marked RemoveFromOL. Two writer methods walk a
 * caller-supplied list, insert the items the database lacks and overwrite existing rows in place,
 * saving after every single row. Every method opens its own connection, reports a failure in a
 * message box and rethrows it, and closes the connection in finally.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.Security.Cryptography;
using System.Windows.Forms;


namespace OfficeCalendarDataLibrary
{
	public partial class RemoteSingleton: MarshalByRefObject
	{
		#region client utilities
		/// <summary>
		/// Returns the user's contact rows added before the sync start date, with three extra
		/// Boolean flags for the caller's comparison pass; a failure is rethrown.
		/// </summary>
		public  DataTable GetOwnerDBContactItemsDT(int ContactUserID)
		{
			DataTable adsContactCol=new DataTable();
			// The three flag columns are non-nullable Booleans that default to false, so a row
			// added to the table later without setting them still holds a valid value.
			DataColumn removeFromOCColumn=new DataColumn();
			removeFromOCColumn.DataType=System.Type.GetType("System.Boolean");
			removeFromOCColumn.AllowDBNull=false;
			removeFromOCColumn.Caption="RemoveFromOC";
			removeFromOCColumn.ColumnName="RemoveFromOC";
			removeFromOCColumn.DefaultValue=false;	
			DataColumn removeFromOLColumn=new DataColumn();
			removeFromOLColumn.DataType=System.Type.GetType("System.Boolean");
			removeFromOLColumn.AllowDBNull=false;
			removeFromOLColumn.Caption="RemoveFromOL";
			removeFromOLColumn.ColumnName="RemoveFromOL";
			removeFromOLColumn.DefaultValue=false;	
			DataColumn foundInOLColumn=new DataColumn();
			foundInOLColumn.DataType=System.Type.GetType("System.Boolean");
			foundInOLColumn.AllowDBNull=false;
			foundInOLColumn.Caption="FoundInOL";
			foundInOLColumn.ColumnName="FoundInOL";
			foundInOLColumn.DefaultValue=false;	
			//now get the last sync date
			DateTime syncdate=getSyncStartDate(GetDBUserName(ContactUserID));		
			OleDbConnection objSqlConnection = new OleDbConnection(connString);
			try
			{
				// OLE DB matches the ? placeholders by position, not by name, so the two
				// parameters below must be added in this order: UserID first, then the sync date.
				string sSQL="Select * from Tbl_Contact where UserID = ? AND RecordAddedGMT < ?";
				LogStep(sSQL);
				objSqlConnection.Open();
				OleDbDataAdapter MyAdapter = new OleDbDataAdapter(sSQL, objSqlConnection);
				MyAdapter.SelectCommand.Parameters.AddWithValue("@UserID", ContactUserID);
				// Typed as OleDbType.Date so that RecordAddedGMT is compared as a date rather than
				// as text.
				MyAdapter.SelectCommand.Parameters.Add("@SyncDate", OleDbType.Date).Value = syncdate;
				MyAdapter.Fill(adsContactCol);
				// The flag columns are added only after Fill has built the schema from the query.
				// If Fill throws, the error is shown in a box and rethrown to the caller.
				adsContactCol.Columns.Add(removeFromOCColumn); 
				adsContactCol.Columns.Add(removeFromOLColumn);
				adsContactCol.Columns.Add(foundInOLColumn);
				// Every loaded row starts as RemoveFromOC. Example: three rows, one with
				// RecordDeletedGMT set, end with all three RemoveFromOC=true and only that one
				// RemoveFromOL=true; FoundInOL stays false for all.
				foreach(DataRow drow in adsContactCol.Rows)
				{
					drow["RemoveFromOC"]=true;
					drow["RemoveFromOL"]=false;
					drow["FoundInOL"]=false;
				}
				// DataTable.Select uses DataColumn expression syntax, so this picks the rows that
				// carry a deletion timestamp. It works on the in-memory rows without querying the
				// database again.
				DataRow[] drowColl=adsContactCol.Select("RecordDeletedGMT Is Not Null");
				foreach(DataRow deletedRow in drowColl)
				{										
					deletedRow["RemoveFromOL"]=true;					
				}
				MyAdapter.Dispose();
				objSqlConnection.Close();
			}
			catch(Exception ex)
			{
				// The exception is rethrown after the message.
				MessageBox.Show(ex.Message,"GetOwnerDBContactItemsDT");
				throw;
			}
			finally
			{
				if(objSqlConnection.State !=ConnectionState.Closed)
				{
					objSqlConnection.Close();
				}
			}
			return adsContactCol;
		}
		/// <summary>
		/// Same steps as the contact reader, applied to Tbl_Notes, except that the SQL is not
		/// passed to LogStep.
		/// </summary>
		public  DataTable GetOwnerDBNotesItemsDT(int NotesUserID)				
		{
			DataTable adsNotesCol=new DataTable();			
			DataColumn removeFromOCColumn=new DataColumn();
			removeFromOCColumn.DataType=System.Type.GetType("System.Boolean");
			removeFromOCColumn.AllowDBNull=false;
			removeFromOCColumn.Caption="RemoveFromOC";
			removeFromOCColumn.ColumnName="RemoveFromOC";
			removeFromOCColumn.DefaultValue=false;	
			DataColumn removeFromOLColumn=new DataColumn();
			removeFromOLColumn.DataType=System.Type.GetType("System.Boolean");
			removeFromOLColumn.AllowDBNull=false;
			removeFromOLColumn.Caption="RemoveFromOL";
			removeFromOLColumn.ColumnName="RemoveFromOL";
			removeFromOLColumn.DefaultValue=false;	
			DataColumn foundInOLColumn=new DataColumn();
			foundInOLColumn.DataType=System.Type.GetType("System.Boolean");
			foundInOLColumn.AllowDBNull=false;
			foundInOLColumn.Caption="FoundInOL";
			foundInOLColumn.ColumnName="FoundInOL";
			foundInOLColumn.DefaultValue=false;
			//now get the last sync date
			DateTime syncdate=getSyncStartDate(GetDBUserName(NotesUserID));	
			
			OleDbConnection objSqlConnection = new OleDbConnection(connString);
			try
			{
				// Positional ? parameters again: UserID must be added before the sync date.
				string sSQL="Select * from Tbl_Notes where UserID = ? AND RecordAddedGMT < ?";
				objSqlConnection.Open();
				OleDbDataAdapter MyAdapter = new OleDbDataAdapter(sSQL, objSqlConnection);
				MyAdapter.SelectCommand.Parameters.AddWithValue("@UserID", NotesUserID);
				MyAdapter.SelectCommand.Parameters.Add("@SyncDate", OleDbType.Date).Value = syncdate;
				MyAdapter.Fill(adsNotesCol);
				// Flag columns are appended after Fill; if Fill throws, the error is shown in a box
				// and rethrown to the caller.
				adsNotesCol.Columns.Add(removeFromOCColumn); 
				adsNotesCol.Columns.Add(removeFromOLColumn);
				adsNotesCol.Columns.Add(foundInOLColumn);
				// All rows are marked RemoveFromOC, and the deleted ones are additionally marked
				// RemoveFromOL below.
				foreach(DataRow drow in adsNotesCol.Rows)
				{
					drow["RemoveFromOC"]=true;
					drow["RemoveFromOL"]=false;
					drow["FoundInOL"]=false;
				}
				DataRow[] drowColl=adsNotesCol.Select("RecordDeletedGMT Is Not Null");
				foreach(DataRow deletedRow in drowColl)
				{										
					deletedRow["RemoveFromOL"]=true;					
				}
				MyAdapter.Dispose();
				objSqlConnection.Close();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"GetOwnerDBNotesItemsDT");
				throw;
			}
			finally
			{
				if(objSqlConnection.State !=ConnectionState.Closed)
				{
					objSqlConnection.Close();
				}
			}
			return adsNotesCol;
		}
		/// <summary>
		/// Same steps as the contact reader, applied to Tbl_Task; the SQL is not passed to LogStep.
		/// </summary>
		public  DataTable GetOwnerDBTaskItemsDT(int TaskUserID)									

		{
			DataTable adsTaskCol=new DataTable();
			DataColumn removeFromOCColumn=new DataColumn();
			removeFromOCColumn.DataType=System.Type.GetType("System.Boolean");
			removeFromOCColumn.AllowDBNull=false;
			removeFromOCColumn.Caption="RemoveFromOC";
			removeFromOCColumn.ColumnName="RemoveFromOC";
			removeFromOCColumn.DefaultValue=false;	
			DataColumn removeFromOLColumn=new DataColumn();
			removeFromOLColumn.DataType=System.Type.GetType("System.Boolean");
			removeFromOLColumn.AllowDBNull=false;
			removeFromOLColumn.Caption="RemoveFromOL";
			removeFromOLColumn.ColumnName="RemoveFromOL";
			removeFromOLColumn.DefaultValue=false;	
			DataColumn foundInOLColumn=new DataColumn();
			foundInOLColumn.DataType=System.Type.GetType("System.Boolean");
			foundInOLColumn.AllowDBNull=false;
			foundInOLColumn.Caption="FoundInOL";
			foundInOLColumn.ColumnName="FoundInOL";
			foundInOLColumn.DefaultValue=false;
			//now get the last sync date
			DateTime syncdate=getSyncStartDate(GetDBUserName(TaskUserID));

			OleDbConnection objSqlConnection = new OleDbConnection(connString);
			try
			{
				// Positional ? parameters: UserID first, then the sync date.
				string sSQL="Select * from Tbl_Task where UserID = ? AND RecordAddedGMT < ?";
				objSqlConnection.Open();
				OleDbDataAdapter MyAdapter = new OleDbDataAdapter(sSQL, objSqlConnection);
				MyAdapter.SelectCommand.Parameters.AddWithValue("@UserID", TaskUserID);
				MyAdapter.SelectCommand.Parameters.Add("@SyncDate", OleDbType.Date).Value = syncdate;
				MyAdapter.Fill(adsTaskCol);
				// The flags exist only if Fill succeeded.
				adsTaskCol.Columns.Add(removeFromOCColumn); 
				adsTaskCol.Columns.Add(removeFromOLColumn);
				adsTaskCol.Columns.Add(foundInOLColumn);
				foreach(DataRow drow in adsTaskCol.Rows)
				{
					drow["RemoveFromOC"]=true;
					drow["RemoveFromOL"]=false;
					drow["FoundInOL"]=false;
				}
				DataRow[] drowColl=adsTaskCol.Select("RecordDeletedGMT Is Not Null");
				foreach(DataRow deletedRow in drowColl)
				{										
					deletedRow["RemoveFromOL"]=true;					
				}
				MyAdapter.Dispose();
				objSqlConnection.Close();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"GetOwnerDBTaskItemsDT");
				throw;
			}
			finally
			{
				if(objSqlConnection.State !=ConnectionState.Closed)
				{
					objSqlConnection.Close();
				}
			}
			return adsTaskCol;
		}
		#endregion
		#region server synctools
		/// <summary>
		/// Inserts appointments that CheckExistAppItem does not find and updates existing rows
		/// whose modification time is later than the sync date. Changes are saved one row at a time
		/// through a command-builder adapter, and string fields of the caller's items are edited in
		/// place along the way.
		/// </summary>
		public void SetDBAppointmentItems(int AppUserID, ref System.Collections.ArrayList OutlookAppItems)
		{		
			OleDbConnection myConn = new OleDbConnection(connString);
			try
			{
				// The explicit column list, limited to the user's own rows, is what the command
				// builder derives its INSERT and UPDATE statements from.
				string sSQL="SELECT Tbl_Appointment.AppointmentID, Tbl_Appointment.UserID, Tbl_Appointment.EntryID, Tbl_Appointment.Subject, Tbl_Appointment.Location, Tbl_Appointment.StartDate, Tbl_Appointment.EndDate, Tbl_Appointment.AllDayEvent, Tbl_Appointment.BillingInformation, Tbl_Appointment.Body, Tbl_Appointment.BusyStatus, Tbl_Appointment.Contacts, Tbl_Appointment.Categories, Tbl_Appointment.ConferenceServerAllowExternal, Tbl_Appointment.ConferenceServerPassword, Tbl_Appointment.Duration, Tbl_Appointment.EventAddress, Tbl_Appointment.Importance, Tbl_Appointment.IsOnlineMeeting, Tbl_Appointment.IsRecurring, ";
				sSQL+="Tbl_Appointment.Label, Tbl_Appointment.MeetingStatus, Tbl_Appointment.NetMeetingAutoStart, Tbl_Appointment.NetMeetingDocPathName, Tbl_Appointment.NetMeetingOrganizerAlias, Tbl_Appointment.NetMeetingServer, Tbl_Appointment.NetMeetingType, Tbl_Appointment.NetShowURL, Tbl_Appointment.Mileage, Tbl_Appointment.Sensitivity, Tbl_Appointment.OptionalAttendees, Tbl_Appointment.ReminderMinutesBeforeStart, Tbl_Appointment.ReminderOverrideDefault, Tbl_Appointment.ReminderPlaySound, Tbl_Appointment.ReminderSet, Tbl_Appointment.ReminderSoundFile, Tbl_Appointment.ReplyTime, Tbl_Appointment.RequiredAttendees, Tbl_Appointment.LastModifiedGMT, Tbl_Appointment.RecordAddedGMT, Tbl_Appointment.RecordDeletedGMT FROM Tbl_Appointment where Tbl_Appointment.UserID = ?";

				myConn.Open();
				OleDbDataAdapter myAdapter = new OleDbDataAdapter(sSQL, myConn);
				myAdapter.SelectCommand.Parameters.AddWithValue("@UserID", AppUserID);
				// The builder generates the insert and update commands that myAdapter.Update uses.
				// That requires the select to return the table's key column, which AppointmentID
				// supplies here.
				OleDbCommandBuilder objCBuilder=new OleDbCommandBuilder(myAdapter);
				DataSet dsAppointment = new DataSet();
				// The table is named "Table" because the overload Update(DataSet) used for inserts
				// writes the table with that default name.
				myAdapter.Fill(dsAppointment, "Table");

				DataRow drow;
				DateTime CurSyncDate;
				DataRow existingRow;

				// Because ClsAppointment items are objects, the quote stripping below changes the
				// caller's items too.
				foreach(ClsAppointment objClsApp in OutlookAppItems)					
				{
					
					// Existence is decided per user and EntryID by CheckExistAppItem, not by
					// looking in the loaded table.
					if(!CheckExistAppItem(objClsApp.UserID,objClsApp.EntryID))
					{
						//check for birthday reminders
						if(objClsApp.Subject!=null && (objClsApp.Subject.IndexOf("Birthday")!=-1 || objClsApp.Subject.IndexOf("Anniversary")!=-1))
						{
							// Only new items whose subject contains "Birthday" or "Anniversary"
							// (case-sensitive) are skipped. Existing items with such subjects
							// still go through the update branch.
							continue;//dont add it
						}
						else
						{
							drow = dsAppointment.Tables["Table"].NewRow();

							//do some filtering
							if(objClsApp.Body!=null)
							{
								// Single quotes are removed and double quotes become spaces.
								// Example: O'Neil "Q3" is stored as ONeil  Q3 with a trailing
								// space. The same rule is applied to each text field below.
								objClsApp.Body=objClsApp.Body.Replace("'","");
								objClsApp.Body=objClsApp.Body.Replace('"',' ');
							}
							if(objClsApp.Subject!=null)
							{
								objClsApp.Subject=objClsApp.Subject.Replace("'","");
								objClsApp.Subject=objClsApp.Subject.Replace('"',' ');
							}
							if(objClsApp.Location!=null)
							{
								objClsApp.Location=objClsApp.Location.Replace("'","");
								objClsApp.Location=objClsApp.Location.Replace('"',' ');
							}
							if(objClsApp.BillingInformation!=null)
							{
								objClsApp.BillingInformation=objClsApp.BillingInformation.Replace("'","");
								objClsApp.BillingInformation=objClsApp.BillingInformation.Replace('"',' ');
							}
							if(objClsApp.Categories!=null)
							{
								objClsApp.Categories=objClsApp.Categories.Replace("'","");
								objClsApp.Categories=objClsApp.Categories.Replace('"',' ');
							}
							if(objClsApp.NetMeetingDocPathName!=null)
							{
								objClsApp.NetMeetingDocPathName=objClsApp.NetMeetingDocPathName.Replace("'","");
								objClsApp.NetMeetingDocPathName=objClsApp.NetMeetingDocPathName.Replace('"',' ');
							}
							if(objClsApp.NetMeetingOrganizerAlias!=null)
							{
								objClsApp.NetMeetingOrganizerAlias=objClsApp.NetMeetingOrganizerAlias.Replace("'","");
								objClsApp.NetMeetingOrganizerAlias=objClsApp.NetMeetingOrganizerAlias.Replace('"',' ');
							}
							if(objClsApp.NetMeetingServer!=null)
							{
								objClsApp.NetMeetingServer=objClsApp.NetMeetingServer.Replace("'","");
								objClsApp.NetMeetingServer=objClsApp.NetMeetingServer.Replace('"',' ');
							}
							if(objClsApp.OptionalAttendees!=null)
							{
								objClsApp.OptionalAttendees=objClsApp.OptionalAttendees.Replace("'","");
								objClsApp.OptionalAttendees=objClsApp.OptionalAttendees.Replace('"',' ');
							}
							if(objClsApp.RequiredAttendees!=null)
							{
								objClsApp.RequiredAttendees=objClsApp.RequiredAttendees.Replace("'","");
								objClsApp.RequiredAttendees=objClsApp.RequiredAttendees.Replace('"',' ');
							}
							// Only the listed fields are copied. AppointmentID is left for the
							// database to assign, and RecordDeletedGMT stays null.
							drow["UserID"]=objClsApp.UserID;
							drow["EntryID"]=objClsApp.EntryID;
							drow["Subject"]=objClsApp.Subject;		  
							drow["Location"]=objClsApp.Location;
							drow["StartDate"]=objClsApp.StartDate;
							drow["AllDayEvent"]=objClsApp.AllDayEvent;
							drow["BillingInformation"]=objClsApp.BillingInformation;
							drow["Body"]=objClsApp.Body;
							drow["Sensitivity"]=objClsApp.Sensitivity;
							drow["Categories"]=objClsApp.Categories;
							drow["ConferenceServerAllowExternal"]=objClsApp.ConferenceServerAllowExternal;
							drow["ConferenceServerPassword"]=objClsApp.ConferenceServerPassword;
							drow["Duration"]=objClsApp.Duration;
							drow["IsOnlineMeeting"]=objClsApp.IsOnlineMeeting;
							drow["NetShowUrl"]=objClsApp.NetShowUrl;
							drow["Mileage"]=objClsApp.Mileage;
							drow["OptionalAttendees"]=objClsApp.OptionalAttendees;
							drow["ReminderMinutesBeforeStart"]=objClsApp.ReminderMinutesBeforeStart;
							drow["ReminderOverrideDefault"]=objClsApp.ReminderOverrideDefault;
							drow["ReminderPlaySound"]=objClsApp.ReminderPlaySound;
							drow["ReminderSet"]=objClsApp.ReminderSet;
							drow["Remindersoundfile"]=objClsApp.Remindersoundfile;
							drow["ReplyTime"]=objClsApp.ReplyTime;
							drow["RequiredAttendees"]=objClsApp.RequiredAttendees;
							drow["BusyStatus"]=objClsApp.BusyStatus;
							drow["EndDate"]=objClsApp.EndDate;
							drow["IsRecurring"]=objClsApp.IsRecurring;
							drow["Importance"]=objClsApp.Importance;
							//change the modified date to gmt
							drow["LastModifiedGMT"]=objClsApp.LastModificationTime.ToUniversalTime();							
							drow["NetMeetingAutoStart"]=objClsApp.NetMeetingAutoStart;
							drow["NetMeetingDocPathName"]=objClsApp.NetMeetingDocPathName;
							drow["NetMeetingServer"]=objClsApp.NetMeetingServer;
							drow["NetMeetingType"]=objClsApp.NetMeetingType;
							drow["NetMeetingOrganizerAlias"]=objClsApp.NetMeetingOrganizerAlias;
							drow["MeetingStatus"]=objClsApp.MeetingStatus;
							// The time of this insert, in UTC, becomes the record's added time.
							drow["RecordAddedGMT"]=DateTime.Now.ToUniversalTime();
							dsAppointment.Tables["Table"].Rows.Add(drow);
							// Each new row is saved immediately. If a later item fails, the rows
							// already saved remain in the database and the rest of the list is not
							// processed.
							myAdapter.Update(dsAppointment);
							drow=null;
						}
					}
					else
					{
						//item exists, update the items which were modified after sync date
						//now get the last sync date
						CurSyncDate=getSyncDate(GetDBUserName(AppUserID));
						// The row to update is the loaded row with the item's EntryID.
						existingRow=dsAppointment.Tables["Table"].Select("EntryID = '"+objClsApp.EntryID+"'")[0];
						//convert outuook time to gmt
						if(objClsApp.LastModificationTime.ToUniversalTime().CompareTo(CurSyncDate)<=0)
						{
							// Unchanged since the last sync. Example: with a sync date of 10:00
							// UTC, an item modified at 09:30 local time in UTC+1 is 08:30 UTC, so
							// it is skipped here.
							continue;
						}
						else
						{			
							// Same quote filtering as in the insert branch, again editing the
							// caller's item.
							if(objClsApp.Body!=null)
							{
								objClsApp.Body=objClsApp.Body.Replace("'","");
								objClsApp.Body=objClsApp.Body.Replace('"',' ');
							}
							if(objClsApp.Subject!=null)
							{
								objClsApp.Subject=objClsApp.Subject.Replace("'","");
								objClsApp.Subject=objClsApp.Subject.Replace('"',' ');
							}
							if(objClsApp.Location!=null)
							{
								objClsApp.Location=objClsApp.Location.Replace("'","");
								objClsApp.Location=objClsApp.Location.Replace('"',' ');
							}
							if(objClsApp.BillingInformation!=null)
							{
								objClsApp.BillingInformation=objClsApp.BillingInformation.Replace("'","");
								objClsApp.BillingInformation=objClsApp.BillingInformation.Replace('"',' ');
							}
							if(objClsApp.Categories!=null)
							{
								objClsApp.Categories=objClsApp.Categories.Replace("'","");
								objClsApp.Categories=objClsApp.Categories.Replace('"',' ');
							}
							if(objClsApp.NetMeetingDocPathName!=null)
							{
								objClsApp.NetMeetingDocPathName=objClsApp.NetMeetingDocPathName.Replace("'","");
								objClsApp.NetMeetingDocPathName=objClsApp.NetMeetingDocPathName.Replace('"',' ');
							}
							if(objClsApp.NetMeetingOrganizerAlias!=null)
							{
								objClsApp.NetMeetingOrganizerAlias=objClsApp.NetMeetingOrganizerAlias.Replace("'","");
								objClsApp.NetMeetingOrganizerAlias=objClsApp.NetMeetingOrganizerAlias.Replace('"',' ');
							}
							if(objClsApp.NetMeetingServer!=null)
							{
								objClsApp.NetMeetingServer=objClsApp.NetMeetingServer.Replace("'","");
								objClsApp.NetMeetingServer=objClsApp.NetMeetingServer.Replace('"',' ');
							}
							if(objClsApp.OptionalAttendees!=null)
							{
								objClsApp.OptionalAttendees=objClsApp.OptionalAttendees.Replace("'","");
								objClsApp.OptionalAttendees=objClsApp.OptionalAttendees.Replace('"',' ');
							}
							if(objClsApp.RequiredAttendees!=null)
							{
								objClsApp.RequiredAttendees=objClsApp.RequiredAttendees.Replace("'","");
								objClsApp.RequiredAttendees=objClsApp.RequiredAttendees.Replace('"',' ');
							}
							// UserID, EntryID and RecordAddedGMT of the existing row are left
							// untouched; only the item's content fields and its UTC modification
							// time are overwritten.
							existingRow["Subject"]=objClsApp.Subject;		  
							existingRow["Location"]=objClsApp.Location;
							existingRow["StartDate"]=objClsApp.StartDate;
							existingRow["AllDayEvent"]=objClsApp.AllDayEvent;
							existingRow["BillingInformation"]=objClsApp.BillingInformation;
							existingRow["Body"]=objClsApp.Body;
							existingRow["Categories"]=objClsApp.Categories;
							existingRow["ConferenceServerAllowExternal"]=objClsApp.ConferenceServerAllowExternal;
							existingRow["ConferenceServerPassword"]=objClsApp.ConferenceServerPassword;
							existingRow["Duration"]=objClsApp.Duration;
							existingRow["IsOnlineMeeting"]=objClsApp.IsOnlineMeeting;
							existingRow["NetShowUrl"]=objClsApp.NetShowUrl;
							existingRow["Mileage"]=objClsApp.Mileage;
							existingRow["OptionalAttendees"]=objClsApp.OptionalAttendees;
							existingRow["ReminderMinutesBeforeStart"]=objClsApp.ReminderMinutesBeforeStart;
							existingRow["ReminderOverrideDefault"]=objClsApp.ReminderOverrideDefault;
							existingRow["ReminderPlaySound"]=objClsApp.ReminderPlaySound;
							existingRow["ReminderSet"]=objClsApp.ReminderSet;
							existingRow["Remindersoundfile"]=objClsApp.Remindersoundfile;
							existingRow["ReplyTime"]=objClsApp.ReplyTime;
							existingRow["RequiredAttendees"]=objClsApp.RequiredAttendees;
							existingRow["BusyStatus"]=objClsApp.BusyStatus;
							existingRow["EndDate"]=objClsApp.EndDate;
							existingRow["Sensitivity"]=objClsApp.Sensitivity;
							existingRow["IsRecurring"]=objClsApp.IsRecurring;
							existingRow["Importance"]=objClsApp.Importance;
							existingRow["NetMeetingAutoStart"]=objClsApp.NetMeetingAutoStart;
							existingRow["NetMeetingDocPathName"]=objClsApp.NetMeetingDocPathName;
							existingRow["NetMeetingServer"]=objClsApp.NetMeetingServer;
							existingRow["NetMeetingType"]=objClsApp.NetMeetingType;
							existingRow["NetMeetingOrganizerAlias"]=objClsApp.NetMeetingOrganizerAlias;
							existingRow["MeetingStatus"]=objClsApp.MeetingStatus;
							existingRow["LastModifiedGMT"]=objClsApp.LastModificationTime.ToUniversalTime();
										
							// Saves the modified row right away, using the builder's UPDATE
							// command.
							myAdapter.Update(dsAppointment,"Table");
							existingRow=null;		
						}
					}
				} // end for all
				myAdapter.Dispose();
				myConn.Close();
			}
			catch(Exception ex)
			{
				// Failures are shown and rethrown; items saved before the failure stay saved.
				MessageBox.Show(ex.Message,"SetDBAppointmentItems");
				throw;
			}
			finally
			{
				if(myConn.State!=ConnectionState.Closed)
				{
					myConn.Close();
				}
			}			
		}

		/// <summary>
		/// updates appointment reoccurencies
		/// </summary>
		/// <param name="AppRecurList"></param>
		/// <param name="AppUserID"></param>
		public void SetDBAppointmentRecurItems(ref System.Collections.ArrayList AppRecurList, int AppUserID)
		{		
			// Same pattern as SetDBAppointmentItems, for recurrence rules, but the rows are
			// filtered by user and there is no modification-time check: every existing rule in the
			// list is overwritten.
			OleDbConnection myConn = new OleDbConnection(connString);
			try
			{
				// Single positional parameter; the command builder also derives the insert and
				// update commands from this query.
				string sSQL="Select * from Tbl_Appointment_Reoccurrence where UserID = ?";
				myConn.Open();
				OleDbDataAdapter myAdapter = new OleDbDataAdapter(sSQL, myConn);
				myAdapter.SelectCommand.Parameters.AddWithValue("@UserID", AppUserID);
				OleDbCommandBuilder objCBuilder=new OleDbCommandBuilder(myAdapter);
				DataSet dsAppointment = new DataSet();
				myAdapter.Fill(dsAppointment, "Table");
				
				DataRow drow;
				DataRow existingRow;

				foreach(ClsAppReoccurence objClsRRules in AppRecurList)					
				{
					// Existence is decided only by AppointmentID through CheckExistAppRecItem.
					if(!CheckExistAppRecItem(objClsRRules.AppointmentID))
					{
						drow = dsAppointment.Tables["Table"].NewRow();

						drow["AppointmentID"]=objClsRRules.AppointmentID;
						drow["StartTime"]=objClsRRules.StartTime;
						drow["EndTime"]=objClsRRules.EndTime;
						drow["Duration"]=objClsRRules.Duration;
						drow["ReocurrenceType"]=objClsRRules.ReocurrenceType;
						// The rule's Interval is stored in the column Interval1.
						drow["Interval1"]=objClsRRules.Interval;
						drow["DayOfWeek"]=objClsRRules.DayOfWeek;							
						drow["StartDate"]=objClsRRules.StartDate;
						drow["NoEndDate"]=objClsRRules.NoEndDate;
						drow["Occurrences"]=objClsRRules.Occurrences;
						drow["EndDate"]=objClsRRules.EndDate;
						drow["DayOfMonth"]=objClsRRules.DayOfMonth;
						drow["Instance"]=objClsRRules.Instance;
						drow["MonthOfYear"]=objClsRRules.MonthOfYear;
						
						// UserID comes from the method argument, not from the rule object.
						drow["UserID"]=AppUserID;
						
						dsAppointment.Tables["Table"].Rows.Add(drow);
						// Saved immediately, so rules before a failing one stay in the database.
						myAdapter.Update(dsAppointment);
						drow=null;		
					}
					else
					{
						// Picks the loaded row with the rule's AppointmentID.
						existingRow=dsAppointment.Tables["Table"].Select("AppointmentID = "+objClsRRules.AppointmentID)[0];
						
						// AppointmentID and UserID of the existing row are kept; all schedule
						// fields are replaced.
						existingRow["StartTime"]=objClsRRules.StartTime;
						existingRow["EndTime"]=objClsRRules.EndTime;
						existingRow["Duration"]=objClsRRules.Duration;
						existingRow["ReocurrenceType"]=objClsRRules.ReocurrenceType;
						existingRow["Interval1"]=objClsRRules.Interval;
						existingRow["DayOfWeek"]=objClsRRules.DayOfWeek;							
						existingRow["StartDate"]=objClsRRules.StartDate;
						existingRow["NoEndDate"]=objClsRRules.NoEndDate;
						existingRow["Occurrences"]=objClsRRules.Occurrences;
						existingRow["EndDate"]=objClsRRules.EndDate;
						existingRow["DayOfMonth"]=objClsRRules.DayOfMonth;
						existingRow["Instance"]=objClsRRules.Instance;
						existingRow["MonthOfYear"]=objClsRRules.MonthOfYear;
						// Written back at once through the builder's UPDATE.
						myAdapter.Update(dsAppointment,"Table");
						existingRow=null;		
					}
				}
				myAdapter.Dispose();
				myConn.Close();
			}
			catch(Exception ex)
			{
				// The error is shown and rethrown; rules after the failing one are not processed.
				MessageBox.Show(ex.Message,"SetDBAppointmentRecurItems");
				throw;
			}
			finally
			{
				if(myConn.State !=ConnectionState.Closed)
				{
					myConn.Close();
				}
			}			
		}
		#endregion
	}
}
