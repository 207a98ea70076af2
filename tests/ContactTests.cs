/*
 * Exercises the contact storage of RemoteSingleton against a fresh two-user database, through
 * single adds, edits and deletes, a bulk sync pass, and the tables built for a later pass. The
 * Contact helper derives several fields from the EntryID so stored rows can be traced back to the
 * item that wrote them. Names reduces any returned list to sorted full names so the assertions
 * ignore storage order. The sync dates set before each stage decide which items count as modified.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using OfficeCalendarDataLibrary;
using Xunit;

public class ContactTests
{
	private static ClsContact Contact(long userId, string entryId, string fullName, DateTime modified)
	{
		ClsContact contact = new ClsContact();
		contact.UserID = userId;
		contact.EntryID = entryId;
		contact.FullName = fullName;
		contact.Email1Address = entryId.ToLower() + "@example.com";
		contact.OtherFaxNumber = entryId + " fax";
		contact.Birthday = new DateTime(1980, 5, 17);
		contact.Anniversary = new DateTime(2005, 6, 1);
		contact.LastModificationTime = modified;
		return contact;
	}

	private static string[] Names(IEnumerable contacts)
	{
		// Sorting makes each comparison independent of order; every element must be a ClsContact
		// or the cast throws.
		return contacts.Cast<ClsContact>().Select(c => c.FullName).OrderBy(n => n).ToArray();
	}

	[Fact]
	public void ContactsAreStoredChangedDeletedAndListedForSync()
	{
		RemoteSingleton server = TestDatabase.CreateWithTwoUsers();
		int anna = server.GetDBUserID("anna");
		int ben = server.GetDBUserID("ben");
		// Anna's last sync an hour ago makes every contact added below count as changed since
		// then.
		server.setSyncDate("anna", DateTime.Now.AddHours(-1));

		// The client adds, edits and deletes single contacts of its own.
		server.AddContactItem(Contact(anna, "A1", "Carl Cook", DateTime.Now));
		server.AddContactItem(Contact(anna, "A2", "Dora Dean", DateTime.Now));
		server.UpdateContactItem(Contact(anna, "A1", "Carl Cooper", DateTime.Now));
		server.DeleteContactItem("A2");
		Assert.True(server.CheckExistContactItem(anna, "A1"));
		Assert.False(server.CheckExistContactItem(ben, "A1"));
		DataTable annas = server.GetDBContactItems(anna).Tables["Table"];
		// The deleted Dora Dean still comes back from GetDBContactItems; only the modified and
		// deleted lists below tell the two apart.
		Assert.Equal(new[] { "Carl Cooper", "Dora Dean" }, annas.Rows.Cast<DataRow>().Select(r => (string)r["FullName"]).OrderBy(n => n).ToArray());
		Assert.Equal(new[] { "Carl Cooper" }, Names(server.GetDBModifiedContactItems(anna)));
		Assert.Equal(new[] { "Dora Dean" }, Names(server.GetDBDeletedContactItems(anna)));
		Assert.Equal(new[] { "Carl Cooper" }, Names(server.GetExistDBContactItems(ben)));

		// A sync pass sends the whole folder; changes after the last sync overwrite the stored ones.
		server.setSyncDate("ben", DateTime.Now.AddHours(-1));
		ArrayList bens = new ArrayList { Contact(ben, "B1", "Eve Ellis", DateTime.Now), Contact(ben, "B2", "Finn Ford", DateTime.Now) };
		server.SetDBContactItems(ben, ref bens);
		// B2 carries a time two hours back, before Ben's sync date, so its stored name Finn Ford
		// survives, while B1 becomes Eve Evans and B3 is added.
		bens = new ArrayList { Contact(ben, "B1", "Eve Evans", DateTime.Now), Contact(ben, "B2", "Finn Fox", DateTime.Now.AddHours(-2)), Contact(ben, "B3", "Gus Grey", DateTime.Now) };
		server.SetAllDBContactItems(ref bens, "ben");
		Assert.Equal(new[] { "Eve Evans", "Finn Ford", "Gus Grey" }, Names(server.GetExistDBContactItems(anna)));
		Assert.Equal("b1@example.com", server.GetDBContactItems(ben).Tables["Table"].Rows[0]["Email1Address"]);
		Assert.Equal(new[] { "B1 fax", "B2 fax", "B3 fax" }, server.GetDBContactItems(ben).Tables["Table"].Rows.Cast<DataRow>().Select(r => (string)r["OtherFaxNumber"]).OrderBy(n => n).ToArray());

		// The tables for a later pass hold the items added before the sync start, flagged for removal.
		server.setSyncStartDate("ben", DateTime.Now.AddMinutes(1));
		// With the sync start a minute ahead, every stored item predates it: Anna's deleted Dora
		// Dean comes flagged RemoveFromOL, and each of Ben's three own rows is flagged
		// RemoveFromOC.
		DataTable others = server.GetDBContactItemsDT(ben);
		Assert.Equal(new[] { "Carl Cooper False", "Dora Dean True" }, others.Rows.Cast<DataRow>().Select(r => r["FullName"] + " " + r["RemoveFromOL"]).OrderBy(n => n).ToArray());
		DataTable owned = server.GetOwnerDBContactItemsDT(ben);
		Assert.Equal(3, owned.Rows.Count);
		Assert.All(owned.Rows.Cast<DataRow>(), r => Assert.True((bool)r["RemoveFromOC"]));
	}
}
