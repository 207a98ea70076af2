using System;
using System.Collections;
using System.Data;
using System.Linq;
using OfficeCalendarDataLibrary;
using Xunit;

public class NoteTests
{
	private static ClsNotes Note(long userId, string entryId, string body, int color, DateTime modified)
	{
		ClsNotes note = new ClsNotes();
		note.UserID = userId;
		note.EntryID = entryId;
		note.Body = body;
		note.Categories = "Office";
		note.Color = color;
		note.Width = 200;
		note.Height = 160;
		note.Left = 40;
		note.Top = 30;
		note.CreationTime = new DateTime(2026, 3, 1, 8, 0, 0);
		note.LastModificationTime = modified;
		return note;
	}

	private static string[] Bodies(IEnumerable items)
	{
		return items.Cast<object>().Select(i => i is DataRow ? (string)((DataRow)i)["Body"] : ((ClsNotes)i).Body).OrderBy(b => b).ToArray();
	}

	[Fact]
	public void NotesAreStoredChangedAndListedForSync()
	{
		RemoteSingleton server = TestDatabase.CreateWithTwoUsers();
		int anna = server.GetDBUserID("anna");
		int ben = server.GetDBUserID("ben");
		server.setSyncDate("anna", DateTime.Now.AddHours(-1));
		server.setSyncDate("ben", DateTime.Now.AddHours(-1));

		// Anna's notes go in by EntryID; a change after the last sync overwrites the stored note.
		ArrayList annas = new ArrayList { Note(anna, "N1", "Call Max", 1, DateTime.Now), Note(anna, "N2", "Buy milk", 2, DateTime.Now.AddHours(-2)) };
		server.SetDBNoteItems(anna, ref annas);
		annas = new ArrayList { Note(anna, "N1", "Call Max at 3", 3, DateTime.Now), Note(anna, "N2", "Buy bread", 2, DateTime.Now.AddHours(-2)) };
		server.SetDBNoteItems(anna, ref annas);
		Assert.True(server.CheckExistNoteItem(anna, "N1"));
		Assert.False(server.CheckExistNoteItem(ben, "N1"));
		Assert.Equal(new[] { "Call Max at 3" }, Bodies(server.GetDBModifiedNoteItems(anna)));

		// Ben's notes go in by their text; the same text again updates the note.
		ArrayList bens = new ArrayList { Note(ben, "B1", "Water plants", 1, DateTime.Now), Note(ben, "B2", "Pay rent", 1, DateTime.Now) };
		server.SetAllDBNotesItems(ref bens, "ben");
		bens = new ArrayList { Note(ben, "B1", "Water plants", 4, DateTime.Now) };
		server.SetAllDBNotesItems(ref bens, "ben");
		ClsNotes[] seen = server.GetDBNoteItems(anna).Cast<ClsNotes>().OrderBy(n => n.Body).ToArray();
		Assert.Equal("Pay rent 1, Water plants 4", string.Join(", ", seen.Select(n => n.Body + " " + n.Color)));
		Assert.Equal("B1 200 160 40 30 2026-03-01 08:00", seen[1].EntryID + " " + seen[1].Width + " " + seen[1].Height + " " + seen[1].Left + " " + seen[1].Top + " " + seen[1].CreationTime.ToString("yyyy-MM-dd HH:mm"));

		// No call deletes a note; one marked deleted, as in an older database, leaves the lists of live notes.
		TestDatabase.Sql(TestDatabase.File, "Update Tbl_Notes Set RecordDeletedGMT = LastModifiedGMT where EntryID = 'N1'");
		Assert.Equal(new[] { "Call Max at 3" }, Bodies(server.GetDBDeletedNoteItems(anna)));
		Assert.Equal(new[] { "Buy milk" }, Bodies(server.GetExistDBNoteItems(ben)));

		// The tables for a later pass hold the notes added before the sync start, flagged for removal.
		server.setSyncStartDate("ben", DateTime.Now.AddMinutes(1));
		DataTable others = server.GetDBNotesItemsDT(ben);
		Assert.Equal(new[] { "Buy milk False", "Call Max at 3 True" }, others.Rows.Cast<DataRow>().Select(r => r["Body"] + " " + r["RemoveFromOL"]).OrderBy(s => s).ToArray());
		Assert.Equal(new[] { "Pay rent", "Water plants" }, Bodies(server.GetOwnerDBNotesItemsDT(ben).Rows));
	}
}
