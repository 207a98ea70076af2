/*
 * Gathers twelve independent flags into one object: read, write and delete for each of contacts,
 * notes, tasks and appointments. Each flag starts false, so a new instance grants nothing until a
 * caller sets it. No flag implies another, so setting write does not turn on read.
 */
namespace OfficeCalendarDataLibrary
{
	[System.Serializable]
	public class ClsRights
	{
		private bool canReadContacts=false;
		private bool canWriteContacts=false;
		private bool canDeleteContacts=false;
		private bool canReadNotes=false;
		private bool canWriteNotes=false;
		private bool canDeleteNotes=false;
		private bool canReadTasks=false;
		private bool canWriteTasks=false;
		private bool canDeleteTasks=false;
		private bool canReadAppointments=false;
		private bool canWriteAppointments=false;
		private bool canDeleteAppointments=false;
		
		
	
		public ClsRights()
		{

		}

		/// <summary>
		/// Property names use the singular area, such as ContactRead, while the fields use the
		/// plural, such as canReadContacts. Fields and properties are declared in a different
		/// order, but each property maps to exactly one field.
		/// </summary>
		public bool ContactRead
		{
			get{ return canReadContacts; }
			set{ canReadContacts = value; }
		}

		public bool ContactWrite
		{
			get{ return canWriteContacts; }
			set{ canWriteContacts = value; }
		}

		public bool ContactDelete
		{
			get{ return canDeleteContacts; }
			set{ canDeleteContacts = value; }
		}

		public bool TaskRead
		{
			get{ return canReadTasks; }
			set{ canReadTasks = value; }
		}

		public bool TaskWrite
		{
			get{ return canWriteTasks; }
			set{ canWriteTasks = value; }
		}

		public bool TaskDelete
		{
			get{ return canDeleteTasks; }
			set{ canDeleteTasks = value; }
		}

		public bool NoteRead
		{
			get{ return canReadNotes; }
			set{ canReadNotes = value; }
		}

		public bool NoteWrite
		{
			get{ return canWriteNotes; }
			set{ canWriteNotes = value; }
		}

		public bool NoteDelete
		{
			get{ return canDeleteNotes; }
			set{ canDeleteNotes = value; }
		}

		public bool AppointmentRead
		{
			get{ return canReadAppointments; }
			set{ canReadAppointments = value; }
		}

		public bool AppointmentWrite
		{
			get{ return canWriteAppointments; }
			set{ canWriteAppointments = value; }
		}

		public bool AppointmentDelete
		{
			get{ return canDeleteAppointments; }
			set{ canDeleteAppointments = value; }
		}
		
	

	}
}
