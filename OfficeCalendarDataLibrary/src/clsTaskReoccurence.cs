/*
 * Describes how one task repeats and ties the rule to a task and a user through TaskID and UserID.
 * Every property is a direct field accessor. The type, interval, day, month and instance values
 * are stored side by side with the three ways of ending: NoEndDate, Occurrences and EndDate.
 * Nothing checks that these values fit together.
 */
using System;

namespace OfficeCalendarDataLibrary
{
    [Serializable]
	public class ClsTaskReoccurence
	{
		private long _reocurrenceid=0;
		private long _taskid=0;
		private long _userid=0;
		/// <summary>
		/// ReocurrenceType and the other integer codes start at zero and have no range set here.
		/// </summary>
		private int _reocurrencetype=0;
		private int _interval=0;
		private int _dayofweek=0;
		private DateTime _startdate;
		private bool _noenddate=false;
		private int _occurrences=0;
		private DateTime _enddate;
		private int _dayofmonth=0;
		private int _instance=0;
		private int _monthofyear=0;
		private bool _regeneratenewtask=false;
		private int _regeneratevalue=0;

		public ClsTaskReoccurence()
		{

		}

		public Int64 ReocurrenceID
		{
			get{ return _reocurrenceid; }
			set { _reocurrenceid = value; }
		}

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

		public int ReocurrenceType
		{
			get{ return _reocurrencetype; }
			set { _reocurrencetype = value; }
		}

		public int Interval
		{
			get{ return _interval; }
			set { _interval = value; }
		}

		/// <summary>
		/// Inside this class, the name DayOfWeek refers to this int property. Code added here that
		/// needs the System.DayOfWeek enum must fully qualify it.
		/// </summary>
		public int DayOfWeek
		{
			get{ return _dayofweek; }
			set { _dayofweek = value; }
		}

		public DateTime StartDate
		{
			get{ return _startdate; }
			set { _startdate = value; }
		}

		public bool NoEndDate
		{
			get{ return _noenddate; }
			set { _noenddate = value; }
		}

		public int Occurrences
		{
			get{ return _occurrences; }
			set { _occurrences = value; }
		}


		public DateTime EndDate
		{
			get{ return _enddate; }
			set { _enddate = value; }
		}

		public int DayOfMonth
		{
			get{ return _dayofmonth; }
			set { _dayofmonth = value; }
		}

		public int Instance
		{
			get{ return _instance; }
			set { _instance = value; }
		}

		public int MonthOfYear
		{
			get{ return _monthofyear; }
			set { _monthofyear = value; }
		}

		public int RegenerateValue
		{
			get{ return _regeneratevalue; }
			set { _regeneratevalue = value; }
		}

		public bool RegenerateNewTask
		{
			get{ return _regeneratenewtask; }
			set { _regeneratenewtask = value; }
		}


	}
}
