// Stand-in for the Outlook object model (a host program): contact, appointment and task items.
// Each plain property is one entry of a name-to-text dictionary, which is also how the item is
// kept in the store file. Save gives a new item its EntryID and puts it in its folder; Save,
// Delete and Move write the store. Unset text reads as "", unset dates as 1 January 4501 (the
// value Outlook uses for "none"). An item read from the file without an EntryID is stamped as if
// saved then.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace Outlook
{
	/// <summary>Plain values by property name, as text.</summary>
	public abstract class PropertyBag
	{
		internal Dictionary<string, string> values = new Dictionary<string, string>();

		protected T Get<T>([CallerMemberName] string name = null)
		{
			string text;
			Type type = typeof(T);
			if (!values.TryGetValue(name, out text))
			{
				if (type == typeof(string)) return (T)(object)"";
				if (type == typeof(DateTime)) return (T)(object)new DateTime(4501, 1, 1);
				// An unset number, Boolean or enum reads as 0, false or the enum's zero member, so
				// a new item's Importance is olImportanceLow and an appointment's BusyStatus is
				// olFree, whereas Outlook starts new items at olImportanceNormal and new
				// appointments at olBusy.
				return default(T);
			}
			if (type == typeof(string)) return (T)(object)text;
			if (type == typeof(DateTime)) return (T)(object)DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			if (type.IsEnum) return (T)Enum.Parse(type, text);
			return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		protected void Set<T>(T value, [CallerMemberName] string name = null)
		{
			values[name] = value is DateTime ? ((DateTime)(object)value).ToString("o", CultureInfo.InvariantCulture)
				: Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		internal void WriteValues(XElement e)
		{
			foreach (KeyValuePair<string, string> pair in values) e.Add(new XElement(pair.Key, pair.Value));
		}

		internal void ReadValues(XElement e)
		{
			foreach (XElement value in e.Elements())
			{
				if (!value.HasElements && value.Name != "link" && value.Name != "exception") values[value.Name.LocalName] = value.Value;
			}
		}
	}

	public abstract class StoreItem : PropertyBag
	{
		internal ApplicationClass app;
		internal MAPIFolder folder;

		protected StoreItem(ApplicationClass app, MAPIFolder folder)
		{
			this.app = app;
			this.folder = folder;
		}

		public abstract string MessageClass { get; }
		public string EntryID { get { return Get<string>(); } }
		public DateTime CreationTime { get { return Get<DateTime>(); } }
		public DateTime LastModificationTime { get { return Get<DateTime>(); } }
		public string Subject { get { return Get<string>(); } set { Set(value); } }
		public string Body { get { return Get<string>(); } set { Set(value); } }
		public string Categories { get { return Get<string>(); } set { Set(value); } }
		public string Companies { get { return Get<string>(); } set { Set(value); } }
		public string Mileage { get { return Get<string>(); } set { Set(value); } }
		public string BillingInformation { get { return Get<string>(); } set { Set(value); } }
		public OlImportance Importance { get { return Get<OlImportance>(); } set { Set(value); } }
		public OlSensitivity Sensitivity { get { return Get<OlSensitivity>(); } set { Set(value); } }

		/// <summary>
		/// An item from ApplicationClass.CreateItem has a null folder, so Save throws
		/// NullReferenceException here, whereas Outlook saves such an item into the default folder
		/// of its kind; Move it into a folder first.
		/// </summary>
		public virtual void Save()
		{
			Stamp();
			if (!folder.items.Contains(this)) folder.items.Add(this);
			app.Write();
		}

		private void Stamp()
		{
			if (EntryID == "")
			{
				// A GUID's 32 uppercase hex digits, shorter than the EntryIDs Outlook gives, so
				// code should not rely on their length or form.
				values["EntryID"] = Guid.NewGuid().ToString("N").ToUpperInvariant();
				Set(DateTime.Now, "CreationTime");
			}
			Set(DateTime.Now, "LastModificationTime");
		}

		public virtual void Delete()
		{
			// The item leaves the store outright, whereas Outlook's Delete moves it to the Deleted
			// Items folder; nothing is put into an olFolderDeletedItems folder here.
			folder.items.Remove(this);
			app.Write();
		}

		/// <summary>A saved duplicate, with a new EntryID, in the same folder.</summary>
		public object Copy()
		{
			StoreItem copy = FromXml(app, folder, ToXml());
			copy.values.Remove("EntryID");
			copy.Save();
			return copy;
		}

		public object Move(MAPIFolder destination)
		{
			if (folder != null) folder.items.Remove(this);
			folder = destination;
			destination.items.Add(this);
			app.Write();
			return this;
		}

		internal virtual XElement ToXml()
		{
			XElement e = new XElement("item", new XAttribute("type", GetType().Name));
			WriteValues(e);
			return e;
		}

		internal virtual void ReadXml(XElement e)
		{
			ReadValues(e);
			if (EntryID == "")
			{
				Stamp();
				app.stamped = true;
			}
		}

		internal static StoreItem Create(ApplicationClass app, OlItemType type, MAPIFolder folder)
		{
			if (type == OlItemType.olContactItem) return new ContactItem(app, folder);
			if (type == OlItemType.olAppointmentItem) return new AppointmentItem(app, folder);
			if (type == OlItemType.olTaskItem) return new TaskItem(app, folder);
			// olMailItem and the other types throw NotSupportedException here, while Outlook
			// creates them; an item element of any other type in the store file also throws while
			// the file is read.
			throw new NotSupportedException("The stand-in holds contacts, appointments and tasks only.");
		}

		internal static StoreItem FromXml(ApplicationClass app, MAPIFolder folder, XElement e)
		{
			StoreItem item = Create(app, (OlItemType)Enum.Parse(typeof(OlItemType), "ol" + (string)e.Attribute("type")), folder);
			item.ReadXml(e);
			return item;
		}
	}

	public class ContactItem : StoreItem
	{
		/// <summary>Names of the linked contacts.</summary>
		internal List<string> links = new List<string>();

		internal ContactItem(ApplicationClass app, MAPIFolder folder) : base(app, folder) { }

		/// <summary>
		/// Read-only here, while Outlook lets MessageClass be set.
		/// </summary>
		public override string MessageClass { get { return "IPM.Contact"; } }
		public Links Links { get { return new Links(links); } }
		public DateTime Anniversary { get { return Get<DateTime>(); } set { Set(value); } }
		public DateTime Birthday { get { return Get<DateTime>(); } set { Set(value); } }
		public bool Journal { get { return Get<bool>(); } set { Set(value); } }
		public OlGender Gender { get { return Get<OlGender>(); } set { Set(value); } }
		public OlMailingAddress SelectedMailingAddress { get { return Get<OlMailingAddress>(); } set { Set(value); } }
		public string Account { get { return Get<string>(); } set { Set(value); } }
		public string AssistantName { get { return Get<string>(); } set { Set(value); } }
		public string AssistantTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
		public string Business2TelephoneNumber { get { return Get<string>(); } set { Set(value); } }
		public string BusinessAddressCity { get { return Get<string>(); } set { Set(value); } }
		public string BusinessAddressCountry { get { return Get<string>(); } set { Set(value); } }
		public string BusinessAddressPostalCode { get { return Get<string>(); } set { Set(value); } }
		public string BusinessAddressPostOfficeBox { get { return Get<string>(); } set { Set(value); } }
		public string BusinessAddressState { get { return Get<string>(); } set { Set(value); } }
		public string BusinessAddressStreet { get { return Get<string>(); } set { Set(value); } }
		public string BusinessFaxNumber { get { return Get<string>(); } set { Set(value); } }
		public string BusinessHomePage { get { return Get<string>(); } set { Set(value); } }
		public string BusinessTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
		public string CallbackTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
		public string CarTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
		public string Children { get { return Get<string>(); } set { Set(value); } }
		public string CompanyMainTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
		public string CompanyName { get { return Get<string>(); } set { Set(value); } }
		public string ComputerNetworkName { get { return Get<string>(); } set { Set(value); } }
		public string CustomerID { get { return Get<string>(); } set { Set(value); } }
		public string Department { get { return Get<string>(); } set { Set(value); } }
		public string Email1Address { get { return Get<string>(); } set { Set(value); } }
		public string Email1AddressType { get { return Get<string>(); } set { Set(value); } }
		public string Email2Address { get { return Get<string>(); } set { Set(value); } }
		public string Email2AddressType { get { return Get<string>(); } set { Set(value); } }
		public string Email3Address { get { return Get<string>(); } set { Set(value); } }
		public string Email3AddressType { get { return Get<string>(); } set { Set(value); } }
		public string FileAs { get { return Get<string>(); } set { Set(value); } }
		public string FirstName { get { return Get<string>(); } set { Set(value); } }
		public string FTPSite { get { return Get<string>(); } set { Set(value); } }
		/// <summary>
		/// FullName is kept apart from FirstName, MiddleName, LastName and FileAs: setting one
		/// changes none of the others, whereas Outlook derives them from each other, so a contact
		/// saved with only FullName reads back with an empty FileAs.
		/// </summary>
		public string FullName { get { return Get<string>(); } set { Set(value); } }
		public string GovernmentIDNumber { get { return Get<string>(); } set { Set(value); } }
		public string Hobby { get { return Get<string>(); } set { Set(value); } }
		public string Home2TelephoneNumber { get { return Get<string>(); } set { Set(value); } }
		public string HomeAddressCity { get { return Get<string>(); } set { Set(value); } }
		public string HomeAddressCountry { get { return Get<string>(); } set { Set(value); } }
		public string HomeAddressPostalCode { get { return Get<string>(); } set { Set(value); } }
		public string HomeAddressPostOfficeBox { get { return Get<string>(); } set { Set(value); } }
		public string HomeAddressState { get { return Get<string>(); } set { Set(value); } }
		public string HomeAddressStreet { get { return Get<string>(); } set { Set(value); } }
		public string HomeFaxNumber { get { return Get<string>(); } set { Set(value); } }
		public string HomeTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
		public string Initials { get { return Get<string>(); } set { Set(value); } }
		public string InternetFreeBusyAddress { get { return Get<string>(); } set { Set(value); } }
		public string ISDNNumber { get { return Get<string>(); } set { Set(value); } }
		public string JobTitle { get { return Get<string>(); } set { Set(value); } }
		public string Language { get { return Get<string>(); } set { Set(value); } }
		public string LastName { get { return Get<string>(); } set { Set(value); } }
		public string MailingAddress { get { return Get<string>(); } set { Set(value); } }
		public string ManagerName { get { return Get<string>(); } set { Set(value); } }
		public string MiddleName { get { return Get<string>(); } set { Set(value); } }
		public string MobileTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
		public string NetMeetingAlias { get { return Get<string>(); } set { Set(value); } }
		public string NetMeetingServer { get { return Get<string>(); } set { Set(value); } }
		public string NickName { get { return Get<string>(); } set { Set(value); } }
		public string OfficeLocation { get { return Get<string>(); } set { Set(value); } }
		public string OrganizationalIDNumber { get { return Get<string>(); } set { Set(value); } }
		public string OtherAddressCity { get { return Get<string>(); } set { Set(value); } }
		public string OtherAddressCountry { get { return Get<string>(); } set { Set(value); } }
		public string OtherAddressPostalCode { get { return Get<string>(); } set { Set(value); } }
		public string OtherAddressPostOfficeBox { get { return Get<string>(); } set { Set(value); } }
		public string OtherAddressState { get { return Get<string>(); } set { Set(value); } }
		public string OtherAddressStreet { get { return Get<string>(); } set { Set(value); } }
		public string OtherFaxNumber { get { return Get<string>(); } set { Set(value); } }
		public string OtherTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
		public string PagerNumber { get { return Get<string>(); } set { Set(value); } }
		public string PersonalHomePage { get { return Get<string>(); } set { Set(value); } }
		public string PrimaryTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
		public string Profession { get { return Get<string>(); } set { Set(value); } }
		public string RadioTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
		public string ReferredBy { get { return Get<string>(); } set { Set(value); } }
		public string Spouse { get { return Get<string>(); } set { Set(value); } }
		public string Suffix { get { return Get<string>(); } set { Set(value); } }
		public string TelexNumber { get { return Get<string>(); } set { Set(value); } }
		public string Title { get { return Get<string>(); } set { Set(value); } }
		public string TTYTDDTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
		public string User1 { get { return Get<string>(); } set { Set(value); } }
		public string User2 { get { return Get<string>(); } set { Set(value); } }
		public string User3 { get { return Get<string>(); } set { Set(value); } }
		public string User4 { get { return Get<string>(); } set { Set(value); } }
		public string WebPage { get { return Get<string>(); } set { Set(value); } }

		internal override XElement ToXml()
		{
			XElement e = base.ToXml();
			foreach (string name in links) e.Add(new XElement("link", name));
			return e;
		}

		internal override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			foreach (XElement link in e.Elements("link")) links.Add(link.Value);
		}
	}

	/// <summary>The links of a contact to other contacts, by name; 1-based.</summary>
	public class Links
	{
		private List<string> names;

		internal Links(List<string> names)
		{
			this.names = names;
		}

		public int Count { get { return names.Count; } }

		public Link Item(object index)
		{
			return new Link(names[Convert.ToInt32(index) - 1]);
		}

		/// <summary>Links a contact by its FullName, once; kept when the owner is saved.</summary>
		public Link Add(object item)
		{
			string name = ((ContactItem)item).FullName;
			// Links are kept by FullName alone, so two contacts with the same name share one link,
			// and Link here has no Item for reaching the linked contact, unlike Outlook's Link.
			if (!names.Contains(name)) names.Add(name);
			return new Link(name);
		}
	}

	public class Link
	{
		internal Link(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	public class AppointmentItem : StoreItem
	{
		/// <summary>Null for a single appointment.</summary>
		internal RecurrencePattern pattern;
		/// <summary>Set on an occurrence from GetOccurrence, whose Save and Delete make exceptions.</summary>
		internal RecurrencePattern occurrenceOf;
		internal DateTime originalDate;

		internal AppointmentItem(ApplicationClass app, MAPIFolder folder) : base(app, folder) { }

		public override string MessageClass { get { return "IPM.Appointment"; } }
		public DateTime Start { get { return Get<DateTime>(); } set { Set(value); } }
		/// <summary>Minutes; End is Start plus Duration.</summary>
		public int Duration { get { return Get<int>(); } set { Set(value); } }
		/// <summary>
		/// Read-only here, while Outlook's End can be set and then changes Duration; to move the
		/// end, set Duration in minutes.
		/// </summary>
		public DateTime End { get { return Start.AddMinutes(Duration); } }
		public bool IsRecurring { get { return pattern != null; } }
		public bool AllDayEvent { get { return Get<bool>(); } set { Set(value); } }
		public OlBusyStatus BusyStatus { get { return Get<OlBusyStatus>(); } set { Set(value); } }
		public bool ConferenceServerAllowExternal { get { return Get<bool>(); } set { Set(value); } }
		public string ConferenceServerPassword { get { return Get<string>(); } set { Set(value); } }
		public bool IsOnlineMeeting { get { return Get<bool>(); } set { Set(value); } }
		public string Location { get { return Get<string>(); } set { Set(value); } }
		public OlMeetingStatus MeetingStatus { get { return Get<OlMeetingStatus>(); } set { Set(value); } }
		public bool NetMeetingAutoStart { get { return Get<bool>(); } set { Set(value); } }
		public string NetMeetingDocPathName { get { return Get<string>(); } set { Set(value); } }
		public string NetMeetingOrganizerAlias { get { return Get<string>(); } set { Set(value); } }
		public string NetMeetingServer { get { return Get<string>(); } set { Set(value); } }
		public OlNetMeetingType NetMeetingType { get { return Get<OlNetMeetingType>(); } set { Set(value); } }
		public string NetShowURL { get { return Get<string>(); } set { Set(value); } }
		public string OptionalAttendees { get { return Get<string>(); } set { Set(value); } }
		public int ReminderMinutesBeforeStart { get { return Get<int>(); } set { Set(value); } }
		public bool ReminderOverrideDefault { get { return Get<bool>(); } set { Set(value); } }
		public bool ReminderPlaySound { get { return Get<bool>(); } set { Set(value); } }
		public bool ReminderSet { get { return Get<bool>(); } set { Set(value); } }
		public string ReminderSoundFile { get { return Get<string>(); } set { Set(value); } }
		public DateTime ReplyTime { get { return Get<DateTime>(); } set { Set(value); } }
		public string RequiredAttendees { get { return Get<string>(); } set { Set(value); } }

		/// <summary>The pattern, made on first call; the item recurs from then on.</summary>
		public RecurrencePattern GetRecurrencePattern()
		{
			if (pattern == null) pattern = new RecurrencePattern(this);
			return pattern;
		}

		public override void Save()
		{
			if (occurrenceOf != null) occurrenceOf.SetException(originalDate, this);
			else base.Save();
		}

		public override void Delete()
		{
			if (occurrenceOf != null) occurrenceOf.SetException(originalDate, null);
			else base.Delete();
		}

		internal override XElement ToXml()
		{
			XElement e = base.ToXml();
			if (pattern != null) e.Add(pattern.ToXml());
			return e;
		}

		internal override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			XElement recurrence = e.Element("pattern");
			if (recurrence != null) pattern = RecurrencePattern.FromXml(this, recurrence);
		}
	}

	public class TaskItem : StoreItem
	{
		internal TaskItem(ApplicationClass app, MAPIFolder folder) : base(app, folder) { }

		public override string MessageClass { get { return "IPM.Task"; } }
		public int ActualWork { get { return Get<int>(); } set { Set(value); } }
		/// <summary>
		/// Setting Complete changes nothing else here, whereas in Outlook marking a task complete
		/// also sets its Status to olTaskComplete and PercentComplete to 100.
		/// </summary>
		public bool Complete { get { return Get<bool>(); } set { Set(value); } }
		public string ContactNames { get { return Get<string>(); } set { Set(value); } }
		public DateTime DateCompleted { get { return Get<DateTime>(); } set { Set(value); } }
		public DateTime DueDate { get { return Get<DateTime>(); } set { Set(value); } }
		public string Owner { get { return Get<string>(); } set { Set(value); } }
		public int PercentComplete { get { return Get<int>(); } set { Set(value); } }
		public string SchedulePlusPriority { get { return Get<string>(); } set { Set(value); } }
		public DateTime StartDate { get { return Get<DateTime>(); } set { Set(value); } }
		public OlTaskStatus Status { get { return Get<OlTaskStatus>(); } set { Set(value); } }
		public bool TeamTask { get { return Get<bool>(); } set { Set(value); } }
		public int TotalWork { get { return Get<int>(); } set { Set(value); } }
	}
}
