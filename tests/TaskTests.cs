/*
 * Checks that tasks added for two users are stored, updated by user and entry ID, and listed per
 * user in entry ID order. Moving each user's sync start shows which tasks a sync pass returns.
 * Ben's shared table holds anna's tasks flagged for removal, and his owner table holds his own.
 * Anna, whose sync start is before every task, gets neither.
 */
using System;
using System.Data;
using System.Linq;
using OfficeCalendarDataLibrary;
using Xunit;

public class TaskTests
{
	/// <summary>
	/// Fixes the dates, importance and owner, so each task differs only in user, entry ID and
	/// subject.
	/// </summary>
	private static ClsTask Task(long userId, string entryId, string subject)
	{
		ClsTask task = new ClsTask();
		task.UserID = userId;
		task.EntryID = entryId;
		task.Subject = subject;
		task.StartDate = new DateTime(2026, 3, 2);
		task.Duedate = new DateTime(2026, 3, 6);
		task.Importance = 2;
		task.Owner = "Anna Adams";
		return task;
	}

	[Fact]
	public void TasksAreStoredChangedAndListedForSync()
	{
		RemoteSingleton server = TestDatabase.CreateWithTwoUsers();
		int anna = server.GetDBUserID("anna");
		int ben = server.GetDBUserID("ben");

		server.AddTaskItem(Task(anna, "T1", "Write report"));
		server.AddTaskItem(Task(anna, "T2", "Book travel"));
		server.AddTaskItem(Task(ben, "B1", "Order chairs"));
		// Same user and entry ID as T1, so UpdateTaskItem changes T1 instead of adding a third
		// task for anna.
		ClsTask done = Task(anna, "T1", "Write the report");
		done.Complete = true;
		done.PercentComplete = 100;
		done.Status = 2;
		done.DateCompleted = new DateTime(2026, 3, 5, 16, 30, 0);
		server.UpdateTaskItem(done);

		Assert.True(server.CheckExistTaskItem(anna, "T2"));
		Assert.False(server.CheckExistTaskItem(ben, "T2"));
		// Anna's rows come back as T1 then T2. T1 carries the update, while its due date of 6
		// March is unchanged.
		DataRow[] annas = server.GetDBTaskItems(anna).Tables["Table"].Rows.Cast<DataRow>().ToArray();
		Assert.Equal(new[] { "T1", "T2" }, annas.Select(r => (string)r["EntryID"]).ToArray());
		Assert.Equal("Write the report True 100 2 2026-03-05 16:30 2026-03-06", annas[0]["Subject"] + " " + annas[0]["Complete"] + " " + annas[0]["PercentComplete"]
			+ " " + annas[0]["Status"] + " " + ((DateTime)annas[0]["DateCompleted"]).ToString("yyyy-MM-dd HH:mm") + " " + ((DateTime)annas[0]["DueDate"]).ToString("yyyy-MM-dd"));
		// A task that was never completed reads Complete False and PercentComplete 0.
		Assert.Equal("Book travel False 0", annas[1]["Subject"] + " " + annas[1]["Complete"] + " " + annas[1]["PercentComplete"]);

		// The tables for a sync pass hold the tasks added before the sync start, flagged for removal.
		server.setSyncStartDate("ben", DateTime.Now.AddMinutes(1));
		server.setSyncStartDate("anna", DateTime.Now.AddHours(-1));
		// Ben's table holds anna's two tasks, not his own.
		DataTable others = server.GetDBTaskItemsDT(ben);
		Assert.Equal(new[] { "Book travel", "Write the report" }, others.Rows.Cast<DataRow>().Select(r => (string)r["Subject"]).OrderBy(s => s).ToArray());
		// Every row is flagged RemoveFromOC, with RemoveFromOL and FoundInOL both false.
		Assert.All(others.Rows.Cast<DataRow>(), r => Assert.Equal("True False False", r["RemoveFromOC"] + " " + r["RemoveFromOL"] + " " + r["FoundInOL"]));
		Assert.Equal("Order chairs", server.GetOwnerDBTaskItemsDT(ben).Rows.Cast<DataRow>().Single()["Subject"]);
		// Both of anna's tables are empty, since all tasks were added after her sync start.
		Assert.Empty(server.GetOwnerDBTaskItemsDT(anna).Rows.Cast<DataRow>());
		Assert.Empty(server.GetDBTaskItemsDT(anna).Rows.Cast<DataRow>());
	}
}
