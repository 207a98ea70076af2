// Stand-in for the Outlook object model (a host program): the enums that the client uses, with
// Outlook's documented numeric values.
namespace Outlook
{
	/// <summary>
	/// Some of these enums declare only part of Outlook's members; this one, for example, lacks
	/// Outlook's junk-mail folder, so such a folder has no name here.
	/// </summary>
	public enum OlDefaultFolders
	{
		olFolderDeletedItems = 3, olFolderOutbox = 4, olFolderSentMail = 5, olFolderInbox = 6,
		olFolderCalendar = 9, olFolderContacts = 10, olFolderJournal = 11, olFolderNotes = 12,
		olFolderTasks = 13, olFolderDrafts = 16
	}

	public enum OlItemType
	{
		olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3, olJournalItem = 4,
		olNoteItem = 5, olPostItem = 6, olDistributionListItem = 7
	}

	public enum OlSensitivity { olNormal = 0, olPersonal = 1, olPrivate = 2, olConfidential = 3 }

	public enum OlImportance { olImportanceLow = 0, olImportanceNormal = 1, olImportanceHigh = 2 }

	public enum OlGender { olUnspecified = 0, olFemale = 1, olMale = 2 }

	public enum OlMailingAddress { olNone = 0, olHome = 1, olBusiness = 2, olOther = 3 }

	public enum OlBusyStatus { olFree = 0, olTentative = 1, olBusy = 2, olOutOfOffice = 3 }

	public enum OlNetMeetingType { olNetMeeting = 0, olNetShow = 1, olChat = 2 }

	public enum OlMeetingStatus { olNonMeeting = 0, olMeeting = 1, olMeetingReceived = 3, olMeetingCanceled = 5 }

	public enum OlRecurrenceType
	{
		olRecursDaily = 0, olRecursWeekly = 1, olRecursMonthly = 2, olRecursMonthNth = 3,
		olRecursYearly = 5, olRecursYearNth = 6
	}

	[System.Flags]
	public enum OlDaysOfWeek
	{
		olSunday = 1, olMonday = 2, olTuesday = 4, olWednesday = 8, olThursday = 16, olFriday = 32,
		olSaturday = 64
	}

	public enum OlTaskStatus
	{
		olTaskNotStarted = 0, olTaskInProgress = 1, olTaskComplete = 2, olTaskWaiting = 3,
		olTaskDeferred = 4
	}
}
