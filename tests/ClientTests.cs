using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
using OfficeCalendarDataLibrary;
using Outlook;
using TeamOutlookCalendar;
using Xunit;

// The client's jobs, each user with its own application data folder (so its own Outlook
// stand-in store and user.config), against a fresh database served over remoting on loopback.
public class ClientTests : IDisposable
{
	/// <summary>
	/// Static because xUnit builds a new instance per test, while a TCP channel with one name and
	/// port can be registered only once in a process; later instances reuse it.
	/// </summary>
	private static bool channelRegistered;
	/// <summary>
	/// Kept so Dispose can restore it, since Client.Use overwrites this process-wide variable.
	/// </summary>
	private string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
	private RemoteSingleton server = TestDatabase.CreateWithTwoUsers();
	private RemoteSingleton remote;

	public ClientTests()
	{
		if (!channelRegistered)
		{
			IDictionary properties = new Hashtable { { "name", "ClientTests" }, { "port", 18022 } };
			ChannelServices.RegisterChannel(new TcpChannel(properties, null, null), false);
			channelRegistered = true;
		}
		// A fresh URI per test keeps each test's database object apart on the shared channel.
		string uri = "ClientTests" + Guid.NewGuid().ToString("N");
		RemotingServices.Marshal(server, uri);
		// The client gets only this proxy, so its calls cross TCP as in use, while the asserts
		// query server directly.
		remote = (RemoteSingleton)Activator.GetObject(typeof(RemoteSingleton), "tcp://localhost:18022/" + uri);
	}

	public void Dispose()
	{
		// Unpublishes this test's object so its URI stops answering.
		RemotingServices.Disconnect(server);
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
	}

	// One user's client: its application data folder and its sync, made after sign-in as the start does.
	private class Client
	{
		/// <summary>
		/// A GUID-named temp folder, so no two users or tests share a store or settings.
		/// </summary>
		private string home = Path.Combine(Path.GetTempPath(), "olclient" + Guid.NewGuid().ToString("N"));
		private ClsSync sync;

		internal Client(RemoteSingleton remote, string user, string password)
		{
			// Switched before sign-in and before ClsSync is built, so both already see this user's
			// folder.
			Use();
			long id;
			Assert.True(remote.AuthenticateUser(user, password, out id));
			sync = new ClsSync(remote, user, id);
		}

		internal void Use()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
		}

		/// <summary>One pass. Passes are minutes apart in use, and the database keeps whole seconds.</summary>
		internal void Pass()
		{
			// Keeps consecutive passes in different whole seconds.
			System.Threading.Thread.Sleep(1100);
			// Another Client may have switched the variable since this one last ran.
			Use();
			sync.Run();
		}

		/// <summary>A default folder of the user's Outlook store, or its subfolder of that name, as it is now.</summary>
		internal MAPIFolder Folder(OlDefaultFolders kind, string sub = null)
		{
			Use();
			MAPIFolder folder = new ApplicationClass().GetNamespace("MAPI").GetDefaultFolder(kind);
			return sub == null ? folder : folder.Folders.Item(sub);
		}

		internal bool HasFolder(OlDefaultFolders kind, string sub)
		{
			MAPIFolder folder = Folder(kind);
			// Outlook collections count from 1, hence the range 1 to Count.
			return Enumerable.Range(1, folder.Folders.Count).Any(i => folder.Folders.Item(i).Name == sub);
		}
	}

	/// <summary>
	/// Contacts also get FullName because the server's contact rows are checked by that column;
	/// appointments start tomorrow at 9:00 and last 60 minutes.
	/// </summary>
	private static StoreItem Add(MAPIFolder folder, OlItemType type, string subject)
	{
		StoreItem item = (StoreItem)folder.Items.Add(type);
		item.Subject = subject;
		if (item is ContactItem) ((ContactItem)item).FullName = subject;
		if (item is AppointmentItem)
		{
			((AppointmentItem)item).Start = DateTime.Today.AddDays(1).AddHours(9);
			((AppointmentItem)item).Duration = 60;
		}
		item.Save();
		return item;
	}

	private static string[] Subjects(MAPIFolder folder)
	{
		return Enumerable.Range(1, folder.Items.Count).Select(i => ((StoreItem)folder.Items.Item(i)).Subject).OrderBy(s => s).ToArray();
	}

	/// <summary>The rows of the server's table not marked deleted.</summary>
	private static string[] Live(DataSet data, string column = "Subject")
	{
		// Deletions only mark rows, so marked rows stay in the DataSet and are filtered out here.
		return data.Tables[0].Rows.Cast<DataRow>().Where(r => r["RecordDeletedGMT"] == DBNull.Value).Select(r => (string)r[column]).OrderBy(s => s).ToArray();
	}

	/// <summary>Ben's Outlook holds a contact, an appointment and a task, and his client has run a pass.</summary>
	private Client BenWithItems()
	{
		Client ben = new Client(remote, "ben", "pass");
		Add(ben.Folder(OlDefaultFolders.olFolderContacts), OlItemType.olContactItem, "Dora Dean");
		Add(ben.Folder(OlDefaultFolders.olFolderCalendar), OlItemType.olAppointmentItem, "Planning");
		Add(ben.Folder(OlDefaultFolders.olFolderTasks), OlItemType.olTaskItem, "Budget");
		ben.Pass();
		return ben;
	}

	[Fact]
	public void SignInIsAskedForSavedAndChecked()
	{
		Client anna = new Client(remote, "anna", "secret");
		// ApplicationData now resolves inside anna's temp folder; the settings folder is made
		// there before anything is saved, and with no file yet LoadAppSettings gives false.
		Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OfficeCalendar", "settings"));
		AppSettings settings = new AppSettings();
		Assert.False(settings.LoadAppSettings());

		// With nothing saved the start asks through the sign-in window.
		using (FrmLogin login = new FrmLogin(settings))
		{
			login.Show();
			// The first TextBox is filled as the user name and the last as the password, following
			// their order in Controls.
			login.Controls.OfType<TextBox>().First().Text = "anna";
			login.Controls.OfType<TextBox>().Last().Text = "secret";
			((Button)login.AcceptButton).PerformClick();
			Assert.Equal(DialogResult.OK, login.DialogResult);
		}
		// The save-password box was left unticked, so SavePassword stays False.
		Assert.Equal("anna secret False", settings.Username + " " + settings.Password + " " + settings.SavePassword);
		long id;
		Assert.False(remote.AuthenticateUser("anna", "wrong", out id));
		Assert.True(remote.AuthenticateUser(settings.Username, settings.Password, out id));
		Assert.Equal(server.GetDBUserID("anna"), id);

		// The file keeps the password only when "save password" is ticked.
		Assert.True(settings.SaveAppSettings());
		AppSettings loaded = new AppSettings();
		Assert.True(loaded.LoadAppSettings());
		// Without SavePassword the file gives back an empty password, hence the two spaces.
		Assert.Equal("anna  False", loaded.Username + " " + loaded.Password + " " + loaded.SavePassword);
		loaded.Password = "secret";
		loaded.SavePassword = true;
		loaded.SaveAppSettings();
		// Reloading into the first object shows the password now kept because the box was ticked.
		settings.LoadAppSettings();
		Assert.Equal("anna secret True", settings.Username + " " + settings.Password + " " + settings.SavePassword);
	}

	[Fact]
	public void OwnItemsArePublishedAndOutlookDeletionsRemovedFromTheServer()
	{
		Client anna = new Client(remote, "anna", "secret");
		long annaId = server.GetDBUserID("anna");
		Add(anna.Folder(OlDefaultFolders.olFolderContacts), OlItemType.olContactItem, "Carl Cole");
		AppointmentItem standup = (AppointmentItem)Add(anna.Folder(OlDefaultFolders.olFolderCalendar), OlItemType.olAppointmentItem, "Standup");
		// A weekly Monday series with no end, starting today.
		RecurrencePattern pattern = standup.GetRecurrencePattern();
		pattern.RecurrenceType = OlRecurrenceType.olRecursWeekly;
		pattern.Interval = 1;
		pattern.DayOfWeekMask = OlDaysOfWeek.olMonday;
		pattern.PatternStartDate = DateTime.Today;
		pattern.NoEndDate = true;
		standup.Save();
		// The occurrence a week later, renamed and saved, is recorded on the series as a changed
		// exception.
		AppointmentItem moved = pattern.GetOccurrence(standup.Start.AddDays(7));
		moved.Subject = "Standup, moved";
		moved.Save();
		Add(anna.Folder(OlDefaultFolders.olFolderCalendar), OlItemType.olAppointmentItem, "Lunch");
		Add(anna.Folder(OlDefaultFolders.olFolderTasks), OlItemType.olTaskItem, "Report");
		anna.Pass();

		Assert.Equal(new[] { "Carl Cole" }, Live(server.GetDBContactItems(annaId), "FullName"));
		DataSet calendar = server.GetDBAppointmentItems(annaId);
		Assert.Equal(new[] { "Lunch", "Standup" }, Live(calendar));
		DataRow series = calendar.Tables["Table"].Rows.Cast<DataRow>().Single(r => (string)r["Subject"] == "Standup");
		// Recurring, interval 1, and 2 as the day mask, the value of olMonday.
		Assert.Equal("True 1 2", series["IsRecurring"] + " " + series["RecInterval"] + " " + series["RecDayOfWeek"]);
		// The exception row points to its series through BaseEntryID, the series' Outlook EntryID.
		Assert.Equal(standup.EntryID + " Standup, moved", calendar.Tables["Exceptions"].Rows.Cast<DataRow>().Select(r => r["BaseEntryID"] + " " + r["Subject"]).Single());
		Assert.Equal(new[] { "Report" }, Live(server.GetDBTaskItems(annaId)));

		// Deleted in Outlook, deleted on the server by the next pass.
		((StoreItem)anna.Folder(OlDefaultFolders.olFolderCalendar).Items.Find("[Subject] = 'Lunch'")).Delete();
		((StoreItem)anna.Folder(OlDefaultFolders.olFolderContacts).Items.Item(1)).Delete();
		// The items deleted in Outlook are marked deleted on the server by this pass.
		anna.Pass();
		Assert.Equal(new[] { "Standup" }, Live(server.GetDBAppointmentItems(annaId)));
		Assert.Empty(Live(server.GetDBContactItems(annaId), "FullName"));
	}

	[Fact]
	public void ColleagueFoldersHoldTheirItemsUntilTheRightOrTheColleagueGoes()
	{
		// ben's items are on the server before anna's first pass, which makes subfolders under the
		// name the server gives ben.
		BenWithItems();
		Client anna = new Client(remote, "anna", "secret");
		anna.Pass();
		string folder = server.GetUserInfo("ben").FolderName;
		Assert.Equal(new[] { "Dora Dean" }, Subjects(anna.Folder(OlDefaultFolders.olFolderContacts, folder)));
		Assert.Equal(new[] { "Planning" }, Subjects(anna.Folder(OlDefaultFolders.olFolderCalendar, folder)));
		Assert.Equal(new[] { "Budget" }, Subjects(anna.Folder(OlDefaultFolders.olFolderTasks, folder)));

		// With all three flags false for anna on ben's Contacts, her next pass removes that
		// subfolder while the calendar one stays.
		server.UpdateUserRights(server.GetDBUserID("anna"), server.GetDBUserID("ben"), "Contacts", false, false, false, 2);
		anna.Pass();
		Assert.False(anna.HasFolder(OlDefaultFolders.olFolderContacts, folder));
		Assert.True(anna.HasFolder(OlDefaultFolders.olFolderCalendar, folder));

		// A deleted colleague loses the other folders too.
		server.MarkDeleteUser("ben");
		// After ben is marked deleted, anna's pass removes his calendar and task folders as well.
		anna.Pass();
		Assert.False(anna.HasFolder(OlDefaultFolders.olFolderCalendar, folder) || anna.HasFolder(OlDefaultFolders.olFolderTasks, folder));
	}

	[Fact]
	public void EditsAndDeletionsInAColleagueFolderGoBackToTheColleague()
	{
		Client ben = BenWithItems();
		Client anna = new Client(remote, "anna", "secret");
		anna.Pass();
		string folder = server.GetUserInfo("ben").FolderName;
		// anna edits her copy of ben's contact and deletes her copy of his appointment; the pass
		// sends both back under ben's id.
		ContactItem dora = (ContactItem)anna.Folder(OlDefaultFolders.olFolderContacts, folder).Items.Item(1);
		dora.JobTitle = "Architect";
		dora.Save();
		((StoreItem)anna.Folder(OlDefaultFolders.olFolderCalendar, folder).Items.Item(1)).Delete();
		anna.Pass();
		// The long cast picks the DataSet overload, which holds ben's rows.
		Assert.Empty(Live(server.GetDBAppointmentItems((long)server.GetDBUserID("ben"))));

		// ben's own pass then applies both changes to his Outlook store.
		ben.Pass();
		Assert.Equal("Architect", ((ContactItem)ben.Folder(OlDefaultFolders.olFolderContacts).Items.Item(1)).JobTitle);
		Assert.Equal(0, ben.Folder(OlDefaultFolders.olFolderCalendar).Items.Count);
	}

	/// <summary>A series as Outlook holds it: location, pattern and exceptions.</summary>
	private static string Series(AppointmentItem item)
	{
		// Location is empty until set, so the text then starts with a space; exceptions are listed
		// in the order they were recorded.
		RecurrencePattern pattern = item.GetRecurrencePattern();
		return item.Location + " " + pattern.RecurrenceType + " " + pattern.DayOfWeekMask + " " + pattern.Occurrences + " "
			+ string.Join(",", Enumerable.Range(1, pattern.Exceptions.Count).Select(i => pattern.Exceptions.Item(i)).Select(e => e.Deleted ? "deleted" : e.AppointmentItem.Subject));
	}

	[Fact]
	public void AColleaguesSeriesKeepsItsPatternAndExceptionsBothWays()
	{
		Client anna = new Client(remote, "anna", "secret");
		AppointmentItem standup = (AppointmentItem)Add(anna.Folder(OlDefaultFolders.olFolderCalendar), OlItemType.olAppointmentItem, "Standup");
		RecurrencePattern pattern = standup.GetRecurrencePattern();
		pattern.RecurrenceType = OlRecurrenceType.olRecursWeekly;
		pattern.Interval = 1;
		pattern.DayOfWeekMask = OlDaysOfWeek.olMonday;
		pattern.PatternStartDate = standup.Start.Date;
		pattern.Occurrences = 10;
		// Ten weekly occurrences span nine weeks, and nine weeks are 63 days, so count and end
		// date agree.
		pattern.PatternEndDate = standup.Start.Date.AddDays(63);
		standup.Save();
		AppointmentItem moved = pattern.GetOccurrence(standup.Start.AddDays(7));
		moved.Subject = "Standup, moved";
		moved.Save();
		// Deleting the occurrence two weeks on records a deleted exception.
		pattern.GetOccurrence(standup.Start.AddDays(14)).Delete();
		anna.Pass();
		Client ben = new Client(remote, "ben", "pass");
		ben.Pass();
		// ben's subfolder for anna is named "Adams,Anna".
		AppointmentItem copy = (AppointmentItem)ben.Folder(OlDefaultFolders.olFolderCalendar, "Adams,Anna").Items.Item(1);
		Assert.Equal(" olRecursWeekly olMonday 10 Standup, moved,deleted", Series(copy));
		// The group calendar copy carries the same pattern and exceptions under a subject prefixed
		// with anna's folder name in brackets.
		Assert.Equal(Series(copy), Series((AppointmentItem)ben.Folder(OlDefaultFolders.olFolderCalendar, "Group Calendar").Items.Find("[Subject] = '[Adams,Anna] Standup'")));

		copy.Location = "Room 2";
		copy.Save();
		ben.Pass();
		// ben's location edit went to anna's record with both exception rows kept.
		Assert.Equal(2, server.GetDBAppointmentItems((long)server.GetDBUserID("anna")).Tables["Exceptions"].Rows.Count);
		anna.Pass();
		// anna's pass brings Room 2 into her own series and keeps its pattern and both exceptions.
		Assert.Equal("Room 2 olRecursWeekly olMonday 10 Standup, moved,deleted", Series((AppointmentItem)anna.Folder(OlDefaultFolders.olFolderCalendar).Items.Item(1)));
	}

	[Fact]
	public void GroupCalendarHoldsOwnAndColleagueAppointments()
	{
		BenWithItems();
		Client anna = new Client(remote, "anna", "secret");
		Add(anna.Folder(OlDefaultFolders.olFolderCalendar), OlItemType.olAppointmentItem, "Review");
		anna.Pass();
		// Group calendar subjects are prefixed with the owner's folder name in brackets, for
		// anna's own item and for ben's alike.
		Assert.Equal(new[] { "[Adams,Anna] Review", "[Brown,Ben] Planning" }, Subjects(anna.Folder(OlDefaultFolders.olFolderCalendar, "Group Calendar")));
	}

	[Fact]
	public void LaterPassesKeepFoldersCurrentWithoutDuplicates()
	{
		Client ben = BenWithItems();
		Client anna = new Client(remote, "anna", "secret");
		anna.Pass();
		// ben adds an item and renames another, and anna then runs two passes.
		Add(ben.Folder(OlDefaultFolders.olFolderCalendar), OlItemType.olAppointmentItem, "Retro");
		StoreItem budget = (StoreItem)ben.Folder(OlDefaultFolders.olFolderTasks).Items.Item(1);
		budget.Subject = "Budget 2";
		budget.Save();
		ben.Pass();
		anna.Pass();
		anna.Pass();
		// Each subject appears only once after the second pass, and the renamed task replaces the
		// old one rather than joining it.
		Assert.Equal(new[] { "Planning", "Retro" }, Subjects(anna.Folder(OlDefaultFolders.olFolderCalendar, "Brown,Ben")));
		Assert.Equal(new[] { "[Brown,Ben] Planning", "[Brown,Ben] Retro" }, Subjects(anna.Folder(OlDefaultFolders.olFolderCalendar, "Group Calendar")));
		Assert.Equal(new[] { "Budget 2" }, Subjects(anna.Folder(OlDefaultFolders.olFolderTasks, "Brown,Ben")));
	}
}
