/*
 * Drives the server console end to end and checks what it does to the database, the XML settings
 * files and the open forms. Before each test the constructor resets the database file, the config
 * files and the dialog-answering timer. Dispose closes the forms and the channel and restores
 * PortConfig.xml. Tests call Start to open a console, then act on its controls with helpers such
 * as Click, Login, Select and Tick, while Answer handles each modal dialog those actions open. The
 * db field reaches the same database directly, to seed users and check results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;
using System.Xml;
using OfficeCalendarDataLibrary;
using OfficeCalendarServer;
using Xunit;

// The server console's jobs, clicked through FrmServerComponent as ServerSystemTray
// starts it, on port 18031 over a fresh database. The console serves the well-known singleton
// RemoteSingleton, which reads /ConfigServer.xml once per process, so each test makes its fresh
// database at the one path of the run. The dialogs and MessageBoxes that a job opens run their own
// message loop, in which a timer answers them: MessageBoxes are recorded and answered Yes, other
// dialogs are handed to the answers the test queued.
public class ServerTests : IDisposable
{
	/// <summary>
	/// The process ID in the path keeps concurrent runs apart; within one run every test reuses
	/// this path.
	/// </summary>
	private static readonly string Db = Path.Combine(Path.GetTempPath(), "offcalserver" + System.Diagnostics.Process.GetCurrentProcess().Id, "offcal.mdb");
	/// <summary>
	/// Kept so that Dispose can put back the PortConfig.xml that was there before, or delete the
	/// file if there was none.
	/// </summary>
	private readonly string portConfig = File.Exists("/PortConfig.xml") ? File.ReadAllText("/PortConfig.xml") : null;
	/// <summary>
	/// A WinForms Timer ticks inside any running message loop on its thread, including a modal
	/// dialog's, so it can poll for dialogs every 50 ms.
	/// </summary>
	private readonly Timer timer = new Timer { Interval = 50 };
	/// <summary>
	/// Forms already given an answer; Add returns false for them, so a dialog still open on the
	/// next tick is not answered twice.
	/// </summary>
	private readonly HashSet<Form> answered = new HashSet<Form>();
	/// <summary>
	/// Answers for dialogs other than MessageBoxes, used in the order those dialogs open; tests
	/// assert the queue is empty to prove each one was used.
	/// </summary>
	private readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
	/// <summary>
	/// Text of every MessageBox shown, plus the message of any exception thrown while answering a
	/// dialog.
	/// </summary>
	private readonly List<string> messages = new List<string>();
	/// <summary>
	/// A second RemoteSingleton over the same database, used to seed and inspect data behind the
	/// console.
	/// </summary>
	private readonly RemoteSingleton db;
	private FrmServerComponent console;

	public ServerTests()
	{
		// Stopping first clears any forms or channel left open by an earlier test in the process.
		Stop();
		Directory.CreateDirectory(Path.GetDirectoryName(Db));
		// The side files go too, so nothing from an earlier test carries into the new database.
		foreach (string file in new[] { Db, Db + "-wal", Db + "-shm", Db + "-journal" })
			File.Delete(file);
		// The schema script is copied beside the database path under the same base name.
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "database", "offcal.sql"), Path.ChangeExtension(Db, ".sql"), true);
		TestDatabase.WriteConfigServer(ConnString);
		// The console listens on 18031, away from the 1802 it writes when the setting is empty.
		File.WriteAllText("/PortConfig.xml", "<?xml version=\"1.0\"?><Port>18031</Port>");
		// Created only after ConfigServer.xml points at the fresh database.
		db = new RemoteSingleton();
		timer.Tick += Answer;
		timer.Start();
	}

	public void Dispose()
	{
		timer.Dispose();
		Stop();
		if (portConfig == null)
			File.Delete("/PortConfig.xml");
		else
			File.WriteAllText("/PortConfig.xml", portConfig);
	}

	[Fact]
	public void StartRegistersTheDemoWritesEmptySettingsAndListsUsers()
	{
		// An empty Port element makes the console fall back to 1802 and write that value back.
		File.WriteAllText("/PortConfig.xml", "<?xml version=\"1.0\"?><Port></Port>");
		Start();
		Assert.Equal("OfficeCalendar on  " + Environment.MachineName.ToLower(), console.Text);
		Assert.Empty(Application.OpenForms.OfType<FrmSplash>());
		Assert.Equal("1802", Setting("/PortConfig.xml"));
		// Starting over an empty licence table stores a new 15-character demo code.
		Assert.Equal(15, StoredCode().Length);
		Assert.Equal("Demo Expires: " + DateTime.Today.AddDays(15).ToShortDateString(), Find<Label>("lblLicenseLabel").Text + " " + Find<Label>("lblLicenseData").Text);
		Assert.Empty(Users());
		// With no users yet, neither the login panel nor the keycode error panel is shown.
		Assert.False(console.pnluserlogin.Visible || Find<Panel>("pnlKeycodeError").Visible);

		// Started again over the users added since, with an empty ConfigServer.xml
		Stop();
		// Users are added while the console is stopped, so the restart lists them.
		TestDatabase.AddTwoUsers(db);
		File.WriteAllText("/ConfigServer.xml", "<?xml version=\"1.0\"?><ConnectionString></ConnectionString>");
		Start();
		// The empty connection string is replaced by the Jet default under the application's
		// database folder.
		Assert.Equal(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Application.StartupPath + @"\database\offcal.mdb", Setting("/ConfigServer.xml"));
		Assert.Equal(new[] { "anna Anna Adams", "ben Ben Brown" }, Users());
		Assert.Empty(messages);
	}

	[Fact]
	public void InvalidLicenceShowsTheKeycodePanelAndStopsAndItsEnterTakesTheStoredCode()
	{
		Start();
		string code = StoredCode();
		Stop();
		// The stored demo code with another licence type
		TestDatabase.Sql(Db, "Update Tbl_License set LicenseCode = '" + code.Substring(0, 7) + "X" + code.Substring(8) + "'");
		Start();
		Panel panel = Find<Panel>("pnlKeycodeError");
		Assert.True(panel.Visible);
		Assert.Equal(Environment.MachineName + " NONE", Find<TextBox>("txtCodeErrorMachineName").Text + " " + Find<TextBox>("txtCodeErrorCurrentCode").Text);
		// A code that fails the check is removed from the table, and the console then publishes no
		// Server and opens no TCP channel.
		Assert.Null(StoredCode());
		Assert.Null(FrmServerComponent.Server);
		Assert.Null(ChannelServices.GetChannel("tcp"));

		Find<TextBox>("txtCodeErrorNewCode").Text = code;
		// Entering the stored code puts it back, hides the panel and starts serving, so Server now
		// answers GetAllUserList.
		Click("btnKeycodeErrorEnter");
		Assert.False(panel.Visible);
		Assert.Equal(code, StoredCode());
		Assert.Empty(FrmServerComponent.Server.GetAllUserList());
		Assert.Equal(new[] { "The keycode entered is correct. The OfficeCalendar demo expiration date has been updated." }, messages);
	}

	[Fact]
	public void KeycodePanelShowsTheStoredCodeThatFailsTheCheck()
	{
		Start();
		// The first 14 of the 15 characters make a code that fails the check, yet it is still
		// shown as the current code, where the altered type shows NONE.
		string shortened = StoredCode().Substring(0, 14);
		Stop();
		TestDatabase.Sql(Db, "Update Tbl_License set LicenseCode = '" + shortened + "'");
		Start();
		Assert.True(Find<Panel>("pnlKeycodeError").Visible);
		Assert.Equal(shortened, Find<TextBox>("txtCodeErrorCurrentCode").Text);
		// The stopped console is resized without failing.
		Raise(console, "OnSizeChanged", EventArgs.Empty);
	}

	[Fact]
	public void LoginPanelLetsOnlyAnAdminIn()
	{
		TestDatabase.AddTwoUsers(db);
		Start();
		// Once users exist, the console starts behind the login panel.
		Assert.True(console.pnluserlogin.Visible);
		// Each failed attempt below shows one MessageBox, which is answered Yes, and the panel
		// stays up; ben, with his correct password, is refused as not an administrator.
		Login("", "");
		Login("anna", " ");
		Login("anna", "wrong");
		Login("ben", "pass");
		Assert.True(console.pnluserlogin.Visible);
		Login("anna", "secret");
		Assert.False(console.pnluserlogin.Visible);
		Assert.Equal(new[] { "Username cannot be blank", "Password cannot be blank", "Incorrect login or password",
			"Entered User is not a valid OfficeCalendar Administrator." }, messages);
	}

	[Fact]
	public void AddsTheFirstUserAsAdminSavesRightsBothWaysAndStaysOpen()
	{
		Start();
		string admin = null;
		// The first dialog is set to stay open, so after its Save the add dialog opens again and
		// takes the second queued answer.
		answers.Enqueue(f => { admin = AdminBox(f); FillUser(f, "anna", "Anna", "Adams", "secret"); Check(f, "ChkStayOpen", true); Save(f); });
		answers.Enqueue(f => { admin += " / " + AdminBox(f); FillUser(f, "ben", "Ben", "Brown", "pass"); Check(f, "ChkUserWrite", true); Check(f, "ChkOtherRead", false); Save(f); });
		Click("btnAddNew");
		Assert.Empty(messages);
		Assert.Empty(answers);
		// The admin box is checked and disabled for the first user, and unchecked and enabled for
		// the second.
		Assert.Equal("True False / False True", admin);
		Assert.Equal(new[] { "anna Anna Adams", "ben Ben Brown" }, Users());
		Assert.Equal("1 0", db.GetUserInfo("anna").UserType + " " + db.GetUserInfo("ben").UserType);

		// Ben's rights on Anna's folders come from his own boxes, hers on his from the other users' boxes
		ClsRights benOnAnna = Rights("ben", "anna"), annaOnBen = Rights("anna", "ben");
		Assert.Equal("True True False", benOnAnna.ContactRead + " " + benOnAnna.AppointmentWrite + " " + benOnAnna.TaskDelete);
		// ChkOtherRead cleared on Ben's form leaves Anna with no read right on his contacts.
		Assert.Equal("False False", annaOnBen.ContactRead + " " + annaOnBen.TaskWrite);
	}

	[Fact]
	public void EditsTheSelectedUser()
	{
		TestDatabase.AddTwoUsers(db);
		Start();
		Login("anna", "secret");
		// Index 1 is ben, because the list runs anna, then ben.
		Select(1);
		string shown = null;
		answers.Enqueue(f =>
		{
			shown = string.Join(" ", new[] { "TxtUserName", "TxtFirstName", "TxtPassword" }.Select(name => Find<TextBox>(f, name).Text)) + " " + AdminBox(f);
			Find<TextBox>(f, "TxtFirstName").Text = "Benjamin";
			Find<TextBox>(f, "TxtPassword").Text = "newpass";
			Check(f, "ChkIsAdmin", true);
			Save(f);
		});
		Click("btnEdit");
		// The edit dialog opens filled with Ben's stored name and password, with the admin box
		// unchecked but enabled.
		Assert.Equal("ben Ben pass False True", shown);
		Assert.Equal(new[] { "anna Anna Adams", "ben Benjamin Brown" }, Users());
		ClsUser ben = db.GetUserInfo("ben");
		Assert.Equal("Benjamin newpass 1", ben.FirstName + " " + ben.Pass + " " + ben.UserType);
		Assert.Empty(messages);
	}

	[Fact]
	public void DeletesTheSelectedUserOnConfirm()
	{
		TestDatabase.AddTwoUsers(db);
		Start();
		Login("anna", "secret");
		Select(1);
		// Answer says Yes to the confirm MessageBox, so the delete goes through.
		Click("btnDelete");
		Assert.Equal(new[] { "Are you sure want to delete the selected user.Confirming the same will delete the user permanently from the database." }, messages);
		Assert.Equal(new[] { "anna Anna Adams" }, Users());
		Assert.Equal("anna", db.GetAllUserList().Cast<ClsUser>().Single().UserName);
		// The rights grid empties once Anna's only colleague is gone.
		Assert.Equal(0, GridRows());
	}

	[Fact]
	public void TickingARightInTheGridSavesIt()
	{
		TestDatabase.AddTwoUsers(db);
		Start();
		Login("anna", "secret");
		DataGrid grid = Find<DataGrid>("GrdUser");
		// Three rows, one for each folder type of Anna's one colleague.
		Assert.Equal(3, GridRows());
		// Columns run user, folder type, then the read and write boxes; both boxes start True on
		// the Calendars row.
		Assert.Equal("ben Calendars True True", grid[0, 0] + " " + grid[0, 1] + " " + grid[0, 2] + " " + grid[0, 3]);
		// Each tick flips one box and saves it: column 3 of the Calendars row clears
		// AppointmentWrite, column 2 of the Tasks row clears TaskRead, and the other rights stay
		// True.
		Tick(grid, 0, 3);
		Tick(grid, 2, 2);
		ClsRights annaOnBen = Rights("anna", "ben");
		Assert.Equal("False True True False True", annaOnBen.AppointmentWrite + " " + annaOnBen.AppointmentRead + " " + annaOnBen.ContactWrite
			+ " " + annaOnBen.TaskRead + " " + annaOnBen.TaskWrite);
		Assert.Empty(messages);
	}

	[Fact]
	public void DatabaseButtonShowsAndChangesTheConnectionString()
	{
		Start();
		Click("BtnConfigure");
		// This dialog is not modal, so Answer leaves it alone and it is taken from the open forms
		// instead.
		FrmConfigure form = Application.OpenForms.OfType<FrmConfigure>().Single();
		TextBox text = Find<TextBox>(form, "TxtConnString");
		Assert.Equal(ConnString, text.Text);
		text.Text = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\other\offcal.mdb";
		Find<Button>(form, "BtnSave").PerformClick();
		Assert.True(form.IsDisposed);
		Assert.Equal(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\other\offcal.mdb", Setting("/ConfigServer.xml"));
	}

	[Fact]
	public void PortButtonShowsAndChangesThePortInNumbersOnly()
	{
		Start();
		Click("BtnSetPortNo");
		FrmPortConfigure form = Application.OpenForms.OfType<FrmPortConfigure>().Single();
		TextBox port = Find<TextBox>(form, "TxtPortNo");
		Assert.Equal("18031", port.Text);
		// OnKeyPress is raised directly so that the box's own filter sets Handled: the letter is
		// swallowed and the digit passes.
		KeyPressEventArgs letter = new KeyPressEventArgs('x'), digit = new KeyPressEventArgs('5');
		Raise(port, "OnKeyPress", letter);
		Raise(port, "OnKeyPress", digit);
		Assert.Equal("True False", letter.Handled + " " + digit.Handled);

		// Setting Text skips the key filter, so Save itself must reject the letter o and leave the
		// file at 18031.
		port.Text = "18o32";
		Find<Button>(form, "BtnSave").PerformClick();
		Assert.Equal(new[] { "The port must be a number." }, messages);
		Assert.Equal("18031", Setting("/PortConfig.xml"));
		port.Text = "18032";
		Find<Button>(form, "BtnSave").PerformClick();
		Assert.True(form.IsDisposed);
		Assert.Equal("18032", Setting("/PortConfig.xml"));
	}

	[Fact]
	public void EnterCodeRefusesAWrongCodeAndTakesTheStoredDemoCode()
	{
		Start();
		string code = StoredCode();
		// Each pass queues its answer before the click, because the dialog opens modally inside
		// Click.
		foreach (string entered in new[] { "NOTALICENCE1234", code })
		{
			answers.Enqueue(f => { Find<TextBox>(f, "TxtLicenseCode").Text = entered; Find<Button>(f, "BtnOK").PerformClick(); });
			Click("BtnRegister");
		}
		Assert.Equal(new[] { "Invalid license keycode entered.", "The keycode entered is correct. The OfficeCalendar demo expiration date has been updated." }, messages);
		Assert.Equal(code, StoredCode());
		Assert.Equal("Demo Expires: " + DateTime.Today.AddDays(15).ToShortDateString(), Find<Label>("lblLicenseLabel").Text + " " + Find<Label>("lblLicenseData").Text);
	}

	[Fact]
	public void CloseAndMinimizeHideToTheTrayAndStopAndExitEnds()
	{
		List<string> seen = new List<string>();
		// NotifyIcon.OnClick is protected, so reflection stands in for a click on the tray icon.
		Action trayClick = () => typeof(NotifyIcon).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ServerSystemTray.WSNotifyIcon, new object[] { EventArgs.Empty });
		// Each stepper tick runs one step on the single open console: close it, click the tray,
		// minimize it, restore it and click the tray, then press Stop and Exit.
		Queue<Action<FrmServerComponent>> steps = new Queue<Action<FrmServerComponent>>(new Action<FrmServerComponent>[]
		{
			f => f.Close(),
			f => { seen.Add("closed " + f.Visible); trayClick(); },
			f => { seen.Add("tray " + f.Visible); f.WindowState = FormWindowState.Minimized; Hidden(f, true); },
			f => { seen.Add("minimized " + f.Visible); Hidden(f, false); trayClick(); },
			f => { seen.Add("tray " + f.Visible + " " + ServerSystemTray.WSNotifyIcon.Visible); Find<Button>(f, "BtnClose").PerformClick(); },
		});
		// 200 ms gives the console time to react to each step before the next step reads Visible.
		using (Timer stepper = new Timer { Interval = 200 })
		{
			// A step that fails to end the loop leaves none for the next tick, which ends it
			stepper.Tick += (s, e) => { if (steps.Count > 0) steps.Dequeue()(Application.OpenForms.OfType<FrmServerComponent>().Single()); else Application.ExitThread(); };
			stepper.Start();
			// Main runs the message loop until Stop and Exit ends it
			typeof(ServerSystemTray).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		}
		// Closing or minimizing hides the console, a tray click shows it again, and the tray icon
		// stays shown until Stop and Exit.
		Assert.Equal(new[] { "closed False", "tray True", "minimized False", "tray True True" }, seen);
		Assert.False(ServerSystemTray.WSNotifyIcon.Visible);
		Assert.Empty(Application.OpenForms);
		Assert.Empty(messages);
	}

	/// <summary>
	/// Xlib entry points that Hidden uses to set the window state property directly.
	/// </summary>
	[DllImport("libX11")] private static extern IntPtr XOpenDisplay(IntPtr name);
	[DllImport("libX11")] private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
	[DllImport("libX11")] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
	[DllImport("libX11")] private static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format, int mode, IntPtr[] data, int count);
	[DllImport("libX11")] private static extern int XCloseDisplay(IntPtr display);

	// Xvfb runs no window manager; this does its part in minimizing and restoring, marking the window hidden or not
	private static void Hidden(Form form, bool hidden)
	{
		// A null name opens the display given by the DISPLAY environment variable.
		IntPtr display = XOpenDisplay(IntPtr.Zero), root, frame, children;
		int count;
		// The parent returned here is the frame when one wraps the window; the property goes on
		// that top-level window.
		XQueryTree(display, form.Handle, out root, out frame, out children, out count);
		IntPtr[] state = { XInternAtom(display, "_NET_WM_STATE_HIDDEN", false) };
		// Mode 0 replaces the property, so with hidden false a count of 0 writes an empty state
		// list, which clears the hidden mark.
		XChangeProperty(display, frame == root ? form.Handle : frame, XInternAtom(display, "_NET_WM_STATE", false), XInternAtom(display, "ATOM", false), 32, 0, state, hidden ? 1 : 0);
		XCloseDisplay(display);
	}

	private static string ConnString
	{
		// Slashes become backslashes so that the string matches what the console shows and saves.
		get { return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Db.Replace('/', '\\'); }
	}

	private void Start()
	{
		// Show does not block, so the test goes on with the new console open.
		console = new FrmServerComponent();
		console.Show();
	}

	// Ends the console and its channel, which only the end of the process ends in the program
	private void Stop()
	{
		// The open forms are copied first, since disposing them changes Application.OpenForms
		// during the loop.
		foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
			form.Dispose();
		// Unregistering frees the TCP port so that the next Start can listen on it again.
		IChannel tcp = ChannelServices.GetChannel("tcp");
		if (tcp != null)
			ChannelServices.UnregisterChannel(tcp);
	}

	private void Answer(object sender, EventArgs e)
	{
		// Only modal forms not yet answered are taken, and the list is copied because answering
		// can close forms.
		foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && answered.Add(f)).ToList())
		{
			Action<Form> answer;
			// A MessageBox runs as the internal MessageBoxForm, whose text is read from its
			// private msgbox_text field.
			if (form.GetType().Name == "MessageBoxForm")
			{
				messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
				answer = f => f.DialogResult = DialogResult.Yes;
			}
			else
				answer = answers.Count > 0 ? answers.Dequeue() : f => { throw new Exception("Unexpected dialog " + f.Text); };
			// BeginInvoke defers the answer until this tick returns, so it runs in the dialog's
			// own loop instead of inside the timer handler.
			form.BeginInvoke(new Action(() =>
			{
				try { answer(form); }
				catch (Exception ex) { messages.Add(ex.Message); form.DialogResult = DialogResult.Cancel; }
			}));
		}
	}

	// The rights of a user on the other's folders
	private ClsRights Rights(string user, string other)
	{
		return db.GetUserRights(db.GetDBUserID(user), db.GetDBUserID(other));
	}

	private void Login(string user, string password)
	{
		console.TxtLogin.Text = user;
		console.TxtUserPassword.Text = password;
		Click("BtnLogin");
	}

	private void Select(int index)
	{
		ListViewItem item = Find<ListView>("LstViewUser").Items[index];
		item.Selected = true;
		// Both flags are set so the item counts as chosen, as it would after a real click.
		item.Focused = true;
	}

	// A click on the selected cell ticks its box (in Mono a click on another cell only selects it)
	private static void Tick(DataGrid grid, int row, int column)
	{
		grid.CurrentCell = new DataGridCell(row, column);
		// The click lands in the middle of the cell's bounds, so the grid resolves it to that same
		// cell.
		Rectangle cell = grid.GetCellBounds(row, column);
		MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
		Raise(grid, "OnMouseDown", click);
		Raise(grid, "OnMouseUp", click);
	}

	private static void Raise(Control control, string method, EventArgs e)
	{
		// The protected On methods are reached by reflection, raising each event as the control
		// itself would.
		typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
	}

	private static void FillUser(Form form, params string[] values)
	{
		// values must follow this order: user name, first name, last name, password.
		string[] names = { "TxtUserName", "TxtFirstName", "TxtLastName", "TxtPassword" };
		for (int i = 0; i < names.Length; i++)
			Find<TextBox>(form, names[i]).Text = values[i];
	}

	private static string AdminBox(Form form)
	{
		CheckBox box = Find<CheckBox>(form, "ChkIsAdmin");
		// Gives, for example, "True False" for a checked, disabled box.
		return box.Checked + " " + box.Enabled;
	}

	private static void Check(Form form, string name, bool value)
	{
		Find<CheckBox>(form, name).Checked = value;
	}

	private static void Save(Form form)
	{
		Find<Button>(form, "BtnSave").PerformClick();
	}

	private void Click(string button)
	{
		Find<Button>(button).PerformClick();
	}

	private T Find<T>(string name) where T : Control
	{
		return Find<T>(console, name);
	}

	private static T Find<T>(Control parent, string name) where T : Control
	{
		// Searches every nested control; Single throws if the name is missing or matches more than
		// once.
		return (T)parent.Controls.Find(name, true).Single();
	}

	private string[] Users()
	{
		// Each entry is the user name followed by the first subitem, for example "anna Anna
		// Adams".
		return Find<ListView>("LstViewUser").Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToArray();
	}

	private int GridRows()
	{
		DataGrid grid = Find<DataGrid>("GrdUser");
		// Counts the rows of the table that the grid's DataMember selects in its DataSet.
		return ((System.Data.DataSet)grid.DataSource).Tables[grid.DataMember].Rows.Count;
	}

	private static string Setting(string file)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(file);
		// Each settings file holds one value in its root element, so that element's inner text is
		// the value.
		return doc.DocumentElement.InnerText;
	}

	private static string StoredCode()
	{
		// The as cast gives null when the table holds no code, as after a failed licence check.
		return TestDatabase.Sql(Db, "Select LicenseCode from Tbl_License") as string;
	}
}
