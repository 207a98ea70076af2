/*
 * Holds one contact card as a serializable set of values: identity keys, names, many phone
 * numbers, three email slots, business, home and other postal addresses, personal details and four
 * free-form user fields. Every member is a private field behind a get/set property that stores and
 * returns the value unchanged. No property validates, trims or derives anything from another, so
 * related values such as FullName and its parts are kept consistent only by whoever fills the
 * object. A fresh instance has empty strings, zero numbers, false flags and DateTime.MinValue
 * dates.
 */
using System;

namespace OfficeCalendarDataLibrary
{
	/// <summary>
	/// Summary description for clsContact.
	/// </summary>

	[Serializable()]
	public class ClsContact
	{
		/// <summary>
		/// These three DateTime fields have no initializer, so they start at DateTime.MinValue, the
		/// same value _createdTime is given explicitly below. A test for an unset date can
		/// therefore compare all four against DateTime.MinValue.
		/// </summary>
		private DateTime _anniversary;
		private DateTime _birthday;
		private DateTime _lastmodification;
		/// <summary>
		/// Both keys start at 0 and are assigned only through ContactID and UserID.
		/// </summary>
		private long _contactid=0;
		private long _userid=0;
		/// <summary>
		/// _entryid and _localentryid are two separate strings with no link between them; changing
		/// one leaves the other as it was.
		/// </summary>
		private string _entryid="";
		private string _localentryid="";
		/// <summary>
		/// Because the class is marked serializable, the standard formatters write these private
		/// fields by name. Renaming or retyping a field changes what data written earlier can be
		/// read back into.
		/// </summary>
		private string _account="";
		private string _assistantName="";
		private string _assistanttelephonenumber="";
		private string _billinginformation="";
		/// <summary>
		/// Every string field starts as an empty string, so a property read on a new instance
		/// returns "" rather than null. A caller can still store null through any setter, since
		/// none of them checks its value.
		/// </summary>
		private string _body = "";
		private string _business2telephonenumber="";
		private string _businessaddressstreet="";
		private string _businessaddresscity="";
		private string _businessaddressstate="";
		private string _businessaddresscountry="";
		private string _businessaddresspostalcode="";
		private string _businessaddresspostofficebox="";
		private string _businesstelephonenumber = "";
		private string _businessfaxnumber="";
		private string _businesshomepage="";
		private string _callbacktelephonenumber="";
		private string _cartelephonenumber="";
		/// <summary>
		/// _categories and _contacts are single strings; whatever list format sits inside them is
		/// set by the caller, since this class never splits or joins them.
		/// </summary>
		private string _categories="";
		private string _contacts = "";
		private string _children="";
		private string _companies="";
		private string _companyname = "";
		private string _companymaintelephonenumber="";
		private string _computernetworkname="";
		/// <summary>
		/// Set explicitly to DateTime.MinValue, which equals the implicit default of the other
		/// DateTime fields; nothing in the class stamps it with the current time.
		/// </summary>
		private DateTime _createdTime=DateTime.MinValue;
		private string _customerid="";
		private string _department="";
		/// <summary>
		/// Each email slot is an address paired with a type string. The pairs are independent, so
		/// clearing Email1Address leaves Email1AddressType as it was, and slot 2 or 3 can be filled
		/// while slot 1 is empty.
		/// </summary>
		private string _email1address="";
		private string _email1addresstype="";
		private string _email2address="";
		private string _email2addresstype="";
		private string _email3address="";
		private string _email3addresstype="";
		private string _fileas="";
		private string _firstname="";
		/// <summary>
		/// _fullname is stored on its own and is not rebuilt from _firstname, _middlename,
		/// _lastname or _suffix when those change, nor are they split out of it.
		/// </summary>
		private string _fullname="";
		private string _ftpsite="";
		/// <summary>
		/// A raw short starting at 0; no setter limits it to a range, and the meaning of each value
		/// is fixed outside this class.
		/// </summary>
		private short _gender=0;
		private string _governmentidnumber="";
		private string _hobby="";
		private string _home2telephonenumber="";
		private string _homeaddressstreet="";
		private string _homeaddresscity="";
		private string _homeaddressstate="";
		private string _homeaddresspostalcode="";
		private string _homeaddresscountry="";
		private string _homeaddresspostofficebox="";
		private string _hometelephoneNumber="";
		private string _homefaxnumber="";
		private short _importance=0;
		private string _initials="";
		private string _internetfreebusyaddress="";
		private string _isdnnumber="";
		private string _jobtitle="";
		private bool _journal=false;
		private string _language="";
		private string _lastname="";
		/// <summary>
		/// _mailingaddress is its own string. Setting _selectedmailingaddress copies none of the
		/// business, home or other address fields into it, and editing those fields leaves it
		/// unchanged.
		/// </summary>
		private string _mailingaddress="";
		private string _managername="";
		private string _middlename="";
		private string _mileage="";
		private string _mobiletelephonenumber="";
		private string _netmeetingalias="";
		private string _netmeetingserver="";
		private string _nickname="";
		private string _officelocation="";
		private string _organizationalidnumber="";
		private string _otheraddressstreet="";
		private string _otheraddresscity="";
		private string _otheraddressstate="";
		private string _otheraddresspostalcode="";
		private string _otheraddresspostofficebox="";
		private string _otheraddresscountry="";
		private string _othertelephonenumber="";
		private string _otherfaxnumber="";
		private string _pagernumber="";
		private string _personalhomepage="";
		private string _primarytelephonenumber="";
		private string _profession="";
		private string _radiotelephonenumber="";
		private string _referredby="";
		/// <summary>
		/// Like _gender and _importance, these two shorts start at 0 and accept any short value,
		/// negative numbers included.
		/// </summary>
		private short _selectedmailingaddress=0;
		private short _sensitivity=0;
		private string _spouse="";
		private string _subject="";
		private string _suffix="";
		private string _telexnumber="";
		private string _title="";
		private string _ttyddtelephonenumber="";
		private string _user1="";
		private string _user2="";
		private string _user3="";
		private string _user4="";
		private string _webpage="";
		/// <summary>
		/// Only a stored flag: setting Deleted to true removes nothing and leaves every other value
		/// in place, so readers must check it themselves.
		/// </summary>
		private bool _deleted=false;



		/// <summary>
		/// All defaults come from the field initializers. When the standard binary formatter
		/// rebuilds an instance, it runs neither this constructor nor those initializers, and the
		/// fields take the stored values instead.
		/// </summary>
		public ClsContact()
		{
		}

		public long ContactID
		{
			get
			{
				return _contactid;
			}
			set
			{
				_contactid = value;
			}
		}

		/// <summary>
		/// The setter is listed before the getter here; accessor order has no effect on behaviour.
		/// </summary>
		public long UserID 
		{
			set
			{
				_userid = value;
			}
			get
			{
				return _userid;
			}
		}

		public string Account
		{
			get
			{
				return _account;
			}
			set
			{
				_account = value;
			}
		}

		public string EntryID
		{
			get
			{
				return _entryid;
			}
			set
			{
				_entryid = value;
			}
		}

		public string LocalEntryID
		{
			get
			{
				return _localentryid;
			}
			set
			{
				_localentryid = value;
			}
		}

		public DateTime Anniversary
		{
			get
			{
				return _anniversary;
			}
			set
			{
				_anniversary = value;
			}
		}

		public string AssistantName
		{
			get
			{
				return _assistantName;
			}
			set
			{
				_assistantName = value;
			}
		}

		public string AssistantTelephoneNumber
		{
			get
			{
				return _assistanttelephonenumber;
			}
			set
			{
				_assistanttelephonenumber = value;
			}
		}

		public string BillingInformation
		{
			get
			{
				return _billinginformation;
			}
			set
			{
				_billinginformation = value;
			}
		}

		public DateTime Birthday
		{
			get
			{
				return _birthday;
			}
			set
			{
				_birthday = value;
			}
		}
		/// <summary>
		/// LastModificationTime and CreatedTime are separate values. Neither setter touches the
		/// other, so keeping modification at or after creation is up to the caller.
		/// </summary>
		public DateTime LastModificationTime
		{
			get
			{
				return _lastmodification;
			}
			set
			{
				_lastmodification = value;
			}
		}

		public string Body 
		{
			get
			{
				return _body;
			}
			set
			{
				_body = value;
			}
		}

		public string Business2TelephoneNumber
		{
			get
			{
				return _business2telephonenumber;
			}
			set
			{
				_business2telephonenumber = value;
			}
		}

		public string BusinessAddressStreet
		{
			get
			{
				return _businessaddressstreet;
			}
			set
			{
				_businessaddressstreet = value;
			}
		}

		/// <summary>
		/// C# names are case sensitive, so this property must be written BusinessaddressCity with a
		/// lower-case a. The same holds for Lastname, Middlename and ComputerNetWorkName below.
		/// </summary>
		public string BusinessaddressCity
		{
			get
			{
				return _businessaddresscity;
			}
			set
			{
				_businessaddresscity = value;
			}
		}

		public string BusinessAddressState
		{
			get
			{
				return _businessaddressstate;
			}
			set
			{
				_businessaddressstate = value;
			}
		}

		public string BusinessAddressCountry
		{
			get
			{
				return _businessaddresscountry;
			}
			set
			{
				_businessaddresscountry = value;
			}
		}

		public string BusinessAddressPostalCode
		{
			get
			{
				return _businessaddresspostalcode;
			}
			set
			{
				_businessaddresspostalcode = value;
			}
		}

		public string BusinessAddressPostOfficeBox
		{
			get
			{
				return _businessaddresspostofficebox;
			}
			set
			{
				_businessaddresspostofficebox = value;
			}
		}

		/// <summary>
		/// Business, Business2, CompanyMain, Primary and the other phone properties each keep their
		/// own string. None falls back to another when empty; PrimaryTelephoneNumber stays "" even
		/// if BusinessTelephoneNumber is set.
		/// </summary>
		public string BusinessTelephoneNumber 
		{
			get
			{
				return _businesstelephonenumber;
			}
			set
			{
				_businesstelephonenumber = value;
			}
		}

		public string BusinessFaxNumber 
		{
			get
			{
				return _businessfaxnumber;
			}
			set
			{
				_businessfaxnumber = value;
			}
		}

		public string BusinessHomePage
		{
			get
			{
				return _businesshomepage;
			}
			set
			{
				_businesshomepage = value;
			}
		}

		public string CallbackTelephoneNumber 
		{
			get
			{
				return _callbacktelephonenumber;
			}
			set
			{
				_callbacktelephonenumber = value;
			}
		}

		public string CarTelephoneNumber 
		{
			get
			{
				return _cartelephonenumber;
			}
			set
			{
				_cartelephonenumber = value;
			}
		}

		public string Categories 
		{
			get
			{
				return _categories;
			}
			set
			{
				_categories = value;
			}
		}

		public string Children
		{
			get
			{
				return _children;
			}
			set
			{
				_children = value;
			}
		}

		public string Companies
		{
			get
			{
				return _companies;
			}
			set
			{
				_companies = value;
			}
		}

		public string CompanyName 
		{
			get
			{
				return _companyname;
			}
			set
			{
				_companyname = value;
			}
		}

		public string CompanyMainTelephoneNumber 
		{
			get
			{
				return _companymaintelephonenumber;
			}
			set
			{
				_companymaintelephonenumber = value;
			}
		}

		public string ComputerNetWorkName 
		{
			get
			{
				return _computernetworkname;
			}
			set
			{
				_computernetworkname = value;
			}
		}

		/// <summary>
		/// Returns whatever was last stored. A contact built with new and never assigned reports
		/// DateTime.MinValue here.
		/// </summary>
		public DateTime CreatedTime
		{
			get
			{
				return _createdTime;
			}
			set
			{
				_createdTime = value;
			}
		}

		public string CustomerID
		{
			get
			{
				return _customerid;
			}
			set
			{
				_customerid = value;
			}
		}

		public string Department
		{
			get
			{
				return _department;
			}
			set
			{
				_department = value;
			}
		}

		public string Email1Address
		{
			get
			{
				return _email1address;
			}
			set
			{
				_email1address = value;
			}
		}

		public string Email1AddressType
		{
			get
			{
				return _email1addresstype;
			}
			set
			{
				_email1addresstype = value;
			}
		}


		public string Email2Address
		{
			get
			{
				return _email2address;
			}
			set
			{
				_email2address = value;
			}
		}

		public string Email2AddressType
		{
			get
			{
				return _email2addresstype;
			}
			set
			{
				_email2addresstype = value;
			}
		}


		public string Email3Address
		{
			get
			{
				return _email3address;
			}
			set
			{
				_email3address = value;
			}
		}

		public string Email3AddressType
		{
			get
			{
				return _email3addresstype;
			}
			set
			{
				_email3addresstype = value;
			}
		}

		public string FileAs 
		{
			get
			{
				return _fileas;
			}
			set
			{
				_fileas = value;
			}
		}

		public string Contacts 
		{
			get
			{
				return _contacts;
			}
			set
			{
				_contacts = value;
			}
		}

		public string FirstName 
		{
			get
			{
				return _firstname;
			}
			set
			{
				_firstname = value;
			}
		}

		public string FullName 
		{
			get
			{
				return _fullname;
			}
			set
			{
				_fullname = value;
			}
		}

		public string FtpSite 
		{
			get
			{
				return _ftpsite;
			}
			set
			{
				_ftpsite = value;
			}
		}

		/// <summary>
		/// Returns the raw short unchanged; a value such as 7 is stored and returned just as given.
		/// </summary>
		public short Gender 
		{
			get
			{
				return _gender;
			}
			set
			{
				_gender = value;
			}
		}

		public string GovernmentIDNumber 
		{
			get
			{
				return _governmentidnumber;
			}
			set
			{
				_governmentidnumber = value;
			}
		}
		public string Hobby 
		{
			get
			{
				return _hobby;
			}
			set
			{
				_hobby = value;
			}
		}

		public string Home2TelephoneNumber
		{
			get
			{
				return _home2telephonenumber;
			}
			set
			{
				_home2telephonenumber = value;
			}
		}

		public string HomeAddressStreet
		{
			get
			{
				return _homeaddressstreet;
			}
			set
			{
				_homeaddressstreet = value;
			}
		}

		public string HomeAddressCity
		{
			get
			{
				return _homeaddresscity;
			}
			set
			{
				_homeaddresscity = value;
			}
		}

		public string HomeAddressState
		{
			get
			{
				return _homeaddressstate;
			}
			set
			{
				_homeaddressstate = value;
			}
		}

		public string HomeAddressPostalCode
		{
			get
			{
				return _homeaddresspostalcode;
			}
			set
			{
				_homeaddresspostalcode = value;
			}
		}

		public string HomeAddressCountry
		{
			get
			{
				return _homeaddresscountry;
			}
			set
			{
				_homeaddresscountry = value;
			}
		}

		public string HomeAddressPostOfficeBox
		{
			get
			{
				return _homeaddresspostofficebox;
			}
			set
			{
				_homeaddresspostofficebox = value;
			}
		}

		public string HomeTelephoneNumber
		{
			get
			{
				return _hometelephoneNumber;
			}
			set
			{
				_hometelephoneNumber = value;
			}
		}

		public string HomeFaxNumber
		{
			get
			{
				return _homefaxnumber;
			}
			set
			{
				_homefaxnumber = value;
			}
		}

		public short Importance 
		{
			get
			{
				return _importance;
			}
			set
			{
				_importance = value;
			}
		}

		public string Initials 
		{
			get
			{
				return _initials;
			}
			set
			{
				_initials = value;
			}
		}
		public string InternetFreeBusyAddress 
		{
			get
			{
				return _internetfreebusyaddress;
			}
			set
			{
				_internetfreebusyaddress = value;
			}
		}

		public string IsdnNumber 
		{
			get
			{
				return _isdnnumber;
			}
			set
			{
				_isdnnumber = value;
			}
		}

		public string JobTitle 
		{
			get
			{
				return _jobtitle;
			}
			set
			{
				_jobtitle = value;
			}
		}

		/// <summary>
		/// A plain bool starting at false; nothing else in the class reads it.
		/// </summary>
		public bool Journal
		{
			get
			{
				return _journal;
			}
			set
			{
				_journal = value;
			}
		}

		public string Language
		{
			get
			{
				return _language;
			}
			set
			{
				_language = value;
			}
		}

		public string Lastname 
		{
			get
			{
				return _lastname;
			}
			set
			{
				_lastname = value;
			}
		}
		/// <summary>
		/// Returns the stored string as is. It is not assembled from the street, city, state,
		/// postal code and country properties of any address group.
		/// </summary>
		public string MailingAddress 
		{
			get
			{
				return _mailingaddress;
			}
			set
			{
				_mailingaddress = value;
			}
		}
		public string ManagerName 
		{
			get
			{
				return _managername;
			}
			set
			{
				_managername = value;
			}
		}

		public string Middlename 
		{
			get
			{
				return _middlename;
			}
			set
			{
				_middlename = value;
			}
		}

		public string Mileage
		{
			get
			{
				return _mileage;
			}
			set
			{
				_mileage = value;
			}
		}

		public string MobileTelephoneNumber
		{
			get
			{
				return _mobiletelephonenumber;
			}
			set
			{
				_mobiletelephonenumber = value;
			}
		}

		public string NetMeetingAlias
		{
			get
			{
				return _netmeetingalias;
			}
			set
			{
				_netmeetingalias = value;
			}
		}
		public string NetMeetingServer 
		{
			get
			{
				return _netmeetingserver;
			}
			set
			{
				_netmeetingserver = value;
			}
		}
		public string NickName 
		{
			get
			{
				return _nickname;
			}
			set
			{
				_nickname = value;
			}
		}

		public string OfficeLocation 
		{
			get
			{
				return _officelocation;
			}
			set
			{
				_officelocation = value;
			}
		}
		public string OrganizationalIDNumber 
		{
			get
			{
				return _organizationalidnumber;
			}
			set
			{
				_organizationalidnumber = value;
			}
		}

		public string OtherAddressStreet
		{
			get
			{
				return _otheraddressstreet;
			}
			set
			{
				_otheraddressstreet = value;
			}
		}

		public string OtherAddressCity
		{
			get
			{
				return _otheraddresscity;
			}
			set
			{
				_otheraddresscity = value;
			}
		}

		public string OtherAddressState
		{
			get
			{
				return _otheraddressstate;
			}
			set
			{
				_otheraddressstate = value;
			}
		}

		public string OtherAddressPostalCode
		{
			get
			{
				return _otheraddresspostalcode;
			}
			set
			{
				_otheraddresspostalcode = value;
			}
		}

		public string OtherAddressPostOfficeBox
		{
			get
			{
				return _otheraddresspostofficebox;
			}
			set
			{
				_otheraddresspostofficebox = value;
			}
		}

		public string OtherAddressCountry
		{
			get
			{
				return _otheraddresscountry;
			}
			set
			{
				_otheraddresscountry = value;
			}
		}

		public string OtherTelephoneNumber 
		{
			get
			{
				return _othertelephonenumber;
			}
			set
			{
				_othertelephonenumber = value;
			}
		}

		public string OtherFaxNumber 
		{
			get
			{
				return _otherfaxnumber;
			}
			set
			{
				_otherfaxnumber = value;
			}
		}

		public string PagerNumber 
		{
			get
			{
				return _pagernumber;
			}
			set
			{
				_pagernumber = value;
			}
		}
	
		public string PersonalHomePage 
		{
			get
			{
				return _personalhomepage;
			}
			set
			{
				_personalhomepage = value;
			}
		}

		public string PrimaryTelephoneNumber 
		{
			get
			{
				return _primarytelephonenumber;
			}
			set
			{
				_primarytelephonenumber = value;
			}
		}

		public string Profession 
		{
			get
			{
				return _profession;
			}
			set
			{
				_profession = value;
			}
		}

		public string RadioTelephoneNumber 
		{
			get
			{
				return _radiotelephonenumber;
			}
			set
			{
				_radiotelephonenumber = value;
			}
		}

		public string ReferredBy 
		{
			get
			{
				return _referredby;
			}
			set
			{
				_referredby = value;
			}
		}
		/// <summary>
		/// Stores the number alone; changing it does not update MailingAddress or any address
		/// field.
		/// </summary>
		public short SelectedMailingAddress 
		{
			get
			{
				return _selectedmailingaddress;
			}
			set
			{
				_selectedmailingaddress = value;
			}
		}

		public short Sensitivity 
		{
			get
			{
				return _sensitivity;
			}
			set
			{
				_sensitivity = value;
			}
		}

		public string Spouse 
		{
			get
			{
				return _spouse;
			}
			set
			{
				_spouse = value;
			}
		}

		public string Subject 
		{
			get
			{
				return _subject;
			}
			set
			{
				_subject = value;
			}
		}

		public string Suffix 
		{
			get
			{
				return _suffix;
			}
			set
			{
				_suffix = value;
			}
		}

		public string TelexNumber 
		{
			get
			{
				return _telexnumber;
			}
			set
			{
				_telexnumber = value;
			}
		}

		public string Title 
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
			}
		}

		/// <summary>
		/// Backed by _ttyddtelephonenumber, whose spelling differs from the property name. Renaming
		/// the field follows the serialization note on the field list, whatever the property is
		/// called.
		/// </summary>
		public string TTYTDDTelephoneNumber
		{
			get
			{
				return _ttyddtelephonenumber;
			}
			set
			{
				_ttyddtelephonenumber = value;
			}
		}

		/// <summary>
		/// User1 to User4 are four independent free-form strings with no meaning assigned in this
		/// class; each starts as "".
		/// </summary>
		public string User1 
		{
			get
			{
				return _user1;
			}
			set
			{
				_user1 = value;
			}
		}

		public string User2 
		{
			get
			{
				return _user2;
			}
			set
			{
				_user2 = value;
			}
		}

		public string User3 
		{
			get
			{
				return _user3;
			}
			set
			{
				_user3 = value;
			}
		}

		public string User4 
		{
			get
			{
				return _user4;
			}
			set
			{
				_user4 = value;
			}
		}

		public string WebPage 
		{
			get
			{
				return _webpage;
			}
			set
			{
				_webpage = value;
			}
		}

		/// <summary>
		/// Reading or writing this property has no side effects; see the note on _deleted.
		/// </summary>
		public bool Deleted
		{
			get
			{
				return _deleted;
			}
			set
			{
				_deleted = value;
			}
		}
		
		//end of class
	}
}
