/*
 * Moves contacts, appointments and tasks between Outlook folders and the sync library's
 * ClsContact, ClsAppointment and ClsTask records. Readers walk the default folder or a named
 * subfolder, skip private items, turn Outlook enums into small integer codes and stamp each record
 * with the user id and EntryID; writers run the reverse mapping and later find items again by that
 * EntryID. All methods share the folders resolved in the constructor and three Redemption wrappers
 * that are rebound to each item before its guarded fields are read. Recurring appointments carry
 * their pattern plus exception records, where RecOccurrences -1 marks a deleted occurrence and 0 a
 * changed one. ProcessGroupCalendar rebuilds a "Group Calendar" subfolder from prefixed copies of
 * everyone's appointments.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Outlook;
using OfficeCalendarDataLibrary;
using System.Collections;
using oredemption;

namespace TeamOutlookCalendar
{
	class OlConnector
	{
		/// <summary>
		/// MAPI namespace obtained in the constructor; every folder lookup and every GetItemFromID
		/// call in the update and delete methods goes through it, so it must be set before any
		/// other member is used.
		/// </summary>
		public NameSpace oNameSpace;
		/// <summary>
		/// Created by the field initialiser, so constructing an OlConnector already starts or
		/// attaches to Outlook through COM before the constructor body runs; the create-item calls
		/// in the user add methods also go through it.
		/// </summary>
		public Outlook.ApplicationClass oApp = new Outlook.ApplicationClass();
		/// <summary>
		/// Single shared Redemption wrapper for contacts. Each reader assigns the current item to
		/// its Item property and then reads Body, the e-mail addresses, NetMeetingAlias and
		/// ReferredBy through the wrapper instead of the Outlook item. Because one instance serves
		/// every call, it holds whichever item was bound last.
		/// </summary>
		public SafeContactItem Sfcon = new SafeContactItemClass();
		/// <summary>
		/// Shared Redemption wrapper for appointments, rebound by every appointment reader and by
		/// BuildAppointment. A call that rebinds it in the middle of reading one item makes later
		/// wrapper reads return the other item's values, so the order of reads around
		/// BuildAppointment matters.
		/// </summary>
		public SafeAppointmentItem Sfapp = new SafeAppointmentItemClass();
		/// <summary>
		/// Shared Redemption wrapper for tasks; the task readers bind it to each item and read
		/// Body, ContactNames and Owner through it.
		/// </summary>
		public SafeTaskItem Sftas = new SafeTaskItemClass();
		/// <summary>
		/// Default folders of the current profile, resolved once in the constructor. Colleagues'
		/// data lives in named subfolders beneath these folders, which is why the Add/Remove folder
		/// methods and the user readers and writers all start from them.
		/// </summary>
		public MAPIFolder contactFolder = null;
		public MAPIFolder calendarFolder = null;
		public MAPIFolder taskFolder = null;
		public MAPIFolder noteFolder = null;
		/// <summary>
		/// Stays null when the constructor finds no "Group Calendar" subfolder;
		/// ProcessGroupCalendar depends on that null to detect the missing folder and create it.
		/// </summary>
		public MAPIFolder groupCalendarFolder = null; 

		internal  OlConnector()
		{
			// Every later call depends on this namespace, so the default-folder lookups below must
			// come after it.
			oNameSpace = oApp.GetNamespace("MAPI");
			contactFolder = oNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
			calendarFolder = oNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar);
			taskFolder = oNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderTasks);
			noteFolder = oNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderNotes);
			// The subfolder lookup fails when no folder of that name exists yet; the empty catch
			// turns that into a null field instead of a failed constructor, and the folder is
			// created later on the first group-calendar rebuild.
			try
			{
				groupCalendarFolder = calendarFolder.Folders.Item("Group Calendar");
			}
			catch
			{
			}
		}

		internal void PrepareForFirstSync()
		{
		}
		
		/// <summary>
		/// Creates a colleague's contacts subfolder under the default contacts folder. Returns true
		/// only when Outlook accepted the new folder; any failure, such as a name already in use,
		/// is swallowed and reported as false.
		/// </summary>
		internal  bool AddContactFolder(string folderName)
		{
			try
			{
				contactFolder.Folders.Add(folderName,  Outlook.OlDefaultFolders.olFolderContacts);
				return true;
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Deletes the named contacts subfolder together with its items. A missing folder or a
		/// failed delete is swallowed, so the caller gets no signal either way.
		/// </summary>
		internal void RemoveContactFolder(string folderName)
		{
			try 
			{
				contactFolder.Folders.Item(folderName).Delete();
			}
			catch
			{
  			}
		}

		/// <summary>
		/// Same pattern as AddContactFolder for a calendar subfolder: true when the folder was
		/// created, false on any failure.
		/// </summary>
		internal bool AddCalendarFolder(string folderName)
		{
			try 
			{
				calendarFolder.Folders.Add(folderName,  Outlook.OlDefaultFolders.olFolderCalendar);
				return true;
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Deletes a colleague's calendar subfolder; all errors are swallowed. A folder named
		/// "Group Calendar" sits beside these subfolders, so passing that name would delete the
		/// group calendar.
		/// </summary>
		internal void RemoveCalendarFolder(string folderName)
		{
			try
			{
				calendarFolder.Folders.Item(folderName).Delete();
			}
			catch
			{
  			}
		}

		/// <summary>
		/// Creates a task subfolder under the default tasks folder; true on success, false on any
		/// failure.
		/// </summary>
		internal bool AddTaskFolder(string folderName)
		{
			try 
			{
				taskFolder.Folders.Add(folderName, Outlook.OlDefaultFolders.olFolderTasks);
				return true;
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Deletes the named task subfolder, swallowing any failure.
		/// </summary>
		internal void RemoveTaskFolder(string folderName)
		{
			try
			{
				taskFolder.Folders.Item(folderName).Delete();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads every non-private contact from the owner's default contacts folder into ClsContact
		/// records tagged with userID. Values come from the Outlook item except the guarded fields,
		/// which come from the Sfcon wrapper bound to the same item. Enum properties become the
		/// small integer codes that the contact writers turn back into enums.
		/// </summary>
		internal ArrayList GetOwnerContacts(long userID)
		{
			// Restricting on the message class keeps distribution lists and other non-contact
			// items out of the collection, so the ContactItem cast in the loop does not fail on
			// them.
			Outlook.Items ContactsItemCollection = contactFolder.Items.Restrict("[MessageClass] = 'IPM.Contact'");
			ArrayList ContactArray = new ArrayList();
			// Outlook collections are 1-based, so the loop runs from 1 to Count inclusive; Count
			// is re-read from COM on every pass.
			for (int i = 1; i <= ContactsItemCollection.Count; i++)
			{
				Outlook.ContactItem oContactItem = (Outlook.ContactItem)ContactsItemCollection.Item(i);
				// The wrapper is bound before the private check, so it is rebound for every item,
				// private ones included.
				Sfcon.Item = oContactItem; 
				ClsContact ContactItem = new ClsContact();
				// Private contacts are dropped entirely: no record is added, so the central store
				// never sees them and the writers never receive them back.
				if (oContactItem.Sensitivity != Outlook.OlSensitivity.olPrivate)
				{
					// Linked items are flattened into one comma-separated string of their names;
					// with three links named A, B and C the loop builds "A,B,C". The contact
					// writers split this string on commas and look each name up again by FullName,
					// so the names must survive that round trip.
					Outlook.Links targetLinks =  oContactItem.Links;
					Outlook.Link targetLink;
					int numOfLinks = oContactItem.Links.Count ;
					ContactItem.Contacts = ""; 
					if (numOfLinks > 0)
					{
						for (int x=1; x <=numOfLinks ; x++)
						{
							targetLink = targetLinks.Item(x);
							if (x == 1)
							{
								ContactItem.Contacts = targetLink.Name;
							}
							else
							{
								ContactItem.Contacts += "," + targetLink.Name;  
							}
						}
					}
					ContactItem.Account = oContactItem.Account;
					ContactItem.Anniversary = oContactItem.Anniversary;
					ContactItem.AssistantName = oContactItem.AssistantName;
					ContactItem.AssistantTelephoneNumber = oContactItem.AssistantTelephoneNumber;
					ContactItem.BillingInformation = oContactItem.BillingInformation;
					ContactItem.Birthday = oContactItem.Birthday;
					// Body is taken from the Redemption wrapper rather than the Outlook item; the
					// same holds for the e-mail, NetMeetingAlias and ReferredBy fields below.
					ContactItem.Body = Sfcon.Body;
					ContactItem.Business2TelephoneNumber = oContactItem.Business2TelephoneNumber;
					ContactItem.BusinessaddressCity = oContactItem.BusinessAddressCity;
					ContactItem.BusinessAddressCountry = oContactItem.BusinessAddressCountry;  
					ContactItem.BusinessAddressPostalCode = oContactItem.BusinessAddressPostalCode;
					ContactItem.BusinessAddressPostOfficeBox = oContactItem.BusinessAddressPostOfficeBox;
					ContactItem.BusinessAddressState = oContactItem.BusinessAddressState;
					ContactItem.BusinessAddressStreet = oContactItem.BusinessAddressStreet;
					ContactItem.BusinessFaxNumber = oContactItem.BusinessFaxNumber;
					ContactItem.BusinessHomePage = oContactItem.BusinessHomePage;
					ContactItem.BusinessTelephoneNumber = oContactItem.BusinessTelephoneNumber;
					ContactItem.CallbackTelephoneNumber = oContactItem.CallbackTelephoneNumber;
					ContactItem.CarTelephoneNumber = oContactItem.CarTelephoneNumber;
					ContactItem.Categories = oContactItem.Categories;
					ContactItem.Children = oContactItem.Children;
					ContactItem.CompanyMainTelephoneNumber = oContactItem.CompanyMainTelephoneNumber;
					ContactItem.CompanyName = oContactItem.CompanyName;
					ContactItem.ComputerNetWorkName = oContactItem.ComputerNetworkName;
					ContactItem.CreatedTime = oContactItem.CreationTime;
					ContactItem.CustomerID = oContactItem.CustomerID;
					ContactItem.Department = oContactItem.Department;
					ContactItem.Email1Address = Sfcon.Email1Address;
					ContactItem.Email1AddressType = Sfcon.Email1AddressType;
					ContactItem.Email2Address = Sfcon.Email2Address;
					ContactItem.Email2AddressType = Sfcon.Email2AddressType;
					ContactItem.Email3Address = Sfcon.Email3Address;
					ContactItem.Email3AddressType = Sfcon.Email3AddressType;
					ContactItem.Companies = oContactItem.Companies;
					ContactItem.FileAs = oContactItem.FileAs;
					ContactItem.FirstName = oContactItem.FirstName;
					ContactItem.FtpSite = oContactItem.FTPSite;
					ContactItem.FullName = oContactItem.FullName;
					// Gender codes: 0 unspecified, 1 female, 2 male. A value matching none of the
					// branches leaves the record's default untouched.
					if (oContactItem.Gender == Outlook.OlGender.olFemale)
					{
						ContactItem.Gender = 1;
					}
					else if (oContactItem.Gender == Outlook.OlGender.olMale)
					{
						ContactItem.Gender = 2;
					}
					else if (oContactItem.Gender == Outlook.OlGender.olUnspecified)
					{
						ContactItem.Gender = 0;
					}				
					ContactItem.GovernmentIDNumber = oContactItem.GovernmentIDNumber;
					ContactItem.Hobby = oContactItem.Hobby;
					ContactItem.Home2TelephoneNumber = oContactItem.Home2TelephoneNumber;
					ContactItem.HomeAddressCity = oContactItem.HomeAddressCity;
					ContactItem.HomeAddressCountry = oContactItem.HomeAddressCountry;
					ContactItem.HomeAddressPostalCode = oContactItem.HomeAddressPostalCode;
					ContactItem.HomeAddressPostOfficeBox = oContactItem.HomeAddressPostalCode;
					ContactItem.HomeAddressPostOfficeBox = oContactItem.HomeAddressPostOfficeBox;
					ContactItem.HomeAddressState = oContactItem.HomeAddressState;
					ContactItem.HomeAddressStreet = oContactItem.HomeAddressStreet;
					ContactItem.HomeFaxNumber = oContactItem.HomeFaxNumber;
					ContactItem.HomeTelephoneNumber = oContactItem.HomeTelephoneNumber;
					// Importance codes: 0 low, 1 normal, 2 high, the same numbers the writers test
					// when mapping back.
					if (oContactItem.Importance == Outlook.OlImportance.olImportanceHigh)
					{
						ContactItem.Importance = 2;
					}
					else if (oContactItem.Importance == Outlook.OlImportance.olImportanceLow)
					{
						ContactItem.Importance = 0;
					}
					else if (oContactItem.Importance == Outlook.OlImportance.olImportanceNormal)
					{
						ContactItem.Importance = 1; 
					}
					ContactItem.Initials = oContactItem.Initials;
					ContactItem.InternetFreeBusyAddress = oContactItem.InternetFreeBusyAddress;
					ContactItem.IsdnNumber = oContactItem.ISDNNumber;
					ContactItem.JobTitle = oContactItem.JobTitle;
					ContactItem.Journal = oContactItem.Journal;
					ContactItem.Language = oContactItem.Language;
					ContactItem.Lastname = oContactItem.LastName;
					ContactItem.MailingAddress = oContactItem.MailingAddress;
					ContactItem.ManagerName = oContactItem.ManagerName;
					ContactItem.Middlename = oContactItem.MiddleName;
					ContactItem.Mileage = oContactItem.Mileage;
					ContactItem.MobileTelephoneNumber = oContactItem.MobileTelephoneNumber;
					ContactItem.NetMeetingAlias = Sfcon.NetMeetingAlias;
					ContactItem.NetMeetingServer = oContactItem.NetMeetingServer;
					ContactItem.NickName = oContactItem.NickName;
					ContactItem.OfficeLocation = oContactItem.OfficeLocation;
					ContactItem.OrganizationalIDNumber = oContactItem.OrganizationalIDNumber;
					ContactItem.OtherAddressCity = oContactItem.OtherAddressCity;
					ContactItem.OtherAddressCountry = oContactItem.OtherAddressCountry;
					ContactItem.OtherAddressPostalCode = oContactItem.OtherAddressPostalCode;
					ContactItem.OtherAddressPostOfficeBox = oContactItem.OtherAddressPostOfficeBox;
					ContactItem.OtherAddressState = oContactItem.OtherAddressState;
					ContactItem.OtherAddressStreet = oContactItem.OtherAddressStreet;
					ContactItem.OtherFaxNumber = oContactItem.OtherFaxNumber;
					ContactItem.OtherTelephoneNumber = oContactItem.OtherTelephoneNumber;
					ContactItem.PagerNumber = oContactItem.PagerNumber;
					ContactItem.PersonalHomePage = oContactItem.PersonalHomePage;
					ContactItem.PrimaryTelephoneNumber = oContactItem.PrimaryTelephoneNumber;
					ContactItem.Profession = oContactItem.Profession;
					ContactItem.RadioTelephoneNumber = oContactItem.RadioTelephoneNumber;
					ContactItem.ReferredBy = Sfcon.ReferredBy;
					// Mailing address codes: 0 none, 1 home, 2 business, 3 other. These numbers
					// must match the branches in AddOwnerContactItem and the other contact
					// writers.
					if (oContactItem.SelectedMailingAddress == Outlook.OlMailingAddress.olBusiness)
					{
						ContactItem.SelectedMailingAddress = 2; 
					}
					else if (oContactItem.SelectedMailingAddress == Outlook.OlMailingAddress.olHome)
					{
						ContactItem.SelectedMailingAddress = 1; 
					}
					else if (oContactItem.SelectedMailingAddress == Outlook.OlMailingAddress.olNone)
					{
						ContactItem.SelectedMailingAddress = 0; 
					}
					else if (oContactItem.SelectedMailingAddress == Outlook.OlMailingAddress.olOther)
					{
						ContactItem.SelectedMailingAddress = 3; 
					}
					// Sensitivity codes: 0 normal, 1 personal, 2 private, 3 confidential. The
					// writers refuse records with code 2, which matches the private filter on the
					// read side.
					if (oContactItem.Sensitivity == Outlook.OlSensitivity.olConfidential)
					{
						ContactItem.Sensitivity = 3; 
					}
					else if (oContactItem.Sensitivity == Outlook.OlSensitivity.olNormal)
					{
						ContactItem.Sensitivity = 0; 
					}
					else if (oContactItem.Sensitivity == Outlook.OlSensitivity.olPersonal)
					{
						ContactItem.Sensitivity = 1; 
					}
					else if (oContactItem.Sensitivity == Outlook.OlSensitivity.olPrivate)
					{
						ContactItem.Sensitivity = 2; 
					}
					ContactItem.Spouse = oContactItem.Spouse;
					ContactItem.Subject = oContactItem.Subject;
					ContactItem.Suffix = oContactItem.Suffix;
					ContactItem.TelexNumber = oContactItem.TelexNumber;
					ContactItem.Title = oContactItem.Title;
					ContactItem.TTYTDDTelephoneNumber = oContactItem.TTYTDDTelephoneNumber;
					ContactItem.User1 = oContactItem.User1;
					ContactItem.User2 = oContactItem.User2;
					ContactItem.User3 = oContactItem.User3;
					ContactItem.User4 = oContactItem.User4;
					ContactItem.WebPage = oContactItem.WebPage; 
					// The modification time lets the caller decide which side changed; EntryID is
					// the key later passed to GetItemFromID by the update and delete methods, and
					// UserID records whose data this is.
					ContactItem.LastModificationTime = oContactItem.LastModificationTime;
					ContactItem.EntryID = oContactItem.EntryID;
					ContactItem.UserID = userID;
					ContactArray.Add(ContactItem);
				}
				// The record was already added to the list when it was kept, so clearing the local
				// only drops this reference.
				ContactItem = null;
			}
			return ContactArray;
		}

		/// <summary>
		/// Same conversion as GetOwnerContacts, but over the named subfolder of the contacts folder
		/// that holds one colleague's contacts. The folder is looked up by display name, so the
		/// name must match the subfolder exactly.
		/// </summary>
		internal ArrayList GetUserContacts(long userID, string userFolder)
		{
			MAPIFolder targetFolder = contactFolder.Folders.Item(userFolder);
			// Only items of message class IPM.Contact are read, which keeps the ContactItem cast
			// valid.
			Items ContactsItemCollection = targetFolder.Items.Restrict("[MessageClass] = 'IPM.Contact'");
			ArrayList ContactArray = new ArrayList();
			for (int i = 1; i <= ContactsItemCollection.Count; i++)
			{
				Outlook.ContactItem oContactItem = (Outlook.ContactItem)ContactsItemCollection.Item(i);
				// Rebinds the shared contact wrapper to this subfolder's item before any guarded
				// field is read.
				Sfcon.Item = oContactItem;
				ClsContact ContactItem = new ClsContact();
				// Private items in a colleague's folder are skipped exactly as in the owner's
				// folder.
				if (oContactItem.Sensitivity != Outlook.OlSensitivity.olPrivate)
				{
					// Link names are joined with commas in the same way as the owner reader, so
					// both kinds of record can be written back by the same logic.
					Outlook.Links targetLinks =  oContactItem.Links;
					Outlook.Link targetLink;
					int numOfLinks = oContactItem.Links.Count ;
					ContactItem.Contacts = ""; 
					if (numOfLinks > 0)
					{
						for (int x=1; x <=numOfLinks ; x++)
						{
							targetLink = targetLinks.Item(x);
							if (x == 1)
							{
								ContactItem.Contacts = targetLink.Name;
							}
							else
							{
								ContactItem.Contacts += "," + targetLink.Name;  
							}
						}
					}
					ContactItem.Account = oContactItem.Account;
					ContactItem.Anniversary = oContactItem.Anniversary;
					ContactItem.AssistantName = oContactItem.AssistantName;
					ContactItem.AssistantTelephoneNumber = oContactItem.AssistantTelephoneNumber;
					ContactItem.BillingInformation = oContactItem.BillingInformation;
					ContactItem.Birthday = oContactItem.Birthday;
					// Guarded fields such as Body come from the wrapper here too.
					ContactItem.Body = Sfcon.Body;
					ContactItem.Business2TelephoneNumber = oContactItem.Business2TelephoneNumber;
					ContactItem.BusinessaddressCity = oContactItem.BusinessAddressCity;
					ContactItem.BusinessAddressCountry = oContactItem.BusinessAddressCountry;  
					ContactItem.BusinessAddressPostalCode = oContactItem.BusinessAddressPostalCode;
					ContactItem.BusinessAddressPostOfficeBox = oContactItem.BusinessAddressPostOfficeBox;
					ContactItem.BusinessAddressState = oContactItem.BusinessAddressState;
					ContactItem.BusinessAddressStreet = oContactItem.BusinessAddressStreet;
					ContactItem.BusinessFaxNumber = oContactItem.BusinessFaxNumber;
					ContactItem.BusinessHomePage = oContactItem.BusinessHomePage;
					ContactItem.BusinessTelephoneNumber = oContactItem.BusinessTelephoneNumber;
					ContactItem.CallbackTelephoneNumber = oContactItem.CallbackTelephoneNumber;
					ContactItem.CarTelephoneNumber = oContactItem.CarTelephoneNumber;
					ContactItem.Categories = oContactItem.Categories;
					ContactItem.Children = oContactItem.Children;
					ContactItem.CompanyMainTelephoneNumber = oContactItem.CompanyMainTelephoneNumber;
					ContactItem.CompanyName = oContactItem.CompanyName;
					ContactItem.ComputerNetWorkName = oContactItem.ComputerNetworkName;
					ContactItem.CreatedTime = oContactItem.CreationTime;
					ContactItem.CustomerID = oContactItem.CustomerID;
					ContactItem.Department = oContactItem.Department;
					ContactItem.Email1Address = Sfcon.Email1Address;
					ContactItem.Email1AddressType = Sfcon.Email1AddressType;
					ContactItem.Email2Address = Sfcon.Email2Address;
					ContactItem.Email2AddressType = Sfcon.Email2AddressType;
					ContactItem.Email3Address = Sfcon.Email3Address;
					ContactItem.Email3AddressType = Sfcon.Email3AddressType;
					ContactItem.Companies = oContactItem.Companies;
					ContactItem.FileAs = oContactItem.FileAs;
					ContactItem.FirstName = oContactItem.FirstName;
					ContactItem.FtpSite = oContactItem.FTPSite;
					ContactItem.FullName = oContactItem.FullName;
					if (oContactItem.Gender == Outlook.OlGender.olFemale)
					{
						ContactItem.Gender = 1;
					}
					else if (oContactItem.Gender == Outlook.OlGender.olMale)
					{
						ContactItem.Gender = 2;
					}
					else if (oContactItem.Gender == Outlook.OlGender.olUnspecified)
					{
						ContactItem.Gender = 0;
					}				
					ContactItem.GovernmentIDNumber = oContactItem.GovernmentIDNumber;
					ContactItem.Hobby = oContactItem.Hobby;
					ContactItem.Home2TelephoneNumber = oContactItem.Home2TelephoneNumber;
					ContactItem.HomeAddressCity = oContactItem.HomeAddressCity;
					ContactItem.HomeAddressCountry = oContactItem.HomeAddressCountry;
					ContactItem.HomeAddressPostalCode = oContactItem.HomeAddressPostalCode;
					ContactItem.HomeAddressPostOfficeBox = oContactItem.HomeAddressPostalCode;
					ContactItem.HomeAddressPostOfficeBox = oContactItem.HomeAddressPostOfficeBox;
					ContactItem.HomeAddressState = oContactItem.HomeAddressState;
					ContactItem.HomeAddressStreet = oContactItem.HomeAddressStreet;
					ContactItem.HomeFaxNumber = oContactItem.HomeFaxNumber;
					ContactItem.HomeTelephoneNumber = oContactItem.HomeTelephoneNumber;
					if (oContactItem.Importance == Outlook.OlImportance.olImportanceHigh)
					{
						ContactItem.Importance = 2;
					}
					else if (oContactItem.Importance == Outlook.OlImportance.olImportanceLow)
					{
						ContactItem.Importance = 0;
					}
					else if (oContactItem.Importance == Outlook.OlImportance.olImportanceNormal)
					{
						ContactItem.Importance = 1; 
					}
					ContactItem.Initials = oContactItem.Initials;
					ContactItem.InternetFreeBusyAddress = oContactItem.InternetFreeBusyAddress;
					ContactItem.IsdnNumber = oContactItem.ISDNNumber;
					ContactItem.JobTitle = oContactItem.JobTitle;
					ContactItem.Journal = oContactItem.Journal;
					ContactItem.Language = oContactItem.Language;
					ContactItem.Lastname = oContactItem.LastName;
					ContactItem.MailingAddress = oContactItem.MailingAddress;
					ContactItem.ManagerName = oContactItem.ManagerName;
					ContactItem.Middlename = oContactItem.MiddleName;
					ContactItem.Mileage = oContactItem.Mileage;
					ContactItem.MobileTelephoneNumber = oContactItem.MobileTelephoneNumber;
					ContactItem.NetMeetingAlias = Sfcon.NetMeetingAlias;
					ContactItem.NetMeetingServer = oContactItem.NetMeetingServer;
					ContactItem.NickName = oContactItem.NickName;
					ContactItem.OfficeLocation = oContactItem.OfficeLocation;
					ContactItem.OrganizationalIDNumber = oContactItem.OrganizationalIDNumber;
					ContactItem.OtherAddressCity = oContactItem.OtherAddressCity;
					ContactItem.OtherAddressCountry = oContactItem.OtherAddressCountry;
					ContactItem.OtherAddressPostalCode = oContactItem.OtherAddressPostalCode;
					ContactItem.OtherAddressPostOfficeBox = oContactItem.OtherAddressPostOfficeBox;
					ContactItem.OtherAddressState = oContactItem.OtherAddressState;
					ContactItem.OtherAddressStreet = oContactItem.OtherAddressStreet;
					ContactItem.OtherFaxNumber = oContactItem.OtherFaxNumber;
					ContactItem.OtherTelephoneNumber = oContactItem.OtherTelephoneNumber;
					ContactItem.PagerNumber = oContactItem.PagerNumber;
					ContactItem.PersonalHomePage = oContactItem.PersonalHomePage;
					ContactItem.PrimaryTelephoneNumber = oContactItem.PrimaryTelephoneNumber;
					ContactItem.Profession = oContactItem.Profession;
					ContactItem.RadioTelephoneNumber = oContactItem.RadioTelephoneNumber;
					ContactItem.ReferredBy = Sfcon.ReferredBy;
					if (oContactItem.SelectedMailingAddress == Outlook.OlMailingAddress.olBusiness)
					{
						ContactItem.SelectedMailingAddress = 2; 
					}
					else if (oContactItem.SelectedMailingAddress == Outlook.OlMailingAddress.olHome)
					{
						ContactItem.SelectedMailingAddress = 1; 
					}
					else if (oContactItem.SelectedMailingAddress == Outlook.OlMailingAddress.olNone)
					{
						ContactItem.SelectedMailingAddress = 0; 
					}
					else if (oContactItem.SelectedMailingAddress == Outlook.OlMailingAddress.olOther)
					{
						ContactItem.SelectedMailingAddress = 3; 
					}
					if (oContactItem.Sensitivity == Outlook.OlSensitivity.olConfidential)
					{
						ContactItem.Sensitivity = 3; 
					}
					else if (oContactItem.Sensitivity == Outlook.OlSensitivity.olNormal)
					{
						ContactItem.Sensitivity = 0; 
					}
					else if (oContactItem.Sensitivity == Outlook.OlSensitivity.olPersonal)
					{
						ContactItem.Sensitivity = 1; 
					}
					else if (oContactItem.Sensitivity == Outlook.OlSensitivity.olPrivate)
					{
						ContactItem.Sensitivity = 2; 
					}
					ContactItem.Spouse = oContactItem.Spouse;
					ContactItem.Subject = oContactItem.Subject;
					ContactItem.Suffix = oContactItem.Suffix;
					ContactItem.TelexNumber = oContactItem.TelexNumber;
					ContactItem.Title = oContactItem.Title;
					ContactItem.TTYTDDTelephoneNumber = oContactItem.TTYTDDTelephoneNumber;
					ContactItem.User1 = oContactItem.User1;
					ContactItem.User2 = oContactItem.User2;
					ContactItem.User3 = oContactItem.User3;
					ContactItem.User4 = oContactItem.User4;
					ContactItem.WebPage = oContactItem.WebPage; 
					ContactItem.LastModificationTime = oContactItem.LastModificationTime;
					// The record is stamped with the colleague's user id passed in by the caller,
					// not the owner's.
					ContactItem.UserID = userID;
					ContactItem.EntryID = oContactItem.EntryID;
					ContactArray.Add(ContactItem);
				}
				ContactItem = null;
			}
			return ContactArray;
		}

		/// <summary>
		/// Reads the owner's non-private appointments near or after the last sync, plus every
		/// recurring series, into ClsAppointment records. For a recurring item it also reads the
		/// recurrence pattern and each exception: deleted occurrences become bare marker records,
		/// changed occurrences are converted by BuildAppointment, and both are attached with
		/// AddException.
		/// </summary>
		internal  ArrayList  GetOwnerAppointments(long UserID, DateTime FirstSync)
		{ 
			// A FirstSync earlier than the date parsed from the literal is treated as "never
			// synced" and replaced with today, so the window below is then counted back from the
			// current day.
			if (FirstSync < DateTime.Parse("1/2/1970"))
			{
				FirstSync = DateTime.Today;
			}
			// The filter keeps appointments that start later than 30 days before FirstSync, or
			// that recur regardless of start, so an old series whose pattern still produces
			// occurrences is always included. The start bound is built as a string from the
			// shifted date in the format given.
			string AppointString = "[MessageClass] = 'IPM.Appointment' AND ([Start] > '" + FirstSync.AddDays(-30).ToString("MMMM d, yyyy hh:mm tt") +"' OR [IsRecurring] = True)";   
			Items AppointmentItemCollection = calendarFolder.Items.Restrict(AppointString);
			ArrayList AppointmentArray = new ArrayList(); 
			// Uses 1-based indexing over the restricted collection, as with the other Outlook
			// collections in this class.
			for (int i=1 ; i<= AppointmentItemCollection.Count ;i++)
			{
				Outlook.AppointmentItem oAppointment = (Outlook.AppointmentItem) AppointmentItemCollection.Item(i);
				// Private appointments are skipped before the wrapper is bound, so no record is
				// produced for them.
				if (oAppointment.Sensitivity != OlSensitivity.olPrivate)
				{
					// The wrapper must point at the master item while Body, attendees and the
					// organiser alias are read; the exception loop further down calls
					// BuildAppointment, which rebinds it, so those reads have to stay above the
					// loop.
					Sfapp.Item = oAppointment;
					ClsAppointment appointment = new ClsAppointment();
					appointment.Subject = Convert.ToString(oAppointment.Subject);
					appointment.Location = Convert.ToString(oAppointment.Location);
					appointment.StartDate =    Convert.ToDateTime(oAppointment.Start);
					appointment.EndDate = Convert.ToDateTime(oAppointment.End);
					appointment.IsRecurring = Convert.ToBoolean(oAppointment.IsRecurring);
					appointment.AllDayEvent = Convert.ToBoolean(oAppointment.AllDayEvent);
					// Busy codes: 0 busy, 1 free, 2 out of office, 3 tentative. This is the
					// class's own numbering and the appointment writers map it back with the same
					// four numbers.
					if (oAppointment.BusyStatus == OlBusyStatus.olBusy)
					{
						appointment.BusyStatus = 0;	
					}
					else if (oAppointment.BusyStatus == OlBusyStatus.olFree)
					{
						appointment.BusyStatus = 1;
					}
					else if (oAppointment.BusyStatus == OlBusyStatus.olOutOfOffice)
					{
						appointment.BusyStatus = 2;
					}
					else if (oAppointment.BusyStatus == OlBusyStatus.olTentative)
					{
						appointment.BusyStatus = 3;
					}
					appointment.BillingInformation = Convert.ToString(oAppointment.BillingInformation);
					appointment.Body = Convert.ToString( Sfapp.Body);
					appointment.Categories = Convert.ToString(oAppointment.Categories);
					appointment.ConferenceServerAllowExternal = Convert.ToBoolean(oAppointment.ConferenceServerAllowExternal);
					appointment.ConferenceServerPassword = Convert.ToString(oAppointment.ConferenceServerPassword);
					appointment.Duration = Convert.ToInt32(oAppointment.Duration);
					appointment.IsOnlineMeeting = Convert.ToBoolean(oAppointment.IsOnlineMeeting);
					appointment.NetShowUrl = Convert.ToString(oAppointment.NetShowURL);
					appointment.Mileage = Convert.ToString(oAppointment.Mileage);
					appointment.OptionalAttendees = Convert.ToString(Sfapp.OptionalAttendees);
					appointment.ReminderMinutesBeforeStart = Convert.ToInt32(oAppointment.ReminderMinutesBeforeStart);
					appointment.ReminderOverrideDefault = Convert.ToBoolean(oAppointment.ReminderOverrideDefault);
					appointment.ReminderPlaySound = Convert.ToBoolean(oAppointment.ReminderPlaySound);
					appointment.ReminderSet = Convert.ToBoolean(oAppointment.ReminderSet); 
					appointment.Remindersoundfile = Convert.ToString(oAppointment.ReminderSoundFile);
					appointment.ReplyTime = Convert.ToDateTime(oAppointment.ReplyTime);
					appointment.RequiredAttendees = Convert.ToString(Sfapp.RequiredAttendees);
					appointment.NetMeetingAutoStart = Convert.ToBoolean(oAppointment.NetMeetingAutoStart);  
					appointment.NetMeetingDocPathName = Convert.ToString(oAppointment.NetMeetingDocPathName);
					appointment.NetMeetingOrganizerAlias = Convert.ToString(Sfapp.NetMeetingOrganizerAlias);
					appointment.NetMeetingServer = Convert.ToString(oAppointment.NetMeetingServer);
					// NetMeeting type codes: 0 chat, 1 NetMeeting, 2 NetShow.
					if (oAppointment.NetMeetingType == OlNetMeetingType.olChat)
					{
						appointment.NetMeetingType = 0;
					}
					else if (oAppointment.NetMeetingType == OlNetMeetingType.olNetMeeting)
					{
						appointment.NetMeetingType = 1;
					}
					else if (oAppointment.NetMeetingType == OlNetMeetingType.olNetShow)
					{
						appointment.NetMeetingType = 2;
					}
					// Meeting status codes: 0 non-meeting, 1 meeting, 3 received, 5 cancelled;
					// other states leave the record's default.
					if (oAppointment.MeetingStatus == OlMeetingStatus.olMeeting) 
					{
						appointment.MeetingStatus = 1;
					}
					else if (oAppointment.MeetingStatus == OlMeetingStatus.olNonMeeting)
					{
						appointment.MeetingStatus = 0;
					}
					else if (oAppointment.MeetingStatus == OlMeetingStatus.olMeetingCanceled)
					{
						appointment.MeetingStatus = 5;
					}
					else if (oAppointment.MeetingStatus == OlMeetingStatus.olMeetingReceived)
					{
						appointment.MeetingStatus = 3;
					}					
					if (oAppointment.Importance == OlImportance.olImportanceHigh)
					{
						appointment.Importance = 2;
					}
					else if (oAppointment.Importance == OlImportance.olImportanceLow)
					{
						appointment.Importance = 0;
					}
					else if (oAppointment.Importance == OlImportance.olImportanceNormal)
					{
						appointment.Importance = 1;
					}
					// Same sensitivity codes as the contacts; the private branch can only be
					// reached for items that pass the earlier filter.
					if (oAppointment.Sensitivity == OlSensitivity.olConfidential)
					{
						appointment.Sensitivity = 3;
					}
					else if (oAppointment.Sensitivity == OlSensitivity.olNormal) 
					{
						appointment.Sensitivity = 0;
					}
					else if (oAppointment.Sensitivity == OlSensitivity.olPersonal)
					{
						appointment.Sensitivity = 1;
					}
					else if (oAppointment.Sensitivity == OlSensitivity.olPrivate)
					{
						appointment.Sensitivity = 2;
					}
					appointment.LastModificationTime =  oAppointment.LastModificationTime;
					appointment.UserID = UserID;
					appointment.EntryID = oAppointment.EntryID;
					// Only recurring items get pattern and exception data; single appointments
					// leave every Rec field at its default.
					if (oAppointment.IsRecurring)
					{
						Outlook.RecurrencePattern objRecurrence  = oAppointment.GetRecurrencePattern();
						if (objRecurrence != null)
						{
							//Exceptions
							int exceptionCount = objRecurrence.Exceptions.Count; 
							// Exceptions are walked 1-based. Each one becomes a child record whose
							// RecStartDate holds the occurrence's original start, which is the key
							// the writers later pass to GetOccurrence.
							for (int exceptionIndex =1; exceptionIndex <= exceptionCount; exceptionIndex++)
							{
								Outlook.Exception oException = objRecurrence.Exceptions.Item(exceptionIndex);
								// A deleted occurrence keeps no item data; the record only carries
								// RecOccurrences = -1 as a delete marker and the original start.
								if (oException.Deleted)
								{
									ClsAppointment deletedOccurrence  = new ClsAppointment();
									deletedOccurrence.RecOccurrences = -1;
									// The original date is combined with the master's start time
									// by formatting each part and parsing the result back. For an
									// occurrence originally on some day and a series that starts
									// at 09:30, the marker's RecStartDate is that day at 09:30.
									deletedOccurrence.RecStartDate = Convert.ToDateTime (oException.OriginalDate.ToString("d") + " " + oAppointment.Start.ToString("T"));
									appointment.AddException(deletedOccurrence);
									deletedOccurrence = null;
								}
								else
								{
									// A changed occurrence is converted in full by
									// BuildAppointment, which rebinds Sfapp to the exception item;
									// the master's wrapper fields were already read above.
									Outlook.AppointmentItem oOccurrenceItem = oException.AppointmentItem;
									ClsAppointment changedOccurrence = BuildAppointment(ref oOccurrenceItem);
									// The original date is formatted with "G" and parsed back,
									// which keeps the date and time to whole seconds;
									// RecOccurrences = 0 then marks this record as a modified
									// occurrence for the writers.
									changedOccurrence.RecStartDate = Convert.ToDateTime(oException.OriginalDate.ToString("G"));
									changedOccurrence.RecOccurrences = 0;
									appointment.AddException(changedOccurrence);
									changedOccurrence = null;
								}
							}
							// Pattern fields are copied after the exceptions, so the master's
							// RecOccurrences ends up as the real occurrence count; the -1 and 0
							// markers only ever live on the child exception records.
							appointment.RecDayOfMonth = Convert.ToInt32(objRecurrence.DayOfMonth);
							// The day-of-week mask is stored as its hash code; the writers decode
							// that number bit by bit as Outlook's day flags, from 64 for Saturday
							// down to 1 for Sunday.
							appointment.RecDayOfWeek = objRecurrence.DayOfWeekMask.GetHashCode();
							appointment.RecDuration = Convert.ToInt32(objRecurrence.Duration);
							appointment.RecEndDate  = Convert.ToDateTime(objRecurrence.PatternEndDate);
							appointment.RecEndTime = Convert.ToDateTime(objRecurrence.EndTime);
							appointment.RecInstance = Convert.ToInt32(objRecurrence.Instance);
							appointment.RecInterval = Convert.ToInt32(objRecurrence.Interval);
							appointment.RecMonthOfYear = Convert.ToInt32(objRecurrence.MonthOfYear);
							appointment.RecNoEndDate = Convert.ToBoolean(objRecurrence.NoEndDate);
							appointment.RecOccurrences = Convert.ToInt32(objRecurrence.Occurrences);
							// The recurrence type is stored the same way, and the writers cast the
							// number straight back to the Outlook recurrence type.
							appointment.RecReocurrenceType = objRecurrence.RecurrenceType.GetHashCode();
							appointment.RecStartDate = Convert.ToDateTime(objRecurrence.PatternStartDate);
							appointment.RecStartTime = Convert.ToDateTime(objRecurrence.StartTime);
						}
					}
					// Non-recurring and recurring appointments end up in the same list; only
					// IsRecurring and the attached exceptions tell them apart.
					AppointmentArray.Add(appointment);
					appointment = null;
				} 
			} 
			return AppointmentArray; 
		}

		/// <summary>
		/// Reads a colleague's calendar subfolder the same way as GetOwnerAppointments, except that
		/// there is no FirstSync window: every appointment in the subfolder is read, not just
		/// recent or recurring ones.
		/// </summary>
		internal ArrayList  GetUserAppointments(long UserID, string userFolder)
		{
			MAPIFolder targetFolder = calendarFolder.Folders.Item(userFolder);
			Items AppointmentItemCollection = targetFolder.Items.Restrict("[MessageClass] = 'IPM.Appointment'");
			ArrayList AppointmentArray = new ArrayList(); 
			// The count is taken once before the loop, while the owner reader re-reads it on each
			// pass.
			int appCount = AppointmentItemCollection.Count;
			for (int i=1 ; i<= appCount ;i++)
			{
				Outlook.AppointmentItem oAppointment = (Outlook.AppointmentItem) AppointmentItemCollection.Item(i);
				// Private items in a colleague's calendar are skipped just as in the owner's.
				if (oAppointment.Sensitivity != OlSensitivity.olPrivate)
				{
					// Binds the shared wrapper to the master item; as in the owner reader, the
					// exception loop below rebinds it, so the wrapper reads must stay above it.
					Sfapp.Item = oAppointment;
					ClsAppointment appointment = new ClsAppointment();
					appointment.Subject = Convert.ToString(oAppointment.Subject);
					appointment.Location = Convert.ToString(oAppointment.Location);
					appointment.StartDate =    Convert.ToDateTime(oAppointment.Start);
					appointment.EndDate = Convert.ToDateTime(oAppointment.End);
					appointment.IsRecurring = Convert.ToBoolean(oAppointment.IsRecurring);
					appointment.AllDayEvent = Convert.ToBoolean(oAppointment.AllDayEvent);
					if (oAppointment.BusyStatus == OlBusyStatus.olBusy)
					{
						appointment.BusyStatus = 0;	
					}
					else if (oAppointment.BusyStatus == OlBusyStatus.olFree)
					{
						appointment.BusyStatus = 1;
					}
					else if (oAppointment.BusyStatus == OlBusyStatus.olOutOfOffice)
					{
						appointment.BusyStatus = 2;
					}
					else if (oAppointment.BusyStatus == OlBusyStatus.olTentative)
					{
						appointment.BusyStatus = 3;
					}
					appointment.BillingInformation = Convert.ToString(oAppointment.BillingInformation);
					appointment.Body = Convert.ToString( Sfapp.Body);
					appointment.Categories = Convert.ToString(oAppointment.Categories);
					appointment.ConferenceServerAllowExternal = Convert.ToBoolean(oAppointment.ConferenceServerAllowExternal);
					appointment.ConferenceServerPassword = Convert.ToString(oAppointment.ConferenceServerPassword);
					appointment.Duration = Convert.ToInt32(oAppointment.Duration);
					appointment.IsOnlineMeeting = Convert.ToBoolean(oAppointment.IsOnlineMeeting);
					appointment.NetShowUrl = Convert.ToString(oAppointment.NetShowURL);
					appointment.Mileage = Convert.ToString(oAppointment.Mileage);
					appointment.OptionalAttendees = Convert.ToString(Sfapp.OptionalAttendees);
					appointment.ReminderMinutesBeforeStart = Convert.ToInt32(oAppointment.ReminderMinutesBeforeStart);
					appointment.ReminderOverrideDefault = Convert.ToBoolean(oAppointment.ReminderOverrideDefault);
					appointment.ReminderPlaySound = Convert.ToBoolean(oAppointment.ReminderPlaySound);
					appointment.ReminderSet = Convert.ToBoolean(oAppointment.ReminderSet); 
					appointment.Remindersoundfile = Convert.ToString(oAppointment.ReminderSoundFile);
					appointment.ReplyTime = Convert.ToDateTime(oAppointment.ReplyTime);
					appointment.RequiredAttendees = Convert.ToString(Sfapp.RequiredAttendees);
					appointment.NetMeetingAutoStart = Convert.ToBoolean(oAppointment.NetMeetingAutoStart);  
					appointment.NetMeetingDocPathName = Convert.ToString(oAppointment.NetMeetingDocPathName);
					appointment.NetMeetingOrganizerAlias = Convert.ToString(Sfapp.NetMeetingOrganizerAlias);
					appointment.NetMeetingServer = Convert.ToString(oAppointment.NetMeetingServer);
					if (oAppointment.NetMeetingType == OlNetMeetingType.olChat)
					{
						appointment.NetMeetingType = 0;
					}
					else if (oAppointment.NetMeetingType == OlNetMeetingType.olNetMeeting)
					{
						appointment.NetMeetingType = 1;
					}
					else if (oAppointment.NetMeetingType == OlNetMeetingType.olNetShow)
					{
						appointment.NetMeetingType = 2;
					}
					if (oAppointment.MeetingStatus == OlMeetingStatus.olMeeting) 
					{
						appointment.MeetingStatus = 1;
					}
					else if (oAppointment.MeetingStatus == OlMeetingStatus.olNonMeeting)
					{
						appointment.MeetingStatus = 0;
					}
					else if (oAppointment.MeetingStatus == OlMeetingStatus.olMeetingCanceled)
					{
						appointment.MeetingStatus = 5;
					}
					else if (oAppointment.MeetingStatus == OlMeetingStatus.olMeetingReceived)
					{
						appointment.MeetingStatus = 3;
					}					
					if (oAppointment.Importance == OlImportance.olImportanceHigh)
					{
						appointment.Importance = 2;
					}
					else if (oAppointment.Importance == OlImportance.olImportanceLow)
					{
						appointment.Importance = 0;
					}
					else if (oAppointment.Importance == OlImportance.olImportanceNormal)
					{
						appointment.Importance = 1;
					}
					if (oAppointment.Sensitivity == OlSensitivity.olConfidential)
					{
						appointment.Sensitivity = 3;
					}
					else if (oAppointment.Sensitivity == OlSensitivity.olNormal) 
					{
						appointment.Sensitivity = 0;
					}
					else if (oAppointment.Sensitivity == OlSensitivity.olPersonal)
					{
						appointment.Sensitivity = 1;
					}
					else if (oAppointment.Sensitivity == OlSensitivity.olPrivate)
					{
						appointment.Sensitivity = 2;
					}
					appointment.LastModificationTime =  oAppointment.LastModificationTime;
					appointment.UserID = UserID;
					appointment.EntryID = oAppointment.EntryID;
					if (oAppointment.IsRecurring)
					{
						Outlook.RecurrencePattern objRecurrence  = oAppointment.GetRecurrencePattern();
						if (objRecurrence != null)
						{
							//Exceptions
							int exceptionCount = objRecurrence.Exceptions.Count; 
							// Exceptions are gathered with the same markers as the owner reader:
							// -1 with a rebuilt original start for deleted occurrences, 0 with a
							// full record for changed ones.
							for (int exceptionIndex =1; exceptionIndex <= exceptionCount; exceptionIndex++)
							{
								Outlook.Exception oException = objRecurrence.Exceptions.Item(exceptionIndex);
								if (oException.Deleted)
								{
									ClsAppointment deletedOccurrence  = new ClsAppointment();
									deletedOccurrence.RecOccurrences = -1;
									deletedOccurrence.RecStartDate = Convert.ToDateTime (oException.OriginalDate.ToString("d") + " " + oAppointment.Start.ToString("T"));
									appointment.AddException(deletedOccurrence);
									deletedOccurrence = null;
								}
								else
								{
									Outlook.AppointmentItem oOccurrenceItem = oException.AppointmentItem;
									ClsAppointment changedOccurrence = BuildAppointment(ref oOccurrenceItem);
									changedOccurrence.RecStartDate = Convert.ToDateTime(oException.OriginalDate.ToString("G"));
									changedOccurrence.RecOccurrences = 0;
									appointment.AddException(changedOccurrence);
									changedOccurrence = null;
								}
							}
							// Pattern fields are copied after the exception loop, leaving the real
							// occurrence count on the master record.
							appointment.RecDayOfMonth = Convert.ToInt32(objRecurrence.DayOfMonth);
							appointment.RecDayOfWeek = objRecurrence.DayOfWeekMask.GetHashCode();
							appointment.RecDuration = Convert.ToInt32(objRecurrence.Duration);
							appointment.RecEndDate  = Convert.ToDateTime(objRecurrence.PatternEndDate);
							appointment.RecEndTime = Convert.ToDateTime(objRecurrence.EndTime);
							appointment.RecInstance = Convert.ToInt32(objRecurrence.Instance);
							appointment.RecInterval = Convert.ToInt32(objRecurrence.Interval);
							appointment.RecMonthOfYear = Convert.ToInt32(objRecurrence.MonthOfYear);
							appointment.RecNoEndDate = Convert.ToBoolean(objRecurrence.NoEndDate);
							appointment.RecOccurrences = Convert.ToInt32(objRecurrence.Occurrences);
							appointment.RecReocurrenceType = objRecurrence.RecurrenceType.GetHashCode();
							appointment.RecStartDate = Convert.ToDateTime(objRecurrence.PatternStartDate);
							appointment.RecStartTime = Convert.ToDateTime(objRecurrence.StartTime);
						}
					}
					AppointmentArray.Add(appointment);
					appointment = null;
				} 
			}
			return AppointmentArray;
		}
		
		/// <summary>
		/// Reads the owner's non-private tasks into ClsTask records. Unlike the contact and
		/// appointment readers, enum fields are not remapped: Importance, Sensitivity and Status
		/// hold the raw Outlook enum numbers from GetHashCode, and the task writers cast those
		/// numbers straight back to the enums.
		/// </summary>
		internal ArrayList GetOwnerTasks(long userID)
		{
			Outlook.Items TaskItemCollection = taskFolder.Items.Restrict("[MessageClass] = 'IPM.Task'");
			ArrayList TaskArray = new ArrayList();
			ClsTask task = null;
			for (int i = 1; i <= TaskItemCollection.Count; i++)
			{
				Outlook.TaskItem oTask = (Outlook.TaskItem) TaskItemCollection.Item(i);
				// The wrapper is bound for every task, private ones included, before the
				// sensitivity check.
				Sftas.Item = oTask; 
				task = new ClsTask();
				if (oTask.Sensitivity != OlSensitivity.olPrivate) 
				{
					task.ActualWork =  oTask.ActualWork;
					task.BillingInformation =  oTask.BillingInformation;
					task.Body =  Sftas.Body; 
					task.Categories = oTask.Categories;
					task.Companies = oTask.Companies;
					task.Complete = oTask.Complete;
					// ContactNames, Owner and Body come from the Redemption wrapper; the other
					// fields are read from the Outlook item.
					task.ContactsName = Sftas.ContactNames;
					task.DateCompleted = oTask.DateCompleted;
					task.Duedate =  oTask.DueDate;
					task.Importance =  oTask.Importance.GetHashCode();
					task.LastModificationTime = oTask.LastModificationTime;
					task.Mileage = oTask.Mileage;
					task.Owner =  Sftas.Owner;
					task.PercentComplete = oTask.PercentComplete;
					// The record's Priority field is filled from SchedulePlusPriority, and
					// AddUserTaskItem and UpdateUserTask write it back to the same property.
					task.Priority =  oTask.SchedulePlusPriority;
					// Sensitivity is narrowed to Int16 for the record; Outlook's sensitivity
					// values all fit, so no information is lost.
					task.Sensitivity = Convert.ToInt16(oTask.Sensitivity.GetHashCode());
					task.StartDate = oTask.StartDate;
					task.Status = oTask.Status.GetHashCode();
					task.Subject = oTask.Subject;
					task.TeamTask = oTask.TeamTask;
					task.TotalWork = oTask.TotalWork;
					task.EntryID = oTask.EntryID;
					task.UserID = userID; 
					TaskArray.Add(task);
				}
				// A task record is created for every item, but only non-private ones were added to
				// the list before this reference is cleared.
				task = null;
			}
			return TaskArray;
		}


		/// <summary>
		/// Same conversion as GetOwnerTasks over a colleague's named task subfolder; the folder is
		/// found by display name under the default tasks folder.
		/// </summary>
		internal ArrayList GetUserTasks(long userID, string userFolder)
		{
			MAPIFolder filteredFolder = taskFolder.Folders.Item(userFolder);
			Outlook.Items TaskItemCollection = filteredFolder.Items.Restrict("[MessageClass] = 'IPM.Task'");
			ArrayList TaskArray = new ArrayList();
			ClsTask task = null;
			for (int i = 1; i <= TaskItemCollection.Count; i++)
			{
				Outlook.TaskItem oTask = (Outlook.TaskItem) TaskItemCollection.Item(i);
				Sftas.Item = oTask; 
				task = new ClsTask();
				if (oTask.Sensitivity != OlSensitivity.olPrivate) 
				{
					task.ActualWork =  oTask.ActualWork;
					task.BillingInformation =  oTask.BillingInformation;
					task.Body =  Sftas.Body; 
					task.Categories = oTask.Categories;
					task.Companies = oTask.Companies;
					task.Complete = oTask.Complete;
					task.ContactsName =  Sftas.ContactNames;
					task.DateCompleted = oTask.DateCompleted;
					task.Duedate =  oTask.DueDate;
					task.Importance =  oTask.Importance.GetHashCode();
					task.LastModificationTime = oTask.LastModificationTime;
					task.Mileage = oTask.Mileage;
					task.Owner =  Sftas.Owner;
					task.PercentComplete = oTask.PercentComplete;
					task.Priority =  oTask.SchedulePlusPriority;
					task.Sensitivity = Convert.ToInt16(oTask.Sensitivity.GetHashCode());
					task.StartDate = oTask.StartDate;
					task.Status = oTask.Status.GetHashCode();
					task.Subject = oTask.Subject;
					task.TeamTask = oTask.TeamTask;
					task.TotalWork = oTask.TotalWork;
					task.EntryID = oTask.EntryID;
					task.UserID = userID; 
					TaskArray.Add(task);
				}
				task = null;
			}
			return TaskArray;
		}

		/// <summary>
		/// Converts one appointment, used for changed occurrences of a recurring series, with the
		/// same field mapping and integer codes as the readers. It rebinds the shared Sfapp wrapper
		/// and does not set UserID, IsRecurring or any recurrence fields; the caller fills
		/// RecStartDate and RecOccurrences afterwards. The ref parameter is only read, never
		/// reassigned.
		/// </summary>
		private ClsAppointment BuildAppointment(ref Outlook.AppointmentItem objAppointment)
		{
			// After this line the shared wrapper points at the occurrence, not at the series
			// master the caller was reading.
			Sfapp.Item = objAppointment;
			ClsAppointment appointment = new ClsAppointment();
			appointment.Subject = Convert.ToString(objAppointment.Subject);
			appointment.Location = Convert.ToString(objAppointment.Location);
			appointment.StartDate =    Convert.ToDateTime(objAppointment.Start);
			appointment.EndDate = Convert.ToDateTime(objAppointment.End);
			appointment.AllDayEvent = Convert.ToBoolean(objAppointment.AllDayEvent);
			if (objAppointment.BusyStatus == OlBusyStatus.olBusy)
			{
				appointment.BusyStatus = 0;	
			}
			else if (objAppointment.BusyStatus == OlBusyStatus.olFree)
			{
				appointment.BusyStatus = 1;
			}
			else if (objAppointment.BusyStatus == OlBusyStatus.olOutOfOffice)
			{
				appointment.BusyStatus = 2;
			}
			else if (objAppointment.BusyStatus == OlBusyStatus.olTentative)
			{
				appointment.BusyStatus = 3;
			}
			appointment.BillingInformation = Convert.ToString(objAppointment.BillingInformation);
			appointment.Body = Convert.ToString( Sfapp.Body);
			appointment.Categories = Convert.ToString(objAppointment.Categories);
			appointment.ConferenceServerAllowExternal = Convert.ToBoolean(objAppointment.ConferenceServerAllowExternal);
			appointment.ConferenceServerPassword = Convert.ToString(objAppointment.ConferenceServerPassword);
			appointment.Duration = Convert.ToInt32(objAppointment.Duration);
			appointment.IsOnlineMeeting = Convert.ToBoolean(objAppointment.IsOnlineMeeting);
			appointment.NetShowUrl = Convert.ToString(objAppointment.NetShowURL);
			appointment.Mileage = Convert.ToString(objAppointment.Mileage);
			appointment.OptionalAttendees = Convert.ToString(Sfapp.OptionalAttendees);
			appointment.ReminderMinutesBeforeStart = Convert.ToInt32(objAppointment.ReminderMinutesBeforeStart);
			appointment.ReminderOverrideDefault = Convert.ToBoolean(objAppointment.ReminderOverrideDefault);
			appointment.ReminderPlaySound = Convert.ToBoolean(objAppointment.ReminderPlaySound);
			appointment.ReminderSet = Convert.ToBoolean(objAppointment.ReminderSet); 
			appointment.Remindersoundfile = Convert.ToString(objAppointment.ReminderSoundFile);
			appointment.ReplyTime = Convert.ToDateTime(objAppointment.ReplyTime);
			appointment.RequiredAttendees = Convert.ToString(Sfapp.RequiredAttendees);
			appointment.NetMeetingAutoStart = Convert.ToBoolean(objAppointment.NetMeetingAutoStart);  
			appointment.NetMeetingDocPathName = Convert.ToString(objAppointment.NetMeetingDocPathName);
			appointment.NetMeetingOrganizerAlias = Convert.ToString(Sfapp.NetMeetingOrganizerAlias);
			appointment.NetMeetingServer = Convert.ToString(objAppointment.NetMeetingServer);
			if (objAppointment.NetMeetingType == OlNetMeetingType.olChat)
			{
				appointment.NetMeetingType = 0;
			}
			else if (objAppointment.NetMeetingType == OlNetMeetingType.olNetMeeting)
			{
				appointment.NetMeetingType = 1;
			}
			else if (objAppointment.NetMeetingType == OlNetMeetingType.olNetShow)
			{
				appointment.NetMeetingType = 2;
			}
			if (objAppointment.MeetingStatus == OlMeetingStatus.olMeeting) 
			{
				appointment.MeetingStatus = 1;
			}
			else if (objAppointment.MeetingStatus == OlMeetingStatus.olNonMeeting)
			{
				appointment.MeetingStatus = 0;
			}
			else if (objAppointment.MeetingStatus == OlMeetingStatus.olMeetingCanceled)
			{
				appointment.MeetingStatus = 5;
			}
			else if (objAppointment.MeetingStatus == OlMeetingStatus.olMeetingReceived)
			{
				appointment.MeetingStatus = 3;
			}					
			if (objAppointment.Importance == OlImportance.olImportanceHigh)
			{
				appointment.Importance = 2;
			}
			else if (objAppointment.Importance == OlImportance.olImportanceLow)
			{
				appointment.Importance = 0;
			}
			else if (objAppointment.Importance == OlImportance.olImportanceNormal)
			{
				appointment.Importance = 1;
			}
			if (objAppointment.Sensitivity == OlSensitivity.olConfidential)
			{
				appointment.Sensitivity = 3;
			}
			else if (objAppointment.Sensitivity == OlSensitivity.olNormal) 
			{
				appointment.Sensitivity = 0;
			}
			else if (objAppointment.Sensitivity == OlSensitivity.olPersonal)
			{
				appointment.Sensitivity = 1;
			}
			else if (objAppointment.Sensitivity == OlSensitivity.olPrivate)
			{
				appointment.Sensitivity = 2;
			}
			appointment.LastModificationTime =  objAppointment.LastModificationTime;
			// EntryID and modification time are copied as the exception item reports them.
			appointment.EntryID = objAppointment.EntryID;
			return appointment;

		}

		/// <summary>
		/// Copies an exception record onto one occurrence obtained through GetOccurrence and leaves
		/// saving to the caller. It writes a smaller field set than the add methods: categories,
		/// conference and NetMeeting fields and sensitivity are not touched, so the occurrence
		/// keeps the series values for those.
		/// </summary>
		private void BuildExceptionRecurrence(ref Outlook.AppointmentItem objAppointment, ClsAppointment exception)
		{
			objAppointment.AllDayEvent = exception.AllDayEvent;
			objAppointment.BillingInformation = exception.BillingInformation;	
			objAppointment.Body = exception.Body;
			// Busy codes are mapped back with the same numbers the readers produce: 0 busy, 1
			// free, 2 out of office, 3 tentative.
			if (exception.BusyStatus == 0)
			{
				objAppointment.BusyStatus = OlBusyStatus.olBusy;
			}
			else if (exception.BusyStatus == 1)
			{
				objAppointment.BusyStatus = OlBusyStatus.olFree;
			}
			else if (exception.BusyStatus == 2)
			{
				objAppointment.BusyStatus = OlBusyStatus.olOutOfOffice;
			}
			else if (exception.BusyStatus == 3)
			{
				objAppointment.BusyStatus = OlBusyStatus.olTentative;
			}
			// Duration is written before Start, and Start is the last timing value set for the
			// occurrence.
			objAppointment.Duration = exception.Duration;	
			if (exception.Importance == 2)
			{
				objAppointment.Importance = OlImportance.olImportanceHigh;
			}
			else if (exception.Importance == 0)
			{
				objAppointment.Importance = OlImportance.olImportanceLow;
			}
			else if (exception.Importance == 1)
			{
				objAppointment.Importance = OlImportance.olImportanceNormal;
			}
			objAppointment.Location = exception.Location;
			if (exception.MeetingStatus == 1) 
			{
				objAppointment.MeetingStatus = OlMeetingStatus.olMeeting;
			}
			else if (exception.MeetingStatus == 0)
			{
				objAppointment.MeetingStatus = OlMeetingStatus.olNonMeeting;
			}
			else if (exception.MeetingStatus == 5)
			{
				objAppointment.MeetingStatus = OlMeetingStatus.olMeetingCanceled;
			}
			else if (exception.MeetingStatus == 3)
			{
				objAppointment.MeetingStatus = OlMeetingStatus.olMeetingReceived;
			}					
			objAppointment.Mileage = exception.Mileage;
			objAppointment.OptionalAttendees = exception.OptionalAttendees;
			objAppointment.ReminderMinutesBeforeStart = exception.ReminderMinutesBeforeStart;
			objAppointment.ReminderOverrideDefault = exception.ReminderOverrideDefault;
			objAppointment.ReminderPlaySound = exception.ReminderPlaySound;
			objAppointment.ReminderSet = exception.ReminderSet;
			objAppointment.ReminderSoundFile = exception.Remindersoundfile;
			objAppointment.ReplyTime = exception.ReplyTime;
			objAppointment.RequiredAttendees = exception.RequiredAttendees;
			objAppointment.Start = exception.StartDate;
			objAppointment.Subject = exception.Subject;
		}

		/// <summary>
		/// Creates a new contact in the owner's default contacts folder from a record and returns
		/// the EntryID Outlook assigns on save. A record with sensitivity code 2 (private) is not
		/// written and yields an empty string, which the caller receives in place of an id.
		/// </summary>
		internal  string AddOwnerContactItem(ClsContact ContactItem)
		{
			if (ContactItem.Sensitivity != 2) 
			{
				// Items.Add creates the item directly inside the default contacts folder, so no
				// move is needed before saving.
				Outlook.ContactItem oContact = (Outlook.ContactItem) contactFolder.Items.Add(Outlook.OlItemType.olContactItem);
				oContact.Account = ContactItem.Account;
				oContact.AssistantName = ContactItem.AssistantName;
				oContact.AssistantTelephoneNumber = ContactItem.AssistantTelephoneNumber;
				oContact.BillingInformation = ContactItem.BillingInformation;
				oContact.Body = ContactItem.Body;
				oContact.Business2TelephoneNumber = ContactItem.Business2TelephoneNumber;
				oContact.BusinessAddressCity = ContactItem.BusinessaddressCity;
				oContact.BusinessAddressCountry = ContactItem.BusinessAddressCountry;
				oContact.BusinessAddressPostalCode = ContactItem.BusinessAddressPostalCode;
				oContact.BusinessAddressPostOfficeBox = ContactItem.BusinessAddressPostOfficeBox;
				oContact.BusinessAddressState = ContactItem.BusinessAddressState;
				oContact.BusinessAddressStreet = ContactItem.BusinessAddressStreet;
				oContact.BusinessFaxNumber = ContactItem.BusinessFaxNumber;
				oContact.BusinessHomePage = ContactItem.BusinessHomePage;
				oContact.BusinessTelephoneNumber = ContactItem.BusinessTelephoneNumber;
				oContact.CallbackTelephoneNumber = ContactItem.CallbackTelephoneNumber;
				oContact.CarTelephoneNumber = ContactItem.CarTelephoneNumber;
				// Link restoration is wrapped so that any failure, including a null Contacts
				// string reaching Trim, only stops the remaining links; the rest of the contact is
				// still written and saved.
				try
				{
					if (ContactItem.Contacts.Trim() != "")
					{
						char [] delimitChar = {','} ;
						// Splitting reverses the reader's join: "A,B" gives "A" and "B". Spaces
						// are kept, so "A, B" would search for " B" and find nothing.
						System.Array Contacts = ContactItem.Contacts.Split(delimitChar);
						for (int i = 0; i < Contacts.Length; i++)
						{
							Outlook.Links ContactLinks = oContact.Links;
							// Each name goes into a FullName equality filter between single
							// quotes; a name that itself contains a quote makes the filter
							// malformed, the resulting exception lands in the catch and the
							// remaining names are not linked.
							string strFilter = "[FullName] = " + "'" + Contacts.GetValue(i).ToString() + "'";
							// Find searches only the default contacts folder and returns the first
							// match or null; names with no match are skipped silently.
							Outlook.ContactItem linkedContact = (Outlook.ContactItem)contactFolder.Items.Find(strFilter);
							if (linkedContact != null)
							{
								ContactLinks.Add(linkedContact);
							}
						}
					}
				}	
				catch (System.Exception)
				{
				}
				oContact.Categories = ContactItem.Categories;
				oContact.Children = ContactItem.Children;
				oContact.CompanyMainTelephoneNumber = ContactItem.CompanyMainTelephoneNumber;
				oContact.CompanyName = ContactItem.CompanyName;
				oContact.ComputerNetworkName = ContactItem.ComputerNetWorkName;
				oContact.CustomerID = ContactItem.CustomerID;
				oContact.Department = ContactItem.Department;
				oContact.Email1Address = ContactItem.Email1Address;
				oContact.Email1AddressType = ContactItem.Email1AddressType;
				oContact.Email2Address = ContactItem.Email2Address;
				oContact.Email2AddressType = ContactItem.Email2AddressType;
				oContact.Email3Address = ContactItem.Email3Address;
				oContact.Email3AddressType = ContactItem.Email3AddressType;
				oContact.FileAs = ContactItem.FileAs;
				oContact.FirstName = ContactItem.FirstName;
				oContact.FTPSite = ContactItem.FtpSite;
				oContact.FullName = ContactItem.FullName;
				// Gender codes are mapped back with the reader's numbers; any other value leaves
				// the new item's default gender.
				if (ContactItem.Gender == 1)
				{
					oContact.Gender = Outlook.OlGender.olFemale;
				}
				else if (ContactItem.Gender == 2)
				{
					oContact.Gender = Outlook.OlGender.olMale;
				}
				else if (ContactItem.Gender == 0)
				{
					oContact.Gender = Outlook.OlGender.olUnspecified;
				}				
				oContact.GovernmentIDNumber = ContactItem.GovernmentIDNumber;
				oContact.Hobby = ContactItem.Hobby;
				oContact.Home2TelephoneNumber = ContactItem.Home2TelephoneNumber;
				oContact.HomeAddressCity = ContactItem.HomeAddressCity;
				oContact.HomeAddressCountry = ContactItem.HomeAddressCountry;
				oContact.HomeAddressPostalCode = ContactItem.HomeAddressPostalCode;
				oContact.HomeAddressPostOfficeBox = ContactItem.HomeAddressPostalCode;
				oContact.HomeAddressPostOfficeBox = ContactItem.HomeAddressPostOfficeBox;
				oContact.HomeAddressState = ContactItem.HomeAddressState;
				oContact.HomeAddressStreet = ContactItem.HomeAddressStreet;
				oContact.HomeFaxNumber = ContactItem.HomeFaxNumber;
				oContact.HomeTelephoneNumber = ContactItem.HomeTelephoneNumber;
				if (ContactItem.Importance == 2)
				{
					oContact.Importance = Outlook.OlImportance.olImportanceHigh;
				}
				else if (ContactItem.Importance == 0)
				{
					oContact.Importance = Outlook.OlImportance.olImportanceLow;
				}
				else if (ContactItem.Importance == 1)
				{
					oContact.Importance = Outlook.OlImportance.olImportanceNormal; 
				}
				oContact.Initials = ContactItem.Initials;
				oContact.InternetFreeBusyAddress = ContactItem.InternetFreeBusyAddress;
				oContact.ISDNNumber = ContactItem.IsdnNumber;
				oContact.JobTitle = ContactItem.JobTitle;
				oContact.Journal = ContactItem.Journal;
				oContact.Language = ContactItem.Language;
				oContact.LastName = ContactItem.Lastname;
				oContact.MailingAddress = ContactItem.MailingAddress;
				oContact.ManagerName = ContactItem.ManagerName;
				oContact.MiddleName = ContactItem.Middlename;
				oContact.Mileage = ContactItem.Mileage;
				oContact.MobileTelephoneNumber = ContactItem.MobileTelephoneNumber;
				oContact.NetMeetingAlias = ContactItem.NetMeetingAlias;
				oContact.NetMeetingServer = ContactItem.NetMeetingServer;
				oContact.NickName = ContactItem.NickName;
				oContact.OfficeLocation = ContactItem.OfficeLocation;
				oContact.OrganizationalIDNumber = ContactItem.OrganizationalIDNumber;
				oContact.OtherAddressCity = ContactItem.OtherAddressCity;
				oContact.OtherAddressCountry = ContactItem.OtherAddressCountry;
				oContact.OtherAddressPostalCode = ContactItem.OtherAddressPostalCode;
				oContact.OtherAddressPostOfficeBox = ContactItem.OtherAddressPostOfficeBox;
				oContact.OtherAddressState = ContactItem.OtherAddressState;
				oContact.OtherAddressStreet = ContactItem.OtherAddressStreet;
				oContact.OtherFaxNumber = ContactItem.OtherFaxNumber;
				oContact.OtherTelephoneNumber = ContactItem.OtherTelephoneNumber;
				oContact.PagerNumber = ContactItem.PagerNumber;
				oContact.PersonalHomePage = ContactItem.PersonalHomePage;
				oContact.PrimaryTelephoneNumber = ContactItem.PrimaryTelephoneNumber;
				oContact.Profession = ContactItem.Profession;
				oContact.RadioTelephoneNumber = ContactItem.RadioTelephoneNumber;
				oContact.ReferredBy = ContactItem.ReferredBy;
				// Mailing address codes are turned back into Outlook values with the same numbers
				// the readers write.
				if (ContactItem.SelectedMailingAddress == 2)
				{
					oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olBusiness; 
				}
				else if (ContactItem.SelectedMailingAddress == 1)
				{
					oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olHome; 
				}
				else if (ContactItem.SelectedMailingAddress == 0)
				{
					oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olNone; 
				}
				else if (ContactItem.SelectedMailingAddress == 3)
				{
					oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olOther; 
				}
				if (ContactItem.Sensitivity == 3)
				{
					oContact.Sensitivity = Outlook.OlSensitivity.olConfidential; 
				}
				else if (ContactItem.Sensitivity == 0)
				{
					oContact.Sensitivity = Outlook.OlSensitivity.olNormal; 
				}
				else if (ContactItem.Sensitivity == 1)
				{
					oContact.Sensitivity = Outlook.OlSensitivity.olPersonal; 
				}
				else if (ContactItem.Sensitivity == 2)
				{
					oContact.Sensitivity = Outlook.OlSensitivity.olPrivate; 
				}
				oContact.Spouse = ContactItem.Spouse;
				oContact.Subject = ContactItem.Subject;
				oContact.Suffix = ContactItem.Suffix;
				oContact.TelexNumber = ContactItem.TelexNumber;
				oContact.Title = ContactItem.Title;
				oContact.TTYTDDTelephoneNumber = ContactItem.TTYTDDTelephoneNumber;
				oContact.User1 = ContactItem.User1;
				oContact.User2 = ContactItem.User2;
				oContact.User3 = ContactItem.User3;
				oContact.User4 = ContactItem.User4;
				oContact.WebPage = ContactItem.WebPage; 
				// The EntryID is read after Save so that the value returned to the caller belongs
				// to the stored item.
				oContact.Save();
				string sEntryID = oContact.EntryID;
				oContact = null;
				return sEntryID;
			}
			return ""; 
		}

		/// <summary>
		/// Creates an appointment in the owner's default calendar from a record, then, for a
		/// recurring record, applies the pattern and replays its exceptions, and returns the saved
		/// item's EntryID. There is no sensitivity check here, so private records are written as
		/// well.
		/// </summary>
		internal string AddOwnerAppointmentItem(ClsAppointment appointment)
		{
			// Add Appointment Object
			Outlook.AppointmentItem oAppointmentItem = (Outlook.AppointmentItem) calendarFolder.Items.Add(Outlook.OlItemType.olAppointmentItem);
			oAppointmentItem.AllDayEvent = appointment.AllDayEvent;
			oAppointmentItem.BillingInformation = appointment.BillingInformation;
			oAppointmentItem.Body = appointment.Body;
			if (appointment.BusyStatus == 0)
			{
				oAppointmentItem.BusyStatus = OlBusyStatus.olBusy;	
			}
			else if (appointment.BusyStatus == 1)
			{
				oAppointmentItem.BusyStatus = OlBusyStatus.olFree;
			}
			else if (appointment.BusyStatus == 2)
			{
				oAppointmentItem.BusyStatus = OlBusyStatus.olOutOfOffice;
			}
			else if (appointment.BusyStatus == 3)
			{
				oAppointmentItem.BusyStatus = OlBusyStatus.olTentative;
			}
			oAppointmentItem.Categories = appointment.Categories;
			oAppointmentItem.ConferenceServerAllowExternal = appointment.ConferenceServerAllowExternal;
			oAppointmentItem.ConferenceServerPassword = appointment.ConferenceServerPassword;
			// Duration is set before Start, so both are in place when the item is first saved.
			oAppointmentItem.Duration = appointment.Duration;
			if (appointment.Importance == 2)
			{
				oAppointmentItem.Importance = OlImportance.olImportanceHigh;
			}
			else if (appointment.Importance == 0)
			{
				oAppointmentItem.Importance = OlImportance.olImportanceLow;
			}
			else if (appointment.Importance == 1)
			{
				oAppointmentItem.Importance = OlImportance.olImportanceNormal;
			}
			oAppointmentItem.IsOnlineMeeting = appointment.IsOnlineMeeting;
			oAppointmentItem.Location = appointment.Location;
			if (appointment.MeetingStatus == 1) 
			{
				oAppointmentItem.MeetingStatus = OlMeetingStatus.olMeeting;
			}
			else if (appointment.MeetingStatus == 0)
			{
				oAppointmentItem.MeetingStatus = OlMeetingStatus.olNonMeeting;
			}
			else if (appointment.MeetingStatus == 5)
			{
				oAppointmentItem.MeetingStatus = OlMeetingStatus.olMeetingCanceled;
			}
			else if (appointment.MeetingStatus == 3)
			{
				oAppointmentItem.MeetingStatus = OlMeetingStatus.olMeetingReceived;
			}					
			oAppointmentItem.Mileage = appointment.Mileage;
			oAppointmentItem.NetMeetingAutoStart = appointment.NetMeetingAutoStart;  
			oAppointmentItem.NetMeetingDocPathName = appointment.NetMeetingDocPathName;
			oAppointmentItem.NetMeetingOrganizerAlias = appointment.NetMeetingOrganizerAlias;
			oAppointmentItem.NetMeetingServer = appointment.NetMeetingServer;
			if (appointment.NetMeetingType == 0)
			{
				oAppointmentItem.NetMeetingType = OlNetMeetingType.olChat;
			}
			else if (appointment.NetMeetingType == 1)
			{
				oAppointmentItem.NetMeetingType = OlNetMeetingType.olNetMeeting;
			}
			else if (appointment.NetMeetingType == 2)
			{
				oAppointmentItem.NetMeetingType = OlNetMeetingType.olNetShow;
			}
			oAppointmentItem.NetShowURL = appointment.NetShowUrl;
			oAppointmentItem.OptionalAttendees= appointment.OptionalAttendees;
			oAppointmentItem.ReminderMinutesBeforeStart = appointment.ReminderMinutesBeforeStart;
			oAppointmentItem.ReminderOverrideDefault = appointment.ReminderOverrideDefault;
			oAppointmentItem.ReminderPlaySound = appointment.ReminderPlaySound;
			oAppointmentItem.ReminderSet = appointment.ReminderSet;  
			oAppointmentItem.ReminderSoundFile = appointment.Remindersoundfile;
			oAppointmentItem.ReplyTime = appointment.ReplyTime;
			oAppointmentItem.RequiredAttendees = appointment.RequiredAttendees;
			if (appointment.Sensitivity == 3)
			{
				oAppointmentItem.Sensitivity = OlSensitivity.olConfidential; 
			}
			else if (appointment.Sensitivity == 0)
			{
				oAppointmentItem.Sensitivity = OlSensitivity.olNormal; 
			}
			else if (appointment.Sensitivity == 1)
			{
				oAppointmentItem.Sensitivity = OlSensitivity.olPersonal; 
			}
			else if (appointment.Sensitivity == 2)
			{
				oAppointmentItem.Sensitivity = OlSensitivity.olPrivate; 
			}
			oAppointmentItem.Start =  appointment.StartDate;
			oAppointmentItem.Subject = appointment.Subject;
			// The item is first saved as a plain appointment; the pattern is then taken from the
			// saved item and the item is saved again after the pattern fields are set.
			oAppointmentItem.Save();
			if (appointment.IsRecurring)
			{
				Outlook.RecurrencePattern objRecurrence  = oAppointmentItem.GetRecurrencePattern();
				// The stored number is cast straight back to the Outlook recurrence type, matching
				// the hash code the readers stored.
				objRecurrence.RecurrenceType = (Outlook.OlRecurrenceType) appointment.RecReocurrenceType;
				// Interval is written only for types 0 to 3 (daily, weekly, monthly and
				// monthly-nth), and only when non-zero, so a zero in the record leaves the
				// pattern's own default.
				if (appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursDaily ||
					appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursWeekly ||
					appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthly ||
					appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthNth)
				{
					if (appointment.RecInterval != 0)
					{
						objRecurrence.Interval = appointment.RecInterval; 
					}
				}
				// Day of month applies to the monthly (2) and yearly (5) types.
				if (appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthly ||  // DayOfMonth
					appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearly)
				{
					objRecurrence.DayOfMonth = appointment.RecDayOfMonth;
				}
				// Instance is only meaningful for the nth-style types, 3 and 6.
				if (appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthNth ||
					appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearNth)
				{
					objRecurrence.Instance = appointment.RecInstance;
				}
				// Month of year is set only for the yearly types, 5 and 6.
				if (appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearly ||
					appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearNth)
				{
					objRecurrence.MonthOfYear = appointment.RecMonthOfYear;
				}
				// Decodes the stored mask from the top bit down, subtracting each bit once it is
				// applied. For 42 = 32 + 8 + 2, the Friday, Wednesday and Monday flags are ORed in
				// and the counter falls 42, 10, 2, 0. The Saturday test assigns instead of ORing,
				// so when bit 64 is present it replaces whatever mask the pattern held. The
				// record's RecDayOfWeek is decremented as it goes, so after this call the caller's
				// object no longer holds the original mask.
				if (appointment.RecDayOfWeek >= (int)OlDaysOfWeek.olSaturday)
				{
					objRecurrence.DayOfWeekMask = OlDaysOfWeek.olSaturday;
					appointment.RecDayOfWeek -= (int)OlDaysOfWeek.olSaturday;
				}
				if (appointment.RecDayOfWeek >= (int)OlDaysOfWeek.olFriday)
				{
					objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olFriday;
					appointment.RecDayOfWeek -= (int)OlDaysOfWeek.olFriday;
				}
				if (appointment.RecDayOfWeek >= (int)OlDaysOfWeek.olThursday)
				{
					objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olThursday;
					appointment.RecDayOfWeek -= (int)OlDaysOfWeek.olThursday;
				}
				if (appointment.RecDayOfWeek >= (int)OlDaysOfWeek.olWednesday)
				{
					objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask |  OlDaysOfWeek.olWednesday;
					appointment.RecDayOfWeek -= (int)OlDaysOfWeek.olWednesday;
				}
				if (appointment.RecDayOfWeek >= (int)OlDaysOfWeek.olTuesday)
				{
					objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask |  OlDaysOfWeek.olTuesday;
					appointment.RecDayOfWeek -= (int)OlDaysOfWeek.olTuesday;
				}
				if (appointment.RecDayOfWeek >= (int)OlDaysOfWeek.olMonday)
				{
					objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olMonday;
					appointment.RecDayOfWeek -= (int)OlDaysOfWeek.olMonday;
				}
				if (appointment.RecDayOfWeek >= (int)OlDaysOfWeek.olSunday)
				{
					objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olSunday;
				}
				// The pattern start is taken from the record's RecStartDate, which the readers
				// filled from the pattern start date.
				objRecurrence.PatternStartDate = Convert.ToDateTime (appointment.RecStartDate);
				// A record with no end date only sets NoEndDate; otherwise both the occurrence
				// count and the end date are copied from the record.
				if (appointment.RecNoEndDate)
				{
					objRecurrence.NoEndDate = true;
				}
				else
				{
					objRecurrence.NoEndDate = false;
					objRecurrence.Occurrences = appointment.RecOccurrences;
					objRecurrence.PatternEndDate = appointment.RecEndDate;
				} 
				// The pattern has to be saved before the occurrences are fetched, since exceptions
				// are located by the dates this pattern produces.
				oAppointmentItem.Save(); 
				ArrayList exceptionsArray= appointment.GetExceptions();
				if  (exceptionsArray.Count > 0)
				{
					foreach (ClsAppointment exception in exceptionsArray)
					{
						// Each exception is found by its original start, the value the readers put
						// in RecStartDate. Marker 0 overwrites the occurrence with the record's
						// values and saves it; any other marker, -1 from the readers, deletes that
						// occurrence.
						Outlook.AppointmentItem oOccurence = objRecurrence.GetOccurrence(exception.RecStartDate); 
						if  (exception.RecOccurrences == 0)
						{
							BuildExceptionRecurrence(ref oOccurence, exception);
							oOccurence.Save();
						}
						else
						{
							oOccurence.Delete();
						}

					}
					// The master is saved once more after all occurrences have been changed or
					// deleted.
					oAppointmentItem.Save();
				}
			}
			
			// EntryID is read after the final save and handed back for the central store to keep.
			string sEntryID = oAppointmentItem.EntryID;
			oAppointmentItem = null;
			return sEntryID; 
		}

		/// <summary>
		/// Writes a contact into a colleague's named contacts subfolder and returns its EntryID, or
		/// an empty string for a private record. Linked contacts are looked up in that same
		/// subfolder, so links only resolve to contacts already stored there.
		/// </summary>
		internal  string AddUserContactItem(ClsContact ContactItem, string FolderName)
		{
			if (ContactItem.Sensitivity != 2) 
			{
				Outlook.ContactItem oContact = (Outlook.ContactItem) oApp.CreateItem(Outlook.OlItemType.olContactItem);
				// The target folder is resolved by display name under the default contacts folder,
				// so the colleague's subfolder must already exist.
				MAPIFolder targetFolder = contactFolder.Folders.Item(FolderName);
				oContact = (Outlook.ContactItem) targetFolder.Items.Add(Outlook.OlItemType.olContactItem);
				oContact.Account = ContactItem.Account;
				oContact.AssistantName = ContactItem.AssistantName;
				oContact.AssistantTelephoneNumber = ContactItem.AssistantTelephoneNumber;
				oContact.BillingInformation = ContactItem.BillingInformation;
				oContact.Body = ContactItem.Body;
				oContact.Business2TelephoneNumber = ContactItem.Business2TelephoneNumber;
				oContact.BusinessAddressCity = ContactItem.BusinessaddressCity;
				oContact.BusinessAddressCountry = ContactItem.BusinessAddressCountry;
				oContact.BusinessAddressPostalCode = ContactItem.BusinessAddressPostalCode;
				oContact.BusinessAddressPostOfficeBox = ContactItem.BusinessAddressPostOfficeBox;
				oContact.BusinessAddressState = ContactItem.BusinessAddressState;
				oContact.BusinessAddressStreet = ContactItem.BusinessAddressStreet;
				oContact.BusinessFaxNumber = ContactItem.BusinessFaxNumber;
				oContact.BusinessHomePage = ContactItem.BusinessHomePage;
				oContact.BusinessTelephoneNumber = ContactItem.BusinessTelephoneNumber;
				oContact.CallbackTelephoneNumber = ContactItem.CallbackTelephoneNumber;
				oContact.CarTelephoneNumber = ContactItem.CarTelephoneNumber;
				try
				{
					if (ContactItem.Contacts.Trim() != "")
					{
						char [] delimitChar = {','} ;
						System.Array Contacts = ContactItem.Contacts.Split(delimitChar);
						for (int i = 0; i < Contacts.Length; i++)
						{
							Outlook.Links ContactLinks = oContact.Links;
							string strFilter = "[FullName] = " + "'" + Contacts.GetValue(i).ToString() + "'";
							// The lookup covers only the colleague's folder, not the owner's
							// contacts.
							Outlook.ContactItem linkedContact = (Outlook.ContactItem)targetFolder.Items.Find(strFilter);
							if (linkedContact != null)
							{
								ContactLinks.Add(linkedContact);
							}
						}
					}
				}	
				catch (System.Exception)
				{
				}
				oContact.Categories = ContactItem.Categories;
				oContact.Children = ContactItem.Children;
				oContact.CompanyMainTelephoneNumber = ContactItem.CompanyMainTelephoneNumber;
				oContact.CompanyName = ContactItem.CompanyName;
				oContact.ComputerNetworkName = ContactItem.ComputerNetWorkName;
				oContact.CustomerID = ContactItem.CustomerID;
				oContact.Department = ContactItem.Department;
				oContact.Email1Address = ContactItem.Email1Address;
				oContact.Email1AddressType = ContactItem.Email1AddressType;
				oContact.Email2Address = ContactItem.Email2Address;
				oContact.Email2AddressType = ContactItem.Email2AddressType;
				oContact.Email3Address = ContactItem.Email3Address;
				oContact.Email3AddressType = ContactItem.Email3AddressType;
				oContact.FileAs = ContactItem.FileAs;
				oContact.FirstName = ContactItem.FirstName;
				oContact.FTPSite = ContactItem.FtpSite;
				oContact.FullName = ContactItem.FullName;
				if (ContactItem.Gender == 1)
				{
					oContact.Gender = Outlook.OlGender.olFemale;
				}
				else if (ContactItem.Gender == 2)
				{
					oContact.Gender = Outlook.OlGender.olMale;
				}
				else if (ContactItem.Gender == 0)
				{
					oContact.Gender = Outlook.OlGender.olUnspecified;
				}				
				oContact.GovernmentIDNumber = ContactItem.GovernmentIDNumber;
				oContact.Hobby = ContactItem.Hobby;
				oContact.Home2TelephoneNumber = ContactItem.Home2TelephoneNumber;
				oContact.HomeAddressCity = ContactItem.HomeAddressCity;
				oContact.HomeAddressCountry = ContactItem.HomeAddressCountry;
				oContact.HomeAddressPostalCode = ContactItem.HomeAddressPostalCode;
				oContact.HomeAddressPostOfficeBox = ContactItem.HomeAddressPostalCode;
				oContact.HomeAddressPostOfficeBox = ContactItem.HomeAddressPostOfficeBox;
				oContact.HomeAddressState = ContactItem.HomeAddressState;
				oContact.HomeAddressStreet = ContactItem.HomeAddressStreet;
				oContact.HomeFaxNumber = ContactItem.HomeFaxNumber;
				oContact.HomeTelephoneNumber = ContactItem.HomeTelephoneNumber;
				if (ContactItem.Importance == 2)
				{
					oContact.Importance = Outlook.OlImportance.olImportanceHigh;
				}
				else if (ContactItem.Importance == 0)
				{
					oContact.Importance = Outlook.OlImportance.olImportanceLow;
				}
				else if (ContactItem.Importance == 1)
				{
					oContact.Importance = Outlook.OlImportance.olImportanceNormal; 
				}
				oContact.Initials = ContactItem.Initials;
				oContact.InternetFreeBusyAddress = ContactItem.InternetFreeBusyAddress;
				oContact.ISDNNumber = ContactItem.IsdnNumber;
				oContact.JobTitle = ContactItem.JobTitle;
				oContact.Journal = ContactItem.Journal;
				oContact.Language = ContactItem.Language;
				oContact.LastName = ContactItem.Lastname;
				oContact.MailingAddress = ContactItem.MailingAddress;
				oContact.ManagerName = ContactItem.ManagerName;
				oContact.MiddleName = ContactItem.Middlename;
				oContact.Mileage = ContactItem.Mileage;
				oContact.MobileTelephoneNumber = ContactItem.MobileTelephoneNumber;
				oContact.NetMeetingAlias = ContactItem.NetMeetingAlias;
				oContact.NetMeetingServer = ContactItem.NetMeetingServer;
				oContact.NickName = ContactItem.NickName;
				oContact.OfficeLocation = ContactItem.OfficeLocation;
				oContact.OrganizationalIDNumber = ContactItem.OrganizationalIDNumber;
				oContact.OtherAddressCity = ContactItem.OtherAddressCity;
				oContact.OtherAddressCountry = ContactItem.OtherAddressCountry;
				oContact.OtherAddressPostalCode = ContactItem.OtherAddressPostalCode;
				oContact.OtherAddressPostOfficeBox = ContactItem.OtherAddressPostOfficeBox;
				oContact.OtherAddressState = ContactItem.OtherAddressState;
				oContact.OtherAddressStreet = ContactItem.OtherAddressStreet;
				oContact.OtherFaxNumber = ContactItem.OtherFaxNumber;
				oContact.OtherTelephoneNumber = ContactItem.OtherTelephoneNumber;
				oContact.PagerNumber = ContactItem.PagerNumber;
				oContact.PersonalHomePage = ContactItem.PersonalHomePage;
				oContact.PrimaryTelephoneNumber = ContactItem.PrimaryTelephoneNumber;
				oContact.Profession = ContactItem.Profession;
				oContact.RadioTelephoneNumber = ContactItem.RadioTelephoneNumber;
				oContact.ReferredBy = ContactItem.ReferredBy;
				if (ContactItem.SelectedMailingAddress == 2)
				{
					oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olBusiness; 
				}
				else if (ContactItem.SelectedMailingAddress == 1)
				{
					oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olHome; 
				}
				else if (ContactItem.SelectedMailingAddress == 0)
				{
					oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olNone; 
				}
				else if (ContactItem.SelectedMailingAddress == 3)
				{
					oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olOther; 
				}
				if (ContactItem.Sensitivity == 3)
				{
					oContact.Sensitivity = Outlook.OlSensitivity.olConfidential; 
				}
				else if (ContactItem.Sensitivity == 0)
				{
					oContact.Sensitivity = Outlook.OlSensitivity.olNormal; 
				}
				else if (ContactItem.Sensitivity == 1)
				{
					oContact.Sensitivity = Outlook.OlSensitivity.olPersonal; 
				}
				else if (ContactItem.Sensitivity == 2)
				{
					oContact.Sensitivity = Outlook.OlSensitivity.olPrivate; 
				}
				oContact.Spouse = ContactItem.Spouse;
				oContact.Subject = ContactItem.Subject;
				oContact.Suffix = ContactItem.Suffix;
				oContact.TelexNumber = ContactItem.TelexNumber;
				oContact.Title = ContactItem.Title;
				oContact.TTYTDDTelephoneNumber = ContactItem.TTYTDDTelephoneNumber;
				oContact.User1 = ContactItem.User1;
				oContact.User2 = ContactItem.User2;
				oContact.User3 = ContactItem.User3;
				oContact.User4 = ContactItem.User4;
				oContact.WebPage = ContactItem.WebPage; 
				// Saving gives the new item its EntryID, which is returned so the caller can
				// address it in later updates and deletes.
				oContact.Save();
				string sEntryID = oContact.EntryID;
				oContact = null;
				return sEntryID;
			}
			return ""; 
		}

		/// <summary>
		/// Writes an appointment into a colleague's calendar subfolder with the same mapping,
		/// pattern handling and exception replay as AddOwnerAppointmentItem. Private records are
		/// refused and produce an empty string.
		/// </summary>
		internal string AddUserAppointmentItem(ClsAppointment appointment, string FolderName)
		{
			// Sensitivity code 2 is the private code, and such records never reach Outlook through
			// this method.
			if (appointment.Sensitivity != 2)
			{
				// Add Appointment Object
				Outlook.AppointmentItem oAppointmentItem = (Outlook.AppointmentItem) calendarFolder.Folders.Item(FolderName).Items.Add(Outlook.OlItemType.olAppointmentItem);
				oAppointmentItem.AllDayEvent = appointment.AllDayEvent;
				oAppointmentItem.BillingInformation = appointment.BillingInformation;
				oAppointmentItem.Body = appointment.Body;
				if (appointment.BusyStatus == 0)
				{
					oAppointmentItem.BusyStatus = OlBusyStatus.olBusy;	
				}
				else if (appointment.BusyStatus == 1)
				{
					oAppointmentItem.BusyStatus = OlBusyStatus.olFree;
				}
				else if (appointment.BusyStatus == 2)
				{
					oAppointmentItem.BusyStatus = OlBusyStatus.olOutOfOffice;
				}
				else if (appointment.BusyStatus == 3)
				{
					oAppointmentItem.BusyStatus = OlBusyStatus.olTentative;
				}
				oAppointmentItem.Categories = appointment.Categories;
				oAppointmentItem.ConferenceServerAllowExternal = appointment.ConferenceServerAllowExternal;
				oAppointmentItem.ConferenceServerPassword = appointment.ConferenceServerPassword;
				oAppointmentItem.Duration = appointment.Duration;
				if (appointment.Importance == 2)
				{
					oAppointmentItem.Importance = OlImportance.olImportanceHigh;
				}
				else if (appointment.Importance == 0)
				{
					oAppointmentItem.Importance = OlImportance.olImportanceLow;
				}
				else if (appointment.Importance == 1)
				{
					oAppointmentItem.Importance = OlImportance.olImportanceNormal;
				}
				oAppointmentItem.IsOnlineMeeting = appointment.IsOnlineMeeting;
				oAppointmentItem.Location = appointment.Location;
				if (appointment.MeetingStatus == 1) 
				{
					oAppointmentItem.MeetingStatus = OlMeetingStatus.olMeeting;
				}
				else if (appointment.MeetingStatus == 0)
				{
					oAppointmentItem.MeetingStatus = OlMeetingStatus.olNonMeeting;
				}
				else if (appointment.MeetingStatus == 5)
				{
					oAppointmentItem.MeetingStatus = OlMeetingStatus.olMeetingCanceled;
				}
				else if (appointment.MeetingStatus == 3)
				{
					oAppointmentItem.MeetingStatus = OlMeetingStatus.olMeetingReceived;
				}					
				oAppointmentItem.Mileage = appointment.Mileage;
				oAppointmentItem.NetMeetingAutoStart = appointment.NetMeetingAutoStart;  
				oAppointmentItem.NetMeetingDocPathName = appointment.NetMeetingDocPathName;
				oAppointmentItem.NetMeetingOrganizerAlias = appointment.NetMeetingOrganizerAlias;
				oAppointmentItem.NetMeetingServer = appointment.NetMeetingServer;
				if (appointment.NetMeetingType == 0)
				{
					oAppointmentItem.NetMeetingType = OlNetMeetingType.olChat;
				}
				else if (appointment.NetMeetingType == 1)
				{
					oAppointmentItem.NetMeetingType = OlNetMeetingType.olNetMeeting;
				}
				else if (appointment.NetMeetingType == 2)
				{
					oAppointmentItem.NetMeetingType = OlNetMeetingType.olNetShow;
				}
				oAppointmentItem.NetShowURL = appointment.NetShowUrl;
				oAppointmentItem.OptionalAttendees= appointment.OptionalAttendees;
				oAppointmentItem.ReminderMinutesBeforeStart = appointment.ReminderMinutesBeforeStart;
				oAppointmentItem.ReminderOverrideDefault = appointment.ReminderOverrideDefault;
				oAppointmentItem.ReminderPlaySound = appointment.ReminderPlaySound;
				oAppointmentItem.ReminderSet = appointment.ReminderSet;  
				oAppointmentItem.ReminderSoundFile = appointment.Remindersoundfile;
				oAppointmentItem.ReplyTime = appointment.ReplyTime;
				oAppointmentItem.RequiredAttendees = appointment.RequiredAttendees;
				if (appointment.Sensitivity == 3)
				{
					oAppointmentItem.Sensitivity = OlSensitivity.olConfidential; 
				}
				else if (appointment.Sensitivity == 0)
				{
					oAppointmentItem.Sensitivity = OlSensitivity.olNormal; 
				}
				else if (appointment.Sensitivity == 1)
				{
					oAppointmentItem.Sensitivity = OlSensitivity.olPersonal; 
				}
				else if (appointment.Sensitivity == 2)
				{
					oAppointmentItem.Sensitivity = OlSensitivity.olPrivate; 
				}
				oAppointmentItem.Start =  appointment.StartDate;
				oAppointmentItem.Subject = appointment.Subject;
				oAppointmentItem.Save();
				if (appointment.IsRecurring)
				{
					Outlook.RecurrencePattern objRecurrence  = oAppointmentItem.GetRecurrencePattern();
					objRecurrence.RecurrenceType = (Outlook.OlRecurrenceType) appointment.RecReocurrenceType;
					if (appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursDaily ||
						appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursWeekly ||
						appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthly ||
						appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthNth)
					{
						if (appointment.RecInterval != 0)
						{
							objRecurrence.Interval = appointment.RecInterval; 
						}
					}
					if (appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthly ||  // DayOfMonth
						appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearly)
					{
						objRecurrence.DayOfMonth = appointment.RecDayOfMonth;
					}
					if (appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthNth ||
						appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearNth)
					{
						objRecurrence.Instance = appointment.RecInstance;
					}
					if (appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearly ||
						appointment.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearNth)
					{
						objRecurrence.MonthOfYear = appointment.RecMonthOfYear;
					}
					// Same top-down bit decoding as in the owner writer; it also decrements the
					// record's RecDayOfWeek in place.
					if (appointment.RecDayOfWeek >= (int)OlDaysOfWeek.olSaturday)
					{
						objRecurrence.DayOfWeekMask = OlDaysOfWeek.olSaturday;
						appointment.RecDayOfWeek -= (int)OlDaysOfWeek.olSaturday;
					}
					if (appointment.RecDayOfWeek >= (int)OlDaysOfWeek.olFriday)
					{
						objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olFriday;
						appointment.RecDayOfWeek -= (int)OlDaysOfWeek.olFriday;
					}
					if (appointment.RecDayOfWeek >= (int)OlDaysOfWeek.olThursday)
					{
						objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olThursday;
						appointment.RecDayOfWeek -= (int)OlDaysOfWeek.olThursday;
					}
					if (appointment.RecDayOfWeek >= (int)OlDaysOfWeek.olWednesday)
					{
						objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask |  OlDaysOfWeek.olWednesday;
						appointment.RecDayOfWeek -= (int)OlDaysOfWeek.olWednesday;
					}
					if (appointment.RecDayOfWeek >= (int)OlDaysOfWeek.olTuesday)
					{
						objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask |  OlDaysOfWeek.olTuesday;
						appointment.RecDayOfWeek -= (int)OlDaysOfWeek.olTuesday;
					}
					if (appointment.RecDayOfWeek >= (int)OlDaysOfWeek.olMonday)
					{
						objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olMonday;
						appointment.RecDayOfWeek -= (int)OlDaysOfWeek.olMonday;
					}
					if (appointment.RecDayOfWeek >= (int)OlDaysOfWeek.olSunday)
					{
						objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olSunday;
					}
					objRecurrence.PatternStartDate = appointment.RecStartDate;
					if (appointment.RecNoEndDate)
					{
						objRecurrence.NoEndDate = true;
					}
					else
					{
						objRecurrence.NoEndDate = false;
						objRecurrence.Occurrences = appointment.RecOccurrences;
						objRecurrence.PatternEndDate = appointment.RecEndDate;
					} 
					oAppointmentItem.Save(); 
					ArrayList exceptionsArray= appointment.GetExceptions();
					if (exceptionsArray.Count > 0)
					{
						// The pattern is fetched again from the saved item before the exceptions
						// are replayed.
						objRecurrence = oAppointmentItem.GetRecurrencePattern();
						foreach (ClsAppointment exception in exceptionsArray)
						{
							// The original start is formatted with "G" and parsed back, which
							// drops anything below whole seconds before the occurrence lookup;
							// marker 0 edits and saves the occurrence, any other marker deletes
							// it.
							Outlook.AppointmentItem oOccurence = objRecurrence.GetOccurrence(Convert.ToDateTime(exception.RecStartDate.ToString("G"))); 
							if  (exception.RecOccurrences == 0)
							{
								BuildExceptionRecurrence(ref oOccurence, exception);
								oOccurence.Save();
							}
							else
							{
								oOccurence.Delete();
							}
						}
						// The master is saved after its occurrences have been changed or deleted.
						oAppointmentItem.Save();
					}
				}				
				string sEntryID = oAppointmentItem.EntryID;
				oAppointmentItem = null;
				return sEntryID;
			}
			return "";
		}

		/// <summary>
		/// Writes a task into a colleague's named task subfolder and returns its EntryID, or an
		/// empty string for a private record. Importance, Sensitivity and Status are cast straight
		/// back to the Outlook enums, which only lines up because the task readers stored the raw
		/// enum numbers.
		/// </summary>
		internal  string AddUserTaskItem(ClsTask TaskItem, string FolderName)
		{
			if (TaskItem.Sensitivity != (int)OlSensitivity.olPrivate) 
			{
				Outlook.TaskItem oTask = (Outlook.TaskItem) oApp.CreateItem(Outlook.OlItemType.olTaskItem);
				// The subfolder is found by display name under the default tasks folder.
				MAPIFolder targetFolder = taskFolder.Folders.Item(FolderName);
				oTask = (Outlook.TaskItem) targetFolder.Items.Add(Outlook.OlItemType.olTaskItem);
				oTask.ActualWork = TaskItem.ActualWork;
				oTask.BillingInformation = TaskItem.BillingInformation;
				oTask.Body = TaskItem.Body;
				oTask.Categories = TaskItem.Categories;
				oTask.Companies =   TaskItem.Companies;
				oTask.Complete =   TaskItem.Complete;
				oTask.ContactNames =   TaskItem.ContactsName;
				oTask.DateCompleted =   TaskItem.DateCompleted;
				oTask.DueDate =   TaskItem.Duedate;
				oTask.Importance = (OlImportance) TaskItem.Importance; 
				oTask.Mileage = TaskItem.Mileage;
				oTask.Owner =   TaskItem.Owner;
				oTask.PercentComplete =   TaskItem.PercentComplete;
				oTask.SchedulePlusPriority =   TaskItem.Priority;
				// The guard above means code 2, private, never reaches this cast.
				oTask.Sensitivity = (OlSensitivity) TaskItem.Sensitivity; 
				oTask.StartDate =   TaskItem.StartDate;
				oTask.Status = (OlTaskStatus) TaskItem.Status;
				oTask.Subject = TaskItem.Subject;
				oTask.TeamTask = TaskItem.TeamTask;
				oTask.TotalWork = TaskItem.TotalWork;
				// EntryID becomes available once the task is saved and is returned to the caller.
				oTask.Save();
				string sEntryID = oTask.EntryID;
				oTask = null;
				return sEntryID; 
			}
			return ""; 
		}

		/// <summary>
		/// Overwrites an existing contact, found by EntryID in the store of the default contacts
		/// folder, with a record's values. When no item is returned nothing happens. There is no
		/// sensitivity check, so a record with code 2 marks the contact private in Outlook.
		/// </summary>
		internal void UpdateOwnerContact(ClsContact ContactItem)
		{
			Outlook.ContactItem oContact = (Outlook.ContactItem) oNameSpace.GetItemFromID(ContactItem.EntryID, contactFolder.StoreID);
			if (oContact != null )
			{
				oContact.Account = ContactItem.Account;
				oContact.AssistantName = ContactItem.AssistantName;
				oContact.AssistantTelephoneNumber = ContactItem.AssistantTelephoneNumber;
				oContact.BillingInformation = ContactItem.BillingInformation;
				oContact.Body = ContactItem.Body;
				oContact.Business2TelephoneNumber = ContactItem.Business2TelephoneNumber;
				oContact.BusinessAddressCity = ContactItem.BusinessaddressCity;
				oContact.BusinessAddressCountry = ContactItem.BusinessAddressCountry;
				oContact.BusinessAddressPostalCode = ContactItem.BusinessAddressPostalCode;
				oContact.BusinessAddressPostOfficeBox = ContactItem.BusinessAddressPostOfficeBox;
				oContact.BusinessAddressState = ContactItem.BusinessAddressState;
				oContact.BusinessAddressStreet = ContactItem.BusinessAddressStreet;
				oContact.BusinessFaxNumber = ContactItem.BusinessFaxNumber;
				oContact.BusinessHomePage = ContactItem.BusinessHomePage;
				oContact.BusinessTelephoneNumber = ContactItem.BusinessTelephoneNumber;
				oContact.CallbackTelephoneNumber = ContactItem.CallbackTelephoneNumber;
				oContact.CarTelephoneNumber = ContactItem.CarTelephoneNumber;
				try
				{
					if (ContactItem.Contacts.Trim() != "")
					{
						char [] delimitChar = {','} ;
						System.Array Contacts = ContactItem.Contacts.Split(delimitChar);
						for (int i = 0; i < Contacts.Length; i++)
						{
							// Links named in the record are added to those the contact already
							// has; none are removed, so a name dropped from the record stays
							// linked.
							Outlook.Links ContactLinks = oContact.Links;
							string strFilter = "[FullName] = " + string.Format("'{0}'", Contacts.GetValue(i).ToString());
							// Linked names are looked up in the owner's default contacts folder
							// only.
							Outlook.ContactItem linkedContact = (Outlook.ContactItem)contactFolder.Items.Find(strFilter);
							if (linkedContact != null)
							{
								ContactLinks.Add(linkedContact);
							}
						}
					}
				}	
				catch (System.Exception )
				{
				}
				oContact.Categories = ContactItem.Categories;
				oContact.Children = ContactItem.Children;
				oContact.CompanyMainTelephoneNumber = ContactItem.CompanyMainTelephoneNumber;
				oContact.CompanyName = ContactItem.CompanyName;
				oContact.ComputerNetworkName = ContactItem.ComputerNetWorkName;
				oContact.CustomerID = ContactItem.CustomerID;
				oContact.Department = ContactItem.Department;
				oContact.Email1Address = ContactItem.Email1Address;
				oContact.Email1AddressType = ContactItem.Email1AddressType;
				oContact.Email2Address = ContactItem.Email2Address;
				oContact.Email2AddressType = ContactItem.Email2AddressType;
				oContact.Email3Address = ContactItem.Email3Address;
				oContact.Email3AddressType = ContactItem.Email3AddressType;
				oContact.FileAs = ContactItem.FileAs;
				oContact.FirstName = ContactItem.FirstName;
				oContact.FTPSite = ContactItem.FtpSite;
				oContact.FullName = ContactItem.FullName;
				if (ContactItem.Gender == 1)
				{
					oContact.Gender = Outlook.OlGender.olFemale;
				}
				else if (ContactItem.Gender == 2)
				{
					oContact.Gender = Outlook.OlGender.olMale;
				}
				else if (ContactItem.Gender == 0)
				{
					oContact.Gender = Outlook.OlGender.olUnspecified;
				}				
				oContact.GovernmentIDNumber = ContactItem.GovernmentIDNumber;
				oContact.Hobby = ContactItem.Hobby;
				oContact.Home2TelephoneNumber = ContactItem.Home2TelephoneNumber;
				oContact.HomeAddressCity = ContactItem.HomeAddressCity;
				oContact.HomeAddressCountry = ContactItem.HomeAddressCountry;
				oContact.HomeAddressPostalCode = ContactItem.HomeAddressPostalCode;
				oContact.HomeAddressPostOfficeBox = ContactItem.HomeAddressPostalCode;
				oContact.HomeAddressPostOfficeBox = ContactItem.HomeAddressPostOfficeBox;
				oContact.HomeAddressState = ContactItem.HomeAddressState;
				oContact.HomeAddressStreet = ContactItem.HomeAddressStreet;
				oContact.HomeFaxNumber = ContactItem.HomeFaxNumber;
				oContact.HomeTelephoneNumber = ContactItem.HomeTelephoneNumber;
				if (ContactItem.Importance == 2)
				{
					oContact.Importance = Outlook.OlImportance.olImportanceHigh;
				}
				else if (ContactItem.Importance == 0)
				{
					oContact.Importance = Outlook.OlImportance.olImportanceLow;
				}
				else if (ContactItem.Importance == 1)
				{
					oContact.Importance = Outlook.OlImportance.olImportanceNormal; 
				}
				oContact.Initials = ContactItem.Initials;
				oContact.InternetFreeBusyAddress = ContactItem.InternetFreeBusyAddress;
				oContact.ISDNNumber = ContactItem.IsdnNumber;
				oContact.JobTitle = ContactItem.JobTitle;
				oContact.Journal = ContactItem.Journal;
				oContact.Language = ContactItem.Language;
				oContact.LastName = ContactItem.Lastname;
				oContact.MailingAddress = ContactItem.MailingAddress;
				oContact.ManagerName = ContactItem.ManagerName;
				oContact.MiddleName = ContactItem.Middlename;
				oContact.Mileage = ContactItem.Mileage;
				oContact.MobileTelephoneNumber = ContactItem.MobileTelephoneNumber;
				oContact.NetMeetingAlias = ContactItem.NetMeetingAlias;
				oContact.NetMeetingServer = ContactItem.NetMeetingServer;
				oContact.NickName = ContactItem.NickName;
				oContact.OfficeLocation = ContactItem.OfficeLocation;
				oContact.OrganizationalIDNumber = ContactItem.OrganizationalIDNumber;
				oContact.OtherAddressCity = ContactItem.OtherAddressCity;
				oContact.OtherAddressCountry = ContactItem.OtherAddressCountry;
				oContact.OtherAddressPostalCode = ContactItem.OtherAddressPostalCode;
				oContact.OtherAddressPostOfficeBox = ContactItem.OtherAddressPostOfficeBox;
				oContact.OtherAddressState = ContactItem.OtherAddressState;
				oContact.OtherAddressStreet = ContactItem.OtherAddressStreet;
				oContact.OtherFaxNumber = ContactItem.OtherFaxNumber;
				oContact.OtherTelephoneNumber = ContactItem.OtherTelephoneNumber;
				oContact.PagerNumber = ContactItem.PagerNumber;
				oContact.PersonalHomePage = ContactItem.PersonalHomePage;
				oContact.PrimaryTelephoneNumber = ContactItem.PrimaryTelephoneNumber;
				oContact.Profession = ContactItem.Profession;
				oContact.RadioTelephoneNumber = ContactItem.RadioTelephoneNumber;
				oContact.ReferredBy = ContactItem.ReferredBy;
				if (ContactItem.SelectedMailingAddress == 2)
				{
					oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olBusiness; 
				}
				else if (ContactItem.SelectedMailingAddress == 1)
				{
					oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olHome; 
				}
				else if (ContactItem.SelectedMailingAddress == 0)
				{
					oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olNone; 
				}
				else if (ContactItem.SelectedMailingAddress == 3)
				{
					oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olOther; 
				}
				if (ContactItem.Sensitivity == 3)
				{
					oContact.Sensitivity = Outlook.OlSensitivity.olConfidential; 
				}
				else if (ContactItem.Sensitivity == 0)
				{
					oContact.Sensitivity = Outlook.OlSensitivity.olNormal; 
				}
				else if (ContactItem.Sensitivity == 1)
				{
					oContact.Sensitivity = Outlook.OlSensitivity.olPersonal; 
				}
				else if (ContactItem.Sensitivity == 2)
				{
					oContact.Sensitivity = Outlook.OlSensitivity.olPrivate; 
				}
				oContact.Spouse = ContactItem.Spouse;
				oContact.Subject = ContactItem.Subject;
				oContact.Suffix = ContactItem.Suffix;
				oContact.TelexNumber = ContactItem.TelexNumber;
				oContact.Title = ContactItem.Title;
				oContact.TTYTDDTelephoneNumber = ContactItem.TTYTDDTelephoneNumber;
				oContact.User1 = ContactItem.User1;
				oContact.User2 = ContactItem.User2;
				oContact.User3 = ContactItem.User3;
				oContact.User4 = ContactItem.User4;
				oContact.WebPage = ContactItem.WebPage; 
				// One save commits every field written above.
				oContact.Save();
				oContact = null;
			}
		}

		/// <summary>
		/// Overwrites an existing appointment found by EntryID with a record's fields and, for a
		/// recurring record, its pattern. Exceptions attached to the record are not replayed here,
		/// so changed or deleted occurrences in the record do not reach Outlook through an update.
		/// </summary>
		internal void UpdateOwnerAppointment(ClsAppointment AppointmentItem)
		{
			Outlook.AppointmentItem oAppointmentItem = (Outlook.AppointmentItem) oNameSpace.GetItemFromID(AppointmentItem.EntryID, calendarFolder.StoreID);
			if (oAppointmentItem != null )
			{
				oAppointmentItem.AllDayEvent = AppointmentItem.AllDayEvent;
				oAppointmentItem.BillingInformation = AppointmentItem.BillingInformation;
				oAppointmentItem.Body = AppointmentItem.Body;
				if (AppointmentItem.BusyStatus == 0)
				{
					oAppointmentItem.BusyStatus = OlBusyStatus.olBusy;	
				}
				else if (AppointmentItem.BusyStatus == 1)
				{
					oAppointmentItem.BusyStatus = OlBusyStatus.olFree;
				}
				else if (AppointmentItem.BusyStatus == 2)
				{
					oAppointmentItem.BusyStatus = OlBusyStatus.olOutOfOffice;
				}
				else if (AppointmentItem.BusyStatus == 3)
				{
					oAppointmentItem.BusyStatus = OlBusyStatus.olTentative;
				}
				oAppointmentItem.Categories = AppointmentItem.Categories;
				oAppointmentItem.ConferenceServerAllowExternal = AppointmentItem.ConferenceServerAllowExternal;
				oAppointmentItem.ConferenceServerPassword = AppointmentItem.ConferenceServerPassword;
				oAppointmentItem.Duration = AppointmentItem.Duration;
				if (AppointmentItem.Importance == 2)
				{
					oAppointmentItem.Importance = OlImportance.olImportanceHigh;
				}
				else if (AppointmentItem.Importance == 0)
				{
					oAppointmentItem.Importance = OlImportance.olImportanceLow;
				}
				else if (AppointmentItem.Importance == 1)
				{
					oAppointmentItem.Importance = OlImportance.olImportanceNormal;
				}
				oAppointmentItem.IsOnlineMeeting = AppointmentItem.IsOnlineMeeting;
				oAppointmentItem.Location = AppointmentItem.Location;
				if (AppointmentItem.MeetingStatus == 1) 
				{
					oAppointmentItem.MeetingStatus = OlMeetingStatus.olMeeting;
				}
				else if (AppointmentItem.MeetingStatus == 0)
				{
					oAppointmentItem.MeetingStatus = OlMeetingStatus.olNonMeeting;
				}
				else if (AppointmentItem.MeetingStatus == 5)
				{
					oAppointmentItem.MeetingStatus = OlMeetingStatus.olMeetingCanceled;
				}
				else if (AppointmentItem.MeetingStatus == 3)
				{
					oAppointmentItem.MeetingStatus = OlMeetingStatus.olMeetingReceived;
				}					
				oAppointmentItem.Mileage = AppointmentItem.Mileage;
				oAppointmentItem.NetMeetingAutoStart = AppointmentItem. NetMeetingAutoStart;  
				oAppointmentItem.NetMeetingDocPathName = AppointmentItem.NetMeetingDocPathName;
				oAppointmentItem.NetMeetingOrganizerAlias = AppointmentItem.NetMeetingOrganizerAlias;
				oAppointmentItem.NetMeetingServer = AppointmentItem.NetMeetingServer;
				if (AppointmentItem.NetMeetingType == 0)
				{
					oAppointmentItem.NetMeetingType = OlNetMeetingType.olChat;
				}
				else if (AppointmentItem.NetMeetingType == 1)
				{
					oAppointmentItem.NetMeetingType = OlNetMeetingType.olNetMeeting;
				}
				else if (AppointmentItem.NetMeetingType == 2)
				{
					oAppointmentItem.NetMeetingType = OlNetMeetingType.olNetShow;
				}
				oAppointmentItem.NetShowURL = AppointmentItem.NetShowUrl;
				oAppointmentItem.OptionalAttendees= AppointmentItem.OptionalAttendees;
				oAppointmentItem.ReminderMinutesBeforeStart = AppointmentItem.ReminderMinutesBeforeStart;
				oAppointmentItem.ReminderOverrideDefault = AppointmentItem.ReminderOverrideDefault;
				oAppointmentItem.ReminderPlaySound = AppointmentItem.ReminderPlaySound;
				oAppointmentItem.ReminderSet = AppointmentItem.ReminderSet;  
				oAppointmentItem.ReminderSoundFile = AppointmentItem.Remindersoundfile;
				oAppointmentItem.ReplyTime = AppointmentItem.ReplyTime;
				oAppointmentItem.RequiredAttendees = AppointmentItem.RequiredAttendees;
				if (AppointmentItem.Sensitivity == 3)
				{
					oAppointmentItem.Sensitivity = OlSensitivity.olConfidential; 
				}
				else if (AppointmentItem.Sensitivity == 0)
				{
					oAppointmentItem.Sensitivity = OlSensitivity.olNormal; 
				}
				else if (AppointmentItem.Sensitivity == 1)
				{
					oAppointmentItem.Sensitivity = OlSensitivity.olPersonal; 
				}
				else if (AppointmentItem.Sensitivity == 2)
				{
					oAppointmentItem.Sensitivity = OlSensitivity.olPrivate; 
				}
				oAppointmentItem.Start =  AppointmentItem.StartDate;
				oAppointmentItem.Subject = AppointmentItem.Subject;
				// The item is saved with the plain fields before its recurrence pattern is
				// touched.
				oAppointmentItem.Save();
				// A record with IsRecurring false skips this block entirely, so an item that
				// already recurs keeps its existing pattern.
				if (AppointmentItem.IsRecurring)
				{
					Outlook.RecurrencePattern objRecurrence  = oAppointmentItem.GetRecurrencePattern();
					// As in the add methods, the stored number is cast straight back to the
					// recurrence type and the type-specific fields below follow the same rules.
					objRecurrence.RecurrenceType = (Outlook.OlRecurrenceType) AppointmentItem.RecReocurrenceType;
					if (AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursDaily ||
						AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursWeekly ||
						AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthly ||
						AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthNth)
					{
						if (AppointmentItem.RecInterval != 0)
						{
							objRecurrence.Interval = AppointmentItem.RecInterval; 
						}
					}
					if (AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthly ||  // DayOfMonth
						AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearly)
					{
						objRecurrence.DayOfMonth = AppointmentItem.RecDayOfMonth;
					}
					if (AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthNth ||
						AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearNth)
					{
						objRecurrence.Instance = AppointmentItem.RecInstance;
					}
					if (AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearly ||
						AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearNth)
					{
						objRecurrence.MonthOfYear = AppointmentItem.RecMonthOfYear;
					}
					// Same top-down bit decoding as the add methods; the record's RecDayOfWeek is
					// consumed, so a second update with the same object would decode a smaller
					// mask.
					if (AppointmentItem.RecDayOfWeek >= (int)OlDaysOfWeek.olSaturday)
					{
						objRecurrence.DayOfWeekMask = OlDaysOfWeek.olSaturday;
						AppointmentItem.RecDayOfWeek -= (int)OlDaysOfWeek.olSaturday;
					}
					if (AppointmentItem.RecDayOfWeek >= (int)OlDaysOfWeek.olFriday)
					{
						objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olFriday;
						AppointmentItem.RecDayOfWeek -= (int)OlDaysOfWeek.olFriday;
					}
					if (AppointmentItem.RecDayOfWeek >= (int)OlDaysOfWeek.olThursday)
					{
						objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olThursday;
						AppointmentItem.RecDayOfWeek -= (int)OlDaysOfWeek.olThursday;
					}
					if (AppointmentItem.RecDayOfWeek >= (int)OlDaysOfWeek.olWednesday)
					{
						objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask |  OlDaysOfWeek.olWednesday;
						AppointmentItem.RecDayOfWeek -= (int)OlDaysOfWeek.olWednesday;
					}
					if (AppointmentItem.RecDayOfWeek >= (int)OlDaysOfWeek.olTuesday)
					{
						objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask |  OlDaysOfWeek.olTuesday;
						AppointmentItem.RecDayOfWeek -= (int)OlDaysOfWeek.olTuesday;
					}
					if (AppointmentItem.RecDayOfWeek >= (int)OlDaysOfWeek.olMonday)
					{
						objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olMonday;
						AppointmentItem.RecDayOfWeek -= (int)OlDaysOfWeek.olMonday;
					}
					if (AppointmentItem.RecDayOfWeek >= (int)OlDaysOfWeek.olSunday)
					{
						objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olSunday;
					}
					objRecurrence.PatternStartDate = AppointmentItem.RecStartDate;
					if (AppointmentItem.RecNoEndDate)
					{
						objRecurrence.NoEndDate = true;
					}
					else
					{
						objRecurrence.NoEndDate = false;
						objRecurrence.Occurrences = AppointmentItem.RecOccurrences;
						objRecurrence.PatternEndDate = AppointmentItem.RecEndDate;
					} 
					// The pattern changes are committed with a second save.
					oAppointmentItem.Save(); 
				}
				oAppointmentItem = null;
			}
		}

		/// <summary>
		/// Updates a colleague's contact found by EntryID anywhere in the store of the default
		/// contacts folder. FolderName is only used to choose where linked contacts are searched;
		/// private records are ignored.
		/// </summary>
		internal  void UpdateUserContact(ClsContact ContactItem, string FolderName)
		{
			if (ContactItem.Sensitivity != 2) 
			{
				Outlook.ContactItem oContact = (Outlook.ContactItem) oNameSpace.GetItemFromID(ContactItem.EntryID, contactFolder.StoreID);
				if (oContact != null )
				{
					// The subfolder is resolved only for the link lookups below.
					MAPIFolder targetFolder = contactFolder.Folders.Item(FolderName);
					oContact.Account = ContactItem.Account;
					oContact.AssistantName = ContactItem.AssistantName;
					oContact.AssistantTelephoneNumber = ContactItem.AssistantTelephoneNumber;
					oContact.BillingInformation = ContactItem.BillingInformation;
					oContact.Body = ContactItem.Body;
					oContact.Business2TelephoneNumber = ContactItem.Business2TelephoneNumber;
					oContact.BusinessAddressCity = ContactItem.BusinessaddressCity;
					oContact.BusinessAddressCountry = ContactItem.BusinessAddressCountry;
					oContact.BusinessAddressPostalCode = ContactItem.BusinessAddressPostalCode;
					oContact.BusinessAddressPostOfficeBox = ContactItem.BusinessAddressPostOfficeBox;
					oContact.BusinessAddressState = ContactItem.BusinessAddressState;
					oContact.BusinessAddressStreet = ContactItem.BusinessAddressStreet;
					oContact.BusinessFaxNumber = ContactItem.BusinessFaxNumber;
					oContact.BusinessHomePage = ContactItem.BusinessHomePage;
					oContact.BusinessTelephoneNumber = ContactItem.BusinessTelephoneNumber;
					oContact.CallbackTelephoneNumber = ContactItem.CallbackTelephoneNumber;
					oContact.CarTelephoneNumber = ContactItem.CarTelephoneNumber;
					try
					{
						if (ContactItem.Contacts.Trim() != "")
						{
							char [] delimitChar = {','} ;
							System.Array Contacts = ContactItem.Contacts.Split(delimitChar);
							for (int i = 0; i < Contacts.Length; i++)
							{
								Outlook.Links ContactLinks = oContact.Links;
								string strFilter = "[FullName] = " + string.Format("'{0}'", Contacts.GetValue(i).ToString());
								Outlook.ContactItem linkedContact = (Outlook.ContactItem)targetFolder.Items.Find(strFilter);
								if (linkedContact != null)
								{
									ContactLinks.Add(linkedContact);
								}
							}
						}
					}	
					catch (System.Exception )
					{
					}
					oContact.Categories = ContactItem.Categories;
					oContact.Children = ContactItem.Children;
					oContact.CompanyMainTelephoneNumber = ContactItem.CompanyMainTelephoneNumber;
					oContact.CompanyName = ContactItem.CompanyName;
					oContact.ComputerNetworkName = ContactItem.ComputerNetWorkName;
					oContact.CustomerID = ContactItem.CustomerID;
					oContact.Department = ContactItem.Department;
					oContact.Email1Address = ContactItem.Email1Address;
					oContact.Email1AddressType = ContactItem.Email1AddressType;
					oContact.Email2Address = ContactItem.Email2Address;
					oContact.Email2AddressType = ContactItem.Email2AddressType;
					oContact.Email3Address = ContactItem.Email3Address;
					oContact.Email3AddressType = ContactItem.Email3AddressType;
					oContact.FileAs = ContactItem.FileAs;
					oContact.FirstName = ContactItem.FirstName;
					oContact.FTPSite = ContactItem.FtpSite;
					oContact.FullName = ContactItem.FullName;
					if (ContactItem.Gender == 1)
					{
						oContact.Gender = Outlook.OlGender.olFemale;
					}
					else if (ContactItem.Gender == 2)
					{
						oContact.Gender = Outlook.OlGender.olMale;
					}
					else if (ContactItem.Gender == 0)
					{
						oContact.Gender = Outlook.OlGender.olUnspecified;
					}				
					oContact.GovernmentIDNumber = ContactItem.GovernmentIDNumber;
					oContact.Hobby = ContactItem.Hobby;
					oContact.Home2TelephoneNumber = ContactItem.Home2TelephoneNumber;
					oContact.HomeAddressCity = ContactItem.HomeAddressCity;
					oContact.HomeAddressCountry = ContactItem.HomeAddressCountry;
					oContact.HomeAddressPostalCode = ContactItem.HomeAddressPostalCode;
					oContact.HomeAddressPostOfficeBox = ContactItem.HomeAddressPostalCode;
					oContact.HomeAddressPostOfficeBox = ContactItem.HomeAddressPostOfficeBox;
					oContact.HomeAddressState = ContactItem.HomeAddressState;
					oContact.HomeAddressStreet = ContactItem.HomeAddressStreet;
					oContact.HomeFaxNumber = ContactItem.HomeFaxNumber;
					oContact.HomeTelephoneNumber = ContactItem.HomeTelephoneNumber;
					if (ContactItem.Importance == 2)
					{
						oContact.Importance = Outlook.OlImportance.olImportanceHigh;
					}
					else if (ContactItem.Importance == 0)
					{
						oContact.Importance = Outlook.OlImportance.olImportanceLow;
					}
					else if (ContactItem.Importance == 1)
					{
						oContact.Importance = Outlook.OlImportance.olImportanceNormal; 
					}
					oContact.Initials = ContactItem.Initials;
					oContact.InternetFreeBusyAddress = ContactItem.InternetFreeBusyAddress;
					oContact.ISDNNumber = ContactItem.IsdnNumber;
					oContact.JobTitle = ContactItem.JobTitle;
					oContact.Journal = ContactItem.Journal;
					oContact.Language = ContactItem.Language;
					oContact.LastName = ContactItem.Lastname;
					oContact.MailingAddress = ContactItem.MailingAddress;
					oContact.ManagerName = ContactItem.ManagerName;
					oContact.MiddleName = ContactItem.Middlename;
					oContact.Mileage = ContactItem.Mileage;
					oContact.MobileTelephoneNumber = ContactItem.MobileTelephoneNumber;
					oContact.NetMeetingAlias = ContactItem.NetMeetingAlias;
					oContact.NetMeetingServer = ContactItem.NetMeetingServer;
					oContact.NickName = ContactItem.NickName;
					oContact.OfficeLocation = ContactItem.OfficeLocation;
					oContact.OrganizationalIDNumber = ContactItem.OrganizationalIDNumber;
					oContact.OtherAddressCity = ContactItem.OtherAddressCity;
					oContact.OtherAddressCountry = ContactItem.OtherAddressCountry;
					oContact.OtherAddressPostalCode = ContactItem.OtherAddressPostalCode;
					oContact.OtherAddressPostOfficeBox = ContactItem.OtherAddressPostOfficeBox;
					oContact.OtherAddressState = ContactItem.OtherAddressState;
					oContact.OtherAddressStreet = ContactItem.OtherAddressStreet;
					oContact.OtherFaxNumber = ContactItem.OtherFaxNumber;
					oContact.OtherTelephoneNumber = ContactItem.OtherTelephoneNumber;
					oContact.PagerNumber = ContactItem.PagerNumber;
					oContact.PersonalHomePage = ContactItem.PersonalHomePage;
					oContact.PrimaryTelephoneNumber = ContactItem.PrimaryTelephoneNumber;
					oContact.Profession = ContactItem.Profession;
					oContact.RadioTelephoneNumber = ContactItem.RadioTelephoneNumber;
					oContact.ReferredBy = ContactItem.ReferredBy;
					if (ContactItem.SelectedMailingAddress == 2)
					{
						oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olBusiness; 
					}
					else if (ContactItem.SelectedMailingAddress == 1)
					{
						oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olHome; 
					}
					else if (ContactItem.SelectedMailingAddress == 0)
					{
						oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olNone; 
					}
					else if (ContactItem.SelectedMailingAddress == 3)
					{
						oContact.SelectedMailingAddress = Outlook.OlMailingAddress.olOther; 
					}
					if (ContactItem.Sensitivity == 3)
					{
						oContact.Sensitivity = Outlook.OlSensitivity.olConfidential; 
					}
					else if (ContactItem.Sensitivity == 0)
					{
						oContact.Sensitivity = Outlook.OlSensitivity.olNormal; 
					}
					else if (ContactItem.Sensitivity == 1)
					{
						oContact.Sensitivity = Outlook.OlSensitivity.olPersonal; 
					}
					else if (ContactItem.Sensitivity == 2)
					{
						oContact.Sensitivity = Outlook.OlSensitivity.olPrivate; 
					}
					oContact.Spouse = ContactItem.Spouse;
					oContact.Subject = ContactItem.Subject;
					oContact.Suffix = ContactItem.Suffix;
					oContact.TelexNumber = ContactItem.TelexNumber;
					oContact.Title = ContactItem.Title;
					oContact.TTYTDDTelephoneNumber = ContactItem.TTYTDDTelephoneNumber;
					oContact.User1 = ContactItem.User1;
					oContact.User2 = ContactItem.User2;
					oContact.User3 = ContactItem.User3;
					oContact.User4 = ContactItem.User4;
					oContact.WebPage = ContactItem.WebPage; 
					// Saves the updated contact once every field has been written.
					oContact.Save();
					oContact = null;
				}
			}
		}

		/// <summary>
		/// Updates a colleague's appointment found purely by EntryID, so no folder name is needed;
		/// private records are ignored. Like UpdateOwnerAppointment, it rewrites the pattern but
		/// does not replay exceptions.
		/// </summary>
		internal void UpdateUserAppointment(ClsAppointment AppointmentItem)
		{
			if (AppointmentItem.Sensitivity != 2) 
			{
				Outlook.AppointmentItem oAppointmentItem = (Outlook.AppointmentItem) oNameSpace.GetItemFromID(AppointmentItem.EntryID, calendarFolder.StoreID);
				if (oAppointmentItem != null )
				{
					oAppointmentItem.AllDayEvent = AppointmentItem.AllDayEvent;
					oAppointmentItem.BillingInformation = AppointmentItem.BillingInformation;
					oAppointmentItem.Body = AppointmentItem.Body;
					if (AppointmentItem.BusyStatus == 0)
					{
						oAppointmentItem.BusyStatus = OlBusyStatus.olBusy;	
					}
					else if (AppointmentItem.BusyStatus == 1)
					{
						oAppointmentItem.BusyStatus = OlBusyStatus.olFree;
					}
					else if (AppointmentItem.BusyStatus == 2)
					{
						oAppointmentItem.BusyStatus = OlBusyStatus.olOutOfOffice;
					}
					else if (AppointmentItem.BusyStatus == 3)
					{
						oAppointmentItem.BusyStatus = OlBusyStatus.olTentative;
					}
					oAppointmentItem.Categories = AppointmentItem.Categories;
					oAppointmentItem.ConferenceServerAllowExternal = AppointmentItem.ConferenceServerAllowExternal;
					oAppointmentItem.ConferenceServerPassword = AppointmentItem.ConferenceServerPassword;
					oAppointmentItem.Duration = AppointmentItem.Duration;
					if (AppointmentItem.Importance == 2)
					{
						oAppointmentItem.Importance = OlImportance.olImportanceHigh;
					}
					else if (AppointmentItem.Importance == 0)
					{
						oAppointmentItem.Importance = OlImportance.olImportanceLow;
					}
					else if (AppointmentItem.Importance == 1)
					{
						oAppointmentItem.Importance = OlImportance.olImportanceNormal;
					}
					oAppointmentItem.IsOnlineMeeting = AppointmentItem.IsOnlineMeeting;
					oAppointmentItem.Location = AppointmentItem.Location;
					if (AppointmentItem.MeetingStatus == 1) 
					{
						oAppointmentItem.MeetingStatus = OlMeetingStatus.olMeeting;
					}
					else if (AppointmentItem.MeetingStatus == 0)
					{
						oAppointmentItem.MeetingStatus = OlMeetingStatus.olNonMeeting;
					}
					else if (AppointmentItem.MeetingStatus == 5)
					{
						oAppointmentItem.MeetingStatus = OlMeetingStatus.olMeetingCanceled;
					}
					else if (AppointmentItem.MeetingStatus == 3)
					{
						oAppointmentItem.MeetingStatus = OlMeetingStatus.olMeetingReceived;
					}					
					oAppointmentItem.Mileage = AppointmentItem.Mileage;
					oAppointmentItem.NetMeetingAutoStart = AppointmentItem.NetMeetingAutoStart;  
					oAppointmentItem.NetMeetingDocPathName = AppointmentItem.NetMeetingDocPathName;
					oAppointmentItem.NetMeetingOrganizerAlias = AppointmentItem.NetMeetingOrganizerAlias;
					oAppointmentItem.NetMeetingServer = AppointmentItem.NetMeetingServer;
					if (AppointmentItem.NetMeetingType == 0)
					{
						oAppointmentItem.NetMeetingType = OlNetMeetingType.olChat;
					}
					else if (AppointmentItem.NetMeetingType == 1)
					{
						oAppointmentItem.NetMeetingType = OlNetMeetingType.olNetMeeting;
					}
					else if (AppointmentItem.NetMeetingType == 2)
					{
						oAppointmentItem.NetMeetingType = OlNetMeetingType.olNetShow;
					}
					oAppointmentItem.NetShowURL = AppointmentItem.NetShowUrl;
					oAppointmentItem.OptionalAttendees= AppointmentItem.OptionalAttendees;
					oAppointmentItem.ReminderMinutesBeforeStart = AppointmentItem.ReminderMinutesBeforeStart;
					oAppointmentItem.ReminderOverrideDefault = AppointmentItem.ReminderOverrideDefault;
					oAppointmentItem.ReminderPlaySound = AppointmentItem.ReminderPlaySound;
					oAppointmentItem.ReminderSet = AppointmentItem.ReminderSet;  
					oAppointmentItem.ReminderSoundFile = AppointmentItem.Remindersoundfile;
					oAppointmentItem.ReplyTime = AppointmentItem.ReplyTime;
					oAppointmentItem.RequiredAttendees = AppointmentItem.RequiredAttendees;
					if (AppointmentItem.Sensitivity == 3)
					{
						oAppointmentItem.Sensitivity = OlSensitivity.olConfidential; 
					}
					else if (AppointmentItem.Sensitivity == 0)
					{
						oAppointmentItem.Sensitivity = OlSensitivity.olNormal; 
					}
					else if (AppointmentItem.Sensitivity == 1)
					{
						oAppointmentItem.Sensitivity = OlSensitivity.olPersonal; 
					}
					else if (AppointmentItem.Sensitivity == 2)
					{
						oAppointmentItem.Sensitivity = OlSensitivity.olPrivate; 
					}
					oAppointmentItem.Start =  AppointmentItem.StartDate;
					oAppointmentItem.Subject = AppointmentItem.Subject;
					oAppointmentItem.Save();
					if (AppointmentItem.IsRecurring)
					{
						Outlook.RecurrencePattern objRecurrence  = oAppointmentItem.GetRecurrencePattern();
						objRecurrence.RecurrenceType = (Outlook.OlRecurrenceType) AppointmentItem.RecReocurrenceType;
						if (AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursDaily ||
							AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursWeekly ||
							AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthly ||
							AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthNth)
						{
							if (AppointmentItem.RecInterval != 0)
							{
								objRecurrence.Interval = AppointmentItem.RecInterval; 
							}
						}
						if (AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthly ||  // DayOfMonth
							AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearly)
						{
							objRecurrence.DayOfMonth = AppointmentItem.RecDayOfMonth;
						}
						if (AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursMonthNth ||
							AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearNth)
						{
							objRecurrence.Instance = AppointmentItem.RecInstance;
						}
						if (AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearly ||
							AppointmentItem.RecReocurrenceType == (int)OlRecurrenceType.olRecursYearNth)
						{
							objRecurrence.MonthOfYear = AppointmentItem.RecMonthOfYear;
						}
						// Same bit decoding as the other writers; it also consumes the record's
						// RecDayOfWeek.
						if (AppointmentItem.RecDayOfWeek >= (int)OlDaysOfWeek.olSaturday)
						{
							objRecurrence.DayOfWeekMask = OlDaysOfWeek.olSaturday;
							AppointmentItem.RecDayOfWeek -= (int)OlDaysOfWeek.olSaturday;
						}
						if (AppointmentItem.RecDayOfWeek >= (int)OlDaysOfWeek.olFriday)
						{
							objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olFriday;
							AppointmentItem.RecDayOfWeek -= (int)OlDaysOfWeek.olFriday;
						}
						if (AppointmentItem.RecDayOfWeek >= (int)OlDaysOfWeek.olThursday)
						{
							objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olThursday;
							AppointmentItem.RecDayOfWeek -= (int)OlDaysOfWeek.olThursday;
						}
						if (AppointmentItem.RecDayOfWeek >= (int)OlDaysOfWeek.olWednesday)
						{
							objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask |  OlDaysOfWeek.olWednesday;
							AppointmentItem.RecDayOfWeek -= (int)OlDaysOfWeek.olWednesday;
						}
						if (AppointmentItem.RecDayOfWeek >= (int)OlDaysOfWeek.olTuesday)
						{
							objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask |  OlDaysOfWeek.olTuesday;
							AppointmentItem.RecDayOfWeek -= (int)OlDaysOfWeek.olTuesday;
						}
						if (AppointmentItem.RecDayOfWeek >= (int)OlDaysOfWeek.olMonday)
						{
							objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olMonday;
							AppointmentItem.RecDayOfWeek -= (int)OlDaysOfWeek.olMonday;
						}
						if (AppointmentItem.RecDayOfWeek >= (int)OlDaysOfWeek.olSunday)
						{
							objRecurrence.DayOfWeekMask = objRecurrence.DayOfWeekMask | OlDaysOfWeek.olSunday;
						}
						objRecurrence.PatternStartDate = AppointmentItem.RecStartDate;
						if (AppointmentItem.RecNoEndDate)
						{
							objRecurrence.NoEndDate = true;
						}
						else
						{
							objRecurrence.NoEndDate = false;
							objRecurrence.Occurrences = AppointmentItem.RecOccurrences;
							objRecurrence.PatternEndDate = AppointmentItem.RecEndDate;
						} 
						oAppointmentItem.Save(); 
					}
					oAppointmentItem = null;
				}
			}
		}

		/// <summary>
		/// Updates a task found by EntryID in the store of the default tasks folder, casting the
		/// raw enum numbers back as AddUserTaskItem does. Private records are ignored.
		/// </summary>
		internal void UpdateUserTask(ClsTask TaskItem)
		{
			if (TaskItem.Sensitivity != (int)OlSensitivity.olPrivate) 
			{
				Outlook.TaskItem oTask = (Outlook.TaskItem) oNameSpace.GetItemFromID(TaskItem.EntryID, taskFolder.StoreID);
				if (oTask != null )
				{
					oTask.ActualWork = TaskItem.ActualWork;
					oTask.BillingInformation = TaskItem.BillingInformation;
					oTask.Body = TaskItem.Body;
					oTask.Categories = TaskItem.Categories;
					oTask.Companies =   TaskItem.Companies;
					oTask.Complete =   TaskItem.Complete;
					oTask.ContactNames =   TaskItem.ContactsName;
					oTask.DateCompleted =   TaskItem.DateCompleted;
					oTask.DueDate =   TaskItem.Duedate;
					oTask.Importance = (OlImportance) TaskItem.Importance; 
					oTask.Mileage = TaskItem.Mileage;
					oTask.Owner =   TaskItem.Owner;
					oTask.PercentComplete =   TaskItem.PercentComplete;
					oTask.SchedulePlusPriority =   TaskItem.Priority;
					oTask.Sensitivity = (OlSensitivity) TaskItem.Sensitivity; 
					oTask.StartDate =   TaskItem.StartDate;
					oTask.Status = (OlTaskStatus) TaskItem.Status;
					oTask.Subject = TaskItem.Subject;
					oTask.TeamTask = TaskItem.TeamTask;
					oTask.TotalWork = TaskItem.TotalWork;
					oTask.Save();
					oTask = null;
				}
			}
		}
			
		/// <summary>
		/// Deletes the contact with the record's EntryID; because the lookup uses the store id,
		/// this works for items in the owner's folder and in colleagues' subfolders alike.
		/// </summary>
		internal  void DeleteContactItem(ClsContact ContactItem)
		{
			Outlook.ContactItem oContact = (Outlook.ContactItem) oNameSpace.GetItemFromID(ContactItem.EntryID, contactFolder.StoreID);
			if (oContact != null)
			{
				oContact.Delete();
				oContact = null;
			}
		}

		/// <summary>
		/// Deletes an appointment by EntryID, owner or colleague. Deleting the master of a series
		/// removes the series with it.
		/// </summary>
		internal void DeleteAppointmentItem(ClsAppointment AppointmentItem)
		{
			Outlook.AppointmentItem oAppointmentItem = (Outlook.AppointmentItem) oNameSpace.GetItemFromID(AppointmentItem.EntryID, calendarFolder.StoreID);
			if (oAppointmentItem != null)
			{
				oAppointmentItem.Delete();
				oAppointmentItem = null;
			}
		}


		/// <summary>
		/// Deletes a task by EntryID from any folder in the default task store.
		/// </summary>
		internal  void DeleteTaskItem(ClsTask TaskItem)
		{
			Outlook.TaskItem oTask = (Outlook.TaskItem) oNameSpace.GetItemFromID(TaskItem.EntryID, taskFolder.StoreID);
			if (oTask != null)
			{
				oTask.Delete();
				oTask = null;
			}
		}

		/// <summary>
		/// Rebuilds the group calendar from scratch. It empties the folder, creating it if the
		/// constructor did not find it, then copies the owner's windowed appointments and every
		/// appointment from each readable colleague's calendar subfolder into it, prefixing each
		/// subject with the name of its source folder. UserList is passed by ref but only read.
		/// </summary>
		internal void ProcessGroupCalendar(string userFolderName, DateTime FirstSync, ref System.Collections.ArrayList UserList)
		{
			// Same "never synced" rule as GetOwnerAppointments: an early FirstSync falls back to
			// today before the window is built.
			if (FirstSync < DateTime.Parse("1/2/1970"))
			{
				FirstSync = DateTime.Today;
			}
			Outlook.AppointmentItem oAppointment = null;
			try 
			{
				// Items are removed from the last index down so that the indexes still to be
				// removed stay valid; with three items the loop removes 3, 2, then 1.
				for (int itemIndex = groupCalendarFolder.Items.Count; itemIndex >= 1; itemIndex--)
				{
					groupCalendarFolder.Items.Remove(itemIndex);
				}
			}
			catch (System.NullReferenceException)
			{
				// A null field makes the first access throw NullReferenceException, which is taken
				// to mean the folder does not exist yet and creates it. Any other failure is
				// swallowed, and the rebuild continues with whatever the folder still holds.
				groupCalendarFolder = calendarFolder.Folders.Add("Group Calendar", Outlook.OlDefaultFolders.olFolderCalendar);
			}
			catch 
			{
			}
			// Uses the same 30-day-or-recurring filter as GetOwnerAppointments, but without the
			// private check, so private appointments are copied too.
			string AppointString = "[MessageClass] = 'IPM.Appointment' AND ([Start] > '" + FirstSync.AddDays(-30).ToString("MMMM d, yyyy hh:mm tt") +"' OR [IsRecurring] = True)";   
			Items AppointmentItemCollection = calendarFolder.Items.Restrict(AppointString);
			int appCount = AppointmentItemCollection.Count;
			for (int i = 1; i <= appCount; i++)
			{
				Outlook.AppointmentItem targetApp =  (Outlook.AppointmentItem)AppointmentItemCollection.Item(i);
				// Copy creates a duplicate in the source calendar, which is then renamed and
				// moved, so the original item is never changed. A copy of "Review" from folder
				// TeamA becomes "[TeamA] Review".
				oAppointment = (Outlook.AppointmentItem) targetApp.Copy();
				oAppointment.Subject = "[" + userFolderName + "] " + oAppointment.Subject;
				oAppointment.Move(groupCalendarFolder);
				oAppointment = null;
			}
			// Colleagues are processed in list order, each from the calendar subfolder named in
			// FolderName.
			foreach (ClsUser user in UserList)
			{
				// Colleagues without calendar read access contribute nothing to the group
				// calendar.
				if (user.CanReadCalendar)
				{
					// Any failure for one colleague, such as a missing subfolder, stops only that
					// colleague's copying and moves on to the next.
					try
					{
						MAPIFolder userCalFolder = calendarFolder.Folders.Item(user.FolderName);
						if (userCalFolder != null)
						{
							// Colleague calendars are not limited to the date window; every
							// appointment in the subfolder is copied.
							AppointmentItemCollection = userCalFolder.Items.Restrict("[MessageClass] = 'IPM.Appointment'");
							int userAppCount = AppointmentItemCollection.Count;
							for (int i = 1; i <= userAppCount; i++)
							{
								Outlook.AppointmentItem targetApp =  (Outlook.AppointmentItem)AppointmentItemCollection.Item(i);
								oAppointment = (Outlook.AppointmentItem) targetApp.Copy();
								oAppointment.Subject = "[" + user.FolderName + "] " + oAppointment.Subject;
								oAppointment.Move(groupCalendarFolder);
								oAppointment = null;
							}
						}
					}
					catch
					{
					}
				}
			}
		}

		internal void  test()
		{ }
	}
}
