/*
 * Reads one user's sync data from the database that connString points to and returns it as plain
 * objects or as a flagged table. Every method follows the same path: look up the user's name with
 * GetDBUserName, get that user's date with getSyncDate or getSyncStartDate, open a new
 * OleDbConnection, run a query with positional parameters, and copy each row into a new
 * ClsContact, ClsNotes or ClsAppointment, or fill a DataTable. The methods for changed items
 * compare rows against the sync date, the methods for deleted items only test RecordDeletedGMT,
 * and the appointment table method adds RemoveFromOC, RemoveFromOL and FoundInOL columns. No state
 * is shared between calls except connString; an error inside a query is shown in a message box
 * and rethrown to the caller.
 */
using System;
using System.Data ;
using System.Data.OleDb;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Xml.Serialization;
using XCrypt;

namespace OfficeCalendarDataLibrary
{
	public partial class RemoteSingleton : MarshalByRefObject 
	{
        /// <summary>
        /// Returns a ClsContact for each of this user's contacts that has not been deleted and was
        /// modified or added after the user's sync date. The result is empty when the sync date is
        /// not later than the threshold day. An error partway through reading is rethrown.
        /// </summary>
        public ArrayList GetDBModifiedContactItems(Int32 ContactUserID)
		{
            // The list is created before the try block so that both the early return and the
            // normal end return a list and never null.
            ArrayList MyArrayList = new System.Collections.ArrayList();
            // Each call builds its own connection from the shared connString, so no connection
            // object is ever shared between methods or calls.
            OleDbConnection conn = new OleDbConnection(connString);
            
            // The name lookup and the sync date lookup run outside the try block, so an exception
            // from either goes straight to the caller instead of reaching the message box below.
            DateTime MySyncDate = getSyncDate(GetDBUserName(ContactUserID));

			try
			{
                string SQLStr = "";
                // Only the date part of the sync date is compared, so a sync date that falls on
                // the threshold day itself, whatever its time of day, gives CompareTo 0 and the
                // method returns an empty list. A later day gives a positive result and the query
                // runs. Both common month/day and day/month readings parse "1/1/1970" to the same
                // day.
                if (MySyncDate.Date.CompareTo(Convert.ToDateTime("1/1/1970")) > 0)
                {
                    // A contact qualifies when either timestamp is later than the sync date. A row
                    // whose LastModifiedGMT is null can still match through RecordAddedGMT,
                    // because a comparison with null is never true in SQL.
                    SQLStr = "Select * from Tbl_Contact where UserID = ? and ((LastModifiedGMT > ?) or (RecordAddedGMT > ?)) and RecordDeletedGMT is null";
                }
                else
                {
                    // This returns from inside the try block before the connection is opened, so
                    // the finally block finds the connection already Closed and does nothing.
                    return MyArrayList;
                }

                // The connection is opened only after a query has been chosen, so the early return
                // above never opens a connection.
                conn.Open();
				OleDbCommand cmdReadData= new OleDbCommand(SQLStr,conn);
                // OLE DB binds the ? placeholders by position and ignores these names, so the
                // three Add calls must stay in the same order as the placeholders in SQLStr.
                cmdReadData.Parameters.Add("@UserID", OleDbType.Integer).Value = ContactUserID;
                cmdReadData.Parameters.Add("@LastModifiedGMT", OleDbType.Date).Value = MySyncDate;
                // The sync date is bound a second time because the second ? (RecordAddedGMT) needs
                // its own parameter even though it has the same value.
                cmdReadData.Parameters.Add("@RecordAddedGMT", OleDbType.Date).Value = MySyncDate;
				OleDbDataReader dtrReader; 
				dtrReader = cmdReadData.ExecuteReader();
				
				// Each Read moves to the next matching row. When the query matches nothing, the
				// loop body never runs and an empty list is returned.
				while (dtrReader.Read()) 
				{
					// A new object is created for every row, so each list entry is a separate
					// contact and nothing is carried over from the previous row.
					ClsContact MyClsContact = new ClsContact();
					
					// Most text and date columns go through ConvertNull. The casts then require
					// the returned object to be of exactly the cast type, otherwise the cast
					// throws; the error is shown in a box and rethrown to the caller.
					MyClsContact.Account = (string)ConvertNull(dtrReader["Account"]);
					MyClsContact.Anniversary = (DateTime)ConvertNull(dtrReader["Anniversary"]);
					MyClsContact.AssistantName = (string)ConvertNull(dtrReader["AssistantName"]);
					MyClsContact.AssistantTelephoneNumber= (string)ConvertNull(dtrReader["AssistantTelephoneNumber"]);
					MyClsContact.BillingInformation = (string)ConvertNull(dtrReader["BillingInformation"]);
					MyClsContact.Birthday = (DateTime)ConvertNull(dtrReader["Birthday"]);
					MyClsContact.Body = (String)ConvertNull(dtrReader["Body"]);
					MyClsContact.Business2TelephoneNumber = (string)ConvertNull(dtrReader["Business2TelephoneNumber"]);
					MyClsContact.BusinessaddressCity = (string)ConvertNull(dtrReader["BusinessAddressCity"]);
					MyClsContact.BusinessAddressCountry = (string)ConvertNull(dtrReader["BusinessAddressCountry"]);
					MyClsContact.BusinessAddressPostalCode = (string)ConvertNull(dtrReader["BusinessAddressPostalCode"]);
					MyClsContact.BusinessAddressPostOfficeBox = (string)ConvertNull(dtrReader["BusinessAddressPostOfficeBox"]);
					MyClsContact.BusinessAddressState = (string)ConvertNull(dtrReader["BusinessAddressState"]);
					MyClsContact.BusinessAddressStreet = (string)ConvertNull(dtrReader["BusinessAddressStreet"]);
					MyClsContact.BusinessFaxNumber = (string)ConvertNull(dtrReader["BusinessFaxNumber"]);
					MyClsContact.BusinessHomePage = (string)ConvertNull(dtrReader["BusinessHomePage"]);
					MyClsContact.BusinessTelephoneNumber = (string)ConvertNull(dtrReader["BusinessTelephoneNumber"]);
					MyClsContact.CallbackTelephoneNumber= (string)ConvertNull(dtrReader["CallbackTelephoneNumber"]);
					MyClsContact.CarTelephoneNumber = (string)ConvertNull(dtrReader["CarTelephoneNumber"]);
					MyClsContact.Contacts = (String)ConvertNull(dtrReader["Contacts"]);
					MyClsContact.Categories = (String)ConvertNull(dtrReader["Categories"]);
					MyClsContact.Companies = (String)ConvertNull(dtrReader["Companies"]);
					MyClsContact.Children = (string)ConvertNull(dtrReader["Children"]);
					MyClsContact.CompanyMainTelephoneNumber = (string)ConvertNull(dtrReader["CompanyMainTelephoneNumber"]);
					MyClsContact.CompanyName = (string)ConvertNull(dtrReader["CompanyName"]);
					MyClsContact.ComputerNetWorkName = (string)ConvertNull(dtrReader["ComputerNetworkName"]);
					MyClsContact.CustomerID = (string)ConvertNull(dtrReader["CustomerID"]);
					MyClsContact.Department = (string)ConvertNull(dtrReader["Department"]);
					MyClsContact.Email1Address = (string)ConvertNull(dtrReader["Email1Address"]);
					MyClsContact.Email1AddressType = (string)ConvertNull(dtrReader["Email1AddressType"]);
					MyClsContact.Email2Address = (string)ConvertNull(dtrReader["Email2Address"]);
					MyClsContact.Email2AddressType = (string)ConvertNull(dtrReader["Email2AddressType"]);
					MyClsContact.Email3Address = (string)ConvertNull(dtrReader["Email3Address"]);
					MyClsContact.Email3AddressType = (string)ConvertNull(dtrReader["Email3AddressType"]);
					MyClsContact.FileAs = (string)ConvertNull(dtrReader["FileAs"]);
					MyClsContact.FirstName = (String)ConvertNull(dtrReader["FirstName"]);
					MyClsContact.FtpSite = (String)ConvertNull(dtrReader["FTPSite"]);
					MyClsContact.FullName = (String)ConvertNull(dtrReader["FullName"]);
					// Gender, Importance, SelectedMailingAddress and Sensitivity are read through
					// Int16ConvertNull, so these numeric fields do not use the object cast that
					// the text columns use.
					MyClsContact.Gender = Int16ConvertNull(dtrReader["Gender"]);
					MyClsContact.GovernmentIDNumber = (string)ConvertNull(dtrReader["GovernmentIDNumber"]);
					MyClsContact.Hobby = (string)ConvertNull(dtrReader["Hobby"]);
					MyClsContact.Home2TelephoneNumber = (string)ConvertNull(dtrReader["Home2TelephoneNumber"]);
					MyClsContact.HomeAddressCity = (string)ConvertNull(dtrReader["HomeAddressCity"]);
					MyClsContact.HomeAddressCountry = (string)ConvertNull(dtrReader["HomeAddressCountry"]);
					MyClsContact.HomeAddressPostalCode = (string)ConvertNull(dtrReader["HomeAddressPostalCode"]);
					MyClsContact.HomeAddressPostOfficeBox = (string)ConvertNull(dtrReader["HomeAddressPostalCode"]);					
					MyClsContact.HomeAddressPostOfficeBox = (string)ConvertNull(dtrReader["HomeAddressPostOfficeBox"]); 
					MyClsContact.HomeAddressState = (string)ConvertNull(dtrReader["HomeAddressState"]);
					MyClsContact.HomeAddressStreet = (string)ConvertNull(dtrReader["HomeAddressStreet"]);
					MyClsContact.HomeFaxNumber = (string)ConvertNull(dtrReader["HomeFaxNumber"]);
					MyClsContact.HomeTelephoneNumber = (string)ConvertNull(dtrReader["HomeTelephoneNumber"]);
					MyClsContact.Importance = Int16ConvertNull(dtrReader["Importance"]);
					MyClsContact.Initials = (string)ConvertNull(dtrReader["Initials"]);
					MyClsContact.InternetFreeBusyAddress = (string)ConvertNull(dtrReader["InternetFreeBusyAddress"]);
					MyClsContact.IsdnNumber = (string)ConvertNull(dtrReader["ISDNNumber"]);
					MyClsContact.JobTitle = (string)ConvertNull(dtrReader["JobTitle"]);
					// The Journal flag is converted by BoolConvertNull and not cast, which fits a
					// Boolean property.
					MyClsContact.Journal = BoolConvertNull(dtrReader["Journal"]);
					// The column name here differs from the property name: LanguageName is read
					// into Language.
					MyClsContact.Language = (string)ConvertNull(dtrReader["LanguageName"]);
					MyClsContact.Lastname = (string)ConvertNull(dtrReader["LastName"]);
					MyClsContact.MailingAddress = (string)ConvertNull(dtrReader["MailingAddress"]);
					MyClsContact.ManagerName = (string)ConvertNull(dtrReader["ManagerName"]);
					MyClsContact.Middlename = (string)ConvertNull(dtrReader["MiddleName"]);
					MyClsContact.Mileage = (String)ConvertNull(dtrReader["Mileage"]);
					MyClsContact.MobileTelephoneNumber = (string)ConvertNull(dtrReader["MobileTelephoneNumber"]);
					MyClsContact.NetMeetingAlias = (string)ConvertNull(dtrReader["NetMeetingAlias"]);
					MyClsContact.NetMeetingServer = (string)ConvertNull(dtrReader["NetMeetingServer"]);
					MyClsContact.NickName= (String)ConvertNull(dtrReader["NickName"]);
					MyClsContact.OfficeLocation= (String)ConvertNull(dtrReader["OfficeLocation"]);
					MyClsContact.OrganizationalIDNumber = (string)ConvertNull(dtrReader["OrganizationalIDNumber"]);
					MyClsContact.OtherAddressCity = (string)ConvertNull(dtrReader["OtherAddressCity"]);
					MyClsContact.OtherAddressCountry = (string)ConvertNull(dtrReader["OtherAddressCountry"]);
					MyClsContact.OtherAddressPostalCode = (string)ConvertNull(dtrReader["OtherAddressPostalCode"]);
					MyClsContact.OtherAddressPostOfficeBox = (string)ConvertNull(dtrReader["OtherAddressPostOfficeBox"]);
					MyClsContact.OtherAddressState = (string)ConvertNull(dtrReader["OtherAddressState"]);
					MyClsContact.OtherAddressStreet = (string)ConvertNull(dtrReader["OtherAddressStreet"]);
					MyClsContact.OtherFaxNumber = (string)ConvertNull(dtrReader["OtherFaxNumber"]);
					MyClsContact.OtherTelephoneNumber = (string)ConvertNull(dtrReader["OtherTelephoneNumber"]);
					MyClsContact.PagerNumber= (string)ConvertNull(dtrReader["PagerNumber"]);
					MyClsContact.PersonalHomePage= (String)ConvertNull(dtrReader["PersonalHomePage"]);
					MyClsContact.PrimaryTelephoneNumber = (string)ConvertNull(dtrReader["PrimaryTelephoneNumber"]);
					MyClsContact.Profession = (string)ConvertNull(dtrReader["Profession"]);
					MyClsContact.RadioTelephoneNumber = (string)ConvertNull(dtrReader["RadioTelephoneNumber"]);
					MyClsContact.ReferredBy = (string)ConvertNull(dtrReader["ReferredBy"]);
					MyClsContact.SelectedMailingAddress = Int16ConvertNull(dtrReader["SelectedMailingAddress"]);
					MyClsContact.Sensitivity = Int16ConvertNull(dtrReader["Sensitivity"]);
					MyClsContact.Spouse = (string)ConvertNull(dtrReader["Spouse"]);
					MyClsContact.Subject = (String)ConvertNull(dtrReader["Subject"]);
					MyClsContact.Suffix = (string)ConvertNull(dtrReader["Suffix"]);
					MyClsContact.TelexNumber = (string)ConvertNull(dtrReader["TelexNumber"]);
					MyClsContact.Title = (string)ConvertNull(dtrReader["Title"]);
					MyClsContact.TTYTDDTelephoneNumber = (string)ConvertNull(dtrReader["TTYTDDTelephoneNumber"]);
					MyClsContact.User1 = (string)ConvertNull(dtrReader["User1"]);
					MyClsContact.User2 = (string)ConvertNull(dtrReader["User2"]);
					MyClsContact.User3 = (string)ConvertNull(dtrReader["User3"]);
					MyClsContact.User4 = (string)ConvertNull(dtrReader["User4"]);
					MyClsContact.WebPage = (string)ConvertNull(dtrReader["WebPage"]);
					// UserID is read back as a 64-bit value through Int64ConvertNull, although the
					// query parameter was bound as a 32-bit integer.
					MyClsContact.UserID = Int64ConvertNull(dtrReader["UserID"]);
                    // EntryID is copied so the caller can match this row to the corresponding item
                    // on the other side of the sync.
                    MyClsContact.EntryID = (string)ConvertNull(dtrReader["EntryID"]);
                    
                    // The list is untyped, so callers must cast each element back to ClsContact.
                    MyArrayList.Add(MyClsContact);
                    // Clearing the local variable only drops this reference; the list still holds
                    // the contact.
                    MyClsContact = null;
				} 

				// The reader is closed before the connection, since the connection is in use until
				// its open reader is closed.
				dtrReader.Close();
                conn.Close();
			}
			catch (Exception ex) 
			{ 
				// The error is shown on this process's UI and rethrown, so the caller gets no
				// partial list.
				MessageBox.Show(ex.Message, "GetDBModifiedContactItems");
				throw;
			}
			finally
            {
                //Ensure that for any reason the connection is closed, this will happen
                if (conn.State != System.Data.ConnectionState.Closed)
                {
                    // This closes the connection on every path that leaves it open, including a
                    // failure in ExecuteReader or in the mapping loop.
                    conn.Close();
                }
            }
            
            // Reached only when no error occurred; an error is shown in a box and rethrown to the
            // caller.
            return MyArrayList;
		}
        /// <summary>
        /// Returns a ClsNotes for each of this user's notes that has not been deleted and was
        /// modified after the sync date. It follows the same early return and error handling as
        /// GetDBModifiedContactItems.
        /// </summary>
        public ArrayList GetDBModifiedNoteItems(Int32 NoteUserID)
		{
            ArrayList MyArrayList = new System.Collections.ArrayList();
            OleDbConnection conn = new OleDbConnection(connString);
            // As with contacts, this lookup sits outside the try block, so a failure in it reaches
            // the caller directly.
            DateTime MySyncDate = getSyncDate(GetDBUserName(NoteUserID));
            string SQLStr = "";
			try
			{
                // The same date-only threshold test as for contacts: a sync date that is not on a
                // later day than the threshold day returns an empty list without opening the
                // connection.
                if (MySyncDate.Date.CompareTo(Convert.ToDateTime("1/1/1970")) > 0)
                    SQLStr = "Select * from Tbl_Notes where UserID = ? and LastModifiedGMT > ?  and RecordDeletedGMT is null";
                else
                    return MyArrayList;

                // Opening happens here, after the early-return test, so a user without a usable
                // sync date never causes a connection to open.
                conn.Open();
				OleDbCommand cmdReadData= new OleDbCommand(SQLStr,conn);
                // The two Add calls follow the order of the two ? placeholders; OLE DB matches
                // them by position, not by name.
                cmdReadData.Parameters.Add("@UserID", OleDbType.Integer).Value = NoteUserID;
                // Unlike the contact query, only LastModifiedGMT is tested, so a note whose
                // LastModifiedGMT is null is never returned by this method.
                cmdReadData.Parameters.Add("@LastModifiedGMT", OleDbType.Date).Value = MySyncDate;
				OleDbDataReader dtrReader; 
				dtrReader = cmdReadData.ExecuteReader();
				
				// One ClsNotes is built per matching row, and rows come in whatever order the
				// database returns them.
				while (dtrReader.Read()) 
				{
					ClsNotes MyClsNotes = new ClsNotes();

					// UserID and the geometry and colour fields use Convert.ToInt32 directly. A
					// DBNull in any of them throws; the error is shown in a box and rethrown to the
					// caller.
					MyClsNotes.UserID = System.Convert.ToInt32(dtrReader["UserID"]);
					// EntryID, Body, Categories and CreationTime go through ConvertNull, so they
					// follow the same null handling as the contact fields.
					MyClsNotes.EntryID = (string)ConvertNull(dtrReader["EntryID"]);
					MyClsNotes.Body = (string)ConvertNull(dtrReader["Body"]);
					MyClsNotes.Categories = (string)ConvertNull(dtrReader["Categories"]);
					MyClsNotes.CreationTime = (DateTime)ConvertNull(dtrReader["CreationTime"]);
					MyClsNotes.Color = System.Convert.ToInt32(dtrReader["Color"]);
					MyClsNotes.Height = System.Convert.ToInt32(dtrReader["Height"]);
					MyClsNotes.Width = System.Convert.ToInt32(dtrReader["Width"]);
					// The database stores the position in the columns LeftPos and TopPos, which
					// are read into the Left and Top properties.
					MyClsNotes.Left = System.Convert.ToInt32(dtrReader["LeftPos"]);
					MyClsNotes.Top = System.Convert.ToInt32(dtrReader["TopPos"]);
            
					// Callers receive an untyped list and must cast each element to ClsNotes.
					MyArrayList.Add(MyClsNotes);
                    MyClsNotes = null;
				} 

				// The reader is closed before the connection, the same order used in the other
				// readers here.
				dtrReader.Close();
                conn.Close();
			}
			catch (Exception ex) 
			{ 
				// The error is shown in a box and rethrown to the caller.
				MessageBox.Show(ex.Message, "GetDBModifiedNoteItems");
				throw;
			}
			finally
            {
                //Ensure that for any reason the connection is closed, this will happen
                if (conn.State != System.Data.ConnectionState.Closed)
                {
                    // This runs on the exception path to close a connection that was opened but
                    // never reached the close in the try block.
                    conn.Close();
                }
            }
            
            // The caller gets an empty list when the sync date fails the threshold test.
            return MyArrayList;
		}
        /// <summary>
        /// Returns a ClsAppointment for each of this user's appointments that has a
        /// RecordDeletedGMT value, whenever that value was set.
        /// </summary>
        public ArrayList GetDBDeletedAppointmentItems(Int32 AppUserID)
		{
			ArrayList MyArrayList = new System.Collections.ArrayList();
            OleDbConnection conn = new OleDbConnection(connString);
            
            // This lookup runs outside the try block, so any exception it throws reaches the
            // caller before the query starts.
            DateTime MySyncDate = getSyncDate(GetDBUserName(AppUserID));

			try
			{
                // The query takes no date parameter, so every appointment this user has marked
                // deleted is returned on every call.
                string SQLStr = "Select * from Tbl_Appointment where UserID = ? and RecordDeletedGMT is not null";

                conn.Open();
				OleDbCommand cmdReadData= new OleDbCommand(SQLStr,conn);
                // The only placeholder is the user ID, bound by position.
                cmdReadData.Parameters.Add("@UserID", OleDbType.Integer).Value = AppUserID;
				OleDbDataReader dtrReader; 
				dtrReader = cmdReadData.ExecuteReader();
				
				// The loop maps each deleted row into a new ClsAppointment.
				while (dtrReader.Read()) 
				{
					ClsAppointment MyClsAppointment = new ClsAppointment();
					
					// Here the columns are read with System.Convert and not with ConvertNull.
					// Convert.ToString turns a DBNull into an empty string, while ToDateTime,
					// ToBoolean, ToInt32 and ToInt64 throw on DBNull, which ends the read at that
					// row.
					MyClsAppointment.UserID = System.Convert.ToInt64(dtrReader["UserID"]);
					MyClsAppointment.EntryID= System.Convert.ToString(dtrReader["EntryID"]);
					MyClsAppointment.Subject = System.Convert.ToString(dtrReader["Subject"]);
					MyClsAppointment.Location = System.Convert.ToString(dtrReader["Location"]);
					// StartDate, ReplyTime and EndDate must hold values in every deleted row; a
					// null in any of them throws and sends the method to the catch.
					MyClsAppointment.StartDate = System.Convert.ToDateTime(dtrReader["StartDate"]);
					// Each Boolean column here goes through Convert.ToBoolean, so a null in any
					// flag column stops the read at that row.
					MyClsAppointment.AllDayEvent = System.Convert.ToBoolean(dtrReader["AllDayEvent"]);
					MyClsAppointment.BillingInformation = System.Convert.ToString(dtrReader["BillingInformation"]);
					MyClsAppointment.Body = System.Convert.ToString(dtrReader["Body"]);
					MyClsAppointment.Categories = System.Convert.ToString(dtrReader["Categories"]);
					MyClsAppointment.ConferenceServerAllowExternal = System.Convert.ToBoolean(dtrReader["ConferenceServerAllowExternal"]);
					// The password is copied as stored, through Convert.ToString, into the
					// returned object.
					MyClsAppointment.ConferenceServerPassword = System.Convert.ToString(dtrReader["ConferenceServerPassword"]);
					// Duration and ReminderMinutesBeforeStart are numeric fields read with
					// Convert.ToInt32, so each must be non-null and must fit in a 32-bit integer.
					MyClsAppointment.Duration = System.Convert.ToInt32(dtrReader["Duration"]);
					MyClsAppointment.IsOnlineMeeting = System.Convert.ToBoolean(dtrReader["IsOnlineMeeting"]);
					MyClsAppointment.NetShowUrl = System.Convert.ToString(dtrReader["NetShowUrl"]);
					MyClsAppointment.Mileage = System.Convert.ToString(dtrReader["Mileage"]);
					MyClsAppointment.OptionalAttendees = System.Convert.ToString(dtrReader["OptionalAttendees"]);
					MyClsAppointment.ReminderMinutesBeforeStart = System.Convert.ToInt32(dtrReader["ReminderMinutesBeforeStart"]);
					MyClsAppointment.ReminderOverrideDefault = System.Convert.ToBoolean(dtrReader["ReminderOverrideDefault"]);
					MyClsAppointment.ReminderPlaySound = System.Convert.ToBoolean(dtrReader["ReminderPlaySound"]);
					MyClsAppointment.ReminderSet = System.Convert.ToBoolean(dtrReader["ReminderSet"]);
					MyClsAppointment.Remindersoundfile = System.Convert.ToString(dtrReader["Remindersoundfile"]);
					MyClsAppointment.ReplyTime = System.Convert.ToDateTime(dtrReader["ReplyTime"]);
					MyClsAppointment.RequiredAttendees = System.Convert.ToString(dtrReader["RequiredAttendees"]);
					MyClsAppointment.BusyStatus = System.Convert.ToInt32(dtrReader["BusyStatus"]);
					MyClsAppointment.EndDate = System.Convert.ToDateTime(dtrReader["EndDate"]);
					MyClsAppointment.IsRecurring = System.Convert.ToBoolean(dtrReader["IsRecurring"]);
					MyClsAppointment.Importance = System.Convert.ToInt32(dtrReader["Importance"]); // instance as per exchange
					MyClsAppointment.NetMeetingAutoStart = System.Convert.ToBoolean(dtrReader["NetMeetingAutoStart"]);
					MyClsAppointment.NetMeetingDocPathName = System.Convert.ToString(dtrReader["NetMeetingDocPathName"]);
					MyClsAppointment.NetMeetingServer = System.Convert.ToString(dtrReader["NetMeetingServer"]);
					MyClsAppointment.NetMeetingType = System.Convert.ToInt32(dtrReader["NetMeetingType"]);
					MyClsAppointment.NetMeetingOrganizerAlias = System.Convert.ToString(dtrReader["NetMeetingOrganizerAlias"]);
					MyClsAppointment.MeetingStatus = System.Convert.ToInt32(dtrReader["MeetingStatus"]);
					// AppointmentID is the table's own integer key, carried so the caller can
					// refer back to the row; EntryID above is the text identifier.
					MyClsAppointment.AppointmentID = System.Convert.ToInt32(dtrReader["AppointmentID"]);
					// Sensitivity is the only field in this mapping read through a null-handling
					// helper, Int16ConvertNull.
					MyClsAppointment.Sensitivity = Int16ConvertNull(dtrReader["Sensitivity"]);

					// Callers cast each element of the untyped list back to ClsAppointment.
					MyArrayList.Add(MyClsAppointment);
                    MyClsAppointment = null;
				} 

				// The reader is closed first, then the connection; the finally block covers the
				// case where these lines are skipped.
				dtrReader.Close();
                conn.Close();
			}
			catch (Exception ex) 
			{ 
				// The error is displayed and rethrown to the caller.
				MessageBox.Show(ex.Message, "GetDBDeletedAppointmentItems");
				throw;
			}
			finally
			{
				//Ensure that for any reason the connection is closed, this will happen
				if (conn.State != System.Data.ConnectionState.Closed)
				{
					// This closes the connection if the failure happened after Open, for example
					// in ExecuteReader or during the mapping.
					conn.Close();
				}
			}
            
			// The list is empty when the user has no deleted appointments.
			return MyArrayList;
		}
        /// <summary>
        /// Returns a ClsContact for each of this user's contacts marked deleted. Each row is mapped
        /// field by field in the same way as in GetDBModifiedContactItems.
        /// </summary>
        public ArrayList GetDBDeletedContactItems(Int32 ContactUserID)
        {
            ArrayList MyArrayList = new System.Collections.ArrayList();
            OleDbConnection conn = new OleDbConnection(connString);

            // As in the other methods, this lookup sits outside the try block, so a failure in it
            // reaches the caller.
            DateTime MySyncDate = getSyncDate(GetDBUserName(ContactUserID));

            try
            {
                // There is no date filter, so every deleted contact of the user is returned on
                // each call, not only those deleted since the last sync.
                string SQLStr = "Select * from Tbl_Contact where UserID = ? and RecordDeletedGMT is not null ";

                conn.Open();
                OleDbCommand cmdReadData = new OleDbCommand(SQLStr, conn);
                // The user ID is the only bound value and matches the single ? placeholder by
                // position.
                cmdReadData.Parameters.Add("@UserID", OleDbType.Integer).Value = ContactUserID;
                OleDbDataReader dtrReader;
                dtrReader = cmdReadData.ExecuteReader();

                // Each deleted row becomes a new ClsContact; an empty result leaves the list
                // empty.
                while (dtrReader.Read())
                {
                    ClsContact MyClsContact = new ClsContact();

                    // The casts on ConvertNull's result require it to return the cast type; any
                    // other value throws; the error is shown in a box and rethrown to the caller.
                    MyClsContact.Account = (string)ConvertNull(dtrReader["Account"]);
                    MyClsContact.Anniversary = (DateTime)ConvertNull(dtrReader["Anniversary"]);
                    MyClsContact.AssistantName = (string)ConvertNull(dtrReader["AssistantName"]);
                    MyClsContact.AssistantTelephoneNumber = (string)ConvertNull(dtrReader["AssistantTelephoneNumber"]);
                    MyClsContact.BillingInformation = (string)ConvertNull(dtrReader["BillingInformation"]);
                    MyClsContact.Birthday = (DateTime)ConvertNull(dtrReader["Birthday"]);
                    MyClsContact.Body = (String)ConvertNull(dtrReader["Body"]);
                    MyClsContact.Business2TelephoneNumber = (string)ConvertNull(dtrReader["Business2TelephoneNumber"]);
                    MyClsContact.BusinessaddressCity = (string)ConvertNull(dtrReader["BusinessAddressCity"]);
                    MyClsContact.BusinessAddressCountry = (string)ConvertNull(dtrReader["BusinessAddressCountry"]);
                    MyClsContact.BusinessAddressPostalCode = (string)ConvertNull(dtrReader["BusinessAddressPostalCode"]);
                    MyClsContact.BusinessAddressPostOfficeBox = (string)ConvertNull(dtrReader["BusinessAddressPostOfficeBox"]);
                    MyClsContact.BusinessAddressState = (string)ConvertNull(dtrReader["BusinessAddressState"]);
                    MyClsContact.BusinessAddressStreet = (string)ConvertNull(dtrReader["BusinessAddressStreet"]);
                    MyClsContact.BusinessFaxNumber = (string)ConvertNull(dtrReader["BusinessFaxNumber"]);
                    MyClsContact.BusinessHomePage = (string)ConvertNull(dtrReader["BusinessHomePage"]);
                    MyClsContact.BusinessTelephoneNumber = (string)ConvertNull(dtrReader["BusinessTelephoneNumber"]);
                    MyClsContact.CallbackTelephoneNumber = (string)ConvertNull(dtrReader["CallbackTelephoneNumber"]);
                    MyClsContact.CarTelephoneNumber = (string)ConvertNull(dtrReader["CarTelephoneNumber"]);
                    MyClsContact.Contacts = (String)ConvertNull(dtrReader["Contacts"]);
                    MyClsContact.Categories = (String)ConvertNull(dtrReader["Categories"]);
                    MyClsContact.Companies = (String)ConvertNull(dtrReader["Companies"]);
                    MyClsContact.Children = (string)ConvertNull(dtrReader["Children"]);
                    MyClsContact.CompanyMainTelephoneNumber = (string)ConvertNull(dtrReader["CompanyMainTelephoneNumber"]);
                    MyClsContact.CompanyName = (string)ConvertNull(dtrReader["CompanyName"]);
                    MyClsContact.ComputerNetWorkName = (string)ConvertNull(dtrReader["ComputerNetworkName"]);
                    MyClsContact.CustomerID = (string)ConvertNull(dtrReader["CustomerID"]);
                    MyClsContact.Department = (string)ConvertNull(dtrReader["Department"]);
                    MyClsContact.Email1Address = (string)ConvertNull(dtrReader["Email1Address"]);
                    MyClsContact.Email1AddressType = (string)ConvertNull(dtrReader["Email1AddressType"]);
                    MyClsContact.Email2Address = (string)ConvertNull(dtrReader["Email2Address"]);
                    MyClsContact.Email2AddressType = (string)ConvertNull(dtrReader["Email2AddressType"]);
                    MyClsContact.Email3Address = (string)ConvertNull(dtrReader["Email3Address"]);
                    MyClsContact.Email3AddressType = (string)ConvertNull(dtrReader["Email3AddressType"]);
                    MyClsContact.FileAs = (string)ConvertNull(dtrReader["FileAs"]);
                    MyClsContact.FirstName = (String)ConvertNull(dtrReader["FirstName"]);
                    MyClsContact.FtpSite = (String)ConvertNull(dtrReader["FTPSite"]);
                    MyClsContact.FullName = (String)ConvertNull(dtrReader["FullName"]);
                    // The numeric fields are read through Int16ConvertNull, as in the
                    // modified-contacts mapping.
                    MyClsContact.Gender = Int16ConvertNull(dtrReader["Gender"]);
                    MyClsContact.GovernmentIDNumber = (string)ConvertNull(dtrReader["GovernmentIDNumber"]);
                    MyClsContact.Hobby = (string)ConvertNull(dtrReader["Hobby"]);
                    MyClsContact.Home2TelephoneNumber = (string)ConvertNull(dtrReader["Home2TelephoneNumber"]);
                    MyClsContact.HomeAddressCity = (string)ConvertNull(dtrReader["HomeAddressCity"]);
                    MyClsContact.HomeAddressCountry = (string)ConvertNull(dtrReader["HomeAddressCountry"]);
                    MyClsContact.HomeAddressPostalCode = (string)ConvertNull(dtrReader["HomeAddressPostalCode"]);
                    MyClsContact.HomeAddressPostOfficeBox = (string)ConvertNull(dtrReader["HomeAddressPostalCode"]);
                    MyClsContact.HomeAddressPostOfficeBox = (string)ConvertNull(dtrReader["HomeAddressPostOfficeBox"]);
                    MyClsContact.HomeAddressState = (string)ConvertNull(dtrReader["HomeAddressState"]);
                    MyClsContact.HomeAddressStreet = (string)ConvertNull(dtrReader["HomeAddressStreet"]);
                    MyClsContact.HomeFaxNumber = (string)ConvertNull(dtrReader["HomeFaxNumber"]);
                    MyClsContact.HomeTelephoneNumber = (string)ConvertNull(dtrReader["HomeTelephoneNumber"]);
                    MyClsContact.Importance = Int16ConvertNull(dtrReader["Importance"]);
                    MyClsContact.Initials = (string)ConvertNull(dtrReader["Initials"]);
                    MyClsContact.InternetFreeBusyAddress = (string)ConvertNull(dtrReader["InternetFreeBusyAddress"]);
                    MyClsContact.IsdnNumber = (string)ConvertNull(dtrReader["ISDNNumber"]);
                    MyClsContact.JobTitle = (string)ConvertNull(dtrReader["JobTitle"]);
                    MyClsContact.Journal = BoolConvertNull(dtrReader["Journal"]);
                    // The LanguageName column is read into the Language property, as in the other
                    // contact mapping.
                    MyClsContact.Language = (string)ConvertNull(dtrReader["LanguageName"]);
                    MyClsContact.Lastname = (string)ConvertNull(dtrReader["LastName"]);
                    MyClsContact.MailingAddress = (string)ConvertNull(dtrReader["MailingAddress"]);
                    MyClsContact.ManagerName = (string)ConvertNull(dtrReader["ManagerName"]);
                    MyClsContact.Middlename = (string)ConvertNull(dtrReader["MiddleName"]);
                    MyClsContact.Mileage = (String)ConvertNull(dtrReader["Mileage"]);
                    MyClsContact.MobileTelephoneNumber = (string)ConvertNull(dtrReader["MobileTelephoneNumber"]);
                    MyClsContact.NetMeetingAlias = (string)ConvertNull(dtrReader["NetMeetingAlias"]);
                    MyClsContact.NetMeetingServer = (string)ConvertNull(dtrReader["NetMeetingServer"]);
                    MyClsContact.NickName = (String)ConvertNull(dtrReader["NickName"]);
                    MyClsContact.OfficeLocation = (String)ConvertNull(dtrReader["OfficeLocation"]);
                    MyClsContact.OrganizationalIDNumber = (string)ConvertNull(dtrReader["OrganizationalIDNumber"]);
                    MyClsContact.OtherAddressCity = (string)ConvertNull(dtrReader["OtherAddressCity"]);
                    MyClsContact.OtherAddressCountry = (string)ConvertNull(dtrReader["OtherAddressCountry"]);
                    MyClsContact.OtherAddressPostalCode = (string)ConvertNull(dtrReader["OtherAddressPostalCode"]);
                    MyClsContact.OtherAddressPostOfficeBox = (string)ConvertNull(dtrReader["OtherAddressPostOfficeBox"]);
                    MyClsContact.OtherAddressState = (string)ConvertNull(dtrReader["OtherAddressState"]);
                    MyClsContact.OtherAddressStreet = (string)ConvertNull(dtrReader["OtherAddressStreet"]);
                    MyClsContact.OtherFaxNumber = (string)ConvertNull(dtrReader["OtherFaxNumber"]);
                    MyClsContact.OtherTelephoneNumber = (string)ConvertNull(dtrReader["OtherTelephoneNumber"]);
                    MyClsContact.PagerNumber = (string)ConvertNull(dtrReader["PagerNumber"]);
                    MyClsContact.PersonalHomePage = (String)ConvertNull(dtrReader["PersonalHomePage"]);
                    MyClsContact.PrimaryTelephoneNumber = (string)ConvertNull(dtrReader["PrimaryTelephoneNumber"]);
                    MyClsContact.Profession = (string)ConvertNull(dtrReader["Profession"]);
                    MyClsContact.RadioTelephoneNumber = (string)ConvertNull(dtrReader["RadioTelephoneNumber"]);
                    MyClsContact.ReferredBy = (string)ConvertNull(dtrReader["ReferredBy"]);
                    MyClsContact.SelectedMailingAddress = Int16ConvertNull(dtrReader["SelectedMailingAddress"]);
                    MyClsContact.Sensitivity = Int16ConvertNull(dtrReader["Sensitivity"]);
                    MyClsContact.Spouse = (string)ConvertNull(dtrReader["Spouse"]);
                    MyClsContact.Subject = (String)ConvertNull(dtrReader["Subject"]);
                    MyClsContact.Suffix = (string)ConvertNull(dtrReader["Suffix"]);
                    MyClsContact.TelexNumber = (string)ConvertNull(dtrReader["TelexNumber"]);
                    MyClsContact.Title = (string)ConvertNull(dtrReader["Title"]);
                    MyClsContact.TTYTDDTelephoneNumber = (string)ConvertNull(dtrReader["TTYTDDTelephoneNumber"]);
                    MyClsContact.User1 = (string)ConvertNull(dtrReader["User1"]);
                    MyClsContact.User2 = (string)ConvertNull(dtrReader["User2"]);
                    MyClsContact.User3 = (string)ConvertNull(dtrReader["User3"]);
                    MyClsContact.User4 = (string)ConvertNull(dtrReader["User4"]);
                    MyClsContact.WebPage = (string)ConvertNull(dtrReader["WebPage"]);
                    // UserID is read as a 64-bit value through Int64ConvertNull, the same as in
                    // the modified-contacts path.
                    MyClsContact.UserID = Int64ConvertNull(dtrReader["UserID"]);
                    MyClsContact.EntryID = (string)ConvertNull(dtrReader["EntryID"]); 

                    // Callers cast each element of the untyped list to ClsContact.
                    MyArrayList.Add(MyClsContact);
                    MyClsContact = null;
                }

                // The reader is closed before the connection; the finally block handles the case
                // where these lines are not reached.
                dtrReader.Close();
                conn.Close();
            }
            catch (Exception ex)
            {
                // The error is displayed and rethrown, so the caller gets no partial list.
                MessageBox.Show(ex.Message, "GetDBDeletedContactItems");
                throw;
            }
            finally
            {
                //Ensure that for any reason the connection is closed, this will happen
                if (conn.State != System.Data.ConnectionState.Closed)
                {
                    // This closes a connection left open by a failure after Open.
                    conn.Close();
                }
            }

            // Returned after finally, so callers never receive null.
            return MyArrayList;
        }
        /// <summary>
        /// Returns a ClsNotes for each of this user's notes that has a RecordDeletedGMT value, with
        /// no date filter.
        /// </summary>
        public ArrayList GetDBDeletedNoteItems(Int32 NoteUserID)
		{
			ArrayList MyArrayList = new System.Collections.ArrayList();
            OleDbConnection conn = new OleDbConnection(connString);
            // This runs outside the try block, so an exception from the name or date lookup goes
            // to the caller.
            DateTime MySyncDate = getSyncDate(GetDBUserName(NoteUserID));
			try
			{
                // Every deleted note of the user matches, whenever it was deleted, because only
                // the RecordDeletedGMT column is tested.
                string SQLStr = "Select * from Tbl_Notes where UserID = ? and RecordDeletedGMT is not null";
                conn.Open();
				OleDbCommand cmdReadData= new OleDbCommand(SQLStr,conn);
                // The single ? placeholder is bound by position to the user ID.
                cmdReadData.Parameters.Add("@UserID", OleDbType.Integer).Value = NoteUserID;
				OleDbDataReader dtrReader; 
				dtrReader = cmdReadData.ExecuteReader();
				
				while (dtrReader.Read()) 
				{
					// A new ClsNotes is created for each row, so list entries are never shared.
					ClsNotes MyClsNote = new ClsNotes();

					// As in the modified-notes mapping, the integer columns use Convert.ToInt32
					// directly, so a DBNull in any of them throws and stops the read at that row.
					MyClsNote.UserID = System.Convert.ToInt32(dtrReader["UserID"]);
					MyClsNote.EntryID = (string)ConvertNull(dtrReader["EntryID"]);
					MyClsNote.Body = (string)ConvertNull(dtrReader["Body"]);
					MyClsNote.Categories = (string)ConvertNull(dtrReader["Categories"]);
					MyClsNote.CreationTime = (DateTime)ConvertNull(dtrReader["CreationTime"]);
					MyClsNote.Color = System.Convert.ToInt32(dtrReader["Color"]);
					MyClsNote.Height = System.Convert.ToInt32(dtrReader["Height"]);
					MyClsNote.Width = System.Convert.ToInt32(dtrReader["Width"]);
					// The LeftPos and TopPos columns are read into the Left and Top properties.
					MyClsNote.Left = System.Convert.ToInt32(dtrReader["LeftPos"]);
					MyClsNote.Top = System.Convert.ToInt32(dtrReader["TopPos"]);
            
					// Callers cast each element back to ClsNotes.
					MyArrayList.Add(MyClsNote);
					MyClsNote = null;
				} 

				// The reader is closed before the connection; the finally block covers the paths
				// that skip these lines.
				dtrReader.Close();
                conn.Close();
			}
			catch (Exception ex) 
			{ 
				// The error is shown in a box and rethrown to the caller.
				MessageBox.Show(ex.Message, "GetDBDeletedNoteItems");
				throw;
			}
			finally
			{
				//Ensure that for any reason the connection is closed, this will happen
				if (conn.State != System.Data.ConnectionState.Closed)
				{
					// This closes the connection when an exception left it open after Open.
					conn.Close();
				}
			}
            
			// Returns an empty list when nothing matches.
			return MyArrayList;
		}
       /// <summary>
       /// Returns this user's appointments added before getSyncStartDate as a DataTable. Three
       /// Boolean columns are appended after the fill: every row starts with RemoveFromOC true,
       /// rows already marked deleted also get RemoveFromOL true, and FoundInOL stays false for the
       /// caller to set.
       /// </summary>
       public DataTable GetOwnerDBAppointmentItemsDT(Int32 AppUserID)
		{
            #region "Ajust Dataset"
            // The table is created before the try block; a failed query is rethrown.
            DataTable MyDatatable = new DataTable();
            DataColumn RemoveFromOCColumn = new DataColumn();
            // The three flag columns are Boolean, do not allow nulls and default to false, so a
            // row added later without setting them still holds false and never DBNull.
            RemoveFromOCColumn.DataType = System.Type.GetType("System.Boolean");
            RemoveFromOCColumn.AllowDBNull = false;
            RemoveFromOCColumn.Caption = "RemoveFromOC";
            RemoveFromOCColumn.ColumnName = "RemoveFromOC";
            // These column objects are only defined here; they are attached after Fill, which puts
            // them at the end of the table, after every database column.
            RemoveFromOCColumn.DefaultValue = false;

            DataColumn RemoveFromOLColumn = new DataColumn();
            RemoveFromOLColumn.DataType = System.Type.GetType("System.Boolean");
            RemoveFromOLColumn.AllowDBNull = false;
            RemoveFromOLColumn.Caption = "RemoveFromOL";
            RemoveFromOLColumn.ColumnName = "RemoveFromOL";
            RemoveFromOLColumn.DefaultValue = false;

            DataColumn FoundInOLColumn = new DataColumn();
            FoundInOLColumn.DataType = System.Type.GetType("System.Boolean");
            FoundInOLColumn.AllowDBNull = false;
            FoundInOLColumn.Caption = "FoundInOL";
            FoundInOLColumn.ColumnName = "FoundInOL";
            FoundInOLColumn.DefaultValue = false;
            #endregion
            // The cutoff is read from getSyncStartDate and not from getSyncDate. This call sits
            // outside the try block, so a failure in it reaches the caller.
            DateTime SyncStartDate = getSyncStartDate(GetDBUserName(AppUserID));
            // The connection is created after the column definitions and before the try block, so
            // the finally block can always test its state.
            OleDbConnection conn = new OleDbConnection(connString);
			try
			{
				// Only rows with RecordAddedGMT strictly earlier than the cutoff are returned; a
				// null RecordAddedGMT fails the comparison and the row is left out. Deleted rows
				// are not filtered out here.
				string SQLStr = "Select * from Tbl_Appointment where UserID = ? AND RecordAddedGMT < ?";

				conn.Open();
				// The adapter uses the already opened connection, so Fill leaves it open and the
				// explicit Close below is still needed.
				OleDbDataAdapter DataAdapter = new OleDbDataAdapter(SQLStr, conn); 
				// Both placeholders are bound by position: user ID first, then the cutoff date.
				DataAdapter.SelectCommand.Parameters.Add("@UserID", OleDbType.Integer).Value = AppUserID;
				DataAdapter.SelectCommand.Parameters.Add("@RecordAddedGMT", OleDbType.Date).Value = SyncStartDate;
				// Fill builds the table's columns from the query result, so the column names match
				// Tbl_Appointment and the later Select can refer to RecordDeletedGMT.
				DataAdapter.Fill(MyDatatable);

                //Add Column for Delete
                MyDatatable.Columns.Add(RemoveFromOCColumn);
                // When a column with a default is added to a table that already has rows, those
                // rows receive the default value, so every row holds false before the loop runs.
                MyDatatable.Columns.Add(RemoveFromOLColumn);
                // FoundInOL is added last, so the three flags always follow the database columns
                // in the same order.
                MyDatatable.Columns.Add(FoundInOLColumn);
                
                //Intialize values to be false , and will be changed later
                //Assume that all records will be removed later
                foreach(DataRow CRow in MyDatatable.Rows)
                {
                    // Every fetched row is marked for removal from OC. For example, with three
                    // rows of which one has RecordDeletedGMT set, all three leave this loop with
                    // RemoveFromOC true and the other two flags false.
                    CRow["RemoveFromOC"] = true;
                    CRow["RemoveFromOL"] = false; //Will changed if a very OWNER OL id was found in OL later
                    // Resetting FoundInOL here keeps every row at false until the caller records a
                    // match.
                    CRow["FoundInOL"] = false;
                }
                
                //This cols will be set when appropriate 
                foreach(DataRow CRow in MyDatatable.Select ("RecordDeletedGMT Is Not Null" ))// -- assumptions : all deletd records has been removedd from OL 
                {
                    // In the three-row example, only the row with a RecordDeletedGMT value reaches
                    // here and ends with RemoveFromOL true as well as RemoveFromOC true. The
                    // Select expression throws if the table has no RecordDeletedGMT column.
                    CRow["RemoveFromOL"] = true;
                }
                //FoundInOL will be marked when match is found
				DataAdapter.Dispose();

                // The connection is closed only after the flags have been set, because all flag
                // work happens on the in-memory table after Fill.
                conn.Close();
			}
			catch (Exception ex) 
			{ 
				// The error is displayed and rethrown to the caller.
				MessageBox.Show(ex.Message, "GetOwnerDBAppointmentItemsDT");
				throw;
			}
            finally
            {
                //Ensure that for any reason the connection is closed, this will happen
                if (conn.State != System.Data.ConnectionState.Closed)
                {
                    // This closes the connection when Fill or one of the flag steps threw after
                    // Open.
                    conn.Close();
                }
            }

            
            // The caller receives the table with its three flag columns.
            return MyDatatable;
		}

    }


}
