/*
 * The client's start. It reads the server machine, port and interval (minutes) from
 * c:\ocalclient\configclient.xml, reaches RemoteSingleton over TCP remoting, signs the user in
 * (the saved AppSettings, else the sign-in window, asked again after a wrong password) and saves
 * the sign-in, the password only when "save password" is ticked. Then it runs one sync pass at
 * once and one every interval until Exit is chosen on the tray icon.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
using System.Xml;
using OfficeCalendarDataLibrary;

namespace TeamOutlookCalendar
{
	public class ClientSystemTray
	{
		private static ClsSync sync;

		[STAThread]
		public static void Main()
		{
			XmlDocument config = new XmlDocument();
			config.Load("c:\\ocalclient\\configclient.xml");
			string[] values = config.DocumentElement.InnerText.Split(',');
			ChannelServices.RegisterChannel(new TcpChannel(), false);
			RemoteSingleton remote = (RemoteSingleton)Activator.GetObject(typeof(RemoteSingleton),
				"tcp://" + values[0] + ":" + values[1] + "/OfficeCalendarServer");

			AppSettings settings = new AppSettings();
			settings.LoadAppSettings();
			long userID;
			while (true)
			{
				if (!string.IsNullOrEmpty(settings.Username) && !string.IsNullOrEmpty(settings.Password))
				{
					if (remote.AuthenticateUser(settings.Username, settings.Password, out userID)) break;
					MessageBox.Show("The user name or password is wrong.", "Sign in");
				}
				if (new FrmLogin(settings).ShowDialog() != DialogResult.OK) return;
			}
			Directory.CreateDirectory(Path.Combine(Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OfficeCalendar"), "settings"));
			settings.SaveAppSettings();

			sync = new ClsSync(remote, settings.Username, userID);
			NotifyIcon trayIcon = new NotifyIcon();
			trayIcon.Icon = SystemIcons.Application;
			trayIcon.Text = "Team Outlook Calendar";
			trayIcon.ContextMenu = new ContextMenu(new MenuItem[] {
				new MenuItem("Exit", delegate { trayIcon.Visible = false; Application.Exit(); }) });
			trayIcon.Visible = true;
			Timer timer = new Timer();
			timer.Interval = Convert.ToInt32(values[2]) * 60000;
			timer.Tick += delegate { Pass(); };
			Pass();
			timer.Start();
			Application.Run();
		}

		private static void Pass()
		{
			try
			{
				sync.Run();
			}
			catch (Exception passException)
			{
				MessageBox.Show(passException.Message, "Sync");
			}
		}
	}
}
