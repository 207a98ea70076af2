/*
 * One dialog both adds and edits a user, and the constructor picks the mode by whether a ClsUser
 * is passed. In edit mode it hides the two rights groups and the stay-open box and shrinks the
 * form. On Save all four trimmed fields must be non-blank. Add mode then asks the server about
 * duplicates, registers the user, looks up the new ID and applies six rights flags plus the admin
 * flag, while edit mode sends only the names, password and admin flag. Success sets DialogResult
 * to OK; a server exception is shown and the dialog stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using OfficeCalendarDataLibrary;

namespace OfficeCalendarServer
{
	/// <summary>
	/// Adds a user with default rights both ways, or edits a user's names, password and admin flag.
	/// </summary>
	public class FrmNewUser : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblUserName;
		private System.Windows.Forms.TextBox TxtUserName;
		private System.Windows.Forms.Label lblFirstName;
		private System.Windows.Forms.TextBox TxtFirstName;
		private System.Windows.Forms.Label lblLastName;
		private System.Windows.Forms.TextBox TxtLastName;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox TxtPassword;
		private System.Windows.Forms.CheckBox ChkIsAdmin;
		private System.Windows.Forms.CheckBox ChkUserRead;
		private System.Windows.Forms.CheckBox ChkUserWrite;
		private System.Windows.Forms.CheckBox ChkUserDelete;
		private System.Windows.Forms.GroupBox GrpUserRights;
		private System.Windows.Forms.CheckBox ChkOtherRead;
		private System.Windows.Forms.CheckBox ChkOtherWrite;
		private System.Windows.Forms.CheckBox ChkOtherDelete;
		private System.Windows.Forms.GroupBox GrpOtherRights;
		private System.Windows.Forms.CheckBox ChkStayOpen;
		private System.Windows.Forms.Button BtnSave;
		private System.Windows.Forms.Button BtnCancel;

		/// <summary>
		/// Null in add mode; in edit mode its UserName identifies the record to update and is never
		/// changed.
		/// </summary>
		private ClsUser objUser;
		/// <summary>
		/// Set only after a successful add; edit mode always leaves it false.
		/// </summary>
		private bool stayOpen = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//A null user adds a new one; otherwise the given user is edited
		public FrmNewUser(ClsUser user)
		{
			InitializeComponent();
			objUser = user;
			if (objUser != null)
			{
				this.Text = "Edit User";
				TxtUserName.Text = objUser.UserName;
				TxtUserName.ReadOnly = true;
				TxtFirstName.Text = objUser.FirstName;
				TxtLastName.Text = objUser.LastName;
				TxtPassword.Text = objUser.Pass;
				// UserType "1" marks an administrator, and BtnSave_Click sends the flag back as 1
				// or 0.
				ChkIsAdmin.Checked = (objUser.UserType == "1");
				GrpUserRights.Visible = false;
				GrpOtherRights.Visible = false;
				ChkStayOpen.Visible = false;
				// The buttons move up to where the hidden rights group began, and the client
				// height shrinks to match, so no blank band is left.
				BtnSave.Top = GrpUserRights.Top;
				BtnCancel.Top = GrpUserRights.Top;
				this.ClientSize = new System.Drawing.Size(300, 178);
			}
		}

		/// <summary>
		/// True when the user asked to add another user after this one.
		/// </summary>
		public bool StayOpen
		{
			get { return stayOpen; }
		}

		//The first user must be an administrator
		public void DisableIsAdmin()
		{
			// Checked is set before the box is disabled, so BtnSave_Click still reads true from
			// the locked box.
			ChkIsAdmin.Checked = true;
			ChkIsAdmin.Enabled = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblUserName = new System.Windows.Forms.Label();
			this.TxtUserName = new System.Windows.Forms.TextBox();
			this.lblFirstName = new System.Windows.Forms.Label();
			this.TxtFirstName = new System.Windows.Forms.TextBox();
			this.lblLastName = new System.Windows.Forms.Label();
			this.TxtLastName = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.TxtPassword = new System.Windows.Forms.TextBox();
			this.ChkIsAdmin = new System.Windows.Forms.CheckBox();
			this.ChkUserRead = new System.Windows.Forms.CheckBox();
			this.ChkUserWrite = new System.Windows.Forms.CheckBox();
			this.ChkUserDelete = new System.Windows.Forms.CheckBox();
			this.GrpUserRights = new System.Windows.Forms.GroupBox();
			this.ChkOtherRead = new System.Windows.Forms.CheckBox();
			this.ChkOtherWrite = new System.Windows.Forms.CheckBox();
			this.ChkOtherDelete = new System.Windows.Forms.CheckBox();
			this.GrpOtherRights = new System.Windows.Forms.GroupBox();
			this.ChkStayOpen = new System.Windows.Forms.CheckBox();
			this.BtnSave = new System.Windows.Forms.Button();
			this.BtnCancel = new System.Windows.Forms.Button();
			this.GrpUserRights.SuspendLayout();
			this.GrpOtherRights.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblUserName
			// 
			this.lblUserName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblUserName.Location = new System.Drawing.Point(8, 12);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(90, 20);
			this.lblUserName.TabIndex = 0;
			this.lblUserName.Text = "User Name:";
			// 
			// TxtUserName
			// 
			this.TxtUserName.Location = new System.Drawing.Point(112, 10);
			this.TxtUserName.MaxLength = 20;
			this.TxtUserName.Name = "TxtUserName";
			this.TxtUserName.Size = new System.Drawing.Size(180, 20);
			this.TxtUserName.TabIndex = 1;
			this.TxtUserName.Text = "";
			// 
			// lblFirstName
			// 
			this.lblFirstName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblFirstName.Location = new System.Drawing.Point(8, 40);
			this.lblFirstName.Name = "lblFirstName";
			this.lblFirstName.Size = new System.Drawing.Size(90, 20);
			this.lblFirstName.TabIndex = 2;
			this.lblFirstName.Text = "First Name:";
			// 
			// TxtFirstName
			// 
			this.TxtFirstName.Location = new System.Drawing.Point(112, 38);
			this.TxtFirstName.MaxLength = 20;
			this.TxtFirstName.Name = "TxtFirstName";
			this.TxtFirstName.Size = new System.Drawing.Size(180, 20);
			this.TxtFirstName.TabIndex = 3;
			this.TxtFirstName.Text = "";
			// 
			// lblLastName
			// 
			this.lblLastName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLastName.Location = new System.Drawing.Point(8, 68);
			this.lblLastName.Name = "lblLastName";
			this.lblLastName.Size = new System.Drawing.Size(90, 20);
			this.lblLastName.TabIndex = 4;
			this.lblLastName.Text = "Last Name:";
			// 
			// TxtLastName
			// 
			this.TxtLastName.Location = new System.Drawing.Point(112, 66);
			this.TxtLastName.MaxLength = 20;
			this.TxtLastName.Name = "TxtLastName";
			this.TxtLastName.Size = new System.Drawing.Size(180, 20);
			this.TxtLastName.TabIndex = 5;
			this.TxtLastName.Text = "";
			// 
			// lblPassword
			// 
			this.lblPassword.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPassword.Location = new System.Drawing.Point(8, 96);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(90, 20);
			this.lblPassword.TabIndex = 6;
			this.lblPassword.Text = "Password:";
			// 
			// TxtPassword
			// 
			this.TxtPassword.Location = new System.Drawing.Point(112, 94);
			this.TxtPassword.MaxLength = 20;
			this.TxtPassword.Name = "TxtPassword";
			this.TxtPassword.PasswordChar = '*';
			this.TxtPassword.Size = new System.Drawing.Size(180, 20);
			this.TxtPassword.TabIndex = 7;
			this.TxtPassword.Text = "";
			// 
			// ChkIsAdmin
			// 
			this.ChkIsAdmin.Location = new System.Drawing.Point(112, 120);
			this.ChkIsAdmin.Name = "ChkIsAdmin";
			this.ChkIsAdmin.Size = new System.Drawing.Size(180, 20);
			this.ChkIsAdmin.TabIndex = 8;
			this.ChkIsAdmin.Text = "Administrator";
			// 
			// ChkUserRead
			// 
			this.ChkUserRead.Checked = true;
			this.ChkUserRead.Location = new System.Drawing.Point(12, 16);
			this.ChkUserRead.Name = "ChkUserRead";
			this.ChkUserRead.Size = new System.Drawing.Size(80, 20);
			this.ChkUserRead.TabIndex = 9;
			this.ChkUserRead.Text = "Read";
			// 
			// ChkUserWrite
			// 
			this.ChkUserWrite.Location = new System.Drawing.Point(100, 16);
			this.ChkUserWrite.Name = "ChkUserWrite";
			this.ChkUserWrite.Size = new System.Drawing.Size(80, 20);
			this.ChkUserWrite.TabIndex = 10;
			this.ChkUserWrite.Text = "Write";
			// 
			// ChkUserDelete
			// 
			this.ChkUserDelete.Location = new System.Drawing.Point(188, 16);
			this.ChkUserDelete.Name = "ChkUserDelete";
			this.ChkUserDelete.Size = new System.Drawing.Size(80, 20);
			this.ChkUserDelete.TabIndex = 11;
			this.ChkUserDelete.Text = "Delete";
			// 
			// GrpUserRights
			// 
			this.GrpUserRights.Controls.Add(this.ChkUserRead);
			this.GrpUserRights.Controls.Add(this.ChkUserWrite);
			this.GrpUserRights.Controls.Add(this.ChkUserDelete);
			this.GrpUserRights.Location = new System.Drawing.Point(8, 146);
			this.GrpUserRights.Name = "GrpUserRights";
			this.GrpUserRights.Size = new System.Drawing.Size(284, 44);
			this.GrpUserRights.TabIndex = 12;
			this.GrpUserRights.TabStop = false;
			this.GrpUserRights.Text = "This user's rights on other users' folders";
			// 
			// ChkOtherRead
			// 
			this.ChkOtherRead.Checked = true;
			this.ChkOtherRead.Location = new System.Drawing.Point(12, 16);
			this.ChkOtherRead.Name = "ChkOtherRead";
			this.ChkOtherRead.Size = new System.Drawing.Size(80, 20);
			this.ChkOtherRead.TabIndex = 13;
			this.ChkOtherRead.Text = "Read";
			// 
			// ChkOtherWrite
			// 
			this.ChkOtherWrite.Location = new System.Drawing.Point(100, 16);
			this.ChkOtherWrite.Name = "ChkOtherWrite";
			this.ChkOtherWrite.Size = new System.Drawing.Size(80, 20);
			this.ChkOtherWrite.TabIndex = 14;
			this.ChkOtherWrite.Text = "Write";
			// 
			// ChkOtherDelete
			// 
			this.ChkOtherDelete.Location = new System.Drawing.Point(188, 16);
			this.ChkOtherDelete.Name = "ChkOtherDelete";
			this.ChkOtherDelete.Size = new System.Drawing.Size(80, 20);
			this.ChkOtherDelete.TabIndex = 15;
			this.ChkOtherDelete.Text = "Delete";
			// 
			// GrpOtherRights
			// 
			this.GrpOtherRights.Controls.Add(this.ChkOtherRead);
			this.GrpOtherRights.Controls.Add(this.ChkOtherWrite);
			this.GrpOtherRights.Controls.Add(this.ChkOtherDelete);
			this.GrpOtherRights.Location = new System.Drawing.Point(8, 194);
			this.GrpOtherRights.Name = "GrpOtherRights";
			this.GrpOtherRights.Size = new System.Drawing.Size(284, 44);
			this.GrpOtherRights.TabIndex = 16;
			this.GrpOtherRights.TabStop = false;
			this.GrpOtherRights.Text = "Other users' rights on this user's folders";
			// 
			// ChkStayOpen
			// 
			this.ChkStayOpen.Location = new System.Drawing.Point(8, 244);
			this.ChkStayOpen.Name = "ChkStayOpen";
			this.ChkStayOpen.Size = new System.Drawing.Size(284, 20);
			this.ChkStayOpen.TabIndex = 17;
			this.ChkStayOpen.Text = "Add another user after saving";
			// 
			// BtnSave
			// 
			this.BtnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.BtnSave.Location = new System.Drawing.Point(136, 272);
			this.BtnSave.Name = "BtnSave";
			this.BtnSave.Size = new System.Drawing.Size(75, 23);
			this.BtnSave.TabIndex = 18;
			this.BtnSave.Text = "&Save";
			this.BtnSave.Click += new System.EventHandler(this.BtnSave_Click);
			// 
			// BtnCancel
			// 
			this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.BtnCancel.Location = new System.Drawing.Point(217, 272);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(75, 23);
			this.BtnCancel.TabIndex = 19;
			this.BtnCancel.Text = "&Cancel";
			// 
			// FrmNewUser
			// 
			this.AcceptButton = this.BtnSave;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.BtnCancel;
			this.ClientSize = new System.Drawing.Size(300, 304);
			this.Controls.Add(this.BtnCancel);
			this.Controls.Add(this.BtnSave);
			this.Controls.Add(this.ChkStayOpen);
			this.Controls.Add(this.GrpOtherRights);
			this.Controls.Add(this.GrpUserRights);
			this.Controls.Add(this.ChkIsAdmin);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.TxtPassword);
			this.Controls.Add(this.lblLastName);
			this.Controls.Add(this.TxtLastName);
			this.Controls.Add(this.lblFirstName);
			this.Controls.Add(this.TxtFirstName);
			this.Controls.Add(this.lblUserName);
			this.Controls.Add(this.TxtUserName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmNewUser";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Add New User";
			this.GrpUserRights.ResumeLayout(false);
			this.GrpOtherRights.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void BtnSave_Click(object sender, System.EventArgs e)
		{
			string username = TxtUserName.Text.Trim();
			string firstname = TxtFirstName.Text.Trim();
			string lastname = TxtLastName.Text.Trim();
			string password = TxtPassword.Text.Trim();

			// The fields are trimmed before this check, so an entry made only of spaces counts as
			// blank.
			if (username.Length == 0 || firstname.Length == 0 || lastname.Length == 0 || password.Length == 0)
			{
				MessageBox.Show("User name, first name, last name and password cannot be blank.", "OfficeCalendar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			try
			{
				RemoteSingleton Server = FrmServerComponent.Server;
				if (objUser == null)
				{
					// A true result means a clash on the user name or on the first and last name
					// pair, as the message says; nothing is written in that case.
					if (Server.CheckRegisterUser(username, firstname, lastname))
					{
						MessageBox.Show("A user with this user name, or with this first and last name, already exists.", "OfficeCalendar", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return;
					}
					Server.RegisterUser(username, firstname, lastname, password);
					// The ID is looked up by user name, so this call must follow RegisterUser. The
					// first three flags are this user's rights on other users' folders and the
					// next three are other users' rights on this user's folders.
					Server.SetDefaultRights(Server.GetDBUserID(username), ChkUserRead.Checked, ChkUserWrite.Checked, ChkUserDelete.Checked,
						ChkOtherRead.Checked, ChkOtherWrite.Checked, ChkOtherDelete.Checked, ChkIsAdmin.Checked);
					stayOpen = ChkStayOpen.Checked;
				}
				else
				{
					Server.UpdateUserInfo(objUser.UserName, firstname, lastname, password, ChkIsAdmin.Checked ? 1 : 0);
				}
				// Setting DialogResult closes the modal dialog; this line runs only if no server
				// call threw.
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "OfficeCalendar");
			}
		}
	}
}
