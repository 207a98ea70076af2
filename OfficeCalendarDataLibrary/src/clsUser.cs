/*
 * Keeps one user account: an ID, a login name, first and last names, a password string, a user
 * type and three GMT timestamps. It also holds twelve read, write and delete flags across
 * contacts, calendar, tasks and notes. Every member except FolderName is a plain field accessor.
 * FolderName is built from the two name fields each time it is read and has no setter.
 */
using System;
namespace OfficeCalendarDataLibrary
{
    [Serializable]
	public class ClsUser
	{


        private long _userid = 0;
        private string _username = "";
        private string _firstname = "";
        private string _lastname = "";
		/// <summary>
		/// Pass is stored and returned exactly as assigned; the class does not transform it.
		/// </summary>
		private string _pass="";
		private string _usertype="";
		/// <summary>
		/// The three GMT fields hold DateTime.MinValue until set. The class does no time-zone
		/// conversion, so each value keeps the Kind and clock time it was given.
		/// </summary>
		private DateTime _lastsyncgmt;
		private DateTime _recordaddedgmt;
		private DateTime _recorddeletedgmt;
		/// <summary>
		/// All twelve permission flags start false, so a new user has no rights in any area until
		/// each flag is set. The flags are independent of one another.
		/// </summary>
		private bool _canReadContacts=false;
		private bool _canWriteContacts=false;
		private bool _canDeleteContacts=false;
		private bool _canReadCalendar=false;
		private bool _canWriteCalendar=false;
		private bool _canDeleteCalendar=false;
		private bool _canReadTasks=false;
		private bool _canWriteTasks=false;
		private bool _canDeleteTasks=false;
		private bool _canReadNotes=false;
		private bool _canWriteNotes=false;
		private bool _canDeleteNotes=false;


		public ClsUser()
		{

		}
		
		#region Properties.

        public Int64 UserID
        {
            get { return _userid; }
            set { _userid = value; }
        }

        public string UserName
        {
            get { return _username; }
            set { _username = value; }
        }

        public string FirstName
        {
            get { return _firstname; }
            set { _firstname = value; }
        }

        public string LastName
        {
            get { return _lastname; }
            set { _lastname = value; }
        }

		public string Pass
		{
			get{ return _pass; }
			set { _pass = value; }
		}

		public string UserType
		{
			get{ return _usertype; }
			set { _usertype = value; }
		}

		/// <summary>
		/// Joins the last and first names with a bare comma and no space. LastName "X" and
		/// FirstName "Y" read as "X,Y", and two empty names give ",". Because the value is built on
		/// every read, it always reflects the current names.
		/// </summary>
		public string FolderName
		{
			get{ return _lastname + "," + _firstname; }
			
		}

		public DateTime LastSyncGMT
		{
			get{ return _lastsyncgmt; }
			set { _lastsyncgmt = value; }
		}
		
		public DateTime RecordAddedGMT
		{
			get{ return _recordaddedgmt; }
			set { _recordaddedgmt = value; }
		}
		
		public DateTime RecordDeletedGMT
		{
			get{ return _recorddeletedgmt; }
			set { _recorddeletedgmt = value; }
		}


		
		public bool CanReadContacts
		{
			get{ return _canReadContacts; }
			set { _canReadContacts = value; }
		}
		public bool CanWriteContacts
		{
			get{ return _canWriteContacts; }
			set { _canWriteContacts = value; }
		}
		public bool CanDeleteContacts
		{
			get{ return _canDeleteContacts; }
			set { _canDeleteContacts = value; }
		}
		
	
		public bool CanReadCalendar
		{
			get{ return _canReadCalendar; }
			set { _canReadCalendar = value; }
		}
		public bool CanWriteCalendar
		{
			get{ return _canWriteCalendar; }
			set { _canWriteCalendar = value; }
		}
		public bool CanDeleteCalendar
		{
			get{ return _canDeleteCalendar; }
			set { _canDeleteCalendar = value; }
		}
		
	
		
		

		public bool CanReadTasks
		{
			get{ return _canReadTasks; }
			set { _canReadTasks = value; }
		}
		public bool CanWriteTasks
		{
			get{ return _canWriteTasks; }
			set { _canWriteTasks = value; }
		}
		public bool CanDeleteTasks
		{
			get{ return _canDeleteTasks; }
			set { _canDeleteTasks = value; }
		}
		
	
		public bool CanReadNotes
		{
			get{ return _canReadNotes; }
			set { _canReadNotes = value; }
		}
		public bool CanWriteNotes
		{
			get{ return _canWriteNotes; }
			set { _canWriteNotes = value; }
		}
		public bool CanDeleteNotes
		{
			get{ return _canDeleteNotes; }
			set { _canDeleteNotes = value; }
		}
		

		#endregion

	}
}
