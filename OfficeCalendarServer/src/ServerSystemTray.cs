using System;
using System.Windows.Forms;

namespace OfficeCalendarServer
{
	/// <summary>
	/// Starts the server: the console window and its tray icon.
	/// </summary>
	public class ServerSystemTray
	{
		public static NotifyIcon WSNotifyIcon;
		private static FrmServerComponent FrmServer;

		[STAThread]
		static void Main()
		{
			FrmServer = new FrmServerComponent();

			WSNotifyIcon = new NotifyIcon();
			WSNotifyIcon.Icon = FrmServer.Icon;
			WSNotifyIcon.Text = "OfficeCalendar Server";
			WSNotifyIcon.Click += new EventHandler(WSNotifyIcon_Click);
			WSNotifyIcon.Visible = true;

			Application.Run(FrmServer);
		}

		//Brings back the console that closing or minimizing hid
		private static void WSNotifyIcon_Click(object sender, EventArgs e)
		{
			FrmServer.Show();
			FrmServer.WindowState = FormWindowState.Normal;
			FrmServer.Activate();
		}
	}
}
