/*
 * One sync pass for the signed-in user, between Outlook (through OlConnector) and the server
 * (RemoteSingleton). A pass takes in what colleagues changed in the user's own items, publishes
 * the user's own contacts, calendar and tasks, keeps one subfolder per readable colleague under
 * each of those folders, sends back what the user changed there as the rights allow, rebuilds the
 * group calendar and stamps the sync date. For the life of the run it remembers, per colleague
 * folder, which local EntryID copies which server EntryID; a folder it does not yet remember is
 * made afresh.
 */
using System;
using System.Collections;
using System.Data;
using OfficeCalendarDataLibrary;

namespace TeamOutlookCalendar
{
	/// <summary>
	/// Only copies and lastPass carry over between calls to Run, so one instance serves every pass
	/// of a run; a new instance forgets all folder maps, and its first pass rebuilds each colleague
	/// folder.
	/// </summary>
	internal class ClsSync
	{
		private RemoteSingleton remote;
		private string userName;
		private long userID;
		/// <summary>
		/// The signed-in user's own FolderName, read once here and passed only to
		/// ProcessGroupCalendar at the end of each pass.
		/// </summary>
		private string folderName;
		/// <summary>Attached afresh by each pass, so that the pass sees Outlook as it is then.</summary>
		internal OlConnector olConnector;
		/// <summary>Per colleague folder ("Contacts" + FolderName, ...), a Hashtable from local
		/// EntryID to server EntryID.</summary>
		private Hashtable copies = new Hashtable();
		/// <summary>Local time at the end of the last pass of this run.</summary>
		private DateTime lastPass;

		/// <summary>
		/// Main calls this outside Pass's try block, so an exception from GetUserInfo here shows no
		/// message box and propagates out of Main.
		/// </summary>
		internal ClsSync(RemoteSingleton remote, string userName, long userID)
		{
			this.remote = remote;
			this.userName = userName;
			this.userID = userID;
			folderName = remote.GetUserInfo(userName).FolderName;
		}

		internal void Run()
		{
			olConnector = new OlConnector();
			remote.setSyncStartDate(userName, DateTime.Now);
			DateTime lastSync = remote.getSyncDate(userName);
			// The server's sync date is turned to local time to be compared with the
			// LastModificationTime of Outlook items below; ToLocalTime treats a value of
			// Unspecified kind as UTC. lastSync itself, not since, goes to GetDeletedUserList.
			DateTime since = lastSync.ToLocalTime();
			DateTime firstSync = remote.getFirstSync(userName);
			// Any first-sync date before the threshold counts as never synced, e.g.
			// DateTime.MinValue; DateTime.Parse reads "1/2/1970" in the current culture, so the
			// threshold is 2 January or 1 February 1970 depending on it.
			bool isFirstSync = firstSync < DateTime.Parse("1/2/1970");
			if (isFirstSync)
			{
				olConnector.PrepareForFirstSync();
			}

			// What colleagues changed in the user's own items comes into Outlook. An item Outlook
			// does not hold is added there and its server copy, under the old EntryID, deleted.
			foreach (ClsContact contact in remote.GetDBModifiedContactItems((int)userID))
			{
				if (olConnector.oNameSpace.GetItemFromID(contact.EntryID, olConnector.contactFolder.StoreID) != null)
				{
					olConnector.UpdateOwnerContact(contact);
				}
				else
				{
					olConnector.AddOwnerContactItem(contact);
					remote.DeleteContactItem(contact.EntryID);
				}
			}
			// Fetched once for the user's own ID; AddRecurrence searches it for each modified
			// appointment, so each one carries its pattern and exceptions before it is written to
			// Outlook.
			DataSet calendar = remote.GetDBAppointmentItems(userID);
			foreach (ClsAppointment appointment in remote.GetDBModifiedAppointmentItems((int)userID))
			{
				AddRecurrence(appointment, calendar);
				if (olConnector.oNameSpace.GetItemFromID(appointment.EntryID, olConnector.calendarFolder.StoreID) != null)
				{
					olConnector.UpdateOwnerAppointment(appointment);
				}
				else
				{
					olConnector.AddOwnerAppointmentItem(appointment);
					remote.DeleteAppItem(appointment.EntryID);
				}
			}
			foreach (ClsContact contact in remote.GetDBDeletedContactItems((int)userID))
			{
				olConnector.DeleteContactItem(contact);
			}
			foreach (ClsAppointment appointment in remote.GetDBDeletedAppointmentItems((int)userID))
			{
				olConnector.DeleteAppointmentItem(appointment);
			}

			// The user's own items that are new or changed since the last sync go to the server;
			// server rows that Outlook no longer holds are deleted there.
			Hashtable own = new Hashtable();
			// Every EntryID is marked before the date test, so an unchanged item still counts as
			// held and the sweep below does not delete its server row.
			foreach (ClsContact contact in olConnector.GetOwnerContacts(userID))
			{
				own[contact.EntryID] = true;
				// An item changed exactly at since is skipped: with since at 09:00, one changed at
				// 09:00 stays and one changed at 09:01 is sent.
				if (contact.LastModificationTime <= since) continue;
				if (remote.CheckExistContactItem(userID, contact.EntryID)) remote.UpdateContactItem(contact);
				else remote.AddContactItem(contact);
			}
			foreach (DataRow row in remote.GetOwnerDBContactItemsDT((int)userID).Rows)
			{
				// Only rows not yet marked deleted are considered, so a row that already carries
				// RecordDeletedGMT is not deleted again.
				if (row["RecordDeletedGMT"] == DBNull.Value && !own.Contains(row["EntryID"])) remote.DeleteContactItem((string)row["EntryID"]);
			}
			// Emptied so that only appointment IDs keep appointment rows out of the sweep.
			own.Clear();
			foreach (ClsAppointment appointment in olConnector.GetOwnerAppointments(userID, firstSync))
			{
				own[appointment.EntryID] = true;
				if (appointment.LastModificationTime <= since) continue;
				if (remote.CheckExistAppItem(userID, appointment.EntryID)) remote.UpdateAppointmentItem(appointment);
				else remote.AddAppointmentItem(appointment);
			}
			foreach (DataRow row in remote.GetOwnerDBAppointmentItemsDT((int)userID).Rows)
			{
				if (row["RecordDeletedGMT"] == DBNull.Value && !own.Contains(row["EntryID"])) remote.DeleteAppItem((string)row["EntryID"]);
			}
			// Tasks get no sweep of server rows, so a task removed from Outlook leads to no delete
			// call in this pass.
			foreach (ClsTask task in olConnector.GetOwnerTasks(userID))
			{
				if (task.LastModificationTime <= since) continue;
				if (remote.CheckExistTaskItem(userID, task.EntryID)) remote.UpdateTaskItem(task);
				else remote.AddTaskItem(task);
			}

			// Colleagues' folders. A deleted colleague is treated as one without the read right.
			ArrayList users = remote.GetAllUserList(userID);
			foreach (ClsUser user in users)
			{
				// A user counts as deleted when RecordDeletedGMT is past the same culture-read
				// 1970 threshold used for firstSync.
				bool deleted = user.RecordDeletedGMT > DateTime.Parse("1/2/1970");
				SyncUserContacts(user, user.CanReadContacts && !deleted);
				SyncUserAppointments(user, user.CanReadCalendar && !deleted);
				SyncUserTasks(user, user.CanReadTasks && !deleted);
			}
			foreach (ClsUser user in remote.GetDeletedUserList(userName, lastSync))
			{
				olConnector.RemoveContactFolder(user.FolderName);
				olConnector.RemoveCalendarFolder(user.FolderName);
				olConnector.RemoveTaskFolder(user.FolderName);
			}

			olConnector.ProcessGroupCalendar(folderName, firstSync, ref users);
			// firstSync is stamped only when the whole pass got this far; after an exception the
			// next pass still sees a first sync and calls PrepareForFirstSync again.
			if (isFirstSync)
			{
				remote.setFirstSync(userName, DateTime.Now);
			}
			// The sync date likewise moves only at the end, so a failed pass leaves since where it
			// was and the next pass sends the same changes again.
			remote.setSyncDate(userName, DateTime.Now);
			// Taken after this pass wrote the colleague folders, so the copies it made or updated
			// there fall at or before lastPass and are not sent back as the user's edits next
			// pass.
			lastPass = DateTime.Now;
		}

		/// <summary>
		/// Reverse lookup by a linear scan of the map: it returns the first local EntryID whose
		/// value is serverID, or null when there is none; a folder of n copies costs up to n
		/// comparisons per server item.
		/// </summary>
		private static string LocalID(Hashtable map, string serverID)
		{
			foreach (DictionaryEntry entry in map)
			{
				if ((string)entry.Value == serverID) return (string)entry.Key;
			}
			return null;
		}

		/// <summary>
		/// In order: drop the folder without the read right; create it on first sight in the run,
		/// or else send back the user's changes; then mirror the server's items into it and delete
		/// copies whose server item is gone.
		/// </summary>
		private void SyncUserContacts(ClsUser user, bool canRead)
		{
			string folder = user.FolderName;
			// Forgetting the map means that regaining the right later in the run rebuilds the
			// folder from scratch.
			if (!canRead)
			{
				olConnector.RemoveContactFolder(folder);
				copies.Remove("Contacts" + folder);
				return;
			}
			Hashtable map = (Hashtable)copies["Contacts" + folder];
			// Removing before adding clears what an earlier run left in the folder; those copies
			// are in no map and would otherwise never be updated or deleted.
			if (map == null)
			{
				olConnector.RemoveContactFolder(folder);
				olConnector.AddContactFolder(folder);
				copies["Contacts" + folder] = map = new Hashtable();
			}
			else
			{
				// Send back what the user changed in the folder since the last pass.
				Hashtable local = new Hashtable();
				foreach (ClsContact contact in olConnector.GetUserContacts(user.UserID, folder))
				{
					local[contact.EntryID] = true;
					// Edits made without the write right are not sent; the item stays mapped, so
					// the server loop below passes the server's version to UpdateUserContact for
					// it.
					if (contact.LastModificationTime <= lastPass || !user.CanWriteContacts) continue;
					if (map.Contains(contact.EntryID))
					{
						// The map swaps the local EntryID for the server's before the update, so
						// the call addresses the server row rather than the local copy.
						contact.EntryID = (string)map[contact.EntryID];
						remote.UpdateContactItem(contact);
					}
					else
					{
						remote.AddContactItem(contact);
						// The item is sent with its local EntryID, and the map entry points that
						// ID at itself, e.g. local "A1" to server "A1".
						map[contact.EntryID] = contact.EntryID;
					}
				}
				// The keys are copied to a list first because entries are removed inside the loop,
				// which a Hashtable enumerator does not allow.
				foreach (string localID in new ArrayList(map.Keys))
				{
					if (local.Contains(localID)) continue;
					// The map entry goes even without the delete right; the server item then has
					// no local copy, so the loop below adds it to the folder again.
					if (user.CanDeleteContacts) remote.DeleteContactItem((string)map[localID]);
					map.Remove(localID);
				}
			}
			// Bring the folder up to date with the colleague's items on the server.
			Hashtable onServer = new Hashtable();
			// Fetched with the signed-in user's ID and filtered to this colleague, so the call is
			// repeated once per readable colleague.
			foreach (ClsContact contact in remote.GetExistDBContactItems((int)userID))
			{
				if (contact.UserID != user.UserID) continue;
				onServer[contact.EntryID] = true;
				string localID = LocalID(map, contact.EntryID);
				if (localID != null)
				{
					contact.EntryID = localID;
					olConnector.UpdateUserContact(contact, folder);
				}
				else
				{
					localID = olConnector.AddUserContactItem(contact, folder);
					// An empty ID from the add leaves the item unmapped, so the next pass tries to
					// add it again.
					if (localID != "") map[localID] = contact.EntryID;
				}
			}
			// onServer holds only this colleague's server items, so a copy is deleted exactly when
			// its server EntryID is no longer among them.
			foreach (string localID in new ArrayList(map.Keys))
			{
				if (onServer.Contains(map[localID])) continue;
				ClsContact gone = new ClsContact();
				gone.EntryID = localID;
				olConnector.DeleteContactItem(gone);
				map.Remove(localID);
			}
		}

		/// <summary>
		/// The same steps as SyncUserContacts under the calendar rights; each server appointment
		/// also takes its pattern and exceptions from the colleague's calendar DataSet before it is
		/// written.
		/// </summary>
		private void SyncUserAppointments(ClsUser user, bool canRead)
		{
			string folder = user.FolderName;
			if (!canRead)
			{
				olConnector.RemoveCalendarFolder(folder);
				copies.Remove("Calendar" + folder);
				return;
			}
			Hashtable map = (Hashtable)copies["Calendar" + folder];
			if (map == null)
			{
				olConnector.RemoveCalendarFolder(folder);
				olConnector.AddCalendarFolder(folder);
				copies["Calendar" + folder] = map = new Hashtable();
			}
			else
			{
				Hashtable local = new Hashtable();
				foreach (ClsAppointment appointment in olConnector.GetUserAppointments(user.UserID, folder))
				{
					local[appointment.EntryID] = true;
					if (appointment.LastModificationTime <= lastPass || !user.CanWriteCalendar) continue;
					if (map.Contains(appointment.EntryID))
					{
						appointment.EntryID = (string)map[appointment.EntryID];
						remote.UpdateAppointmentItem(appointment);
					}
					else
					{
						remote.AddAppointmentItem(appointment);
						map[appointment.EntryID] = appointment.EntryID;
					}
				}
				foreach (string localID in new ArrayList(map.Keys))
				{
					if (local.Contains(localID)) continue;
					if (user.CanDeleteCalendar) remote.DeleteAppItem((string)map[localID]);
					map.Remove(localID);
				}
			}
			Hashtable onServer = new Hashtable();
			DataSet calendar = remote.GetDBAppointmentItems(user.UserID);
			foreach (ClsAppointment appointment in remote.GetExistDBAppointmentItems((int)userID, false))
			{
				if (appointment.UserID != user.UserID) continue;
				AddRecurrence(appointment, calendar);
				onServer[appointment.EntryID] = true;
				string localID = LocalID(map, appointment.EntryID);
				if (localID != null)
				{
					appointment.EntryID = localID;
					olConnector.UpdateUserAppointment(appointment);
				}
				else
				{
					localID = olConnector.AddUserAppointmentItem(appointment, folder);
					if (localID != "") map[localID] = appointment.EntryID;
				}
			}
			foreach (string localID in new ArrayList(map.Keys))
			{
				if (onServer.Contains(map[localID])) continue;
				ClsAppointment gone = new ClsAppointment();
				gone.EntryID = localID;
				olConnector.DeleteAppointmentItem(gone);
				map.Remove(localID);
			}
		}

		/// <summary>As for contacts; the server has no task delete, so a deleted copy comes back.</summary>
		private void SyncUserTasks(ClsUser user, bool canRead)
		{
			string folder = user.FolderName;
			if (!canRead)
			{
				olConnector.RemoveTaskFolder(folder);
				copies.Remove("Tasks" + folder);
				return;
			}
			Hashtable map = (Hashtable)copies["Tasks" + folder];
			if (map == null)
			{
				olConnector.RemoveTaskFolder(folder);
				olConnector.AddTaskFolder(folder);
				copies["Tasks" + folder] = map = new Hashtable();
			}
			else
			{
				Hashtable local = new Hashtable();
				foreach (ClsTask task in olConnector.GetUserTasks(user.UserID, folder))
				{
					local[task.EntryID] = true;
					if (task.LastModificationTime <= lastPass || !user.CanWriteTasks) continue;
					if (map.Contains(task.EntryID))
					{
						task.EntryID = (string)map[task.EntryID];
						remote.UpdateTaskItem(task);
					}
					else
					{
						remote.AddTaskItem(task);
						map[task.EntryID] = task.EntryID;
					}
				}
				foreach (string localID in new ArrayList(map.Keys))
				{
					// For copies the user removed, only the map entries are dropped; nothing goes
					// to the server.
					if (!local.Contains(localID)) map.Remove(localID);
				}
			}
			Hashtable onServer = new Hashtable();
			// The rows come from the first table returned for the colleague's ID and are not
			// filtered by UserID, as contacts and appointments are.
			foreach (DataRow row in remote.GetDBTaskItems(user.UserID).Tables[0].Rows)
			{
				ClsTask task = TaskFromRow(row);
				onServer[task.EntryID] = true;
				string localID = LocalID(map, task.EntryID);
				if (localID != null)
				{
					task.EntryID = localID;
					olConnector.UpdateUserTask(task);
				}
				else
				{
					localID = olConnector.AddUserTaskItem(task, folder);
					if (localID != "") map[localID] = task.EntryID;
				}
			}
			foreach (string localID in new ArrayList(map.Keys))
			{
				if (onServer.Contains(map[localID])) continue;
				ClsTask gone = new ClsTask();
				gone.EntryID = localID;
				olConnector.DeleteTaskItem(gone);
				map.Remove(localID);
			}
		}

		/// <summary>Joins the pattern and the exceptions that the server holds for an appointment, from
		/// GetDBAppointmentItems' "Table" and "Exceptions", to one read without them.</summary>
		private static void AddRecurrence(ClsAppointment appointment, DataSet calendar)
		{
			// Every row with a matching EntryID overwrites the recurrence fields, so among
			// duplicates the last row wins; with no match they stay as they came.
			foreach (DataRow row in calendar.Tables["Table"].Rows)
			{
				if (Convert.ToString(row["EntryID"]) == appointment.EntryID) RecurrenceFromRow(appointment, row);
			}
			// Exceptions are appended, never replaced; both callers pass an appointment just read
			// from the server, so each exception is added once.
			foreach (DataRow row in calendar.Tables["Exceptions"].Rows)
			{
				if (Convert.ToString(row["BaseEntryID"]) != appointment.EntryID) continue;
				ClsAppointment exception = new ClsAppointment();
				// Convert turns DBNull into an empty string for text columns but throws
				// InvalidCastException for number, bool and date columns; Pass catches that, and
				// the pass ends before the sync date is stamped.
				exception.AllDayEvent = Convert.ToBoolean(row["AllDayEvent"]);
				exception.BillingInformation = Convert.ToString(row["BillingInformation"]);
				exception.Body = Convert.ToString(row["Body"]);
				exception.BusyStatus = Convert.ToInt32(row["BusyStatus"]);
				exception.Duration = Convert.ToInt32(row["Duration"]);
				exception.Importance = Convert.ToInt32(row["Importance"]);
				exception.Location = Convert.ToString(row["Location"]);
				exception.MeetingStatus = Convert.ToInt32(row["MeetingStatus"]);
				exception.Mileage = Convert.ToString(row["Mileage"]);
				exception.OptionalAttendees = Convert.ToString(row["OptionalAttendees"]);
				exception.ReminderMinutesBeforeStart = Convert.ToInt32(row["ReminderMinutesBeforeStart"]);
				exception.ReminderOverrideDefault = Convert.ToBoolean(row["ReminderOverrideDefault"]);
				exception.ReminderPlaySound = Convert.ToBoolean(row["ReminderPlaySound"]);
				exception.ReminderSet = Convert.ToBoolean(row["ReminderSet"]);
				exception.Remindersoundfile = Convert.ToString(row["ReminderSoundFile"]);
				exception.ReplyTime = Convert.ToDateTime(row["ReplyTime"]);
				exception.RequiredAttendees = Convert.ToString(row["RequiredAttendees"]);
				exception.StartDate = Convert.ToDateTime(row["StartDate"]);
				exception.Subject = Convert.ToString(row["Subject"]);
				// An exception row carries its own recurrence columns, read the same way as the
				// base appointment's.
				RecurrenceFromRow(exception, row);
				appointment.AddException(exception);
			}
		}

		private static void RecurrenceFromRow(ClsAppointment appointment, DataRow row)
		{
			appointment.RecDayOfMonth = Convert.ToInt32(row["RecDayOfMonth"]);
			appointment.RecDayOfWeek = Convert.ToInt32(row["RecDayOfWeek"]);
			appointment.RecDuration = Convert.ToInt64(row["RecDuration"]);
			appointment.RecEndDate = Convert.ToDateTime(row["RecEndDate"]);
			appointment.RecEndTime = Convert.ToDateTime(row["RecEndTime"]);
			appointment.RecInstance = Convert.ToInt32(row["RecInstance"]);
			appointment.RecInterval = Convert.ToInt32(row["RecInterval"]);
			appointment.RecMonthOfYear = Convert.ToInt32(row["RecMonthOfYear"]);
			appointment.RecNoEndDate = Convert.ToBoolean(row["RecNoEndDate"]);
			appointment.RecOccurrences = Convert.ToInt32(row["RecOccurences"]);
			appointment.RecReocurrenceType = Convert.ToInt32(row["RecReoccurenceType"]);
			appointment.RecStartDate = Convert.ToDateTime(row["RecStartDate"]);
			appointment.RecStartTime = Convert.ToDateTime(row["RecStartTime"]);
		}

		/// <summary>
		/// The same Convert rules as in AddRecurrence apply: a NULL in any non-text column throws.
		/// </summary>
		private static ClsTask TaskFromRow(DataRow row)
		{
			ClsTask task = new ClsTask();
			task.UserID = Convert.ToInt64(row["UserID"]);
			task.EntryID = Convert.ToString(row["EntryID"]);
			task.ActualWork = Convert.ToInt32(row["ActualWork"]);
			task.BillingInformation = Convert.ToString(row["BillingInformation"]);
			task.Body = Convert.ToString(row["Body"]);
			task.Categories = Convert.ToString(row["Categories"]);
			task.Companies = Convert.ToString(row["Companies"]);
			task.Complete = Convert.ToBoolean(row["Complete"]);
			task.ContactsName = Convert.ToString(row["ContactsName"]);
			task.DateCompleted = Convert.ToDateTime(row["DateCompleted"]);
			task.Duedate = Convert.ToDateTime(row["DueDate"]);
			task.Importance = Convert.ToInt32(row["Importance"]);
			task.Mileage = Convert.ToString(row["Mileage"]);
			task.Owner = Convert.ToString(row["Owner"]);
			task.PercentComplete = Convert.ToInt32(row["PercentComplete"]);
			task.Priority = Convert.ToString(row["Priority"]);
			task.Sensitivity = Convert.ToInt16(row["Sensitivity"]);
			task.StartDate = Convert.ToDateTime(row["StartDate"]);
			task.Status = Convert.ToInt32(row["Status"]);
			task.Subject = Convert.ToString(row["Subject"]);
			task.TeamTask = Convert.ToBoolean(row["TeamTask"]);
			task.TotalWork = Convert.ToInt32(row["TotalWork"]);
			return task;
		}
	}
}
