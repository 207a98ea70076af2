/*
 * Stores recurrence patterns for appointments and tasks through RemoteSingleton and reads them
 * back. Appointments and tasks are added first so that their generated IDs exist. Each pattern is
 * then inserted with a per-user set call, rewritten with a bulk set call and updated once more.
 * The assertions check that every write lands on the row keyed by its own appointment or task ID.
 * AppRule and TaskRule vary only the interval, so the interval read back shows which write won.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using OfficeCalendarDataLibrary;
using Xunit;

public class RecurrenceTests
{
	/// <summary>
	/// Every appointment pattern shares the same times, dates and occurrence count; only the
	/// interval differs between writes.
	/// </summary>
	private static ClsAppReoccurence AppRule(long appointmentId, long userId, int interval)
	{
		ClsAppReoccurence rule = new ClsAppReoccurence();
		rule.AppointmentID = appointmentId;
		rule.UserID = userId;
		rule.StartTime = new DateTime(2026, 3, 2, 9, 0, 0);
		rule.EndTime = new DateTime(2026, 3, 2, 10, 0, 0);
		rule.Duration = 60;
		rule.ReocurrenceType = 1;
		rule.Interval = interval;
		rule.DayOfWeek = 2;
		rule.StartDate = new DateTime(2026, 3, 2);
		rule.EndDate = new DateTime(2026, 6, 29);
		rule.Occurrences = 10;
		return rule;
	}

	private static ClsTaskReoccurence TaskRule(long taskId, long userId, int interval)
	{
		ClsTaskReoccurence rule = new ClsTaskReoccurence();
		rule.TaskID = taskId;
		rule.UserID = userId;
		rule.ReocurrenceType = 2;
		rule.Interval = interval;
		rule.DayOfMonth = 15;
		rule.StartDate = new DateTime(2026, 3, 15);
		rule.NoEndDate = true;
		// RegenerateNewTask follows the interval and is true for any interval above 1, so a rule
		// with interval 1 stores false and one with 4 stores true.
		rule.RegenerateNewTask = interval > 1;
		return rule;
	}

	[Fact]
	public void RecurrencePatternsOfAppointmentsAndTasksAreStoredAndReadBack()
	{
		RemoteSingleton server = TestDatabase.CreateWithTwoUsers();
		int anna = server.GetDBUserID("anna");
		server.setSyncDate("anna", DateTime.Now.AddHours(-1));
		server.setSyncDate("ben", DateTime.Now.AddHours(-1));
		// A3 is added as non-recurring, so the recurring listings below must leave it out.
		foreach (string entryId in new[] { "A1", "A2", "A3" })
		{
			ClsAppointment appointment = new ClsAppointment();
			appointment.UserID = anna;
			appointment.EntryID = entryId;
			appointment.IsRecurring = entryId != "A3";
			server.AddAppointmentItem(appointment);
		}

		// The recurring appointments changed since the last sync, by their owner and for a colleague with write rights.
		Assert.Equal("A1 A2", string.Join(" ", server.GetDBAppointmentRecurItems(anna).Cast<ClsAppointment>().Select(a => a.EntryID)));
		// Ben reads Anna's recurring appointments through the all-users call; the assertion
		// expects the fresh database to give the first two appointments IDs 1 and 2.
		long[] ids = server.GetAllDBAppointmentRecurItems(server.GetDBUserID("ben")).Cast<ClsAppointment>().Select(a => a.AppointmentID).ToArray();
		Assert.Equal(new long[] { 1, 2 }, ids);

		ArrayList rules = new ArrayList { AppRule(ids[0], anna, 1) };
		server.SetDBAppointmentRecurItems(ref rules, anna);
		Assert.True(server.CheckExistAppRecItem(ids[0]));
		Assert.False(server.CheckExistAppRecItem(ids[1]));
		rules = new ArrayList { AppRule(ids[0], anna, 2), AppRule(ids[1], anna, 3) };
		// The bulk call rewrites A1's pattern with interval 2 and gives A2 its first pattern, with
		// interval 3.
		server.SetAllDBAppointmentRecurItems(ref rules);
		// An update lands on the pattern of its own appointment.
		rules = new ArrayList { AppRule(ids[1], anna, 5) };
		server.SetDBAppointmentRecurItems(ref rules, anna);
		// Single fails if the update added a second row instead of changing A2's; interval 5, with
		// the other fields as AppRule set them, confirms the change.
		ClsAppReoccurence stored = (ClsAppReoccurence)server.GetDBAppRecurrenceItem(ids[1]).Cast<object>().Single();
		Assert.Equal("5 2 10 2026-06-29 60", stored.Interval + " " + stored.DayOfWeek + " " + stored.Occurrences + " " + stored.EndDate.ToString("yyyy-MM-dd") + " " + stored.Duration);
		// A1 keeps interval 2 from the bulk call, so the update touched no other pattern.
		Assert.Equal(2, ((ClsAppReoccurence)server.GetDBAppRecurrenceItem(ids[0])[0]).Interval);

		// Task patterns go the same way, keyed on the task.
		foreach (string entryId in new[] { "T1", "T2" })
		{
			ClsTask task = new ClsTask();
			task.UserID = anna;
			task.EntryID = entryId;
			server.AddTaskItem(task);
		}
		// Task IDs are taken from the stored rows, in the order the table returns them.
		long[] taskIds = server.GetDBTaskItems(anna).Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["TaskID"])).ToArray();
		ArrayList taskRules = new ArrayList { TaskRule(taskIds[0], anna, 1) };
		server.SetDBTaskRecurItems(ref taskRules, anna);
		Assert.True(server.CheckExistTaskRecItem(taskIds[0]));
		Assert.False(server.CheckExistTaskRecItem(taskIds[1]));
		taskRules = new ArrayList { TaskRule(taskIds[0], anna, 2), TaskRule(taskIds[1], anna, 3) };
		server.SetAllDBTaskRecurItems(ref taskRules);
		taskRules = new ArrayList { TaskRule(taskIds[1], anna, 4) };
		server.SetDBTaskRecurItems(ref taskRules, anna);
		ClsTaskReoccurence taskRule = (ClsTaskReoccurence)server.GetDBTaskRecurrenceItem(taskIds[1]).Cast<object>().Single();
		// Interval 4 comes from the last update, and RegenerateNewTask reads True because 4 is
		// above 1.
		Assert.Equal("4 15 True True 2026-03-15", taskRule.Interval + " " + taskRule.DayOfMonth + " " + taskRule.NoEndDate + " " + taskRule.RegenerateNewTask + " " + taskRule.StartDate.ToString("yyyy-MM-dd"));
		Assert.Equal(2, ((ClsTaskReoccurence)server.GetDBTaskRecurrenceItem(taskIds[0])[0]).Interval);
	}
}
