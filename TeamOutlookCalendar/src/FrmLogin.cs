/*
 * The sign-in window: user name, password and "save password". OK puts the three values into the
 * AppSettings it was given and closes with DialogResult.OK; Cancel closes with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TeamOutlookCalendar
{
	public class FrmLogin : Form
	{
		private AppSettings settings;
		/// <summary>
		/// The inputs are fields so that BtnOK_Click can read them; the labels are locals because
		/// nothing reads them afterwards.
		/// </summary>
		private TextBox TxtUserName = new TextBox();
		private TextBox TxtPassword = new TextBox();
		private CheckBox ChkSavePassword = new CheckBox();
		private Button BtnOK = new Button();
		private Button BtnCancel = new Button();

		public FrmLogin(AppSettings settings)
		{
			this.settings = settings;
			Text = "Team Outlook Calendar - Sign in";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(280, 140);
			Label LblUserName = new Label();
			LblUserName.Text = "User name";
			LblUserName.SetBounds(10, 13, 80, 20);
			Label LblPassword = new Label();
			LblPassword.Text = "Password";
			LblPassword.SetBounds(10, 43, 80, 20);
			TxtUserName.SetBounds(95, 10, 175, 20);
			// The user name is filled from settings, but the password box always starts empty, so
			// after a saved password is refused the user has to type it again.
			TxtUserName.Text = settings.Username;
			TxtPassword.SetBounds(95, 40, 175, 20);
			TxtPassword.PasswordChar = '*';
			ChkSavePassword.SetBounds(95, 68, 175, 20);
			ChkSavePassword.Text = "Save password";
			ChkSavePassword.Checked = settings.SavePassword;
			BtnOK.SetBounds(95, 105, 80, 25);
			BtnOK.Text = "OK";
			BtnOK.Click += new EventHandler(BtnOK_Click);
			BtnCancel.SetBounds(190, 105, 80, 25);
			BtnCancel.Text = "Cancel";
			// The Cancel button closes the modal dialog through its DialogResult, with no handler;
			// CancelButton maps Escape to it and AcceptButton maps Enter to OK.
			BtnCancel.DialogResult = DialogResult.Cancel;
			AcceptButton = BtnOK;
			CancelButton = BtnCancel;
			Controls.AddRange(new Control[] { LblUserName, TxtUserName, LblPassword, TxtPassword, ChkSavePassword, BtnOK, BtnCancel });
		}

		private void BtnOK_Click(object sender, EventArgs e)
		{
			settings.Username = TxtUserName.Text;
			settings.Password = TxtPassword.Text;
			settings.SavePassword = ChkSavePassword.Checked;
			// Setting DialogResult closes the modal form, and ShowDialog returns OK to Main's
			// loop, which signs in with these values or reopens the window when the password is
			// empty.
			DialogResult = DialogResult.OK;
		}
	}
}
