// Stand-in for the Outlook object model (a host program): the recurrence pattern of an
// appointment and its exceptions. The pattern keeps its values as they are set and expands no
// dates. GetOccurrence gives an occurrence at the start asked for; saving it records a changed
// occurrence and deleting it a deleted one, each kept with the series item in the store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace Outlook
{
	public class RecurrencePattern : PropertyBag
	{
		private AppointmentItem master;
		private List<Exception> exceptions = new List<Exception>();

		internal RecurrencePattern(AppointmentItem master)
		{
			this.master = master;
		}

		public OlRecurrenceType RecurrenceType { get { return Get<OlRecurrenceType>(); } set { Set(value); } }
		public int Interval { get { return Get<int>(); } set { Set(value); } }
		public int DayOfMonth { get { return Get<int>(); } set { Set(value); } }
		public OlDaysOfWeek DayOfWeekMask { get { return Get<OlDaysOfWeek>(); } set { Set(value); } }
		public int Instance { get { return Get<int>(); } set { Set(value); } }
		public int MonthOfYear { get { return Get<int>(); } set { Set(value); } }
		public bool NoEndDate { get { return Get<bool>(); } set { Set(value); } }
		public int Occurrences { get { return Get<int>(); } set { Set(value); } }
		public DateTime PatternStartDate { get { return Get<DateTime>(); } set { Set(value); } }
		public DateTime PatternEndDate { get { return Get<DateTime>(); } set { Set(value); } }
		public DateTime StartTime { get { return master.Start; } }
		public DateTime EndTime { get { return master.End; } }
		public int Duration { get { return master.Duration; } }
		public Exceptions Exceptions { get { return new Exceptions(exceptions); } }

		/// <summary>The occurrence that starts at that time: its changed copy if it has one, else
		/// a copy of the series item moved to that start.</summary>
		public AppointmentItem GetOccurrence(DateTime start)
		{
			foreach (Exception exception in exceptions)
			{
				if (exception.OriginalDate == start && !exception.Deleted) return exception.AppointmentItem;
			}
			AppointmentItem occurrence = Occurrence((AppointmentItem)StoreItem.FromXml(master.app, master.folder, master.ToXml()), start);
			occurrence.Start = start;
			return occurrence;
		}

		private AppointmentItem Occurrence(AppointmentItem item, DateTime originalDate)
		{
			item.pattern = null;
			item.occurrenceOf = this;
			item.originalDate = originalDate;
			return item;
		}

		/// <summary>Records the occurrence at that date as changed (item) or deleted (null) and
		/// saves the series.</summary>
		internal void SetException(DateTime originalDate, AppointmentItem item)
		{
			exceptions.RemoveAll(delegate(Exception exception) { return exception.OriginalDate == originalDate; });
			exceptions.Add(new Exception(originalDate, item));
			master.Save();
		}

		internal XElement ToXml()
		{
			XElement e = new XElement("pattern");
			WriteValues(e);
			foreach (Exception exception in exceptions)
			{
				XElement x = new XElement("exception", new XAttribute("date", exception.OriginalDate.ToString("o", CultureInfo.InvariantCulture)));
				if (!exception.Deleted) x.Add(exception.AppointmentItem.ToXml());
				e.Add(x);
			}
			return e;
		}

		internal static RecurrencePattern FromXml(AppointmentItem master, XElement e)
		{
			RecurrencePattern pattern = new RecurrencePattern(master);
			pattern.ReadValues(e);
			foreach (XElement x in e.Elements("exception"))
			{
				DateTime date = DateTime.Parse((string)x.Attribute("date"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
				XElement item = x.Element("item");
				pattern.exceptions.Add(new Exception(date, item == null ? null
					: pattern.Occurrence((AppointmentItem)StoreItem.FromXml(master.app, master.folder, item), date)));
			}
			return pattern;
		}
	}

	/// <summary>The exceptions of a pattern; 1-based.</summary>
	public class Exceptions
	{
		private List<Exception> list;

		internal Exceptions(List<Exception> list)
		{
			this.list = list;
		}

		public int Count { get { return list.Count; } }

		public Exception Item(object index)
		{
			return list[Convert.ToInt32(index) - 1];
		}
	}

	/// <summary>One changed or deleted occurrence of a series.</summary>
	public class Exception
	{
		internal Exception(DateTime originalDate, AppointmentItem item)
		{
			OriginalDate = originalDate;
			AppointmentItem = item;
		}

		public DateTime OriginalDate { get; private set; }
		public bool Deleted { get { return AppointmentItem == null; } }
		/// <summary>The changed occurrence; null for a deleted one.</summary>
		public AppointmentItem AppointmentItem { get; private set; }
	}
}
