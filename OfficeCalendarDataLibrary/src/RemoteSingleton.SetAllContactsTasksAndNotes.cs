/*
 * Writes three kinds of client-side records into OLE DB tables: contacts into Tbl_Contact, notes
 * into Tbl_Notes and task recurrence patterns into Tbl_Task_Reoccurrence. Each method opens its
 * own connection from connString, walks the supplied ArrayList and, for every item, either inserts
 * a new row or rewrites the matching one. Contacts and notes are rewritten only when the item's
 * last-modification time, converted to UTC, is later than the sync date from getSyncDate;
 * recurrence rows are always rewritten. Every write is committed as soon as it is made. A database
 * error stops the remaining items and is shown in a message box.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Collections;
using System.Windows.Forms;


namespace OfficeCalendarDataLibrary
{
	public partial class RemoteSingleton : MarshalByRefObject
	{
		/// <summary>
		/// Inserts each contact that CheckExistContactItem does not find for its UserID and
		/// EntryID. Otherwise it updates the stored row in two column batches, but only when the
		/// contact changed after the sync date. The username only selects the sync date; stored
		/// rows are keyed by each contact's own UserID.
		/// </summary>
		public void SetAllDBContactItems(ref System.Collections.ArrayList OutlookContactItems, string username)
		{
			// The connection is created outside the try so the finally block can close it whatever
			// happens inside.
			OleDbConnection oleDBConn = new OleDbConnection(connString);
			try
			{
				string sql;
				sql = "Select * from Tbl_Contact";
				// Opened explicitly so Fill and Update leave it open for the whole loop instead of
				// opening and closing it on every call.
				oleDBConn.Open();
				// Loading all of Tbl_Contact gives the DataTable the table's full column set,
				// which NewRow below relies on, and lets the command builder derive the INSERT
				// used by objAccess.Update.
				OleDbDataAdapter objAccess = new OleDbDataAdapter(sql, oleDBConn);
				OleDbCommandBuilder objBuild = new OleDbCommandBuilder(objAccess);
				DataSet data = new DataSet();
				// The rows loaded here stay unchanged, so later Update calls on this DataSet send
				// only the rows added in the loop.
				objAccess.Fill(data, "Table");
				// Read once per call, so every contact in the list is compared against the same
				// sync date.
				DateTime dtSync = this.getSyncDate(username);

				// Each ArrayList element is cast to ClsContact; any other element type throws
				// InvalidCastException, which the OleDbException handler below does not catch.
				foreach(ClsContact objContact in OutlookContactItems)
				{
					// The existence test is a separate call rather than a search of the loaded
					// DataSet, and it alone decides between inserting a fresh row and updating the
					// stored one.
					if (!CheckExistContactItem(objContact.UserID, objContact.EntryID))
					{
						DataRow dataContact = data.Tables["Table"].NewRow();
						dataContact["UserID"] = objContact.UserID;
						dataContact["EntryID"] = objContact.EntryID;

						dataContact["Account"] = objContact.Account;
						dataContact["Anniversary"] = objContact.Anniversary;
						dataContact["AssistantName"] = objContact.AssistantName;
						dataContact["AssistantTelephoneNumber"] = objContact.AssistantTelephoneNumber;
						dataContact["BillingInformation"] = objContact.BillingInformation;
						dataContact["Birthday"] = objContact.Birthday;
						dataContact["Body"] = objContact.Body;
						dataContact["Business2TelephoneNumber"] = objContact.Business2TelephoneNumber;
						dataContact["BusinessAddressStreet"] = objContact.BusinessAddressStreet;
						dataContact["BusinessAddressCity"] = objContact.BusinessaddressCity;
						dataContact["BusinessAddressState"] = objContact.BusinessAddressState;
						dataContact["BusinessAddressCountry"] = objContact.BusinessAddressCountry;
						dataContact["BusinessAddressPostalCode"] = objContact.BusinessAddressPostalCode;
						dataContact["BusinessAddressPostOfficeBox"] = objContact.BusinessAddressPostOfficeBox;
						dataContact["BusinessTelephoneNumber"] = objContact.BusinessTelephoneNumber;
						dataContact["BusinessFaxNumber"] = objContact.BusinessFaxNumber;
						dataContact["BusinessHomePage"] = objContact.BusinessHomePage;
						dataContact["CallbackTelephoneNumber"] = objContact.CallbackTelephoneNumber;
						dataContact["CarTelephoneNumber"] = objContact.CarTelephoneNumber;
						dataContact["Categories"] = objContact.Categories;
						dataContact["Contacts"] = objContact.Contacts;
						dataContact["Children"] = objContact.Children;
						dataContact["Companies"] = objContact.Companies;			
						dataContact["CompanyName"] = objContact.CompanyName;
						dataContact["CompanyMainTelephoneNumber"] = objContact.CompanyMainTelephoneNumber;
						dataContact["ComputerNetworkName"] = objContact.ComputerNetWorkName;
						dataContact["CustomerID"] = objContact.CustomerID;
						dataContact["Department"] = objContact.Department;
						dataContact["Email1Address"] = objContact.Email1Address;
						dataContact["Email1AddressType"] = objContact.Email1AddressType;
						dataContact["Email2Address"] = objContact.Email2Address;
						dataContact["Email2AddressType"] = objContact.Email2AddressType;
						dataContact["Email3Address"] = objContact.Email3Address;
						dataContact["Email3AddressType"] = objContact.Email3AddressType;
						dataContact["FileAs"] = objContact.FileAs;
						dataContact["FirstName"] = objContact.FirstName;
						dataContact["FullName"] = objContact.FullName;
						dataContact["FTPSite"] = objContact.FtpSite;
						dataContact["Gender"] = objContact.Gender;
						dataContact["GovernmentIDNumber"] = objContact.GovernmentIDNumber;
						dataContact["Hobby"] = objContact.Hobby;
						dataContact["Home2TelephoneNumber"] = objContact.Home2TelephoneNumber;
						dataContact["HomeAddressStreet"] = objContact.HomeAddressStreet;
						dataContact["HomeAddressCity"] = objContact.HomeAddressCity;
						dataContact["HomeAddressState"] = objContact.HomeAddressState;
						dataContact["HomeAddressPostalCode"] = objContact.HomeAddressPostalCode;
						dataContact["HomeAddressCountry"] = objContact.HomeAddressCountry;
						dataContact["HomeAddressPostOfficeBox"] = objContact.HomeAddressPostOfficeBox;
						dataContact["HomeTelephoneNumber"] = objContact.HomeTelephoneNumber;
						dataContact["HomeFaxNumber"] = objContact.HomeFaxNumber;
						dataContact["Importance"] = objContact.Importance;
						dataContact["Initials"] = objContact.Initials;
						dataContact["InternetFreeBusyAddress"] = objContact.InternetFreeBusyAddress ;
						dataContact["ISDNNumber"] = objContact.IsdnNumber;
						dataContact["JobTitle"] = objContact.JobTitle;
						dataContact["Journal"] = objContact.Journal;
						dataContact["LanguageName"] = objContact.Language;
						dataContact["LastName"] = objContact.Lastname;
						dataContact["LastModifiedGMT"] = objContact.LastModificationTime.ToUniversalTime();
						dataContact["MailingAddress"] = objContact.MailingAddress;
						dataContact["ManagerName"] = objContact.ManagerName;
						dataContact["MiddleName"] = objContact.Middlename;
						dataContact["Mileage"] = objContact.Mileage;
						dataContact["MobileTelephoneNumber"] = objContact.MobileTelephoneNumber;
						dataContact["NetMeetingAlias"] = objContact.NetMeetingAlias;
						dataContact["NetMeetingServer"] = objContact.NetMeetingServer;
						dataContact["Nickname"] = objContact.NickName;
						dataContact["OfficeLocation"] = objContact.OfficeLocation;
						dataContact["OrganizationalIDNumber"] = objContact.OrganizationalIDNumber;
						dataContact["OtherAddressStreet"] = objContact.OtherAddressStreet;
						dataContact["OtherAddressCity"] = objContact.OtherAddressCity;
						dataContact["OtherAddressState"] = objContact.OtherAddressState;
						dataContact["OtherAddressPostalCode"] = objContact.OtherAddressPostalCode;
						dataContact["OtherAddressPostOfficeBox"] = objContact.OtherAddressPostOfficeBox;
						dataContact["OtherAddressCountry"] = objContact.OtherAddressCountry;
						dataContact["OtherTelephoneNumber"] = objContact.OtherTelephoneNumber;
						dataContact["PagerNumber"] = objContact.PagerNumber;
						dataContact["PersonalHomePage"] = objContact.PersonalHomePage;
						dataContact["PrimaryTelephonenumber"] = objContact.PrimaryTelephoneNumber;
						dataContact["Profession"] = objContact.Profession;
						dataContact["RadioTelephoneNumber"] = objContact.RadioTelephoneNumber;
						dataContact["ReferredBy"] = objContact.ReferredBy;
						dataContact["SelectedMailingAddress"] = objContact.SelectedMailingAddress;
						dataContact["Sensitivity"] = objContact.Sensitivity;
						dataContact["OtherFaxNumber"] = objContact.OtherFaxNumber;
						dataContact["Spouse"] = objContact.Spouse;
						dataContact["Subject"] = objContact.Subject;
						dataContact["Suffix"] = objContact.Suffix;
						dataContact["TelexNumber"] = objContact.TelexNumber;
						dataContact["Title"] = objContact.Title;
						dataContact["TTYTDDTelephoneNumber"] = objContact.TTYTDDTelephoneNumber;
						dataContact["User1"] = objContact.User1;
						dataContact["User2"] = objContact.User2;
						dataContact["User3"] = objContact.User3;
						dataContact["User4"] = objContact.User4;
						dataContact["WebPage"] = objContact.WebPage;							
                        // Set only on insert; the update branch never touches RecordAddedGMT, so
                        // the column keeps the time the row was first written.
                        dataContact["RecordAddedGMT"] = System.DateTime.Now.ToUniversalTime();
						data.Tables["Table"].Rows.Add(dataContact);
						// Update runs once per new contact and accepts the row once it succeeds.
						// For example, when two new contacts arrive in one call, the second Update
						// sends only the second INSERT, not the first one again.
						objAccess.Update(data);
						dataContact = null;
					}
					else
					{
						string querysql;
						// The update path reads the row back in two column batches. This first
						// SELECT covers Account through HomeAddressPostOfficeBox plus
						// LastModifiedGMT, and its command builder can only write the columns
						// listed here.
						querysql = "Select ContactID,UserID,EntryID,Account,Anniversary,AssistantName,AssistantTelephoneNumber,BillingInformation,";
                        querysql += "Birthday,Body,Business2TelephoneNumber,BusinessAddressStreet,BusinessAddressCity,BusinessAddressState,";
                        querysql += "BusinessAddressCountry,BusinessAddressPostalCode,BusinessAddressPostOfficeBox,BusinessTelephoneNumber,";
                        querysql += "BusinessFaxNumber,BusinessHomePage,CallbackTelephoneNumber,CarTelephoneNumber,Contacts,Categories,Children,Companies,";
                        querysql += "CompanyName,CompanyMainTelephoneNumber,ComputerNetworkName,CustomerID,Department,Email1Address,Email1AddressType,";
                        querysql += "Email2Address,Email2AddressType,Email3Address,Email3AddressType,FileAs,FirstName,FullName,";
                        querysql += "FTPSite,Gender,GovernmentIDNumber,Hobby,Home2TelephoneNumber,HomeAddressStreet,HomeAddressCity,";
                        querysql += "HomeAddressState,HomeAddressPostalCode,HomeAddressCountry,HomeAddressPostOfficeBox,LastModifiedGMT";
						querysql += " from Tbl_Contact where UserID = ? and EntryID = ?";
						OleDbDataAdapter queryAccess = new OleDbDataAdapter(querysql, oleDBConn);
						// OLE DB binds the ? placeholders by position, so the UserID parameter
						// must be added before the EntryID one.
						queryAccess.SelectCommand.Parameters.AddWithValue("?", objContact.UserID);
						queryAccess.SelectCommand.Parameters.AddWithValue("?", Convert.ToString(objContact.EntryID));
						OleDbCommandBuilder queryBuild = new OleDbCommandBuilder(queryAccess);
						DataSet queryData = new DataSet();
						// Fill without a table name creates a table called Table, which is the
						// name read on the next line.
						queryAccess.Fill(queryData);
						// Rows[0] expects the row that CheckExistContactItem just found; if the
						// query returns none, an IndexOutOfRangeException escapes the
						// OleDbException handler.
						DataRow dataContact = queryData.Tables["Table"].Rows[0];
						
						// Only contacts modified strictly after the sync date are written back,
						// and CompareTo compares ticks regardless of DateTimeKind. For example, a
						// contact modified at 09:00 local time in a UTC+2 zone becomes 07:00 and
						// is written only if dtSync is earlier; an equal time is skipped.
						if (objContact.LastModificationTime.ToUniversalTime().CompareTo(dtSync) > 0)
						{
							// BeginEdit and EndEdit group the assignments so the row becomes
							// Modified once, and Update then sends a single UPDATE for it.
							dataContact.BeginEdit();
							dataContact["Account"] = objContact.Account;
							dataContact["Anniversary"] = objContact.Anniversary.ToString();
							dataContact["AssistantName"] = objContact.AssistantName;
							dataContact["AssistantTelephoneNumber"] = objContact.AssistantTelephoneNumber;
							dataContact["BillingInformation"] = objContact.BillingInformation ;
							dataContact["Birthday"] = objContact.Birthday.ToString();
							dataContact["Body"] = objContact.Body;
							dataContact["Business2TelephoneNumber"] = objContact.Business2TelephoneNumber;
							dataContact["BusinessAddressStreet"] = objContact.BusinessAddressStreet;
							dataContact["BusinessAddressCity"] = objContact.BusinessaddressCity;
							dataContact["BusinessAddressState"] = objContact.BusinessAddressState;
							dataContact["BusinessAddressCountry"] = objContact.BusinessAddressCountry;
							dataContact["BusinessAddressPostalCode"] = objContact.BusinessAddressPostalCode;
							dataContact["BusinessAddressPostOfficeBox"] = objContact.BusinessAddressPostOfficeBox;
							dataContact["BusinessTelephoneNumber"] = objContact.BusinessTelephoneNumber;
							dataContact["BusinessFaxNumber"] = objContact.BusinessFaxNumber ;
							dataContact["BusinessHomePage"] = objContact.BusinessHomePage ;
							dataContact["CallbackTelephoneNumber"] = objContact.CallbackTelephoneNumber;
							dataContact["CarTelephoneNumber"] = objContact.CarTelephoneNumber;
							dataContact["Contacts"] = objContact.Contacts ;
							dataContact["Categories"] = objContact.Categories ;
							dataContact["Children"] = objContact.Children;
							dataContact["Companies"] = objContact.Companies ;			
							dataContact["CompanyName"] = objContact.CompanyName ;
							dataContact["CompanyMainTelephoneNumber"] = objContact.CompanyMainTelephoneNumber ;
							dataContact["ComputerNetworkName"] = objContact.ComputerNetWorkName ;
							dataContact["CustomerID"] = objContact.CustomerID;
							dataContact["Department"] = objContact.Department ;
							dataContact["Email1Address"] = objContact.Email1Address;
							dataContact["Email1AddressType"] = objContact.Email1AddressType;
							dataContact["Email2Address"] = objContact.Email2Address;
							dataContact["Email2AddressType"] = objContact.Email2AddressType;
							dataContact["Email3Address"] = objContact.Email3Address;
							dataContact["Email3AddressType"] = objContact.Email3AddressType;
							dataContact["FileAs"] = objContact.FileAs;
							dataContact["FirstName"] = objContact.FirstName ;
							dataContact["FullName"] = objContact.FullName;
							dataContact["FTPSite"] = objContact.FtpSite;
							dataContact["Gender"] = objContact.Gender;
							dataContact["GovernmentIDNumber"] = objContact.GovernmentIDNumber ;
							dataContact["Hobby"] = objContact.Hobby;
							dataContact["Home2TelephoneNumber"] = objContact.Home2TelephoneNumber ;
							dataContact["HomeAddressStreet"] = objContact.HomeAddressStreet;
							dataContact["HomeAddressCity"] = objContact.HomeAddressCity;
							dataContact["HomeAddressState"] = objContact.HomeAddressState;
							dataContact["HomeAddressPostalCode"] = objContact.HomeAddressPostalCode;
							dataContact["HomeAddressCountry"] = objContact.HomeAddressCountry;
							dataContact["HomeAddressPostOfficeBox"] = objContact.HomeAddressPostOfficeBox;
							// LastModifiedGMT belongs only to this first batch, so it is refreshed
							// here before the second batch is written.
							dataContact["LastModifiedGMT"] = objContact.LastModificationTime.ToUniversalTime();
							dataContact.EndEdit();
							// The first batch is committed on its own. If the second batch then
							// fails, these columns stay updated while the remaining columns keep
							// their old values.
							queryAccess.Update(queryData);
							//início do segundo volume de campos
							querysql = "Select ContactID,UserID,EntryID,HomeTelephoneNumber,HomeFaxNumber,Importance,Initials,InternetFreeBusyAddress,";
							querysql += "ISDNNumber,JobTitle,Journal,LanguageName,LastName,MailingAddress,ManagerName,MiddleName,";
							querysql += "Mileage,MobileTelephoneNumber,NetMeetingAlias,NetMeetingServer,";
							querysql += "Nickname,OfficeLocation,OrganizationalIDNumber,OtherAddressStreet,OtherAddressCity,OtherAddressState,OtherAddressPostalCode,";
							querysql += "OtherAddressPostOfficeBox,OtherAddressCountry,OtherTelephoneNumber,OtherFaxNumber,PagerNumber,PersonalHomePage,PrimaryTelephonenumber,";
							querysql += "Profession,RadioTelephoneNumber,ReferredBy,SelectedMailingAddress,Sensitivity,Spouse,Subject,Suffix,";
							querysql += "TelexNumber,Title,TTYTDDTelephoneNumber,User1,User2,User3,User4,";
							querysql += "WebPage from Tbl_Contact where UserID = ? and EntryID = ?";
							
							OleDbDataAdapter queryAccess2 = new OleDbDataAdapter(querysql, oleDBConn);
							queryAccess2.SelectCommand.Parameters.AddWithValue("?", objContact.UserID);
							queryAccess2.SelectCommand.Parameters.AddWithValue("?", Convert.ToString(objContact.EntryID));
							OleDbCommandBuilder queryBuild2 = new OleDbCommandBuilder(queryAccess2);
							DataSet queryData2 = new DataSet();
							// The table is named explicitly here, matching the name the default
							// Fill above produces.
							queryAccess2.Fill(queryData2, "Table");
							// The row is still found because the first batch did not change UserID
							// or EntryID.
							DataRow dataContact2 = queryData2.Tables["Table"].Rows[0];

							dataContact2.BeginEdit();
							dataContact2["HomeTelephoneNumber"] = objContact.HomeTelephoneNumber;
							dataContact2["HomeFaxNumber"] = objContact.HomeFaxNumber ;
							dataContact2["Importance"] = objContact.Importance ;
							dataContact2["Initials"] = objContact.Initials ;
							dataContact2["InternetFreeBusyAddress"] = objContact.InternetFreeBusyAddress ;
							dataContact2["ISDNNumber"] = objContact.IsdnNumber;
							dataContact2["JobTitle"] = objContact.JobTitle;
							dataContact2["Journal"] = objContact.Journal;
							dataContact2["LanguageName"] = objContact.Language;
							dataContact2["LastName"] = objContact.Lastname;
							dataContact2["MailingAddress"] = objContact.MailingAddress;
							dataContact2["ManagerName"] = objContact.ManagerName;
							dataContact2["MiddleName"] = objContact.Middlename;
							dataContact2["Mileage"] = objContact.Mileage;
							dataContact2["MobileTelephoneNumber"] = objContact.MobileTelephoneNumber;
							dataContact2["NetMeetingAlias"] = objContact.NetMeetingAlias;
							dataContact2["NetMeetingServer"] = objContact.NetMeetingServer;
							dataContact2["Nickname"] = objContact.NickName;
							dataContact2["OfficeLocation"] = objContact.OfficeLocation;
							dataContact2["OrganizationalIDNumber"] = objContact.OrganizationalIDNumber;
							dataContact2["OtherAddressStreet"] = objContact.OtherAddressStreet;
							dataContact2["OtherAddressCity"] = objContact.OtherAddressCity;
							dataContact2["OtherAddressState"] = objContact.OtherAddressState;
							dataContact2["OtherAddressPostalCode"] = objContact.OtherAddressPostalCode;
							dataContact2["OtherAddressPostOfficeBox"] = objContact.OtherAddressPostOfficeBox;
							dataContact2["OtherAddressCountry"] = objContact.OtherAddressCountry;
							dataContact2["OtherTelephoneNumber"] = objContact.OtherTelephoneNumber;
							dataContact2["PagerNumber"] = objContact.PagerNumber;
							dataContact2["PersonalHomePage"] = objContact.PersonalHomePage;
							dataContact2["PrimaryTelephonenumber"] = objContact.PrimaryTelephoneNumber;
							dataContact2["Profession"] = objContact.Profession;
							dataContact2["RadioTelephoneNumber"] = objContact.RadioTelephoneNumber;
							dataContact2["ReferredBy"] = objContact.ReferredBy;
							dataContact2["SelectedMailingAddress"] = objContact.SelectedMailingAddress;
							dataContact2["Sensitivity"] = objContact.Sensitivity;
							dataContact2["OtherFaxNumber"] = objContact.OtherFaxNumber;
							dataContact2["Spouse"] = objContact.Spouse;
							dataContact2["Subject"] = objContact.Subject;
							dataContact2["Suffix"] = objContact.Suffix;
							dataContact2["TelexNumber"] = objContact.TelexNumber;
							dataContact2["Title"] = objContact.Title;
							dataContact2["TTYTDDTelephoneNumber"] = objContact.TTYTDDTelephoneNumber;
							dataContact2["User1"] = objContact.User1;
							dataContact2["User2"] = objContact.User2;
							dataContact2["User3"] = objContact.User3;
							dataContact2["User4"] = objContact.User4;
							dataContact2["WebPage"] = objContact.WebPage;							
							dataContact2.EndEdit();
							// Commits the second batch, which together with the first Update
							// completes the contact.
							queryAccess2.Update(queryData2);
						}
					}
				}
				// Reached only when every contact was processed; after an exception the finally
				// block closes the connection instead.
				objAccess.Dispose();
				oleDBConn.Close();
			}
			catch (OleDbException oleDBException)
			{
				// The error is shown and swallowed, so the caller gets no exception and cannot
				// tell how many contacts were written before the failure.
				MessageBox.Show(oleDBException.Message, "SetAllDBContactItems");
			}
			finally
			{
				// Closes the connection when an exception skipped the Close at the end of the try.
				if (oleDBConn.State != ConnectionState.Closed) oleDBConn.Close();
			}
		}

		/// <summary>
		/// Matches each note to a stored row by UserID and the cleaned Body text rather than by
		/// EntryID. A matched note is updated when it changed after the sync date; otherwise the
		/// note is inserted.
		/// </summary>
		public void SetAllDBNotesItems(ref System.Collections.ArrayList OutlookNotesItems, string username)
		{
			// Created outside the try so the finally block can reach it.
			OleDbConnection oleDBConn = new OleDbConnection(connString);
			try
			{
				// Read before the connection opens, once for the whole list.
				DateTime dtSync = this.getSyncDate(username);

				// Opened once; every adapter and command in the loop shares this open connection,
				// and Fill and Update leave it open.
				oleDBConn.Open();

				foreach(ClsNotes objNotes in OutlookNotesItems)
				{
					// Null bodies skip the clean-up and are looked up as they are.
					if (objNotes.Body != null)
					{
						// The quotes are removed before the lookup, and the caller's note object
						// is changed in place as well. Single quotes are dropped and double quotes
						// become spaces, so it's "done" is stored as its  done followed by a
						// space.
						objNotes.Body = objNotes.Body.Replace("'", "");
						objNotes.Body = objNotes.Body.Replace('"',' ');
					}
					//avalia se recurso já existe
					string strquerysql = "Select NotesID,UserID,EntryID,CreationTime,Body,Categories,Color,Height,LeftPos,TopPos,Width,LastModifiedGMT" +
						" from Tbl_Notes where UserID = ? and Body = ?";
					// A new adapter and command builder are made for every note, because each
					// SELECT carries that note's own parameter values.
					OleDbDataAdapter adapter = new OleDbDataAdapter(strquerysql, oleDBConn);
					adapter.SelectCommand.Parameters.AddWithValue("?", objNotes.UserID);
					adapter.SelectCommand.Parameters.AddWithValue("?", Convert.ToString(objNotes.Body));
					OleDbCommandBuilder builder = new OleDbCommandBuilder(adapter);
					DataSet data = new DataSet();
					// Fill defaults to a table named Table, which is read below.
					adapter.Fill(data);

					// When several stored notes share the same UserID and Body, only the first
					// returned row is updated. Because the match is on Body, a note whose text
					// changed finds no row and goes to the insert branch.
					if (data.Tables["Table"].Rows.Count > 0)
					{
						DataRow dataNotes = data.Tables["Table"].Rows[0];								

						// The same strict after-sync-date test as for contacts; an unchanged note
						// costs the SELECT but no write.
						if (objNotes.LastModificationTime.ToUniversalTime().CompareTo(dtSync) > 0)
						{
							dataNotes.BeginEdit();
							dataNotes["Body"] = objNotes.Body;
							dataNotes["Categories"] = objNotes.Categories;
							dataNotes["Color"] = objNotes.Color;
							dataNotes["Height"] = objNotes.Height;
							dataNotes["LeftPos"] = objNotes.Left;
							dataNotes["TopPos"] = objNotes.Top;
							dataNotes["Width"] = objNotes.Width;
							dataNotes["LastModifiedGMT"] = objNotes.LastModificationTime.ToUniversalTime();
							dataNotes.EndEdit();
							// The command builder derives the UPDATE from the SELECT above, so
							// only the columns listed there can change.
							adapter.Update(data);
						}
					}
					else
					{
						string sql = "";
						// Inserts go through a direct parameterised command instead of the
						// adapter, so no table schema has to be loaded.
						sql = "Insert into Tbl_Notes (UserID,EntryID,CreationTime,Body,Categories,Color,Height,";
						sql = sql + "LeftPos,TopPos,Width,LastModifiedGMT,RecordAddedGMT) ";
						// Twelve placeholders for twelve columns; OLE DB binds them by position,
						// so the AddWithValue calls below must keep the column order.
						sql = sql + "values(?,?,?,?,?,?,?,?,?,?,?,?)";
						OleDbCommand objInsert = new OleDbCommand(sql, oleDBConn);
						objInsert.Parameters.AddWithValue("?", objNotes.UserID);
						objInsert.Parameters.AddWithValue("?", Convert.ToString(objNotes.EntryID));
						// CreationTime and the two GMT times are sent as strings from ToString, so
						// their text follows the current culture's date format.
						objInsert.Parameters.AddWithValue("?", Convert.ToString(objNotes.CreationTime));
						objInsert.Parameters.AddWithValue("?", Convert.ToString(objNotes.Body));
						objInsert.Parameters.AddWithValue("?", Convert.ToString(objNotes.Categories));
						objInsert.Parameters.AddWithValue("?", objNotes.Color);
						objInsert.Parameters.AddWithValue("?", objNotes.Height);
						objInsert.Parameters.AddWithValue("?", objNotes.Left);
						objInsert.Parameters.AddWithValue("?", objNotes.Top);
						objInsert.Parameters.AddWithValue("?", objNotes.Width);
						objInsert.Parameters.AddWithValue("?", objNotes.LastModificationTime.ToUniversalTime().ToString());
						objInsert.Parameters.AddWithValue("?", System.DateTime.Now.ToUniversalTime().ToString());
						// Runs on the already open connection and commits the row at once.
						objInsert.ExecuteNonQuery();
						objInsert.Dispose();
					}

					// Each note's adapter is released before the next iteration creates its own.
					adapter.Dispose();
				}
				oleDBConn.Close();
			}
			catch (OleDbException oleDBException)
			{
				MessageBox.Show(oleDBException.Message, "SetAllDBNotesItems");
			}
			finally
			{
				if (oleDBConn.State != ConnectionState.Closed) oleDBConn.Close();
			}
		}
        
		/// <summary>
		/// Writes each task recurrence pattern keyed by TaskID. An existing row is always
		/// overwritten, with no sync-date check, and a missing row is added with the item's UserID.
		/// </summary>
		public void SetAllDBTaskRecurItems(ref System.Collections.ArrayList TaskRecurList)
		{
			OleDbConnection oleDBConn = new OleDbConnection(connString);
			try
			{
				// Opened once for the whole list; the adapters below leave it open between calls.
				oleDBConn.Open();

				foreach(ClsTaskReoccurence ObjTaskRecur in TaskRecurList)
				{
					// Looks up the stored pattern by TaskID alone; UserID is not part of the
					// match.
					string sql  = "Select * from Tbl_Task_Reoccurrence where TaskID = ?";
					OleDbDataAdapter update = new OleDbDataAdapter(sql,oleDBConn);
					update.SelectCommand.Parameters.AddWithValue("?", ObjTaskRecur.TaskID);
					OleDbCommandBuilder updateBuild = new OleDbCommandBuilder(update);
					DataSet updateData = new DataSet();
					update.Fill(updateData);

					// Tables[0] and Tables["Table"] are the same table here, the one the default
					// Fill created.
					if (updateData.Tables[0].Rows.Count >0)
					{
						DataRow updateReoccurence = updateData.Tables["Table"].Rows[0];

						// Assigning columns outside BeginEdit marks the row Modified, and Update
						// then sends one UPDATE for the changed row.
						updateReoccurence["ReocurrenceType"] = ObjTaskRecur.ReocurrenceType;
						updateReoccurence["Interval1"] = ObjTaskRecur.Interval;
						updateReoccurence["DayOfWeek"] = ObjTaskRecur.DayOfWeek;
						updateReoccurence["StartDate"] = ObjTaskRecur.StartDate;
						updateReoccurence["NoEndDate"] = ObjTaskRecur.NoEndDate;
						updateReoccurence["Occurrences"] = ObjTaskRecur.Occurrences;
						updateReoccurence["EndDate"] = ObjTaskRecur.EndDate;
						updateReoccurence["DayOfMonth"] = ObjTaskRecur.DayOfMonth;
						updateReoccurence["Instance"] = ObjTaskRecur.Instance;
						updateReoccurence["MonthOfYear"] = ObjTaskRecur.MonthOfYear;
						updateReoccurence["RegenerateNewTask"] = ObjTaskRecur.RegenerateNewTask;

						update.Update(updateData,"Table");
						updateReoccurence = null;
					}
					else
					{
						// The insert branch loads the whole table so that NewRow gets its columns
						// and the command builder can derive the INSERT; this load repeats for
						// every new pattern.
						string newsql = "Select * from Tbl_Task_Reoccurrence";
						OleDbDataAdapter newAccess = new OleDbDataAdapter(newsql, oleDBConn);
						OleDbCommandBuilder newBuild = new OleDbCommandBuilder(newAccess);
						DataSet newData = new DataSet();
						newAccess.Fill(newData, "Table");
						DataRow newReoccurence = newData.Tables["Table"].NewRow();

						newReoccurence["TaskID"] = ObjTaskRecur.TaskID;
						newReoccurence["ReocurrenceType"] = ObjTaskRecur.ReocurrenceType;
						newReoccurence["Interval1"] = ObjTaskRecur.Interval;
						newReoccurence["DayOfWeek"] = ObjTaskRecur.DayOfWeek;
						newReoccurence["StartDate"] = ObjTaskRecur.StartDate;
						newReoccurence["NoEndDate"] = ObjTaskRecur.NoEndDate;
						newReoccurence["Occurrences"] = ObjTaskRecur.Occurrences;
						newReoccurence["EndDate"] = ObjTaskRecur.EndDate;
						newReoccurence["DayOfMonth"] = ObjTaskRecur.DayOfMonth;
						newReoccurence["Instance"] = ObjTaskRecur.Instance;
						newReoccurence["MonthOfYear"] = ObjTaskRecur.MonthOfYear;
						newReoccurence["RegenerateNewTask"] = ObjTaskRecur.RegenerateNewTask;
						// UserID is written only on insert; updates leave the stored owner
						// unchanged.
						newReoccurence["UserID"] = ObjTaskRecur.UserID;

						newData.Tables["Table"].Rows.Add(newReoccurence);
						// Commits the new row at once; only this added row is sent because the
						// loaded rows are unchanged.
						newAccess.Update(newData);
						newReoccurence = null;	
					}
					// Releases this iteration's lookup adapter before the next TaskID is
					// processed.
					update.Dispose();				
				}
				oleDBConn.Close();
			}
			catch (Exception ex)
			{
				// This handler catches every exception, not only OleDbException, so cast and
				// indexing errors are also shown in the box and then reach the caller. Items
				// processed before the failure stay written.
				MessageBox.Show(ex.Message,"SetAllDBTaskRecurItems");
				throw;
			}
			finally
			{
				// Closes the connection if an exception left the loop before the Close in the try.
				if (oleDBConn.State != ConnectionState.Closed) oleDBConn.Close();
			}
		}	
	}
}
