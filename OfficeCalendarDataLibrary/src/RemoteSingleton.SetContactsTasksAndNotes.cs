/*
 * Writes a user's desktop contacts, notes and task recurrence patterns into the Tbl_Contact,
 * Tbl_Notes and Tbl_Task_Reoccurrence tables over OLE DB, using the connString field held
 * elsewhere in this partial class. Each method opens its own connection, walks the caller's list
 * and asks a Check…Exist… method whether the item is already stored. Unknown items are inserted.
 * Known contacts and notes are rewritten only when their local modification time, in UTC, is later
 * than the cutoff returned by getSyncDate for the user's name. Known task patterns are always
 * rewritten. Database errors end the run with a message box, and a finally block closes the
 * connection.
 */
namespace OfficeCalendarDataLibrary
{
	using System;
	using System.Data;
	using System.Collections;
	using System.Data.OleDb;
	using XCrypt;
	using System.Windows.Forms;

	public partial class RemoteSingleton:MarshalByRefObject 
	{
		/// <summary>
		/// Contacts are inserted through an adapter over all of this user's rows; changed contacts
		/// are updated through two narrower per-contact adapters, so one contact can cost several
		/// round trips.
		/// </summary>
		public void SetDBContactItems(int ContactUserID, ref ArrayList OutlookContactItems) 
		{
			// The connection is created outside the try so that the finally block can still see it
			// and close it when an exception ends the loop early.
			OleDbConnection myConnection = new OleDbConnection(connString);
			try 
			{
				// The user's whole contact table is loaded once, only to give NewRow the right
				// schema and to give the adapter a table to insert from; existing rows are never
				// read from this set.
				string strSQL = "Select * from Tbl_Contact where UserID = "+ContactUserID+"";
				myConnection.Open();
				OleDbDataAdapter contactsDA = new OleDbDataAdapter(strSQL,myConnection);
				// The command builder makes the INSERT that contactsDA.Update runs; without it
				// Update would have no insert command for added rows.
				OleDbCommandBuilder cb = new OleDbCommandBuilder(contactsDA);
				DataSet contactsDS  = new DataSet();
				contactsDA.Fill(contactsDS,"Table");
				
				// Each element is cast to ClsContact, so any other type in the list throws
				// InvalidCastException; that exception is not an OleDbException, so it escapes the
				// catch below.
				foreach (ClsContact oItems in OutlookContactItems)
				{
					// A true result sends the item down the update path; a false result makes a
					// new row from every mapped field.
					if (!CheckExistContactItem(oItems.UserID,oItems.EntryID))
					{
						DataRow myRow;
						myRow = contactsDS.Tables["Table"].NewRow();
						myRow["UserID"] = oItems.UserID;
						myRow["EntryID"] = oItems.EntryID;
						myRow["Account"] = oItems.Account;
						myRow["Anniversary"] = oItems.Anniversary;
						myRow["AssistantName"] = oItems.AssistantName;
						myRow["AssistantTelephoneNumber"] = oItems.AssistantTelephoneNumber;
						myRow["BillingInformation"] = oItems.BillingInformation;
						myRow["Birthday"] = oItems.Birthday;
						myRow["Body"] = oItems.Body;
						myRow["Business2TelephoneNumber"] = oItems.Business2TelephoneNumber;
						myRow["BusinessAddressStreet"] = oItems.BusinessAddressStreet;
						myRow["BusinessAddressCity"] = oItems.BusinessaddressCity;
						myRow["BusinessAddressState"] = oItems.BusinessAddressState;
						myRow["BusinessAddressCountry"] = oItems.BusinessAddressCountry;
						myRow["BusinessAddressPostalCode"] = oItems.BusinessAddressPostalCode;
						myRow["BusinessAddressPostOfficeBox"] = oItems.BusinessAddressPostOfficeBox;
						myRow["BusinessTelephoneNumber"] = oItems.BusinessTelephoneNumber;
						myRow["BusinessFaxNumber"] = oItems.BusinessFaxNumber;
						myRow["BusinessHomePage"] = oItems.BusinessHomePage;
						myRow["CallbackTelephoneNumber"] = oItems.CallbackTelephoneNumber;
						myRow["CarTelephoneNumber"] = oItems.CarTelephoneNumber;
						myRow["Categories"] = oItems.Categories;
						myRow["Contacts"] = oItems.Contacts;
						myRow["Children"] = oItems.Children;
						myRow["Companies"] = oItems.Companies;
						myRow["CompanyName"] = oItems.CompanyName;
						myRow["CompanyMainTelephoneNumber"] = oItems.CompanyMainTelephoneNumber;
						myRow["ComputerNetworkName"] = oItems.ComputerNetWorkName;
						myRow["CustomerID"] = oItems.CustomerID;
						myRow["Department"] = oItems.Department;
						myRow["Email1Address"] = oItems.Email1Address;
						myRow["Email1AddressType"] = oItems.Email1AddressType;
						myRow["Email2Address"] = oItems.Email2Address;
						myRow["Email2AddressType"] = oItems.Email2AddressType;
						myRow["Email3Address"] = oItems.Email3Address;
						myRow["Email3AddressType"] = oItems.Email3AddressType;
						myRow["FileAs"] = oItems.FileAs;
						myRow["FirstName"] = oItems.FirstName;
						myRow["FullName"] = oItems.FullName;
						myRow["FTPSite"] = oItems.FtpSite;
						myRow["Gender"] = oItems.Gender;
						myRow["GovernmentIDNumber"] = oItems.GovernmentIDNumber;
						myRow["Hobby"] = oItems.Hobby;
						myRow["Home2TelephoneNumber"] = oItems.Home2TelephoneNumber;
						myRow["HomeAddressStreet"] = oItems.HomeAddressStreet;
						myRow["HomeAddressCity"] = oItems.HomeAddressCity;
						myRow["HomeAddressState"] = oItems.HomeAddressState;
						myRow["HomeAddressPostalCode"] = oItems.HomeAddressPostalCode;
						myRow["HomeAddressCountry"] = oItems.HomeAddressCountry;
						myRow["HomeAddressPostOfficeBox"] = oItems.HomeAddressPostOfficeBox;
						myRow["HomeTelephoneNumber"] = oItems.HomeTelephoneNumber;
						myRow["HomeFaxNumber"] = oItems.HomeFaxNumber;
						myRow["Importance"] = oItems.Importance;
						myRow["Initials"] = oItems.Initials;
						myRow["InternetFreeBusyAddress"] = oItems.InternetFreeBusyAddress;
						myRow["ISDNNumber"] = oItems.IsdnNumber;
						myRow["JobTitle"] = oItems.JobTitle;
						myRow["Journal"] = oItems.Journal;
						myRow["LanguageName"] = oItems.Language;
						myRow["LastName"] = oItems.Lastname;
						// Modification times are stored in UTC so they can be compared directly
						// with the UTC sync cutoff when this contact is next seen.
						myRow["LastModifiedGMT"] = oItems.LastModificationTime.ToUniversalTime ();
						myRow["MailingAddress"] = oItems.MailingAddress;
						myRow["ManagerName"] = oItems.ManagerName;
						myRow["MiddleName"] = oItems.Middlename;
						myRow["Mileage"] = oItems.Mileage;
						myRow["MobileTelephoneNumber"] = oItems.MobileTelephoneNumber;
						myRow["NetMeetingAlias"] = oItems.NetMeetingAlias;
						myRow["NetMeetingServer"] = oItems.NetMeetingServer;
						myRow["Nickname"] = oItems.NickName;
						myRow["OfficeLocation"] = oItems.OfficeLocation;
						myRow["OrganizationalIDNumber"] = oItems.OrganizationalIDNumber;
						myRow["OtherAddressStreet"] = oItems.OtherAddressStreet;
						myRow["OtherAddressCity"] = oItems.OtherAddressCity;
						myRow["OtherAddressState"] = oItems.OtherAddressState;
						myRow["OtherAddressPostalCode"] = oItems.OtherAddressPostalCode;
						myRow["OtherAddressPostOfficeBox"] = oItems.OtherAddressPostOfficeBox;
						myRow["OtherAddressCountry"] = oItems.OtherAddressCountry;
						myRow["OtherTelephoneNumber"] = oItems.OtherTelephoneNumber;
						myRow["PagerNumber"] = oItems.PagerNumber;
						myRow["PersonalHomePage"] = oItems.PersonalHomePage;
						myRow["PrimaryTelephonenumber"] = oItems.PrimaryTelephoneNumber;
						myRow["Profession"] = oItems.Profession;
						myRow["RadioTelephoneNumber"] = oItems.RadioTelephoneNumber;
						myRow["ReferredBy"] = oItems.ReferredBy;
						myRow["SelectedMailingAddress"] = oItems.SelectedMailingAddress;
						myRow["Sensitivity"] = oItems.Sensitivity;
						myRow["OtherFaxNumber"] = oItems.OtherFaxNumber;
						myRow["Spouse"] = oItems.Spouse;
						myRow["Subject"] = oItems.Subject;
						myRow["Suffix"] = oItems.Suffix;
						myRow["TelexNumber"] = oItems.TelexNumber;
						myRow["Title"] = oItems.Title;
						myRow["TTYTDDTelephoneNumber"] = oItems.TTYTDDTelephoneNumber;
						myRow["User1"] = oItems.User1;
						myRow["User2"] = oItems.User2;
						myRow["User3"] = oItems.User3;
						myRow["User4"] = oItems.User4;
						myRow["WebPage"] = oItems.WebPage;
						// Records the moment of insertion in UTC, taken from the server clock
						// rather than from the item.
						myRow["RecordAddedGMT"] = DateTime.Now.ToUniversalTime ();

						// A single new row is added and written at once; Update sends only rows in
						// the Added or Modified state and then accepts them, so rows written in
						// earlier passes are not sent again.
						contactsDS.Tables["Table"].Rows.Add (myRow);
						contactsDA.Update (contactsDS);
						myRow = null ;
					}
					else // check last modified
					{
						string selectSQL;
						// The contact's columns are split between two SELECTs, and this first one
						// stops at LastModifiedGMT; the remaining columns are handled by the
						// second adapter further down.
						selectSQL = "Select ContactID,UserID,EntryID,Account,Anniversary,AssistantName,AssistantTelephoneNumber,BillingInformation," +
							"Birthday,Body,Business2TelephoneNumber,BusinessAddressStreet,BusinessAddressCity,BusinessAddressState,"+
							"BusinessAddressCountry,BusinessAddressPostalCode,BusinessAddressPostOfficeBox,BusinessTelephoneNumber,"+
							"BusinessFaxNumber,BusinessHomePage,CallbackTelephoneNumber,CarTelephoneNumber,Contacts,Categories,Children,Companies,"+
							"CompanyName,CompanyMainTelephoneNumber,ComputerNetworkName,CustomerID,Department,Email1Address,Email1AddressType,"+
							"Email2Address,Email2AddressType,Email3Address,Email3AddressType,FileAs,FirstName,FullName,"+
							"FTPSite,Gender,GovernmentIDNumber,Hobby,Home2TelephoneNumber,HomeAddressStreet,HomeAddressCity,"+
							"HomeAddressState,HomeAddressPostalCode,HomeAddressCountry,HomeAddressPostOfficeBox,LastModifiedGMT";

						// OLE DB binds "?" placeholders by position, so the two parameters below
						// must stay in the same order as UserID and EntryID in this WHERE clause.
						selectSQL = selectSQL +  " from Tbl_Contact where UserID = ? and EntryID = ?";
						OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(selectSQL,myConnection);
						myDataAdapter.SelectCommand.Parameters.AddWithValue("?", ContactUserID);
						// Concatenating with an empty string turns EntryID into a string, and a
						// null EntryID into an empty string, which then matches no stored row.
						myDataAdapter.SelectCommand.Parameters.AddWithValue("?", "" + oItems.EntryID);
						OleDbCommandBuilder myCommandBuilder = new OleDbCommandBuilder(myDataAdapter);
						DataSet myDataSet  = new DataSet();
						// Fill without a table name uses the default name "Table", which is the
						// name the next lines look up.
						myDataAdapter.Fill(myDataSet);
						DataRow contactRow;
						// The first matching row is the one edited; if the query returns no rows,
						// Rows[0] throws IndexOutOfRangeException, which the OleDbException catch
						// does not handle.
						contactRow = myDataSet.Tables["Table"].Rows[0];

						// The cutoff is looked up for each existing contact, so the user-name and
						// sync-date lookups run once per item rather than once per call.
						DateTime syncDate = getSyncDate(GetDBUserName(ContactUserID));
						
						// A contact is rewritten only if it changed strictly after the cutoff. For
						// example, with a cutoff of 10:00 UTC, an item modified at 10:05 UTC is
						// updated, while one modified at exactly 10:00 or earlier is left
						// unchanged.
						if (oItems.LastModificationTime.ToUniversalTime ().CompareTo (syncDate) > 0)
						{
							// BeginEdit and EndEdit group the assignments into one edit, so the
							// row is marked Modified once and Update sends a single UPDATE for it.
							contactRow.BeginEdit();
							contactRow["Account"] = oItems.Account ;
							// Anniversary and Birthday are written as strings here but as raw
							// values on insert, so the provider must convert both forms into the
							// column type.
							contactRow["Anniversary"] = oItems.Anniversary.ToString ();
							contactRow["AssistantName"] = oItems.AssistantName ;
							contactRow["AssistantTelephoneNumber"] = oItems.AssistantTelephoneNumber;
							contactRow["BillingInformation"] = oItems.BillingInformation;
							contactRow["Birthday"] = oItems.Birthday.ToString ();
							contactRow["Body"] = oItems.Body;
							contactRow["Business2TelephoneNumber"] = oItems.Business2TelephoneNumber;
							contactRow["BusinessAddressStreet"] = oItems.BusinessAddressStreet;
							contactRow["BusinessAddressCity"] = oItems.BusinessaddressCity;
							contactRow["BusinessAddressState"] = oItems.BusinessAddressState;
							contactRow["BusinessAddressCountry"] = oItems.BusinessAddressCountry;
							contactRow["BusinessAddressPostalCode"] = oItems.BusinessAddressPostalCode;
							contactRow["BusinessAddressPostOfficeBox"] = oItems.BusinessAddressPostOfficeBox;
							contactRow["BusinessTelephoneNumber"] = oItems.BusinessTelephoneNumber;
							contactRow["BusinessFaxNumber"] = oItems.BusinessFaxNumber;
							contactRow["BusinessHomePage"] = oItems.BusinessHomePage;
							contactRow["CallbackTelephoneNumber"] = oItems.CallbackTelephoneNumber;
							contactRow["CarTelephoneNumber"] = oItems.CarTelephoneNumber;
							contactRow["Contacts"] = oItems.Contacts;
							contactRow["Categories"] = oItems.Categories;
							contactRow["Children"] = oItems.Children;
							contactRow["Companies"] = oItems.Companies;
							contactRow["CompanyName"] = oItems.CompanyName;
							contactRow["CompanyMainTelephoneNumber"] = oItems.CompanyMainTelephoneNumber;
							contactRow["ComputerNetworkName"] = oItems.ComputerNetWorkName;
							contactRow["CustomerID"] = oItems.CustomerID;
							contactRow["Department"] = oItems.Department;
							contactRow["Email1Address"] = oItems.Email1Address;
							contactRow["Email1AddressType"] = oItems.Email1AddressType;
							contactRow["Email2Address"] = oItems.Email2Address;
							contactRow["Email2AddressType"] = oItems.Email2AddressType;
							contactRow["Email3Address"] = oItems.Email3Address;
							contactRow["Email3AddressType"] = oItems.Email3AddressType;
							contactRow["FileAs"] = oItems.FileAs;
							contactRow["FirstName"] = oItems.FirstName;
							contactRow["FullName"] = oItems.FullName;
							contactRow["FTPSite"] = oItems.FtpSite;
							contactRow["Gender"] = oItems.Gender;
							contactRow["GovernmentIDNumber"] = oItems.GovernmentIDNumber;
							contactRow["Hobby"] = oItems.Hobby;
							contactRow["Home2TelephoneNumber"] = oItems.Home2TelephoneNumber;
							contactRow["HomeAddressStreet"] = oItems.HomeAddressStreet;
							contactRow["HomeAddressCity"] = oItems.HomeAddressCity;
							contactRow["HomeAddressState"] = oItems.HomeAddressState;
							contactRow["HomeAddressPostalCode"] = oItems.HomeAddressPostalCode;
							contactRow["HomeAddressCountry"] = oItems.HomeAddressCountry;
							contactRow["HomeAddressPostOfficeBox"] = oItems.HomeAddressPostOfficeBox;
							// The UTC modification time is saved with the first group of columns,
							// so the new value is already stored even if the second adapter later
							// fails.
							contactRow["LastModifiedGMT"] = oItems.LastModificationTime.ToUniversalTime();
							contactRow.EndEdit();
							// This commits the first group of columns before the second SELECT
							// reads the same row again.
							myDataAdapter.Update(myDataSet);

							// Update rest of the fields
							string sSQL;
							// The identifying columns ContactID, UserID and EntryID are repeated
							// in this second list because the command builder can only generate an
							// UPDATE for a query that returns a key or unique column.
							sSQL = "Select ContactID,UserID,EntryID,HomeTelephoneNumber,HomeFaxNumber,Importance,Initials,InternetFreeBusyAddress,";
							sSQL = sSQL +  "ISDNNumber,JobTitle,Journal,LanguageName,LastName,MailingAddress,ManagerName,MiddleName,";
							sSQL = sSQL +  "Mileage,MobileTelephoneNumber,NetMeetingAlias,NetMeetingServer,";
							sSQL = sSQL +  "Nickname,OfficeLocation,OrganizationalIDNumber,OtherAddressStreet,OtherAddressCity,OtherAddressState,OtherAddressPostalCode,";
							sSQL = sSQL +  "OtherAddressPostOfficeBox,OtherAddressCountry,OtherTelephoneNumber,OtherFaxNumber,PagerNumber,PersonalHomePage,PrimaryTelephonenumber,";
							sSQL = sSQL +  "Profession,RadioTelephoneNumber,ReferredBy,SelectedMailingAddress,Sensitivity,Spouse,Subject,Suffix,";
							sSQL = sSQL +  "TelexNumber,Title,TTYTDDTelephoneNumber,User1,User2,User3,User4,";
							sSQL = sSQL +  "WebPage from Tbl_Contact where UserID = ? and EntryID = ?";
							
							// The second adapter reuses the open connection and the same
							// positional parameter order as the first one.
							OleDbDataAdapter myDataAdapter1 = new OleDbDataAdapter(sSQL,myConnection);
							myDataAdapter1.SelectCommand.Parameters.AddWithValue("?", ContactUserID);
							myDataAdapter1.SelectCommand.Parameters.AddWithValue("?", "" + oItems.EntryID);
							OleDbCommandBuilder myCommandBuilder1 = new OleDbCommandBuilder(myDataAdapter1);
							DataSet myDataSet1  = new DataSet();
							myDataAdapter1.Fill(myDataSet1,"Table");
							DataRow contactRow1;
							// This reads the row again after the first Update, so the values it
							// holds include the first group of changes.
							contactRow1 = myDataSet1.Tables["Table"].Rows[0];
							contactRow1.BeginEdit();

							contactRow1["HomeTelephoneNumber"] = oItems.HomeTelephoneNumber;
							contactRow1["HomeFaxNumber"] = oItems.HomeFaxNumber;
							contactRow1["Importance"] = oItems.Importance;
							contactRow1["Initials"] = oItems.Initials;
							contactRow1["InternetFreeBusyAddress"] = oItems.InternetFreeBusyAddress;
							contactRow1["ISDNNumber"] = oItems.IsdnNumber;
							contactRow1["JobTitle"] = oItems.JobTitle;
							contactRow1["Journal"] = oItems.Journal;
							contactRow1["LanguageName"] = oItems.Language;
							contactRow1["LastName"] = oItems.Lastname;
							contactRow1["MailingAddress"] = oItems.MailingAddress;
							contactRow1["ManagerName"] = oItems.ManagerName;
							contactRow1["MiddleName"] = oItems.Middlename;
							contactRow1["Mileage"] = oItems.Mileage;
							contactRow1["MobileTelephoneNumber"] = oItems.MobileTelephoneNumber;
							contactRow1["NetMeetingAlias"] = oItems.NetMeetingAlias;
							contactRow1["NetMeetingServer"] = oItems.NetMeetingServer;
							contactRow1["Nickname"] = oItems.NickName;
							contactRow1["OfficeLocation"] = oItems.OfficeLocation;
							contactRow1["OrganizationalIDNumber"] = oItems.OrganizationalIDNumber;
							contactRow1["OtherAddressStreet"] = oItems.OtherAddressStreet;
							contactRow1["OtherAddressCity"] = oItems.OtherAddressCity;
							contactRow1["OtherAddressState"] = oItems.OtherAddressState;
							contactRow1["OtherAddressPostalCode"] = oItems.OtherAddressPostalCode;
							contactRow1["OtherAddressPostOfficeBox"] = oItems.OtherAddressPostOfficeBox;
							contactRow1["OtherAddressCountry"] = oItems.OtherAddressCountry;
							contactRow1["OtherTelephoneNumber"] = oItems.OtherTelephoneNumber;
							contactRow1["PagerNumber"] = oItems.PagerNumber;
							contactRow1["PersonalHomePage"] = oItems.PersonalHomePage;
							contactRow1["PrimaryTelephonenumber"] = oItems.PrimaryTelephoneNumber;
							contactRow1["Profession"] = oItems.Profession;
							contactRow1["RadioTelephoneNumber"] = oItems.RadioTelephoneNumber;
							contactRow1["ReferredBy"] = oItems.ReferredBy;
							contactRow1["SelectedMailingAddress"] = oItems.SelectedMailingAddress;
							contactRow1["Sensitivity"] = oItems.Sensitivity;
							contactRow1["OtherFaxNumber"] = oItems.OtherFaxNumber;
							contactRow1["Spouse"] = oItems.Spouse;
							contactRow1["Subject"] = oItems.Subject;
							contactRow1["Suffix"] = oItems.Suffix;
							contactRow1["TelexNumber"] = oItems.TelexNumber;
							contactRow1["Title"] = oItems.Title;
							contactRow1["TTYTDDTelephoneNumber"] = oItems.TTYTDDTelephoneNumber;
							contactRow1["User1"] = oItems.User1;
							contactRow1["User2"] = oItems.User2;
							contactRow1["User3"] = oItems.User3;
							contactRow1["User4"] = oItems.User4;
							contactRow1["WebPage"] = oItems.WebPage;
							contactRow1.EndEdit();
							// The second group of columns is written in its own statement, so a
							// failure here leaves a contact half updated: the first group and
							// LastModifiedGMT are already stored.
							myDataAdapter1.Update(myDataSet1);
						}
					}
				}
				// Closing here is the normal end of a run; the finally block only acts when an
				// exception skipped this line.
				contactsDA.Dispose () ;
				myConnection.Close();
			}
			catch(OleDbException e)
			{
				// Only OLE DB errors are reported, and after the message the method returns
				// normally, so the caller cannot tell that part of the list was not stored.
				MessageBox.Show(e.Message,"SetDBContactItems");
			}
			finally
			{
				// The state check avoids closing a second time after a normal run; it still closes
				// the connection if an exception left it open.
				if (myConnection.State != ConnectionState.Closed)
				{
					myConnection.Close () ;
				}
			}
		}

		/// <summary>
		/// Notes are inserted with a parameterised INSERT command, not a DataSet, and changed notes
		/// are updated through a per-note adapter; any exception is caught and shown.
		/// </summary>
		public void SetDBNoteItems(int NoteUserID, ref ArrayList OutlookNoteItems) 
		{
			OleDbConnection myConnection = new OleDbConnection(connString);
			try 
			{
				myConnection.Open();
				// Body is assigned on the loop variable, which compiles only because ClsNotes is a
				// reference type, so the quote stripping below also changes the objects in the
				// caller's list.
				foreach (ClsNotes oItems in OutlookNoteItems) 
				{
					// Existence is checked with the item's own UserID and EntryID, not with the
					// NoteUserID argument.
					if (!CheckExistNoteItem(oItems.UserID,oItems.EntryID)) 
					{
						string strSQL = "";
						// Single quotes are removed and double quotes become spaces, so a body of
						// It's "done" is stored as Its  done followed by a space. A null body
						// skips this step and is stored as an empty string by the "" +
						// concatenation below.
						if (oItems.Body != null) 
						{
							oItems.Body = oItems.Body.Replace("'","");
							oItems.Body = oItems.Body.Replace('"',' ');
						}
						// The twelve column names must line up with the twelve "?" markers and
						// with the order of the AddWithValue calls that follow, because OLE DB
						// ignores parameter names.
						strSQL = "Insert into Tbl_Notes (UserID,EntryID,CreationTime,Body,Categories,Color,Height,";
						strSQL = strSQL + "LeftPos,TopPos,Width,LastModifiedGMT,RecordAddedGMT) ";
						strSQL = strSQL + "values(?,?,?,?,?,?,?,?,?,?,?,?)";
						
						OleDbCommand myCommand = new OleDbCommand(strSQL,myConnection);
						myCommand.Parameters.AddWithValue("?", oItems.UserID);
						myCommand.Parameters.AddWithValue("?", "" + oItems.EntryID);
						// CreationTime is sent as a string made by concatenation, so its stored
						// text follows the current culture's date format.
						myCommand.Parameters.AddWithValue("?", "" + oItems.CreationTime);
						myCommand.Parameters.AddWithValue("?", "" + oItems.Body);
						myCommand.Parameters.AddWithValue("?", "" + oItems.Categories);
						myCommand.Parameters.AddWithValue("?", oItems.Color);
						myCommand.Parameters.AddWithValue("?", oItems.Height);
						myCommand.Parameters.AddWithValue("?", oItems.Left);
						myCommand.Parameters.AddWithValue("?", oItems.Top);
						myCommand.Parameters.AddWithValue("?", oItems.Width);
						// The UTC times are sent as ToString() text in the current culture's
						// format, so the provider has to parse them back into the column type.
						myCommand.Parameters.AddWithValue("?", oItems.LastModificationTime.ToUniversalTime().ToString());
						myCommand.Parameters.AddWithValue("?", DateTime.Now.ToUniversalTime().ToString());
						// Each insert runs at once, so notes added before a failure stay in the
						// table.
						myCommand.ExecuteNonQuery();
						myCommand.Dispose ();
					}
					else 
					{
						string selectSQL;
						// NotesID is selected along with UserID and EntryID so that the command
						// builder has an identifying column from which to generate the UPDATE.
						selectSQL = "Select NotesID,UserID,EntryID,Body,Categories,Color,Height,LeftPos,TopPos,Width,LastModifiedGMT from Tbl_Notes where UserID = ? and EntryID = ?";
						OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(selectSQL,myConnection);
						myDataAdapter.SelectCommand.Parameters.AddWithValue("?", oItems.UserID);
						myDataAdapter.SelectCommand.Parameters.AddWithValue("?", "" + oItems.EntryID);
						OleDbCommandBuilder myCommandBuilder = new OleDbCommandBuilder(myDataAdapter);
						DataSet myDataSet  = new DataSet();
						// As with contacts, the unnamed Fill creates a table called "Table".
						myDataAdapter.Fill(myDataSet);

						DataRow notesRow;
						// A missing row makes Rows[0] throw; here the general Exception catch
						// reports it and stops the rest of the list.
						notesRow = myDataSet.Tables["Table"].Rows[0];
						
						DateTime syncDate = getSyncDate(GetDBUserName(NoteUserID));
						
						// This uses the same strict later-than-cutoff rule as for contacts; notes
						// changed at or before the cutoff are left as stored.
						if (oItems.LastModificationTime.ToUniversalTime ().CompareTo (syncDate) > 0)
						{
							// Quotes are stripped only when an update really happens, so stored
							// bodies stay consistent with those that were inserted.
							if (oItems.Body != null) 
							{
								oItems.Body = oItems.Body.Replace("'","");
								oItems.Body = oItems.Body.Replace('"',' ');
							}
							notesRow.BeginEdit();
							notesRow["Body"] = oItems.Body ;
							notesRow["Categories"] = oItems.Categories;
							notesRow["Color"] = oItems.Color;
							notesRow["Height"] = oItems.Height;
							notesRow["LeftPos"] = oItems.Left;
							notesRow["TopPos"] = oItems.Top;
							notesRow["Width"] = oItems.Width;
							// The stored time is replaced with the item's UTC modification time,
							// which is the value a later run compares against its cutoff.
							notesRow["LastModifiedGMT"] = oItems.LastModificationTime.ToUniversalTime();
							notesRow.EndEdit();
							// The command builder's UPDATE writes only this one modified row.
							myDataAdapter.Update(myDataSet);
						}
					}
				}
				myConnection.Close();
			}
			catch(Exception eNote)
			{
				// Any exception, including cast and index errors, is reduced to a message box, and
				// the method then returns normally.
				MessageBox.Show(eNote.Message,"SetDBNoteItems");
			}
			finally
			{
				// If an exception skipped the normal Close, the connection is closed here.
				if (myConnection.State != ConnectionState.Closed)
				{
					myConnection.Close () ;
				}
			}
		}

		/// <summary>
		/// Unlike the other two methods, this one takes the list first and the user ID second, and
		/// it updates existing patterns without comparing against a sync date.
		/// </summary>
		public void SetDBTaskRecurItems (ref ArrayList TaskRecurList, int TaskUserID)
		{
			OleDbConnection myConnection = new OleDbConnection (connString);
			try
			{
				myConnection.Open();
				// All of this user's recurrence rows are loaded once; both new rows and updated
				// rows are written through this single DataSet and adapter.
				string sSQL = "Select * from Tbl_Task_Reoccurrence where UserID = " + TaskUserID + "";
				
				OleDbDataAdapter myTaskRDA = new OleDbDataAdapter (sSQL,myConnection);
				OleDbCommandBuilder cb = new OleDbCommandBuilder (myTaskRDA);
				DataSet myTaskDS  = new DataSet ();
				myTaskRDA.Fill (myTaskDS,"Table");
				DataRow myTaskRow;
				
				foreach (ClsTaskReoccurence oTaskRecItem in TaskRecurList)
				{
					// Existence is decided by TaskID alone; UserID plays no part in the check.
					if (!CheckExistTaskRecItem(oTaskRecItem.TaskID))
					{
						myTaskRow = myTaskDS.Tables["Table"].NewRow();
						myTaskRow["TaskID"] = oTaskRecItem.TaskID;
						myTaskRow["ReocurrenceType"] = oTaskRecItem.ReocurrenceType;
						myTaskRow["Interval1"] = oTaskRecItem.Interval;
						myTaskRow["DayOfWeek"] = oTaskRecItem.DayOfWeek;
						myTaskRow["StartDate"] = oTaskRecItem.StartDate;
						myTaskRow["NoEndDate"] = oTaskRecItem.NoEndDate;
						myTaskRow["Occurrences"] = oTaskRecItem.Occurrences;
						myTaskRow["EndDate"] = oTaskRecItem.EndDate;
						myTaskRow["DayOfMonth"] = oTaskRecItem.DayOfMonth;
						myTaskRow["Instance"] = oTaskRecItem.Instance;
						myTaskRow["MonthOfYear"] = oTaskRecItem.MonthOfYear;
						myTaskRow["RegenerateNewTask"] = oTaskRecItem.RegenerateNewTask;
						// UserID comes from the method argument rather than from the item, so
						// every row written in this call belongs to TaskUserID.
						myTaskRow["UserID"] = TaskUserID;

						myTaskDS.Tables["Table"].Rows.Add(myTaskRow);
						// Update writes the new row at once and accepts it, leaving it Unchanged
						// for the later Update calls in this loop.
						myTaskRDA.Update(myTaskDS);
						myTaskRow = null;
					}
					else
					{
						DataRow myTaskRowRec;
						// The loaded row with the item's TaskID is the one updated.
						myTaskRowRec = myTaskDS.Tables["Table"].Select("TaskID = " + oTaskRecItem.TaskID)[0];
						
						myTaskRowRec["ReocurrenceType"] = oTaskRecItem.ReocurrenceType;
						myTaskRowRec["Interval1"] = oTaskRecItem.Interval;
						myTaskRowRec["DayOfWeek"] = oTaskRecItem.DayOfWeek;
						myTaskRowRec["StartDate"] = oTaskRecItem.StartDate;
						myTaskRowRec["NoEndDate"] = oTaskRecItem.NoEndDate;
						myTaskRowRec["Occurrences"] = oTaskRecItem.Occurrences;
						myTaskRowRec["EndDate"] = oTaskRecItem.EndDate;
						myTaskRowRec["DayOfMonth"] = oTaskRecItem.DayOfMonth;
						myTaskRowRec["Instance"] = oTaskRecItem.Instance;
						myTaskRowRec["MonthOfYear"] = oTaskRecItem.MonthOfYear;
						myTaskRowRec["RegenerateNewTask"] = oTaskRecItem.RegenerateNewTask;
						// Update(myTaskDS, "Table") sends only the rows that have changed, which
						// here is the single row just edited.
						myTaskRDA.Update (myTaskDS,"Table");
						myTaskRowRec = null;
					}
				}
				myTaskRDA.Dispose ();
				myConnection.Close();
			}
			catch(SystemException eTask)
			{
				// SystemException covers OLE DB, cast and index errors alike; the message is shown
				// and the rest of the list is skipped.
				MessageBox.Show(eTask.Message,"SetDBTaskRecurItems");
			}
			finally
			{
				// The connection is closed here only when an exception skipped the Close inside
				// the try.
				if (myConnection.State != ConnectionState.Closed)
				{
					myConnection.Close () ;
				}
			}
		}
	}
}
