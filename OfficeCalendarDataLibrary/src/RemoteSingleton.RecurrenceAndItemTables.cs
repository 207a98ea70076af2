/*
 * Reads recurrence patterns, shared items flagged for removal, and recently changed appointments
 * from an OLE DB database for callers of RemoteSingleton, which as a MarshalByRefObject is reached
 * by reference from another application domain. Each method opens its own connection from
 * connString, runs one query built by concatenating its integer ID into the text, copies the rows,
 * and closes the connection in finally, so no connection or reader is shared between calls. The
 * DataTable methods append three Boolean flag columns, RemoveFromOC, RemoveFromOL and FoundInOL,
 * and preset them per row. Date cutoffs come from getSyncStartDate or getSyncDate applied to
 * GetDBUserName of the same ID. Errors are shown in a MessageBox; the appointment recurrence,
 * appointment table and modified appointment reads then rethrow them, the others return an empty or partly
 * filled result.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Collections;
using System.Xml.Serialization;
using System.Net.Mail;

using System.Security.Cryptography;
using XCrypt;


using System.Data.OleDb;

namespace OfficeCalendarDataLibrary
{
	public partial class RemoteSingleton : System.MarshalByRefObject
	{
		//==================================================================================================
		public ArrayList GetDBAppRecurrenceItem(long AppointmentID)
		{
			// The connection is created outside the try so the finally block can still see it and
			// close it when Open or the query throws.
			OleDbConnection myConnection = new OleDbConnection(this.connString);
			ArrayList AppReoccurenceItems = new ArrayList();

			try
			{
				// The ID is a long, so concatenation yields a plain number in the WHERE clause;
				// for an appointment with no recurrence rows the loop never runs and an empty list
				// is returned.
				string myQuery = "Select * from Tbl_Appointment_Reoccurrence where AppointmentID = " + AppointmentID + "";

				myConnection.Open();
				OleDbCommand cmd = new OleDbCommand(myQuery, myConnection);

				OleDbDataReader reader = cmd.ExecuteReader();
				//   Call Read before accessing data.

				while(reader.Read())
				{
					// One ClsAppReoccurence is built per row, so an appointment with several
					// recurrence rows yields several list entries in the order the reader returns
					// them.
					ClsAppReoccurence RecurringAppItem = new ClsAppReoccurence();

					// Convert.ToInt64, ToInt32, ToDateTime and ToBoolean throw on DBNull, so a
					// null in any of these columns ends the loop; the error is shown in a box and
					// rethrown to the caller.
					RecurringAppItem.AppointmentID = Convert.ToInt64(reader["AppointmentID"]);
					RecurringAppItem.StartTime = Convert.ToDateTime(reader["StartTime"]);
					RecurringAppItem.EndTime = Convert.ToDateTime(reader["EndTime"]);
					RecurringAppItem.Duration = Convert.ToInt64(reader["Duration"]);
					RecurringAppItem.ReocurrenceType = Convert.ToInt32(reader["ReocurrenceType"]);
					// The Interval property is filled from the column named Interval1, not from a
					// column called Interval.
					RecurringAppItem.Interval = Convert.ToInt32(reader["Interval1"]);
					RecurringAppItem.DayOfWeek = Convert.ToInt32(reader["DayOfWeek"]);
					RecurringAppItem.StartDate = Convert.ToDateTime(reader["StartDate"]);
					RecurringAppItem.NoEndDate = Convert.ToBoolean(reader["NoEndDate"]);
					RecurringAppItem.Occurrences = Convert.ToInt32(reader["Occurrences"]);
					RecurringAppItem.EndDate = Convert.ToDateTime(reader["EndDate"]);
					RecurringAppItem.DayOfMonth = Convert.ToInt32(reader["DayOfMonth"]);
					RecurringAppItem.Instance = Convert.ToInt32(reader["Instance"]);
					RecurringAppItem.MonthOfYear = Convert.ToInt32(reader["MonthOfYear"]);
					AppReoccurenceItems.Add(RecurringAppItem);
				}

				// Reached only when every row converted; on an exception control jumps past these
				// closes to the catch, and the finally block handles the connection.
				reader.Close();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				// The message is shown and the error rethrown, so a failed read is not taken for an
				// appointment that simply has no recurrence rows.
				MessageBox.Show(ex.Message, "GetDBAppRecurrenceItem");
				throw;
			}
			finally
			{
				// Closes the connection on the error path, where the Close inside the try was
				// skipped; on success it is already Closed and this does nothing.
				if (myConnection.State != ConnectionState.Closed)
				{
					myConnection.Close();
				}
			}

			// Always returns a non-null ArrayList, possibly empty, holding only ClsAppReoccurence
			// objects.
			return AppReoccurenceItems;

		} // end function GetDBAppRecurrenceItem

		//===============================================================================================
		public ArrayList GetDBTaskRecurrenceItem(long TaskID)
		{
			ArrayList TaskReoccurenceItems = new ArrayList();

			OleDbConnection myConnection = new OleDbConnection(this.connString);

			try
			{
				// Same pattern as the appointment recurrence read, keyed by TaskID against the
				// task recurrence table.
				string myQuery = "Select * from Tbl_Task_Reoccurrence where TaskID = " + TaskID + "";

				myConnection.Open();

				OleDbCommand cmd = new OleDbCommand(myQuery, myConnection);
				OleDbDataReader reader = cmd.ExecuteReader();
				//   Call Read before accessing data.

				while (reader.Read())
				{
					// Unlike the appointment version, no StartTime, EndTime or Duration is read;
					// the task row adds RegenerateNewTask instead.
					ClsTaskReoccurence RecurringTaskItem = new ClsTaskReoccurence();
					RecurringTaskItem.TaskID = Convert.ToInt64(reader["TaskID"]);
					RecurringTaskItem.ReocurrenceType = Convert.ToInt32(reader["ReocurrenceType"]);
					// As with appointments, the Interval property comes from the Interval1 column.
					RecurringTaskItem.Interval = Convert.ToInt32(reader["Interval1"]);
					RecurringTaskItem.DayOfWeek = Convert.ToInt32(reader["DayOfWeek"]);
					RecurringTaskItem.StartDate = Convert.ToDateTime(reader["StartDate"]);
					RecurringTaskItem.NoEndDate = Convert.ToBoolean(reader["NoEndDate"]);
					RecurringTaskItem.Occurrences = Convert.ToInt32(reader["Occurrences"]);
					RecurringTaskItem.EndDate = Convert.ToDateTime(reader["EndDate"]);
					RecurringTaskItem.DayOfMonth = Convert.ToInt32(reader["DayOfMonth"]);
					RecurringTaskItem.Instance = Convert.ToInt32(reader["Instance"]);
					RecurringTaskItem.MonthOfYear = Convert.ToInt32(reader["MonthOfYear"]);
					// A null RegenerateNewTask makes Convert.ToBoolean throw, dropping this row
					// and all later ones from the result.
					RecurringTaskItem.RegenerateNewTask = Convert.ToBoolean(reader["RegenerateNewTask"]);

					TaskReoccurenceItems.Add(RecurringTaskItem);
				}

				reader.Close();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				// The caption names this method so a shown error can be traced to the task
				// recurrence read.
				MessageBox.Show(ex.Message, "GetDBTaskRecurrenceItem");
			}
			finally
			{
				if (myConnection.State != ConnectionState.Closed)
				{
					myConnection.Close();
				}
			}

			// Returns a list of ClsTaskReoccurence, empty when the task has no rows or the read
			// failed before the first row was added.
			return TaskReoccurenceItems;

		} // end function GetDBTaskRecurrenceItem

		//===============================================================================================
		public DataTable GetDBAppointmentItemsDT(int AppUserID)
		{
			// The table starts without columns; Fill below creates them from the query result, and
			// the three flag columns are then appended after them.
			DataTable myDataTable = new DataTable();

			DataColumn RemoveFrmOC;
			RemoveFrmOC = new DataColumn();
			RemoveFrmOC.DataType = System.Type.GetType("System.Boolean");
			RemoveFrmOC.AllowDBNull = false;
			RemoveFrmOC.Caption = "RemoveFromOC";
			RemoveFrmOC.ColumnName = "RemoveFromOC";
			// AllowDBNull false with DefaultValue false means any row added to the table later
			// gets false in this column instead of null.
			RemoveFrmOC.DefaultValue = false;

			DataColumn RemoveFrmOL;
			RemoveFrmOL = new DataColumn();
			RemoveFrmOL.DataType = System.Type.GetType("System.Boolean");
			RemoveFrmOL.AllowDBNull = false;
			RemoveFrmOL.Caption = "RemoveFromOL";
			RemoveFrmOL.ColumnName = "RemoveFromOL";
			RemoveFrmOL.DefaultValue = false;

			DataColumn FoundInOL;
			FoundInOL = new DataColumn();
			FoundInOL.DataType = System.Type.GetType("System.Boolean");
			FoundInOL.AllowDBNull = false;
			FoundInOL.Caption = "FoundInOL";
			FoundInOL.ColumnName = "FoundInOL";
			FoundInOL.DefaultValue = false;

			// The sync start date is looked up through the user's name and becomes the cutoff in
			// the query; it is fetched before the try, so a failure in these calls is not caught
			// by this method's handler.
			DateTime SyncStartDate = getSyncStartDate(GetDBUserName(AppUserID));

			OleDbConnection myConnection = new OleDbConnection(this.connString);

			try
			{
				// Selects other users' appointments, never the caller's own, limited to owners for
				// whom the caller holds DeleteRight on Calendars and to records added before the
				// sync start date; the date is written in the invariant (month-first) form
				// between # delimiters.
				string myQuery = "Select * from Tbl_Appointment where UserID <> " + AppUserID + " and UserID in (Select OtherUserID from Tbl_UserRights where FolderType='Calendars' and DeleteRight=true and userID =" + AppUserID + ") and RecordAddedGMT < #" + SyncStartDate.ToString(CultureInfo.InvariantCulture) + "#";

				myConnection.Open();
				OleDbDataAdapter myOleDbDataAdapter = new OleDbDataAdapter(myQuery, myConnection);
				// If Open or Fill throws, the error is shown in a box and rethrown to the caller.
				myOleDbDataAdapter.Fill(myDataTable);
				// The flags are added only after Fill, so they come after all the query's columns
				// and are not part of the result set.
				myDataTable.Columns.Add(RemoveFrmOC);
				myDataTable.Columns.Add(RemoveFrmOL);
				myDataTable.Columns.Add(FoundInOL);

				// Every fetched row is first marked RemoveFromOC true with the other two flags
				// false, whether or not it was deleted.
				foreach (DataRow FoundRow in myDataTable.Rows)
				{
					FoundRow["RemoveFromOC"] = true;
					FoundRow["RemoveFromOL"] = false;
					FoundRow["FoundInOL"] = false;
				}

				// A second pass over rows whose RecordDeletedGMT is set adds RemoveFromOL; for
				// example a live row ends as (true, false, false) and a deleted row as (true,
				// true, false) for RemoveFromOC, RemoveFromOL, FoundInOL.
				foreach (DataRow FoundRow in myDataTable.Select("RecordDeletedGMT Is Not Null"))
				{
					FoundRow["RemoveFromOL"] = true;
				}

				myOleDbDataAdapter.Dispose();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				// The error is shown and rethrown to the caller.
				MessageBox.Show(ex.Message, "GetDBAppointmentItemsDT");
				throw;
			}
			finally
			{
				if (myConnection.State != ConnectionState.Closed)
				{
					myConnection.Close();
				}
			}

			// The returned DataTable is detached from the database; changing its rows does not
			// write back through the adapter, which has already been disposed.
			return myDataTable;

		} // end function GetDBAppointmentItemsDT

		//===============================================================================================
		public DataTable GetDBContactItemsDT(int ContactUserID)
		{
			DataTable myDataTable = new DataTable();

			DataColumn RemoveFrmOC;
			RemoveFrmOC = new DataColumn();
			RemoveFrmOC.DataType = System.Type.GetType("System.Boolean");
			RemoveFrmOC.AllowDBNull = false;
			RemoveFrmOC.Caption = "RemoveFromOC";
			RemoveFrmOC.ColumnName = "RemoveFromOC";
			RemoveFrmOC.DefaultValue = false;

			DataColumn RemoveFrmOL;
			RemoveFrmOL = new DataColumn();
			RemoveFrmOL.DataType = System.Type.GetType("System.Boolean");
			RemoveFrmOL.AllowDBNull = false;
			RemoveFrmOL.Caption = "RemoveFromOL";
			RemoveFrmOL.ColumnName = "RemoveFromOL";
			RemoveFrmOL.DefaultValue = false;

			DataColumn FoundInOL;
			FoundInOL = new DataColumn();
			FoundInOL.DataType = System.Type.GetType("System.Boolean");
			FoundInOL.AllowDBNull = false;
			FoundInOL.Caption = "FoundInOL";
			FoundInOL.ColumnName = "FoundInOL";
			FoundInOL.DefaultValue = false;

			// Same cutoff lookup as for appointments, keyed here by the contact user's ID.
			DateTime SyncStartDate = getSyncStartDate(GetDBUserName(ContactUserID));
			OleDbConnection myConnection = new OleDbConnection(this.connString);

			try
			{
				// Besides every Tbl_Contact column, the select list contains the sync start date
				// as an extra computed column, so the filled table has one more column than the
				// appointment, note and task tables.
				string myQuery = "Select *,#" + SyncStartDate.ToString(CultureInfo.InvariantCulture) + "# from Tbl_Contact where UserID <> " + ContactUserID + " and UserID in (Select OtherUserID from Tbl_UserRights where FolderType='Contacts' and DeleteRight=true and userID =" + ContactUserID + ") and RecordAddedGMT < #" + SyncStartDate.ToString(CultureInfo.InvariantCulture) + "#";

				myConnection.Open();
				OleDbDataAdapter myOleDbDataAdapter = new OleDbDataAdapter(myQuery, myConnection);
				// Fill names the columns from the query result, so the flag columns and the
				// RecordDeletedGMT filter below rely on those names.
				myOleDbDataAdapter.Fill(myDataTable);
				myDataTable.Columns.Add(RemoveFrmOC);
				myDataTable.Columns.Add(RemoveFrmOL);
				myDataTable.Columns.Add(FoundInOL);

				// Contacts get the same initial marking as appointments: RemoveFromOC true for
				// every fetched row, RemoveFromOL and FoundInOL false.
				foreach (DataRow FoundRow in myDataTable.Rows)
				{
					FoundRow["RemoveFromOC"] = true;
					FoundRow["RemoveFromOL"] = false;
					FoundRow["FoundInOL"] = false;
				}

				// Only deleted contacts, those with RecordDeletedGMT set, are additionally marked
				// RemoveFromOL.
				foreach (DataRow FoundRow in myDataTable.Select("RecordDeletedGMT Is Not Null"))
				{
					FoundRow["RemoveFromOL"] = true;
				}

				myOleDbDataAdapter.Dispose();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "GetDBContactItemsDT");
			}
			finally
			{
				if (myConnection.State != ConnectionState.Closed)
				{
					myConnection.Close();
				}
			}

			// Returned even after an error, so a caller must not assume the flag columns are
			// present.
			return myDataTable;

		} // end function GetDBContactItemsDT

		//===============================================================================================
		public DataTable GetDBNotesItemsDT(int NotesUserID)
		{
			// Same three flag columns as the appointment and contact tables, so callers can handle
			// every folder type the same way.
			DataTable myDataTable = new DataTable();

			DataColumn RemoveFrmOC;
			RemoveFrmOC = new DataColumn();
			RemoveFrmOC.DataType = System.Type.GetType("System.Boolean");
			RemoveFrmOC.AllowDBNull = false;
			RemoveFrmOC.Caption = "RemoveFromOC";
			RemoveFrmOC.ColumnName = "RemoveFromOC";
			RemoveFrmOC.DefaultValue = false;

			DataColumn RemoveFrmOL;
			RemoveFrmOL = new DataColumn();
			RemoveFrmOL.DataType = System.Type.GetType("System.Boolean");
			RemoveFrmOL.AllowDBNull = false;
			RemoveFrmOL.Caption = "RemoveFromOL";
			RemoveFrmOL.ColumnName = "RemoveFromOL";
			RemoveFrmOL.DefaultValue = false;

			DataColumn FoundInOL;
			FoundInOL = new DataColumn();
			FoundInOL.DataType = System.Type.GetType("System.Boolean");
			FoundInOL.AllowDBNull = false;
			FoundInOL.Caption = "FoundInOL";
			FoundInOL.ColumnName = "FoundInOL";
			FoundInOL.DefaultValue = false;

			// Notes use the same sync start cutoff, looked up through the notes user's name.
			DateTime SyncStartDate = getSyncStartDate(GetDBUserName(NotesUserID));
			OleDbConnection myConnection = new OleDbConnection(this.connString);

			try
			{
				// Access is limited by FolderType 'Notes'; rights granted for other folder types
				// do not bring in notes.
				string myQuery = "Select * from Tbl_Notes where UserID <> " + NotesUserID + " and UserID in (Select OtherUserID from Tbl_UserRights where FolderType='Notes' and DeleteRight=true and userID =" + NotesUserID + ") and RecordAddedGMT < #" + SyncStartDate.ToString(CultureInfo.InvariantCulture) + "#";

				myConnection.Open();
				OleDbDataAdapter myOleDbDataAdapter = new OleDbDataAdapter(myQuery, myConnection);
				myOleDbDataAdapter.Fill(myDataTable);
				myDataTable.Columns.Add(RemoveFrmOC);
				myDataTable.Columns.Add(RemoveFrmOL);
				myDataTable.Columns.Add(FoundInOL);

				// Initial marking matches the other folder types: every fetched row starts with
				// RemoveFromOC true.
				foreach (DataRow FoundRow in myDataTable.Rows)
				{
					FoundRow["RemoveFromOC"] = true;
					FoundRow["RemoveFromOL"] = false;
					FoundRow["FoundInOL"] = false;
				}

				// Deleted notes additionally get RemoveFromOL true; live notes keep the false set
				// in the previous pass.
				foreach (DataRow FoundRow in myDataTable.Select("RecordDeletedGMT Is Not Null"))
				{
					FoundRow["RemoveFromOL"] = true;
				}

				myOleDbDataAdapter.Dispose();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "GetDBNotesItemsDT");
			}
			finally
			{
				if (myConnection.State != ConnectionState.Closed)
				{
					myConnection.Close();
				}
			}

			return myDataTable;

		} // end function GetDBNotesItemsDT

		//===============================================================================================
		public DataTable GetDBTaskItemsDT(int TaskUserID)
		{
			// Task rows are processed exactly like appointment, contact and note rows, with only
			// the table name and FolderType changed.
			DataTable myDataTable = new DataTable();

			DataColumn RemoveFrmOC;
			RemoveFrmOC = new DataColumn();
			RemoveFrmOC.DataType = System.Type.GetType("System.Boolean");
			RemoveFrmOC.AllowDBNull = false;
			RemoveFrmOC.Caption = "RemoveFromOC";
			RemoveFrmOC.ColumnName = "RemoveFromOC";
			RemoveFrmOC.DefaultValue = false;

			DataColumn RemoveFrmOL;
			RemoveFrmOL = new DataColumn();
			RemoveFrmOL.DataType = System.Type.GetType("System.Boolean");
			RemoveFrmOL.AllowDBNull = false;
			RemoveFrmOL.Caption = "RemoveFromOL";
			RemoveFrmOL.ColumnName = "RemoveFromOL";
			RemoveFrmOL.DefaultValue = false;

			DataColumn FoundInOL;
			FoundInOL = new DataColumn();
			FoundInOL.DataType = System.Type.GetType("System.Boolean");
			FoundInOL.AllowDBNull = false;
			FoundInOL.Caption = "FoundInOL";
			FoundInOL.ColumnName = "FoundInOL";
			FoundInOL.DefaultValue = false;

			// The cutoff comes from the task user's name; as in the other methods it is computed
			// before the try block.
			DateTime SyncStartDate = getSyncStartDate(GetDBUserName(TaskUserID));
			OleDbConnection myConnection = new OleDbConnection(this.connString);

			try
			{
				// FolderType 'Tasks' and DeleteRight restrict which other users' tasks are
				// returned; the caller's own tasks are excluded by UserID <>.
				string myQuery = "Select * from Tbl_Task where UserID <> " + TaskUserID + " and UserID in (Select OtherUserID from Tbl_UserRights where FolderType='Tasks' and DeleteRight=true and userID =" + TaskUserID + ") and RecordAddedGMT < #" + SyncStartDate.ToString(CultureInfo.InvariantCulture) + "#";

				myConnection.Open();
				OleDbDataAdapter myOleDbDataAdapter = new OleDbDataAdapter(myQuery, myConnection);
				myOleDbDataAdapter.Fill(myDataTable);
				myDataTable.Columns.Add(RemoveFrmOC);
				myDataTable.Columns.Add(RemoveFrmOL);
				myDataTable.Columns.Add(FoundInOL);

				// Each row is marked RemoveFromOC true and the other two flags false before
				// deletion is considered.
				foreach (DataRow FoundRow in myDataTable.Rows)
				{
					FoundRow["RemoveFromOC"] = true;
					FoundRow["RemoveFromOL"] = false;
					FoundRow["FoundInOL"] = false;
				}

				// Tasks already carrying a RecordDeletedGMT are also marked RemoveFromOL.
				foreach (DataRow FoundRow in myDataTable.Select("RecordDeletedGMT Is Not Null"))
				{
					FoundRow["RemoveFromOL"] = true;
				}

				myOleDbDataAdapter.Dispose();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "GetDBTaskItemsDT");
			}
			finally
			{
				if (myConnection.State != ConnectionState.Closed)
				{
					myConnection.Close();
				}
			}

			return myDataTable;

		} // end function GetDBTaskItemsDT

		//===============================================================================================
		public DataTable GetDBGroupCalendarDT(int AppUserID)
		{
			// The group calendar table has the same flag columns but is filled by a different
			// query with no date cutoff.
			DataTable myDataTable = new DataTable();

			DataColumn RemoveFrmOC;
			RemoveFrmOC = new DataColumn();
			RemoveFrmOC.DataType = System.Type.GetType("System.Boolean");
			RemoveFrmOC.AllowDBNull = false;
			RemoveFrmOC.Caption = "RemoveFromOC";
			RemoveFrmOC.ColumnName = "RemoveFromOC";
			RemoveFrmOC.DefaultValue = false;

			DataColumn RemoveFrmOL;
			RemoveFrmOL = new DataColumn();
			RemoveFrmOL.DataType = System.Type.GetType("System.Boolean");
			RemoveFrmOL.AllowDBNull = false;
			RemoveFrmOL.Caption = "RemoveFromOL";
			RemoveFrmOL.ColumnName = "RemoveFromOL";
			RemoveFrmOL.DefaultValue = false;

			DataColumn FoundInOL;
			FoundInOL = new DataColumn();
			FoundInOL.DataType = System.Type.GetType("System.Boolean");
			FoundInOL.AllowDBNull = false;
			FoundInOL.Caption = "FoundInOL";
			FoundInOL.ColumnName = "FoundInOL";
			FoundInOL.DefaultValue = false;

			// No sync date is looked up here, so every matching appointment is returned regardless
			// of when it was added.
			OleDbConnection myConnection = new OleDbConnection(this.connString);

			try
			{
				// Unlike the other methods this includes the caller's own appointments (UserID =)
				// together with those of users the caller may delete from under FolderType
				// 'GroupCalendar'; because of the OR, a user listed in both is returned once per
				// row, not twice.
				string myQuery = "Select * from Tbl_Appointment where UserID = " + AppUserID + " or UserID in (Select OtherUserID from Tbl_UserRights where FolderType='GroupCalendar' and DeleteRight=true and userID =" + AppUserID + ")";

				myConnection.Open();
				OleDbDataAdapter myOleDbDataAdapter = new OleDbDataAdapter(myQuery, myConnection);
				myOleDbDataAdapter.Fill(myDataTable);
				myDataTable.Columns.Add(RemoveFrmOC);
				myDataTable.Columns.Add(RemoveFrmOL);
				myDataTable.Columns.Add(FoundInOL);

				// As elsewhere, every row starts with RemoveFromOC true and RemoveFromOL and
				// FoundInOL false.
				foreach (DataRow FoundRow in myDataTable.Rows)
				{
					FoundRow["RemoveFromOC"] = true;
					FoundRow["RemoveFromOL"] = false;
					FoundRow["FoundInOL"] = false;
				}

				string foundquery;

				// Rows already carrying a deletion time are marked RemoveFromOL true.
				foundquery = "RecordDeletedGMT Is Not Null";
				foreach (DataRow FoundRow in myDataTable.Select(foundquery))
				{
					FoundRow["RemoveFromOL"] = true;
				}

				// Rows without a deletion time are set to RemoveFromOC true and FoundInOL false,
				// so afterwards every row has RemoveFromOC true and FoundInOL false and only
				// RemoveFromOL separates deleted from live rows.
				foundquery = "RecordDeletedGMT Is Null";
				DataRow[] GroupCalRows = myDataTable.Select(foundquery);
				for (int x = 0; x < GroupCalRows.Length; x++)
				{
					GroupCalRows[x]["RemoveFromOC"] = true;
					GroupCalRows[x]["FoundInOL"] = false;
				}

				myOleDbDataAdapter.Dispose();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "GetDBGroupCalendarDT");
			}
			finally
			{
				if (myConnection.State != ConnectionState.Closed)
				{
					myConnection.Close();
				}
			}

			// Returns the flagged table, or an incomplete one if any step threw.
			return myDataTable;

		} // end function GetDBGroupCalendarDT


		//===============================================================================================
		public ArrayList GetDBModifiedAppointmentItems(int AppUserID)
		{
			// The result list is created first so every exit, including the early return, hands
			// back a non-null list.
			ArrayList AppointmentItems = new ArrayList();

			OleDbConnection myConnection = new OleDbConnection(this.connString);

			// getSyncDate is used here rather than getSyncStartDate, and it runs outside the try,
			// so its failures are not shown by this method's MessageBox.
			DateTime SyncDate = getSyncDate(GetDBUserName(AppUserID));
			string myQuery = "";

			try
			{
				// Only the date part is compared and it must be strictly after 1 January 1970; for
				// example a sync date of 1 January 1970 at 10:00 compares as equal and returns an
				// empty list.
				if (SyncDate.Date.CompareTo(Convert.ToDateTime("1/1/1970")) > 0)
				{
					// Selects the user's own appointments modified after the last sync that are
					// not deleted; the full DateTime, time included, is placed between #
					// delimiters.
					myQuery = "Select * from Tbl_Appointment where UserID = " + AppUserID + " and LastModifiedGMT > #" + SyncDate.ToString(CultureInfo.InvariantCulture) + "#  and RecordDeletedGMT is null";
				}
				else
				{
					// This return skips opening the connection; the finally block still runs but
					// finds the connection already Closed.
					return AppointmentItems;
				}

				myConnection.Open();
				OleDbCommand cmd = new OleDbCommand(myQuery, myConnection);
				// The reader is read forward only, one row at a time, while the connection stays
				// open.
				OleDbDataReader reader = cmd.ExecuteReader();

				ClsAppointment ThisAppointment;

				// Call Read before accessing data.
				while (reader.Read())
				{
					ThisAppointment = new ClsAppointment();

					ThisAppointment.UserID = Convert.ToInt64(reader["UserID"]);
					ThisAppointment.EntryID = Convert.ToString(reader["EntryID"]);
					// Convert.ToString turns a DBNull into an empty string, so null text columns
					// such as Subject or Body never stop the loop, unlike the numeric, date and
					// Boolean columns.
					ThisAppointment.Subject = Convert.ToString(reader["Subject"]);
					ThisAppointment.Location = Convert.ToString(reader["Location"]);
					ThisAppointment.StartDate = Convert.ToDateTime(reader["StartDate"]);
					ThisAppointment.AllDayEvent = Convert.ToBoolean(reader["AllDayEvent"]);
					ThisAppointment.BillingInformation = Convert.ToString(reader["BillingInformation"]);
					ThisAppointment.Body = Convert.ToString(reader["Body"]);
					ThisAppointment.Categories = Convert.ToString(reader["Categories"]);
					ThisAppointment.ConferenceServerAllowExternal = Convert.ToBoolean(reader["ConferenceServerAllowExternal"]);
					ThisAppointment.ConferenceServerPassword = Convert.ToString(reader["ConferenceServerPassword"]);
					ThisAppointment.Duration = Convert.ToInt32(reader["Duration"]);
					ThisAppointment.IsOnlineMeeting = Convert.ToBoolean(reader["IsOnlineMeeting"]);
					ThisAppointment.NetShowUrl = Convert.ToString(reader["NetShowUrl"]);
					ThisAppointment.Mileage = Convert.ToString(reader["Mileage"]);
					ThisAppointment.OptionalAttendees = Convert.ToString(reader["OptionalAttendees"]);
					ThisAppointment.ReminderMinutesBeforeStart = Convert.ToInt32(reader["ReminderMinutesBeforeStart"]);
					ThisAppointment.ReminderOverrideDefault = Convert.ToBoolean(reader["ReminderOverrideDefault"]);
					ThisAppointment.ReminderPlaySound = Convert.ToBoolean(reader["ReminderPlaySound"]);
					ThisAppointment.ReminderSet = Convert.ToBoolean(reader["ReminderSet"]);
					ThisAppointment.Remindersoundfile = Convert.ToString(reader["Remindersoundfile"]);
					// ReplyTime and EndDate use Convert.ToDateTime, so a null in either throws and
					// ends reading at this row.
					ThisAppointment.ReplyTime = Convert.ToDateTime(reader["ReplyTime"]);
					ThisAppointment.RequiredAttendees = Convert.ToString(reader["RequiredAttendees"]);
					ThisAppointment.BusyStatus = Convert.ToInt32(reader["BusyStatus"]);
					ThisAppointment.EndDate = Convert.ToDateTime(reader["EndDate"]);
					ThisAppointment.IsRecurring = Convert.ToBoolean(reader["IsRecurring"]);

					ThisAppointment.Importance = Convert.ToInt32(reader["Importance"]);
					ThisAppointment.NetMeetingAutoStart = Convert.ToBoolean(reader["NetMeetingAutoStart"]);
					ThisAppointment.NetMeetingDocPathName = Convert.ToString(reader["NetMeetingDocPathName"]);
					ThisAppointment.NetMeetingServer = Convert.ToString(reader["NetMeetingServer"]);
					ThisAppointment.NetMeetingType = Convert.ToInt32(reader["NetMeetingType"]);
					ThisAppointment.NetMeetingOrganizerAlias = Convert.ToString(reader["NetMeetingOrganizerAlias"]);
					ThisAppointment.MeetingStatus = Convert.ToInt32(reader["MeetingStatus"]);
					ThisAppointment.AppointmentID = Convert.ToInt32(reader["AppointmentID"]);
					// Sensitivity alone is read through Int16ConvertNull instead of a Convert
					// call.
					ThisAppointment.Sensitivity = Int16ConvertNull(reader["Sensitivity"]);

					AppointmentItems.Add(ThisAppointment);
					// Clearing the local variable leaves the object in the list, which still holds
					// its own reference.
					ThisAppointment = null;
				}

				reader.Close();

				myConnection.Close();
			}
			catch (Exception ex)
			{
				// The error is shown and rethrown, so the caller gets no partial list.
				MessageBox.Show(ex.Message, "GetDBModifiedAppointmentItems");
				throw;
			}
			finally
			{
				if (myConnection.State != ConnectionState.Closed)
				{
					myConnection.Close();
				}
			}

			// Returns ClsAppointment objects in reader order, or an empty list when the sync date
			// is not after 1970 or nothing changed.
			return AppointmentItems;
		}
	}
}
