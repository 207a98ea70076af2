/*
 * Calls the server's appointment methods directly, without remoting: single adds, edits and
 * deletes with their exceptions, then whole-calendar sync passes, then the tables built for a
 * later pass. Both sync dates are set an hour back, so every item stamped now counts as changed
 * since the last sync, and the listing and overwrite asserts rely on that.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using OfficeCalendarDataLibrary;
using Xunit;

public class CalendarTests
{
	/// <summary>
	/// Every appointment runs 9 to 10 on one day in Room 1; only user, entry id, subject and
	/// modification time vary, and those decide the asserts.
	/// </summary>
	private static ClsAppointment Appointment(long userId, string entryId, string subject, DateTime modified)
	{
		ClsAppointment appointment = new ClsAppointment();
		appointment.UserID = userId;
		appointment.EntryID = entryId;
		appointment.Subject = subject;
		appointment.Location = "Room 1";
		appointment.StartDate = new DateTime(2026, 3, 2, 9, 0, 0);
		appointment.EndDate = new DateTime(2026, 3, 2, 10, 0, 0);
		appointment.Duration = 60;
		appointment.LastModificationTime = modified;
		return appointment;
	}

	private static string[] Subjects(IEnumerable items)
	{
		// Server calls return either DataRows or ClsAppointment objects, so both are read, and
		// sorting removes any dependence on storage order.
		return items.Cast<object>().Select(i => i is DataRow ? (string)((DataRow)i)["Subject"] : ((ClsAppointment)i).Subject).OrderBy(s => s).ToArray();
	}

	[Fact]
	public void AppointmentsAreStoredChangedDeletedAndListedForSync()
	{
		RemoteSingleton server = TestDatabase.CreateWithTwoUsers();
		int anna = server.GetDBUserID("anna");
		int ben = server.GetDBUserID("ben");
		server.setSyncDate("anna", DateTime.Now.AddHours(-1));
		server.setSyncDate("ben", DateTime.Now.AddHours(-1));

		// The client adds, edits and deletes single appointments; an edit replaces the exceptions.
		ClsAppointment kickOff = Appointment(anna, "A1", "Kick-off", DateTime.Now);
		kickOff.AddException(Appointment(anna, "A1-x1", "Kick-off, moved", DateTime.Now));
		server.AddAppointmentItem(kickOff);
		server.AddAppointmentItem(Appointment(anna, "A2", "Lunch", DateTime.Now));
		kickOff.Subject = "Kick-off 2";
		kickOff.GetExceptions().Clear();
		kickOff.AddException(Appointment(anna, "A1-x2", "Kick-off 2, moved", DateTime.Now));
		server.UpdateAppointmentItem(kickOff);
		server.DeleteAppItem("A2");
		Assert.True(server.CheckExistAppItem(anna, "A1"));
		Assert.False(server.CheckExistAppItem(ben, "A1"));
		// DeleteAppItem keeps the row, so A2 still has its id, 2, as the second appointment
		// stored.
		Assert.Equal(2, server.GetDBAppointmentId("A2"));
		DataSet annas = server.GetDBAppointmentItems((long)anna);
		Assert.Equal(new[] { "Kick-off 2", "Lunch" }, Subjects(annas.Tables["Table"].Rows));
		// The update dropped exception A1-x1 and stored A1-x2, linked to its series by
		// BaseEntryID, so a single row remains.
		Assert.Equal("A1-x2 A1", annas.Tables["Exceptions"].Rows.Cast<DataRow>().Select(r => r["EntryID"] + " " + r["BaseEntryID"]).Single());
		// Kick-off 2 changed after the sync date an hour back and Lunch was deleted, so each one
		// shows up in only one of the two lists.
		Assert.Equal(new[] { "Kick-off 2" }, Subjects(server.GetDBModifiedAppointmentItems(anna)));
		Assert.Equal(new[] { "Lunch" }, Subjects(server.GetDBDeletedAppointmentItems(anna)));

		// A sync pass sends the whole calendar; changes after the last sync overwrite the stored ones.
		ArrayList bens = new ArrayList { Appointment(ben, "B1", "Planning", DateTime.Now), Appointment(ben, "B2", "Review", DateTime.Now) };
		server.SetDBAppointmentItems(ben, ref bens);
		// An edit lands on the item's own row, not on the first one.
		bens = new ArrayList { Appointment(ben, "B2", "Review 2", DateTime.Now) };
		server.SetDBAppointmentItems(ben, ref bens);
		bens = new ArrayList { Appointment(ben, "B1", "Planning 2", DateTime.Now), Appointment(ben, "B2", "Review 3", DateTime.Now.AddHours(-2)), Appointment(ben, "B3", "Retro", DateTime.Now) };
		// B2's copy here was modified two hours ago, before ben's last sync an hour back, so it
		// does not overwrite "Review 2"; B1's newer edit and the new B3 are taken.
		server.SetAllDBAppItems(ref bens, "ben");
		// With false the list holds other users' items (here ben's), and with true anna's own live
		// one; the deleted Lunch is in neither.
		Assert.Equal(new[] { "Planning 2", "Retro", "Review 2" }, Subjects(server.GetExistDBAppointmentItems(anna, false)));
		Assert.Equal(new[] { "Kick-off 2" }, Subjects(server.GetExistDBAppointmentItems(anna, true)));
		// This int overload, unlike the long one used above, yields the live items of every user
		// instead of anna's rows with the deleted Lunch.
		Assert.Equal(new[] { "Kick-off 2", "Planning 2", "Retro", "Review 2" }, Subjects(server.GetDBAppointmentItems(anna)));

		// The tables for a later pass hold the items added before the sync start, flagged for removal.
		server.setSyncStartDate("ben", DateTime.Now.AddMinutes(1));
		DataTable others = server.GetDBAppointmentItemsDT(ben);
		// RemoveFromOL is True only for the deleted Lunch; ben's own items are missing here and
		// come from the owner table below.
		Assert.Equal(new[] { "Kick-off 2 False", "Lunch True" }, others.Rows.Cast<DataRow>().Select(r => r["Subject"] + " " + r["RemoveFromOL"]).OrderBy(s => s).ToArray());
		Assert.Equal(new[] { "Planning 2", "Retro", "Review 2" }, Subjects(server.GetOwnerDBAppointmentItemsDT(ben).Rows));
		// anna's group calendar table holds her items, the deleted Lunch included.
		Assert.Equal(new[] { "Kick-off 2", "Lunch" }, Subjects(server.GetDBGroupCalendarDT(anna).Rows));
	}
}
