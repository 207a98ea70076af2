/*
 * Carries one task as a flat serializable record: owner IDs, two entry identifiers, subject and
 * body, dates, progress figures, work totals, billing details and a sensitivity code. Each
 * property passes straight through to its field, with no validation and no derived value. Fields
 * that describe the same state, such as Complete, PercentComplete, Status and DateCompleted, can
 * therefore disagree unless callers set them together.
 */
using System;

namespace OfficeCalendarDataLibrary
{
    [Serializable]
	public class ClsTask
	{
		/// <summary>
		/// Numeric fields start at zero and strings at empty. A fresh instance has no null string
		/// unless a caller assigns null.
		/// </summary>
		private long _taskid=0;
		private long _userid=0;
		/// <summary>
		/// EntryID and LocalEntryID are two separate string identifiers, and neither is derived
		/// from the other.
		/// </summary>
		private string _entryid="";
		private string _localentryid="";
		private string _subject="";
		/// <summary>
		/// Unassigned DateTime fields, such as the start, due, completed and last-modification
		/// dates, hold DateTime.MinValue.
		/// </summary>
		private DateTime _startdate;
		private DateTime _duedate;
		private int _status=0;
		/// <summary>
		/// Priority is text, while Importance and Status are integers. The class maps none of them
		/// to names or checks them against a range.
		/// </summary>
		private string _priority="";
		private int _percentcomplete=0;
		private int _importance=0;
		private string _contactsname="";
		private string _body="";
		private string _categories="";
		private string _owner="";
		private DateTime _datecompleted;
		/// <summary>
		/// ActualWork and TotalWork are plain integers, and nothing keeps ActualWork within
		/// TotalWork.
		/// </summary>
		private int _actualwork=0;
		private int _totalwork=0;
		private string _companies="";
		private string _mileage="";
		private bool _teamtask=false;
		private string _billinginformation="";
		private bool _complete=false;
		private DateTime _lastmodification;
		private short _sensitivity=0;

		public ClsTask()
		{

		}

		#region Properties

		public Int64 TaskID
		{
			get{ return _taskid; }
			set { _taskid = value; }
		}

		public Int64 UserID
		{
			get{ return _userid; }
			set { _userid = value; }
		}

		public string EntryID
		{
			get{ return _entryid; }
			set { _entryid = value; }
		}

		public string LocalEntryID
		{
			get{ return _localentryid; }
			set { _localentryid = value; }
		}

		public string Subject
		{
			get{ return _subject; }
			set { _subject = value; }
		}

		public DateTime StartDate
		{
			get{ return _startdate; }
			set { _startdate = value; }
		}

		/// <summary>
		/// The property is spelled Duedate with a lower-case d. Serializers and data bindings that
		/// go by property name see that spelling.
		/// </summary>
		public DateTime Duedate
		{
			get{ return _duedate; }
			set { _duedate = value; }
		}

		public int Status
		{
			get{ return _status; }
			set { _status = value; }
		}

		public string Priority
		{
			get{ return _priority; }
			set { _priority = value; }
		}

		public int PercentComplete
		{
			get{ return _percentcomplete; }
			set { _percentcomplete = value; }
		}

		public int Importance
		{
			get{ return _importance; }
			set { _importance = value; }
		}

		public string Owner
		{
			get{ return _owner; }
			set { _owner = value; }
		}

		public string ContactsName
		{
			get{ return _contactsname; }
			set { _contactsname = value; }
		}
		
		public string Body
		{
			get{ return _body; }
			set { _body= value; }
		}

		public string Categories
		{
			get{ return _categories; }
			set { _categories= value; }
		}

		public DateTime DateCompleted
		{
			get{ return _datecompleted; }
			set { _datecompleted = value; }
		}

		public int TotalWork
		{
			get{ return _totalwork; }
			set { _totalwork = value; }
		}

		public int ActualWork
		{
			get{ return _actualwork; }
			set { _actualwork = value; }
		}

		public string Companies
		{
			get{ return _companies; }
			set { _companies = value; }
		}
		
		public string Mileage
		{
			get{ return _mileage; }
			set { _mileage = value; }
		}

		public bool TeamTask
		{
			get{ return _teamtask; }
			set { _teamtask = value; }
		}

		public string BillingInformation
		{
			get{ return _billinginformation; }
			set { _billinginformation = value; }
		}

		public bool Complete
		{
			get{ return _complete; }
			set { _complete = value; }
		}

		public DateTime LastModificationTime
		{
			get{ return _lastmodification; }
			set { _lastmodification = value; }
		}

		public short Sensitivity
		{
			get{ return _sensitivity; }
			set { _sensitivity = value; }
		}

		#endregion
		

	}
}
