/*
 * Holds one calendar appointment as a serializable set of values: keys, subject, times, location,
 * attendees, online meeting settings, reminder settings, and a copy of its recurrence pattern in
 * the Rec* properties. Each property stores and returns its field unchanged. Agreement between
 * StartDate, EndDate and Duration, or between IsRecurring and the Rec* values, therefore rests
 * with whoever fills the object. Exceptions to a recurring series are further ClsAppointment
 * objects kept in one list, which AddException, ExceptionCount, GetExceptions and RemoveException
 * all read or change.
 */
using System;
using System.Collections;
using Microsoft.Win32;

namespace OfficeCalendarDataLibrary
{
	/// <summary>
	/// Summary description for clsAppointment.
	/// </summary>
	[Serializable()]
	public class ClsAppointment
	{
		/// <summary>
		/// Unlike the other string fields, _location has no initializer, so Location returns null
		/// until it is set.
		/// </summary>
		private string _location;
		/// <summary>
		/// These DateTime fields have no initializer, so start, end, last modification and reply
		/// time all read as DateTime.MinValue on a new instance.
		/// </summary>
		private DateTime _startdate;
		private DateTime _enddate;
		private DateTime _lastmodification;
		private DateTime _replytime;
		/// <summary>
		/// Both keys start at 0 and are assigned only through their setters.
		/// </summary>
		private long _appointmentid = 0;
		private long _userid = 0;
		private string _entryid = "";
		private string _localentryid = "";
		private string _subject="";
		private bool _alldayevent=false;
		private string _billinginformation = "";
		private string _body="";
		private int _busystatus = 0;
		private string _contacts = "";
		private string _categories="";
		private bool _conferenceserverallowexternal=false;
		private string _conferenceserverpassword = "";
		/// <summary>
		/// _duration is stored on its own and is not recomputed when _startdate or _enddate change.
		/// A one-hour meeting therefore keeps whatever Duration the caller gave it, even after
		/// EndDate moves.
		/// </summary>
		private int _duration=0;
		private string _eventaddress="";
		private int _importance=0;
		private bool _isonlinemeeting=false;
		private string _label="";
		private int _meetingstatus=0;
		private bool _netmeetingautostart=false;
		private string _netmeetingserver="";
		private int _netmeetingtype=0;
		private string _netmeetingorganizer="";
		private string _netmeetingdocpathname="";
		private string _netshowurl = "";
		private string _mileage = "";
		private string _optionalattendees = "";
		private int _reminderminutesbeforestart=0;
		private bool _reminderoverridedefault=false;
		private bool _reminderplaydefault=false;
		private bool _reminderplaysound=false;
		private bool _reminderset=false;
		private string _remindersoundfile="";

		private short _sensitivity=0;
		private string _requiredattendees = "";
		/// <summary>
		/// A plain flag: setting it neither fills nor clears the Rec* fields below, and those
		/// fields keep their values while it is false.
		/// </summary>
		private bool _isrecurring = false;

		/// <summary>
		/// Each Rec* date is parsed from "1/1/4501" with the current culture; because day and month
		/// are both 1, day-first and month-first cultures give the same date. Field initializers
		/// run on every construction, so each new instance parses these strings again.
		/// </summary>
		private DateTime _rec_starttime = Convert.ToDateTime("1/1/4501");
		private DateTime _rec_endtime= Convert.ToDateTime("1/1/4501");
		/// <summary>
		/// Typed Int64 and kept apart from the int _duration above; setting either one leaves the
		/// other unchanged.
		/// </summary>
		private Int64 _rec_duration=0;
		private int _rec_reocurrencetype=0;
		private int _rec_interval=0;
		private int _rec_dayofweek=0;
		private DateTime _rec_startdate = Convert.ToDateTime("1/1/4501");
		private bool _rec_noenddate=false;
		private int _rec_occurrences=0;
		private DateTime _rec_enddate = Convert.ToDateTime("1/1/4501");
		private int _rec_dayofmonth = 0;
		private int _rec_instance=0;
		private int _rec_monthofyear = 0;
		
		/// <summary>
		/// Created with the instance, so GetExceptions never returns null from this class. Being an
		/// untyped ArrayList, it holds whatever a caller puts in through the list that
		/// GetExceptions hands out.
		/// </summary>
		private ArrayList _exception = new ArrayList();
		


		/// <summary>
		/// All defaults come from the field initializers above; the constructor itself sets
		/// nothing.
		/// </summary>
		public ClsAppointment()
		{
		}
		public long AppointmentID
		{
			get { return _appointmentid; }
			set { _appointmentid = value; }
		}

		public long UserID
		{
			get { return _userid; }
			set { _userid = value; }
		}

		public string Subject
		{
			get { return _subject; }
			set { _subject = value; }
		}

		public string Location 
		{
			get { return _location; }
			set { _location = value; }
		}

		public DateTime StartDate 
		{
			get { return _startdate; }
			set { _startdate = value; }
		}

		public DateTime EndDate
		{
			get { return _enddate; }
			set { _enddate = value; }
		}


		public bool AllDayEvent
		{
			get { return _alldayevent; }
			set { _alldayevent = value; }
		}

		public string BillingInformation 
		{
			get { return _billinginformation; }
			set { _billinginformation = value; }
		}

		public string Body 
		{
			get { return _body; }
			set { _body = value; }
		}

		public int BusyStatus 
		{
			get { return _busystatus; }
			set { _busystatus = value; }
		}


		public string Contacts 
		{
			get { return _contacts; }
			set { _contacts = value; }
		}

		public string Categories
		{
			get { return _categories; }
			set { _categories = value; }
		}

		public bool ConferenceServerAllowExternal 
		{
			get { return _conferenceserverallowexternal; }
			set { _conferenceserverallowexternal = value; }
		}
		public string ConferenceServerPassword 
		{
			get { return _conferenceserverpassword; }
			set { _conferenceserverpassword = value; }
		}


		public int Duration 
		{
			get { return _duration; }
			set { _duration = value; }
		}

		public string EventAddress 
		{
			get { return _eventaddress; }
			set { _eventaddress = value; }
		}

		public int Importance 
		{
			get { return _importance; }
			set { _importance = value; }
		}

		public bool IsOnlineMeeting 
		{
			get { return _isonlinemeeting; }
			set { _isonlinemeeting = value; }
		}

		public string Label 
		{
			get { return _label; }
			set { _label = value; }
		}

		public int MeetingStatus 
		{
			get { return _meetingstatus; }
			set { _meetingstatus = value; }
		}


		public bool NetMeetingAutoStart 
		{
			get { return _netmeetingautostart; }
			set { _netmeetingautostart = value; }
		}

		public string NetMeetingServer
		{
			get { return _netmeetingserver; }
			set { _netmeetingserver = value; }
		}

		public int NetMeetingType
		{
			get { return _netmeetingtype; }
			set { _netmeetingtype = value; }
		}

		public string NetMeetingDocPathName
		{
			get { return _netmeetingdocpathname; }
			set { _netmeetingdocpathname = value; }
		}

		public string NetMeetingOrganizerAlias
		{
			get { return _netmeetingorganizer; }
			set { _netmeetingorganizer = value; }
		}

		public string NetShowUrl
		{
			get { return _netshowurl; }
			set { _netshowurl = value; }
		}


		public string Mileage
		{
			get { return _mileage; }
			set { _mileage = value; }
		}


		public string OptionalAttendees
		{
			get { return _optionalattendees; }
			set { _optionalattendees = value; }
		}


		public int ReminderMinutesBeforeStart
		{
			get { return _reminderminutesbeforestart; }
			set { _reminderminutesbeforestart = value; }
		}

		public bool ReminderOverrideDefault
		{
			get { return _reminderoverridedefault; }
			set { _reminderoverridedefault = value; }
		}


		public bool ReminderPlayDefault
		{
			get { return _reminderplaydefault; }
			set { _reminderplaydefault = value; }
		}


		public bool ReminderPlaySound
		{
			get { return _reminderplaysound; }
			set { _reminderplaysound = value; }
		}

		public bool ReminderSet
		{
			get { return _reminderset; }
			set { _reminderset = value; }
		}

		public string Remindersoundfile
		{
			get { return _remindersoundfile; }
			set { _remindersoundfile = value; }
		}


		public DateTime ReplyTime
		{
			get { return _replytime; }
			set { _replytime = value; }
		}


		public string RequiredAttendees 
		{
			get { return _requiredattendees; }
			set { _requiredattendees = value; }
		}

		public string EntryID
		{
			get { return _entryid; }
			set { _entryid = value; }
		}


		public string LocalEntryID
		{
			get { return _localentryid; }
			set { _localentryid = value; }
		}
		
		/// <summary>
		/// Only stores the flag; see the note on _isrecurring for how it relates to the Rec*
		/// values.
		/// </summary>
		public bool IsRecurring
		{
			get
			{
				return _isrecurring;
			}
			set
			{
				_isrecurring = value;
			}
		}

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

	//Recurrence Pattern
		public DateTime RecStartTime
		{
			get
			{
				return _rec_starttime;
			}
			set
			{
				_rec_starttime = value;
			}
		}

		public DateTime RecEndTime
		{
			get
			{
				return _rec_endtime;
			}
			set
			{
				_rec_endtime = value;
			}
		}


		public Int64 RecDuration
		{
			get
			{
				return _rec_duration;
			}
			set
			{
				_rec_duration = value;
			}
		}

		public int RecReocurrenceType
		{
			get
			{
				return _rec_reocurrencetype;
			}
			set
			{
				_rec_reocurrencetype = value;
			}
		}

		public int RecInterval
		{
			get
			{
				return _rec_interval;
			}
			set
			{
				_rec_interval = value;
			}
		}

		public int RecDayOfWeek 
		{
			get
			{
				return _rec_dayofweek;
			}
			set
			{
				_rec_dayofweek = value;
			}
		}

		public DateTime RecStartDate
		{
			get
			{
				return _rec_startdate;
			}
			set
			{
				_rec_startdate = value;
			}
		}

		public bool RecNoEndDate
		{
			get
			{
				return _rec_noenddate;
			}
			set
			{
				_rec_noenddate = value;
			}
		}

		public int RecOccurrences
		{
			get
			{
				return _rec_occurrences;
			}
			set
			{
				_rec_occurrences = value;
			}
		}

		public DateTime RecEndDate
		{
			get
			{
				return _rec_enddate;
			}
			set
			{
				_rec_enddate = value;
			}
		}
		public int RecDayOfMonth
		{
			get
			{
				return _rec_dayofmonth;
			}
			set
			{
				_rec_dayofmonth = value;
			}
		}

		public int RecInstance
		{
			get
			{
				return _rec_instance;
			}
			set
			{
				_rec_instance = value;
			}
		}

		public int RecMonthOfYear
		{
			get
			{
				return _rec_monthofyear;
			}
			set
			{
				_rec_monthofyear = value;
			}
		}
		/// <summary>
		/// The object itself is added to the list, so later edits to app also show through
		/// GetExceptions. Adding the same object twice gives two entries.
		/// </summary>
		public void AddException(ClsAppointment app)
		{
			_exception.Add(app);
		}

		/// <summary>
		/// Reads the list's Count on every call, so it reflects changes made through GetExceptions
		/// as well as through AddException and RemoveException.
		/// </summary>
		public int ExceptionCount
		{
			get
			{
				return _exception.Count;
			}
		}

		/// <summary>
		/// Returns the live list rather than a copy. Adding to it or clearing it here changes
		/// ExceptionCount and the appointment's stored exceptions directly.
		/// </summary>
		public ArrayList GetExceptions()
		{
			return _exception;
		}


		/// <summary>
		/// Reports failure by return value instead of throwing. With two exceptions stored,
		/// RemoveException(2) or RemoveException(-1) returns false and leaves the list unchanged.
		/// </summary>
		public bool RemoveException(int Index)
		{
			try
			{
				// Removing an entry shifts the later ones down: after RemoveException(0) on a list
				// of two, the former entry 1 is now at index 0.
				_exception.RemoveAt(Index);
				return true;

			}
			catch
			{
				// Any exception from RemoveAt lands here, so a false result means only that
				// nothing was removed; the cause is not passed on.
				return false;
			}
		}

		

		
	}
}
