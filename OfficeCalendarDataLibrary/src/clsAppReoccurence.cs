/*
 * Holds one stored recurrence record as a serializable set of values, with its own ReocurrenceID
 * and links to an appointment and a user through AppointmentID and UserID. Its pattern properties
 * match the Rec* properties of ClsAppointment one for one, but its DateTime fields have no
 * initializer and start at DateTime.MinValue. Code copying between the two types must therefore
 * handle two different unset dates. Every property stores and returns its value without checks.
 */
using System;
using Microsoft.Win32;

namespace OfficeCalendarDataLibrary
{
	/// <summary>
	/// Summary description for clsAppReoccurence.
	/// </summary>
	[Serializable()]
	public class ClsAppReoccurence
	{
		/// <summary>
		/// All three keys start at 0 and are set only through their setters; nothing here ties
		/// AppointmentID to a particular ClsAppointment object.
		/// </summary>
		private long _rec_reocurrenceid=0;
		private long _rec_appointmentid=0;
		private long _rec_userid=0;
		/// <summary>
		/// With no initializer, these dates read as DateTime.MinValue until assigned.
		/// </summary>
		private DateTime _rec_starttime;
		private DateTime _rec_endtime;
		private long _rec_duration=0;
		private int _rec_reocurrencetype=0;
		private int _rec_interval=0;
		private int _rec_dayofweek=0;
		private DateTime _rec_startdate;
		/// <summary>
		/// NoEndDate, Occurrences and EndDate are stored independently; nothing here decides which
		/// of them limits the series.
		/// </summary>
		private bool _rec_noenddate=false;
		private int _rec_occurrences=0;
		private DateTime _rec_enddate;
		private int _rec_dayofmonth=0;
		private int _rec_instance=0;
		private int _rec_monthofyear=0;
		


		public ClsAppReoccurence()
		{
		}

		public long ReocurrenceID 
		{
			get
			{
				return _rec_reocurrenceid;
			}
			set
			{
				_rec_reocurrenceid = value;
			}
		}

		public long AppointmentID 
		{
			get
			{
				return _rec_appointmentid;
			}
			set
			{
				_rec_appointmentid = value;
			}
		}

		public long UserID 
		{
			get
			{
				return _rec_userid;
			}
			set
			{
				_rec_userid = value;
			}
		}

		public DateTime StartTime 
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

		public DateTime EndTime 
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

		public long Duration 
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

		public int ReocurrenceType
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

		public int Interval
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

		/// <summary>
		/// Inside this class the simple name DayOfWeek refers to this int property, so code added
		/// here that needs the enum must write System.DayOfWeek.
		/// </summary>
		public int DayOfWeek 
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

		public DateTime StartDate 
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

		public bool NoEndDate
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

		public int Occurrences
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

		public DateTime EndDate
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

		public int DayOfMonth 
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

		public int Instance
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
		public int MonthOfYear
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

		
	}
}
