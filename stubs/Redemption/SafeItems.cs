// Stand-in for the Redemption Safe*Item wrappers, which read an Outlook item's guarded fields
// without a security prompt. Item binds an item of the Outlook stand-in, and each guarded property
// returns that bound item's value.
using Outlook;

namespace oredemption
{
	/// <summary>
	/// In these classes each property reads the bound item's current value even if it is unsaved,
	/// unlike Redemption, which reads the stored MAPI property and sees a change only once the item
	/// is saved.
	/// </summary>
	public class SafeContactItem
	{
		private ContactItem item;

		public object Item { get { return item; } set { item = (ContactItem)value; } }
		public string Body { get { return item.Body; } }
		public string Email1Address { get { return item.Email1Address; } }
		public string Email1AddressType { get { return item.Email1AddressType; } }
		public string Email2Address { get { return item.Email2Address; } }
		public string Email2AddressType { get { return item.Email2AddressType; } }
		public string Email3Address { get { return item.Email3Address; } }
		public string Email3AddressType { get { return item.Email3AddressType; } }
		public string NetMeetingAlias { get { return item.NetMeetingAlias; } }
		public string ReferredBy { get { return item.ReferredBy; } }
	}

	public class SafeContactItemClass : SafeContactItem { }

	public class SafeAppointmentItem
	{
		private AppointmentItem item;

		public object Item { get { return item; } set { item = (AppointmentItem)value; } }
		public string Body { get { return item.Body; } }
		public string OptionalAttendees { get { return item.OptionalAttendees; } }
		public string RequiredAttendees { get { return item.RequiredAttendees; } }
		public string NetMeetingOrganizerAlias { get { return item.NetMeetingOrganizerAlias; } }
	}

	public class SafeAppointmentItemClass : SafeAppointmentItem { }

	public class SafeTaskItem
	{
		private TaskItem item;

		public object Item { get { return item; } set { item = (TaskItem)value; } }
		public string Body { get { return item.Body; } }
		public string ContactNames { get { return item.ContactNames; } }
		public string Owner { get { return item.Owner; } }
	}

	public class SafeTaskItemClass : SafeTaskItem { }
}
