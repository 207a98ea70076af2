/*
 * Hosts the administration window of a calendar server. On load it makes sure the
 * connection-string and port XML files hold values, opens a .NET Remoting TCP channel on the
 * configured port and keeps a RemoteSingleton proxy in the static Server field, then checks the
 * license. The license result picks one of three views laid over the same area: a keycode error
 * panel (after which the channel is closed again), an administrator login panel, or the user list
 * with its rights grid. Picking a user reloads the grid from the server, and ticking a Read, Write
 * or Delete box sends that change back at once through HandleBoolChanges. Closing the window only
 * hides it; the winclosing flag, set by the exit buttons or a session-end message, is what lets
 * the form really close.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Runtime.Remoting; 
using System.Runtime.Remoting.Channels;

using OfficeCalendarDataLibrary;
using System.Runtime.Remoting.Channels.Tcp;

namespace OfficeCalendarServer
{
	/// <summary>
	/// Summary description for FrmServerComponent.
	/// </summary>
	public class FrmServerComponent : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox GrpUser;
		private System.Windows.Forms.ColumnHeader UserCol;
		private System.Windows.Forms.ColumnHeader NameCol;
		private System.Windows.Forms.ListView LstViewUser;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button BtnClose;
		private System.Windows.Forms.Button BtnConfigure;
		private System.Windows.Forms.Panel panel1;
		public bool ServerhandShake = false;

        private System.Windows.Forms.Label label2;

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Proxy to the remote server object, shared by every handler. ExecuteStartProcess and
		/// RestartProcess set it and ExecuteStopProcess clears it to null, which is why
		/// FrmServerComponent_SizeChanged checks for null before using it.
		/// </summary>
		public static RemoteSingleton Server;

		/// <summary>
		/// The channel registered on the configured port, kept so ExecuteStopProcess can unregister
		/// the same instance.
		/// </summary>
		TcpChannel channel;

		/// <summary>
		/// True only while a real shutdown is under way; while it is false,
		/// FrmServerComponent_Closing hides the window instead of closing it.
		/// </summary>
		private bool winclosing = false;
        private System.Windows.Forms.Button BtnSetPortNo;
        private System.Windows.Forms.DataGrid GrdUser;
        private System.Windows.Forms.DataGridTableStyle DGTS1;
        private System.Windows.Forms.DataGridTextBoxColumn DgTxtColUser;
        private System.Windows.Forms.DataGridBoolColumn DgBlnColRead;
        private System.Windows.Forms.DataGridBoolColumn DgBlnColWrite;
        private System.Windows.Forms.DataGridBoolColumn DgBlnColDelete;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        public System.Windows.Forms.TextBox TxtLogin;
        public System.Windows.Forms.Panel pnluserlogin;
        private System.Windows.Forms.Button BtnLogin;
        public System.Windows.Forms.TextBox TxtUserPassword;
		private System.Windows.Forms.Button BtnCancelLogin;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Button BtnRegister;
		private System.Windows.Forms.Button btnHelp;
		public System.Windows.Forms.HelpProvider helpOffCal;
		/// <summary>
		/// Splash window shown from the constructor. Most handlers close it, after checking
		/// Visible, before showing a message box so the box is not left behind it.
		/// </summary>
		private FrmSplash splash;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label lblLicenseData;
        private System.Windows.Forms.Label lblLicenseLabel;
        private System.Windows.Forms.Button btnAddNew;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.TextBox txtCodeErrorMachineName;
        private System.Windows.Forms.TextBox txtCodeErrorCurrentCode;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtCodeErrorNewCode;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel pnlKeycodeError;
        private System.Windows.Forms.Button btnKeycodeErrorEnter;
       
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmServerComponent()
		{
			InitializeComponent();
			//Show splash screen as the program is initializing		
			splash = new FrmSplash();
			// The splash stays up until the end of FrmServerComponent_Load, which covers the
			// channel setup and the license check.
			splash.Show();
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
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmServerComponent));
            this.GrpUser = new System.Windows.Forms.GroupBox();
            this.btnAddNew = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.LstViewUser = new System.Windows.Forms.ListView();
            this.UserCol = new System.Windows.Forms.ColumnHeader();
            this.NameCol = new System.Windows.Forms.ColumnHeader();
            this.btnDelete = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.BtnSetPortNo = new System.Windows.Forms.Button();
            this.BtnConfigure = new System.Windows.Forms.Button();
            this.BtnClose = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.GrdUser = new System.Windows.Forms.DataGrid();
            this.DGTS1 = new System.Windows.Forms.DataGridTableStyle();
            this.DgTxtColUser = new System.Windows.Forms.DataGridTextBoxColumn();
            this.DgBlnColRead = new System.Windows.Forms.DataGridBoolColumn();
            this.DgBlnColWrite = new System.Windows.Forms.DataGridBoolColumn();
            this.DgBlnColDelete = new System.Windows.Forms.DataGridBoolColumn();
            this.pnluserlogin = new System.Windows.Forms.Panel();
            this.TxtLogin = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.TxtUserPassword = new System.Windows.Forms.TextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.BtnLogin = new System.Windows.Forms.Button();
            this.BtnCancelLogin = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.BtnRegister = new System.Windows.Forms.Button();
            this.lblLicenseData = new System.Windows.Forms.Label();
            this.lblLicenseLabel = new System.Windows.Forms.Label();
            this.helpOffCal = new System.Windows.Forms.HelpProvider();
            this.pnlKeycodeError = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.txtCodeErrorNewCode = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCodeErrorCurrentCode = new System.Windows.Forms.TextBox();
            this.txtCodeErrorMachineName = new System.Windows.Forms.TextBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.btnKeycodeErrorEnter = new System.Windows.Forms.Button();
            this.GrpUser.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GrdUser)).BeginInit();
            this.pnluserlogin.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.pnlKeycodeError.SuspendLayout();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // GrpUser
            // 
            this.GrpUser.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.GrpUser.Controls.Add(this.btnAddNew);
            this.GrpUser.Controls.Add(this.btnEdit);
            this.GrpUser.Controls.Add(this.LstViewUser);
            this.GrpUser.Controls.Add(this.btnDelete);
            this.GrpUser.Controls.Add(this.label2);
            this.GrpUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.GrpUser.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.GrpUser.ForeColor = System.Drawing.SystemColors.ControlText;
            this.GrpUser.Location = new System.Drawing.Point(5, 80);
            this.GrpUser.Name = "GrpUser";
            this.GrpUser.Size = new System.Drawing.Size(283, 350);
            this.GrpUser.TabIndex = 1;
            this.GrpUser.TabStop = false;
            this.GrpUser.Text = "User List";
            // 
            // btnAddNew
            // 
            this.btnAddNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAddNew.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnAddNew.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnAddNew.Location = new System.Drawing.Point(217, 325);
            this.btnAddNew.Name = "btnAddNew";
            this.btnAddNew.Size = new System.Drawing.Size(60, 18);
            this.btnAddNew.TabIndex = 3;
            this.btnAddNew.Text = "&Add New";
            this.btnAddNew.Click += new System.EventHandler(this.btnAddNew_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnEdit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnEdit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnEdit.Location = new System.Drawing.Point(154, 325);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(60, 18);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Text = "&Edit";
            this.btnEdit.Click += new System.EventHandler(this.BtnEdit_Click);
            // 
            // LstViewUser
            // 
            this.LstViewUser.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.LstViewUser.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.UserCol,
            this.NameCol});
            this.LstViewUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.LstViewUser.FullRowSelect = true;
            this.LstViewUser.GridLines = true;
            this.LstViewUser.HideSelection = false;
            this.LstViewUser.Location = new System.Drawing.Point(3, 62);
            this.LstViewUser.Name = "LstViewUser";
            this.LstViewUser.Size = new System.Drawing.Size(275, 255);
            this.LstViewUser.TabIndex = 0;
            this.LstViewUser.View = System.Windows.Forms.View.Details;
            this.LstViewUser.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LstViewUser_MouseDown);
            this.LstViewUser.Click += new System.EventHandler(this.LstViewUser_Click);
            this.LstViewUser.KeyUp += new System.Windows.Forms.KeyEventHandler(this.LstViewUser_KeyUp);
            // 
            // UserCol
            // 
            this.UserCol.Text = "User ID";
            this.UserCol.Width = 123;
            // 
            // NameCol
            // 
            this.NameCol.Text = "Name";
            this.NameCol.Width = 138;
            // 
            // btnDelete
            // 
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnDelete.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnDelete.Location = new System.Drawing.Point(91, 325);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(60, 18);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "De&lete";
            this.btnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label2.Location = new System.Drawing.Point(8, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(262, 44);
            this.label2.TabIndex = 0;
            this.label2.Text = "List of Existing Users available. Click to highlight a specific user. Once highl" +
                "ighted, you can edit, delete or change the user\'s rights.";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnHelp);
            this.groupBox2.Controls.Add(this.BtnSetPortNo);
            this.groupBox2.Controls.Add(this.BtnConfigure);
            this.groupBox2.Controls.Add(this.BtnClose);
            this.groupBox2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox2.Location = new System.Drawing.Point(292, 430);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(314, 40);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Configure Server";
            // 
            // btnHelp
            // 
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnHelp.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnHelp.Location = new System.Drawing.Point(241, 17);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(66, 18);
            this.btnHelp.TabIndex = 17;
            this.btnHelp.Text = "&Help";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // BtnSetPortNo
            // 
            this.BtnSetPortNo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.BtnSetPortNo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.BtnSetPortNo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.BtnSetPortNo.Location = new System.Drawing.Point(80, 17);
            this.BtnSetPortNo.Name = "BtnSetPortNo";
            this.BtnSetPortNo.Size = new System.Drawing.Size(66, 18);
            this.BtnSetPortNo.TabIndex = 14;
            this.BtnSetPortNo.Text = "&Port";
            this.BtnSetPortNo.Click += new System.EventHandler(this.BtnSetPortNo_Click);
            // 
            // BtnConfigure
            // 
            this.BtnConfigure.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.BtnConfigure.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.BtnConfigure.ForeColor = System.Drawing.SystemColors.ControlText;
            this.BtnConfigure.Location = new System.Drawing.Point(7, 17);
            this.BtnConfigure.Name = "BtnConfigure";
            this.BtnConfigure.Size = new System.Drawing.Size(66, 18);
            this.BtnConfigure.TabIndex = 13;
            this.BtnConfigure.Text = "&Database";
            this.BtnConfigure.Click += new System.EventHandler(this.BtnConfigure_Click);
            // 
            // BtnClose
            // 
            this.BtnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.BtnClose.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.BtnClose.ForeColor = System.Drawing.SystemColors.ControlText;
            this.BtnClose.Location = new System.Drawing.Point(153, 17);
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new System.Drawing.Size(81, 18);
            this.BtnClose.TabIndex = 15;
            this.BtnClose.Text = "Stop and E&xit";
            this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(744, 81);
            this.panel1.TabIndex = 5;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(11, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(586, 56);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Black;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Location = new System.Drawing.Point(0, 80);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(744, 1);
            this.panel2.TabIndex = 6;
            // 
            // GrdUser
            // 
            this.GrdUser.AllowSorting = false;
            this.GrdUser.BackgroundColor = System.Drawing.SystemColors.Window;
            this.GrdUser.CaptionFont = new System.Drawing.Font("Tahoma", 8.25F);
            this.GrdUser.CaptionVisible = false;
            this.GrdUser.DataMember = "";
            this.GrdUser.FlatMode = true;
            this.GrdUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.GrdUser.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.GrdUser.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.GrdUser.Location = new System.Drawing.Point(3, 62);
            this.GrdUser.Name = "GrdUser";
            this.GrdUser.RowHeadersVisible = false;
            this.GrdUser.Size = new System.Drawing.Size(305, 255);
            this.GrdUser.TabIndex = 7;
            this.GrdUser.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.DGTS1});
            this.GrdUser.Navigate += new System.Windows.Forms.NavigateEventHandler(this.GrdUser_Navigate);
            // 
            // DGTS1
            // 
            this.DGTS1.DataGrid = this.GrdUser;
            this.DGTS1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.DgTxtColUser,
            this.DgBlnColRead,
            this.DgBlnColWrite,
            this.DgBlnColDelete});
            this.DGTS1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.DGTS1.MappingName = "";
            this.DGTS1.RowHeadersVisible = false;
            // 
            // DgTxtColUser
            // 
            this.DgTxtColUser.Format = "";
            this.DgTxtColUser.FormatInfo = null;
            this.DgTxtColUser.HeaderText = "User";
            this.DgTxtColUser.MappingName = "";
            this.DgTxtColUser.NullText = "";
            this.DgTxtColUser.ReadOnly = true;
            this.DgTxtColUser.Width = 75;
            // 
            // DgBlnColRead
            // 
            this.DgBlnColRead.FalseValue = false;
            this.DgBlnColRead.HeaderText = "Read";
            this.DgBlnColRead.MappingName = "";
            this.DgBlnColRead.NullText = "";
            this.DgBlnColRead.NullValue = "False";
            this.DgBlnColRead.TrueValue = true;
            this.DgBlnColRead.Width = 75;
            // 
            // DgBlnColWrite
            // 
            this.DgBlnColWrite.FalseValue = false;
            this.DgBlnColWrite.HeaderText = "Write";
            this.DgBlnColWrite.MappingName = "";
            this.DgBlnColWrite.NullText = "";
            this.DgBlnColWrite.NullValue = "False";
            this.DgBlnColWrite.TrueValue = true;
            this.DgBlnColWrite.Width = 75;
            // 
            // DgBlnColDelete
            // 
            this.DgBlnColDelete.FalseValue = false;
            this.DgBlnColDelete.HeaderText = "Delete";
            this.DgBlnColDelete.MappingName = "";
            this.DgBlnColDelete.NullText = "";
            this.DgBlnColDelete.NullValue = "False";
            this.DgBlnColDelete.TrueValue = true;
            this.DgBlnColDelete.Width = 75;
            // 
            // pnluserlogin
            // 
            this.pnluserlogin.Controls.Add(this.TxtLogin);
            this.pnluserlogin.Controls.Add(this.label7);
            this.pnluserlogin.Controls.Add(this.label8);
            this.pnluserlogin.Controls.Add(this.TxtUserPassword);
            this.pnluserlogin.Controls.Add(this.panel3);
            this.pnluserlogin.Location = new System.Drawing.Point(0, 80);
            this.pnluserlogin.Name = "pnluserlogin";
            this.pnluserlogin.Size = new System.Drawing.Size(608, 391);
            this.pnluserlogin.TabIndex = 8;
            // 
            // TxtLogin
            // 
            this.TxtLogin.ForeColor = System.Drawing.Color.Black;
            this.TxtLogin.Location = new System.Drawing.Point(241, 160);
            this.TxtLogin.MaxLength = 20;
            this.TxtLogin.Name = "TxtLogin";
            this.TxtLogin.Size = new System.Drawing.Size(148, 20);
            this.TxtLogin.TabIndex = 7;
            this.TxtLogin.Text = "";
            this.TxtLogin.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Login_KeyUp);
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.label7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(124, 160);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(74, 22);
            this.label7.TabIndex = 6;
            this.label7.Text = "Username :";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.label8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.Location = new System.Drawing.Point(124, 190);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(74, 22);
            this.label8.TabIndex = 9;
            this.label8.Text = "Password :";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TxtUserPassword
            // 
            this.TxtUserPassword.AutoSize = false;
            this.TxtUserPassword.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.TxtUserPassword.ForeColor = System.Drawing.Color.Black;
            this.TxtUserPassword.Location = new System.Drawing.Point(241, 192);
            this.TxtUserPassword.MaxLength = 20;
            this.TxtUserPassword.Name = "TxtUserPassword";
            this.TxtUserPassword.PasswordChar = '*';
            this.TxtUserPassword.Size = new System.Drawing.Size(148, 20);
            this.TxtUserPassword.TabIndex = 8;
            this.TxtUserPassword.Text = "";
            this.TxtUserPassword.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Login_KeyUp);
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.panel5);
            this.panel3.Controls.Add(this.label9);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this.BtnLogin);
            this.panel3.Controls.Add(this.BtnCancelLogin);
            this.panel3.Location = new System.Drawing.Point(88, 90);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(432, 208);
            this.panel3.TabIndex = 12;
            // 
            // panel5
            // 
            this.panel5.Location = new System.Drawing.Point(-9, 49);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(448, 1);
            this.panel5.TabIndex = 14;
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.White;
            this.label9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label9.Location = new System.Drawing.Point(0, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(432, 48);
            this.label9.TabIndex = 0;
            this.label9.Text = "Please enter the username and password of a user with administrative privilages t" +
                "o access the Administration Console.";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Location = new System.Drawing.Point(-16, 156);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(448, 1);
            this.panel4.TabIndex = 13;
            // 
            // BtnLogin
            // 
            this.BtnLogin.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.BtnLogin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnLogin.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.BtnLogin.ForeColor = System.Drawing.Color.Black;
            this.BtnLogin.Location = new System.Drawing.Point(104, 170);
            this.BtnLogin.Name = "BtnLogin";
            this.BtnLogin.Size = new System.Drawing.Size(96, 24);
            this.BtnLogin.TabIndex = 10;
            this.BtnLogin.Text = "&Login";
            this.BtnLogin.Click += new System.EventHandler(this.BtnLogin_Click);
            // 
            // BtnCancelLogin
            // 
            this.BtnCancelLogin.DialogResult = System.Windows.Forms.DialogResult.No;
            this.BtnCancelLogin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnCancelLogin.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.BtnCancelLogin.ForeColor = System.Drawing.Color.Black;
            this.BtnCancelLogin.Location = new System.Drawing.Point(216, 170);
            this.BtnCancelLogin.Name = "BtnCancelLogin";
            this.BtnCancelLogin.Size = new System.Drawing.Size(96, 24);
            this.BtnCancelLogin.TabIndex = 11;
            this.BtnCancelLogin.Text = "&Cancel";
            this.BtnCancelLogin.Click += new System.EventHandler(this.BtnCancelLogin_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.GrdUser);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(292, 80);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(314, 350);
            this.groupBox3.TabIndex = 13;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "User Rights";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(296, 44);
            this.label1.TabIndex = 8;
            this.label1.Text = "Select a user by clicking on their name in the User List; and then select the rig" +
                "hts they have for other users below. Changes are saved immediately.";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.BtnRegister);
            this.groupBox4.Controls.Add(this.lblLicenseData);
            this.groupBox4.Controls.Add(this.lblLicenseLabel);
            this.groupBox4.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox4.Location = new System.Drawing.Point(5, 430);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(283, 40);
            this.groupBox4.TabIndex = 14;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Configure Licensing";
            // 
            // BtnRegister
            // 
            this.BtnRegister.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.BtnRegister.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.BtnRegister.ForeColor = System.Drawing.SystemColors.ControlText;
            this.BtnRegister.Location = new System.Drawing.Point(206, 17);
            this.BtnRegister.Name = "BtnRegister";
            this.BtnRegister.Size = new System.Drawing.Size(70, 18);
            this.BtnRegister.TabIndex = 11;
            this.BtnRegister.Text = "En&ter Code";
            this.BtnRegister.Click += new System.EventHandler(this.button1_Click);
            // 
            // lblLicenseData
            // 
            this.lblLicenseData.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblLicenseData.Location = new System.Drawing.Point(102, 17);
            this.lblLicenseData.Name = "lblLicenseData";
            this.lblLicenseData.Size = new System.Drawing.Size(94, 16);
            this.lblLicenseData.TabIndex = 1;
            this.lblLicenseData.Text = "03/19/2004";
            this.lblLicenseData.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLicenseLabel
            // 
            this.lblLicenseLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblLicenseLabel.Location = new System.Drawing.Point(5, 17);
            this.lblLicenseLabel.Name = "lblLicenseLabel";
            this.lblLicenseLabel.Size = new System.Drawing.Size(89, 16);
            this.lblLicenseLabel.TabIndex = 0;
            this.lblLicenseLabel.Text = "Users Allowed:";
            this.lblLicenseLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // helpOffCal
            // 
            this.helpOffCal.HelpNamespace = "";
            // 
            // pnlKeycodeError
            // 
            this.pnlKeycodeError.Controls.Add(this.panel7);
            this.pnlKeycodeError.Location = new System.Drawing.Point(0, 80);
            this.pnlKeycodeError.Name = "pnlKeycodeError";
            this.pnlKeycodeError.Size = new System.Drawing.Size(608, 391);
            this.pnlKeycodeError.TabIndex = 15;
            // 
            // panel7
            // 
            this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel7.Controls.Add(this.panel8);
            this.panel7.Controls.Add(this.button2);
            this.panel7.Controls.Add(this.txtCodeErrorNewCode);
            this.panel7.Controls.Add(this.label5);
            this.panel7.Controls.Add(this.label4);
            this.panel7.Controls.Add(this.label3);
            this.panel7.Controls.Add(this.txtCodeErrorCurrentCode);
            this.panel7.Controls.Add(this.txtCodeErrorMachineName);
            this.panel7.Controls.Add(this.linkLabel1);
            this.panel7.Controls.Add(this.btnKeycodeErrorEnter);
            this.panel7.Location = new System.Drawing.Point(88, 90);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(432, 208);
            this.panel7.TabIndex = 4;
            // 
            // panel8
            // 
            this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel8.Location = new System.Drawing.Point(0, 156);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(432, 1);
            this.panel8.TabIndex = 8;
            // 
            // button2
            // 
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.button2.Location = new System.Drawing.Point(233, 170);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(85, 23);
            this.button2.TabIndex = 7;
            this.button2.Text = "Close";
            this.button2.Click += new System.EventHandler(this.BtnClose_Click);
            // 
            // txtCodeErrorNewCode
            // 
            this.txtCodeErrorNewCode.Location = new System.Drawing.Point(200, 120);
            this.txtCodeErrorNewCode.Name = "txtCodeErrorNewCode";
            this.txtCodeErrorNewCode.Size = new System.Drawing.Size(150, 20);
            this.txtCodeErrorNewCode.TabIndex = 6;
            this.txtCodeErrorNewCode.Text = "";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label5.Location = new System.Drawing.Point(80, 120);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 20);
            this.label5.TabIndex = 5;
            this.label5.Text = "New keycode:";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label4.Location = new System.Drawing.Point(80, 92);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(109, 20);
            this.label4.TabIndex = 4;
            this.label4.Text = "Current keycode:";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label3.Location = new System.Drawing.Point(80, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.TabIndex = 3;
            this.label3.Text = "Machine name:";
            // 
            // txtCodeErrorCurrentCode
            // 
            this.txtCodeErrorCurrentCode.Location = new System.Drawing.Point(200, 92);
            this.txtCodeErrorCurrentCode.Name = "txtCodeErrorCurrentCode";
            this.txtCodeErrorCurrentCode.Size = new System.Drawing.Size(150, 20);
            this.txtCodeErrorCurrentCode.TabIndex = 2;
            this.txtCodeErrorCurrentCode.Text = "";
            // 
            // txtCodeErrorMachineName
            // 
            this.txtCodeErrorMachineName.Location = new System.Drawing.Point(200, 64);
            this.txtCodeErrorMachineName.Name = "txtCodeErrorMachineName";
            this.txtCodeErrorMachineName.Size = new System.Drawing.Size(150, 20);
            this.txtCodeErrorMachineName.TabIndex = 1;
            this.txtCodeErrorMachineName.Text = "";
            // 
            // linkLabel1
            // 
            this.linkLabel1.BackColor = System.Drawing.Color.White;
            this.linkLabel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.linkLabel1.LinkArea = new System.Windows.Forms.LinkArea(109, 22);
            this.linkLabel1.LinkColor = System.Drawing.Color.Blue;
            this.linkLabel1.Location = new System.Drawing.Point(0, 0);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(432, 48);
            this.linkLabel1.TabIndex = 0;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "The license for this installation of OfficeCalendar is no longer valid. Please co" +
                "ntact the Knowledge Base at www.vendorsite.example to resolve this issue. The Off" +
                "iceCalendar server has not been started.";
            this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabel1.VisitedLinkColor = System.Drawing.Color.Blue;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // btnKeycodeErrorEnter
            // 
            this.btnKeycodeErrorEnter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnKeycodeErrorEnter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnKeycodeErrorEnter.Location = new System.Drawing.Point(125, 170);
            this.btnKeycodeErrorEnter.Name = "btnKeycodeErrorEnter";
            this.btnKeycodeErrorEnter.Size = new System.Drawing.Size(85, 23);
            this.btnKeycodeErrorEnter.TabIndex = 3;
            this.btnKeycodeErrorEnter.Text = "Enter";
            this.btnKeycodeErrorEnter.Click += new System.EventHandler(this.btnKeycodeErrorEnter_Click);
            // 
            // FrmServerComponent
            // 
            this.AccessibleName = "";
            this.AutoScale = false;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.ClientSize = new System.Drawing.Size(610, 473);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.GrpUser);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnluserlogin);
            this.Controls.Add(this.pnlKeycodeError);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FrmServerComponent";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "OfficeCalendar on  ";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmServerComponent_Closing);
            this.SizeChanged += new System.EventHandler(this.FrmServerComponent_SizeChanged);
            this.Load += new System.EventHandler(this.FrmServerComponent_Load);
            this.GrpUser.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GrdUser)).EndInit();
            this.pnluserlogin.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.pnlKeycodeError.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// Windows sends this message when the session is ending. Setting the flag and exiting
			// here keeps the hide-instead-of-close logic from holding the form open.
			const int WM_QUERYENDSESSION = 0x011;
			switch(m.Msg)
			{
				case(WM_QUERYENDSESSION):
					winclosing = true;
					ServerSystemTray.WSNotifyIcon.Visible = false;
					System.Windows.Forms.Application.Exit();
					break;
			}
			// The message is still passed on so the base form answers the end-session query in the
			// normal way.
			base.WndProc(ref m);
		}

		private void FrmServerComponent_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// When the user closes the window it is hidden to the tray, and the cancel keeps the
			// server and its channel running.
			if(!winclosing)
			{
				this.Hide();
				e.Cancel = true;
				return;
			}
			// The flag is reset so that a later close, if the application keeps running, hides the
			// window again.
			winclosing = false;
		}
				
		private void FrmServerComponent_Load(object sender, System.EventArgs e)
		{
			// The help file is expected beside the executable, and btnHelp_Click opens whatever
			// path is set here.
			helpOffCal.HelpNamespace = Application.StartupPath + @"\OCHelp.chm";
			
			//Show the computer name in the title bar
			this.Text = this.Text + System.Environment.MachineName.ToLower();
						
			//Set the configuration string in the ConfigServer xml file
			SetConstring();
						
			//Set the port number
			SetPortString();
						
			// This must run after SetPortString, because ReadPortNumber inside it converts the
			// port file text to an integer and fails on a blank file.
			ExecuteStartProcess();			
						
			// This runs after the proxy exists, because the license check calls the server.
			SetupStartPanel();

			// An invalid license leaves the keycode panel showing, so the channel is closed and no
			// client can connect until a valid code is entered.
			if (pnlKeycodeError.Visible)
			{
				ExecuteStopProcess();
			}

			splash.Close();
		}

        /// <summary>
        /// Chooses which view covers the main area. Both overlay panels are first hidden and sent
        /// back, then the license result decides between the keycode panel, the login panel and the
        /// bare user list. Any exception is shown in a message box and leaves both panels hidden.
        /// </summary>
        public void SetupStartPanel()
        {
            bool validLic = false;
            

            try
            {               
                //Hide all panels
                this.pnluserlogin.Visible = false;
                this.pnluserlogin.SendToBack();                
                this.pnlKeycodeError.Visible = false;
                this.pnlKeycodeError.SendToBack();

                validLic = ConfigureConstring();
                if (!validLic)
                {
                    pnlKeycodeError.Visible = true;
                    pnlKeycodeError.BringToFront();
                    // ConfigureConstring fills this box on most failure paths, and NONE covers the
                    // case where it left the box empty.
                    if (this.txtCodeErrorCurrentCode.Text == "")
                    {
                        txtCodeErrorCurrentCode.Text = "NONE";
                    }
                    // This overwrites the lower-cased name set by ConfigureConstring with the
                    // machine name as the system reports it.
                    txtCodeErrorMachineName.Text = System.Environment.MachineName;
                    txtCodeErrorCurrentCode.ReadOnly = true;
                    txtCodeErrorMachineName.ReadOnly = true;
                    return;
                }

                UpdateLicenseDisplay();

                // With no administrator accounts yet, nobody could log in, so the list is shown
                // without a login step.
                if(Server.AdminUserCount() ==0)
                {
                    LstViewUser.Focus();                    
                }
                else
                {
                    pnluserlogin.Visible =true;
                    pnluserlogin.BringToFront();
                    TxtLogin.Text = "";
                    TxtUserPassword.Text="";                     
                    TxtLogin.Focus();
                }
            }
            catch(Exception exc)
            {
                splash.Close();
                MessageBox.Show(exc.Message,"SetupStartPanel");
            }
        }

		private void UpdateLicenseDisplay()
		{
			// Text with a slash after its first character is treated as an expiry date and
			// anything else as a user count. For example, "10" shows as Users Allowed: 10, and a
			// value that begins with a slash also falls to the user-count label.
			string licenseinfo = Server.GetNumUsersForServerDisplay();

			if(licenseinfo.IndexOf("/") > 0)
			{
				this.lblLicenseLabel.Text = "Demo Expires:";
				this.lblLicenseData.Text = licenseinfo;
			}
			else
			{
				this.lblLicenseLabel.Text = "Users Allowed:";
				this.lblLicenseData.Text = licenseinfo;
			}

		}
		
		//Checks the license of this installation
		private bool ConfigureConstring()
		{
			// Returns true when the installation may run. An unregistered installation is
			// registered as a demo for this machine, and a registered one is validated. Each
			// licensing exception becomes false, a message, and the code the exception carries,
			// which SetupStartPanel then shows read-only.
			bool licstatus = false;
			
			if (!Server.IsRegistered())
			{
				if(Server.RegisterDemo(System.Environment.MachineName))
				{
					// On success this label shows the validity period, and UpdateLicenseDisplay
					// later replaces it with the server's display text.
					this.lblLicenseData.Text = Server.GetValidityPeriod().ToString();
					licstatus = true;
				}
				else
				{
					if (splash.Visible)
						splash.Close();
					MessageBox.Show("License Code is invalid and has been removed.",Application.ProductName);
					txtCodeErrorMachineName.Text = System.Environment.MachineName.ToLower();
					this.txtCodeErrorCurrentCode.Text = "NONE";
					licstatus = false;
				}
			}
			else
			{
				try
				{
					// Validation uses the lower-cased machine name. Only the four licensing
					// exceptions below become false here; any other exception reaches the catch in
					// SetupStartPanel.
					licstatus = Server.IsValidLicense(System.Environment.MachineName.ToLower());
				}
				catch (ExpiredCodeLicensingException e)
				{
					if (splash.Visible)
						splash.Close();
					MessageBox.Show("The OfficeCalendar trial period has expired. Visit our website at www.vendorsite.example to purchase a permanent license to continue using OfficeCalendar.",Application.ProductName);
					txtCodeErrorMachineName.Text = System.Environment.MachineName.ToLower();
					this.txtCodeErrorCurrentCode.Text = e.LicenseCode;
					licstatus = false;
				}
				catch (TamperedCodeLicensingException e)
				{
					if (splash.Visible)
						splash.Close();
					licstatus = false;
					txtCodeErrorMachineName.Text = System.Environment.MachineName.ToLower();
					this.txtCodeErrorCurrentCode.Text = e.LicenseCode;
					MessageBox.Show("OfficeCalendar has detected that the OfficeCalendar database has been changed by an external source and is no longer valid. Please visit the OfficeCalendar Knowledge Base at www.vendorsite.example for instructions to correct this issue.",Application.ProductName);
				}
				catch (UserLimitExceededLicensingException e)
				{
					if (splash.Visible)
						splash.Close();
					// This case shows the same database-changed message as the tampered case.
					licstatus = false;
					txtCodeErrorMachineName.Text = System.Environment.MachineName.ToLower();
					this.txtCodeErrorCurrentCode.Text = e.LicenseCode;
					MessageBox.Show("OfficeCalendar has detected that the OfficeCalendar database has been changed by and external source and is no longer valid. Please visit the OfficeCalendar Knowledge Base at www.vendorsite.example for instructions to correct this issue.",Application.ProductName);
				}
				catch (InvalidCodeLicensingException e)
				{
					if (splash.Visible)
						splash.Close();
					MessageBox.Show("Invalid license keycode.",Application.ProductName);
					txtCodeErrorMachineName.Text = System.Environment.MachineName.ToLower();
					this.txtCodeErrorCurrentCode.Text = e.LicenseCode;
					licstatus = false;
				}
			}	
			return licstatus;
		}
		
		private void SetConstring()
		{
			string strFile;

			System.Xml.XmlDocument myDoc;
			// The file is read from the Windows system directory, not from beside the executable,
			// and XmlDocument.Load throws if the file is missing.
			strFile = Environment.SystemDirectory + @"\ConfigServer.xml"; 
			myDoc = new System.Xml.XmlDocument();
			myDoc.Load(strFile);

			System.Xml.XmlNode myNode = myDoc.DocumentElement;
			
			// Only an empty or whitespace root element is replaced, so a connection string that is
			// already set is kept as it is.
			if (myNode.InnerText.Trim() == "")
			{
				// The default points to the offcal.mdb file in the database folder under the
				// startup path.
				myNode.InnerText = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+Application.StartupPath+@"\database\offcal.mdb";
				myDoc.Save(strFile);
			}
		}
		
		//Sets the port for communication
		private void SetPortString()
		{		
			string strFile;
			System.Xml.XmlDocument myDoc;
			strFile = Environment.SystemDirectory + @"\PortConfig.xml"; 
			myDoc = new System.Xml.XmlDocument();
			myDoc.Load(strFile);

			System.Xml.XmlNode myNode = myDoc.DocumentElement;	

			// The default port is written only when the root element is blank, so a port saved
			// earlier is kept.
			if (myNode.InnerText.Trim() == "")
			{
				myNode.InnerText = "1802";
				myDoc.Save(strFile);
			}
		}
		
		public static int ReadPortNumber()
		{
			string strFile;
			strFile = Environment.SystemDirectory + @"\PortConfig.xml";

			System.Xml.XPath.XPathDocument doc = new System.Xml.XPath.XPathDocument(strFile);
			System.Xml.XPath.XPathNavigator nv = doc.CreateNavigator();
			// The root node's value is the text of the whole document, so the file must hold
			// nothing but the number. A root element containing 1802 gives 1802, and non-numeric
			// text makes Convert.ToInt32 throw FormatException.
			nv.MoveToRoot();

			return System.Convert.ToInt32(nv.Value.Trim());
		}
		
		//Filling for DataGrid
		private void FillDataGrid(string UserName)
		{
			try
			{
				DataSet ds = new DataSet();
				// The first table of the returned DataSet supplies the rows. The styles below map
				// its columns by name: UserName, FolderType, ReadRight, WriteRight and
				// DeleteRight.
				ds = Server.GetUserRightsList(UserName);
             
				// Old styles are cleared before rebinding so that neither the designer style nor
				// an earlier generated style stays on the grid.
				GrdUser.TableStyles.Clear();
				GrdUser.DataSource = ds;
				GrdUser.DataMember = ds.Tables[0].TableName; 

				CurrencyManager cm;

				// Turning off AllowNew on the bound DataView removes the empty add-row at the
				// bottom of the grid.
				cm = (CurrencyManager) this.BindingContext[GrdUser.DataSource,
					GrdUser.DataMember];

				((DataView) cm.List).AllowNew = false; 

				DataGridTableStyle tableStyle = new DataGridTableStyle();

				if (tableStyle.MappingName == "")
				{
					tableStyle.MappingName = ds.Tables[0].TableName;
				}

				// i tracks the grid column index of each style as it is added: User is 0, Folder
				// Type 1, Read 2, Write 3 and Delete 4. The checkbox columns get their index in
				// the constructor, and HandleBoolChanges relies on these same numbers.
				int i = 0; 
				tableStyle.BackColor = Color.White;
                tableStyle.AlternatingBackColor = Color.White;

				// User column.
				DataGridTextBoxColumn userColumn = new DataGridTextBoxColumn();
				userColumn.HeaderText = "User";
				userColumn.MappingName = "UserName";
                userColumn.TextBox.BackColor = Color.White;
                userColumn.Width = 96; 
                userColumn.ReadOnly = true;
				tableStyle.GridColumnStyles.Add(userColumn);
				i ++; 


                // Folder Type column
                DataGridTextBoxColumn folderTypeColumn = new DataGridTextBoxColumn();
                folderTypeColumn.MappingName = "FolderType";
                folderTypeColumn.HeaderText = "Folder Type";               
                folderTypeColumn.Width = 65;       
                folderTypeColumn.ReadOnly = true;         
                folderTypeColumn.TextBox.BackColor = Color.White;
                tableStyle.GridColumnStyles.Add(folderTypeColumn);
                i++; 

				// Read Right column
				MyDataGridBoolColumn readColumn = new MyDataGridBoolColumn(i);
				readColumn.MappingName = "ReadRight";
				readColumn.HeaderText = "Read";
                readColumn.AllowNull = false;
				readColumn.Width = 40;
				// Every checkbox column raises BoolValueChanged into HandleBoolChanges, which
				// writes the change to the server straight away.
				readColumn.BoolValueChanged += new BoolValueChangedEventHandler(HandleBoolChanges);
				tableStyle.GridColumnStyles.Add(readColumn);
				i ++;

                // Write Right column
                MyDataGridBoolColumn writeColumn = new MyDataGridBoolColumn(i);                
                writeColumn.MappingName = "WriteRight";
                writeColumn.HeaderText = "Write";
                writeColumn.AllowNull = false;
                writeColumn.Width = 40;
                writeColumn.BoolValueChanged += new BoolValueChangedEventHandler(HandleBoolChanges);
                tableStyle.GridColumnStyles.Add(writeColumn);
                i ++; 

                // Delete Right column
                MyDataGridBoolColumn deleteColumn = new MyDataGridBoolColumn(i);                
                deleteColumn.MappingName = "DeleteRight";
                deleteColumn.HeaderText = "Delete";
                deleteColumn.AllowNull = false;
                deleteColumn.Width = 40;
                deleteColumn.BoolValueChanged += new BoolValueChangedEventHandler(HandleBoolChanges);
                tableStyle.GridColumnStyles.Add(deleteColumn);
                i ++; 

				tableStyle.RowHeadersVisible = false;
				tableStyle.AllowSorting = false;

				GrdUser.TableStyles.Add(tableStyle);

			} 
			catch(Exception e)
			{
				if (splash.Visible)
					splash.Close();
				MessageBox.Show(e.Message,"FillDataGrid");
			}
		
		}

		private void BtnConfigure_Click(object sender, System.EventArgs e)
		{ 
			try
			{
				if (splash.Visible)
					splash.Close();
				// The configuration form is shown modeless, so this window stays usable while it
				// is open.
				FrmConfigure frm	=	new FrmConfigure();
                frm.Show();
			}
            catch (Exception ex)
            {
                if (splash.Visible)
					splash.Close();
                MessageBox.Show(ex.Message, "Configure");
            }
		}
		
		private void ExecuteStartProcess()
		{
			try
			{
				string machinename = "";
				int	 portNo = 0;
				portNo = ReadPortNumber();
				machinename = System.Environment.MachineName;				
				// The channel is kept in the field so it can be unregistered later. If the port
				// cannot be opened, the exception lands in the catch below and is shown as a
				// message.
				ChannelServices.RegisterChannel(channel = new TcpChannel(portNo));
				new RemoteServer();
				Server = (RemoteSingleton)Activator.GetObject(typeof(OfficeCalendarDataLibrary.RemoteSingleton),"tcp://"+machinename+":"+portNo+"/OfficeCalendarServer");
				// The list is filled and the first user's rights are loaded before the license
				// check, so they are ready once the login panel is hidden.
				FillListView();
				LstViewUser.Focus();
				if(LstViewUser.Items.Count >0)
				{
					FillDataGrid(LstViewUser.Items[0].Text);
					LstViewUser.Items[0].Selected = true;						
				}
				// This is called on every start, after the first list and grid are filled.
				Server.RemoveDeletedItems();
			}
			catch(Exception e)
			{
				if (splash.Visible)
					splash.Close();
				// After any failure Server may stay null. The license check in SetupStartPanel
				// then throws, and that method shows the exception itself.
				MessageBox.Show(e.Message);
			} 
		}

		private void ExecuteStopProcess()
		{
			// Unregistering the channel stops listening on the port, and clearing Server makes
			// FrmServerComponent_SizeChanged skip its admin check.
			ChannelServices.UnregisterChannel(channel);
			Server = null;
		}

		private void RestartProcess()
		{
			// Repeats the start steps without filling the list. btnKeycodeErrorEnter_Click needs
			// this because ExecuteStopProcess has already unregistered the channel after a failed
			// license check. The port file is read twice, once for the channel and once for the
			// URL.
			string machinename	= "";
			int	 portNo = 0;
			portNo = ReadPortNumber();
			machinename = System.Environment.MachineName;	
			ChannelServices.RegisterChannel(channel = new TcpChannel(ReadPortNumber()));
			new RemoteServer();
			Server = (RemoteSingleton)Activator.GetObject(typeof(OfficeCalendarDataLibrary.RemoteSingleton),"tcp://"+machinename+":"+portNo+"/OfficeCalendarServer");						
		}

		private void GrdClear()
		{
			// Detaches the styles and the data from the grid and redraws it empty.
			this.GrdUser.TableStyles.Clear();
			this.GrdUser.Focus();
			this.GrdUser.DataMember = null;
			this.GrdUser.DataSource = null;
			this.GrdUser.Refresh();
		}

		private void BtnSetPortNo_Click(object sender, System.EventArgs e)
		{ 
			try
			{
                if (splash.Visible)
                    splash.Close();
				// Shown modeless. In this class the port file is read only by ExecuteStartProcess
				// and RestartProcess.
				FrmPortConfigure frm	=	new FrmPortConfigure();
				frm.Show();
			}
			catch (Exception ex)
			{
                if (splash.Visible)
                    splash.Close();
                MessageBox.Show(ex.Message, "SetPort");
			}
		}
		
		private void FillListView()
		{
			try
			{
				// Rebuilds both columns and all items from the server's user list. Each item's
				// text is the user name, which every other handler reads back to identify the
				// user, and its subitem is the first and last name joined by a space.
				ArrayList listusers = new ArrayList();
				LstViewUser.Columns.Clear();
				LstViewUser.Items.Clear();
				listusers = Server.GetAllUserList();
				ColumnHeader userIdHeader = new ColumnHeader();
				ColumnHeader nameHeader = new ColumnHeader();
				userIdHeader.Text = "User ID";
				nameHeader.Text = "Name";
				nameHeader.Width = 125;
				userIdHeader.Width = 125;
			
				LstViewUser.Columns.Add(userIdHeader);
				LstViewUser.Columns.Add(nameHeader);

				ListViewItem item;
				
				foreach(OfficeCalendarDataLibrary.ClsUser User in listusers)
				{                    
                    item= LstViewUser.Items.Add(User.UserName);
					item.SubItems.Add(User.FirstName+" "+User.LastName);
					// Calling EnsureVisible on each item in turn leaves the list scrolled to the
					// last one added.
					item.EnsureVisible();     
				}              
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "FillListView");
			}			
		}
		
        //checking the value is a number
		public static bool IsNumeric(object value)
		{
			try
			{
				// Any string that double.Parse accepts under NumberStyles.Any counts as numeric.
				// With an en-US culture, "1,000" and "$5" give true and "abc" gives false.
				double.Parse(value.ToString(),
					System.Globalization.NumberStyles.Any);
				
				return true;
			}
			catch(System.FormatException)
			{
				return false;
			}
		}		

		private void BtnDelete_Click(object sender, System.EventArgs e)
		{
			// Deletes the focused user after confirmation. With no focused item, FocusedItem is
			// null, the NullReferenceException is caught below, and the user is asked to pick one.
			string username = "";
			int itemindex = 0;
			
			try
			{
				if(LstViewUser.Items.Count > 0)
				{
					username = LstViewUser.Items[LstViewUser.FocusedItem.Index].Text;
					itemindex = LstViewUser.FocusedItem.Index;
					if(username != null)
					{
						LstViewUser.Items[LstViewUser.Items.Count-1].Selected = true;
						LstViewUser.EnsureVisible(LstViewUser.Items.Count - 1);
						username = LstViewUser.Items[LstViewUser.FocusedItem.Index].Text;
											
						DialogResult result = DialogResult.None;
						result = MessageBox.Show("Are you sure want to delete the selected user.Confirming the same will delete the user permanently from the database.",Application.ProductName,MessageBoxButtons.YesNo,MessageBoxIcon.Question);

						if(result == DialogResult.Yes)
						{
							//To mark the user as deleted from the database
							Server.MarkDeleteUser(username);
							// The list is rebuilt from the server, so the deleted user drops out
							// and the indexes after it shift down by one.
							FillListView();						

							// Selection moves to the item just above the deleted one, so deleting
							// index 3 selects index 2. Deleting the first item selects the new
							// first item if any remain.
							if(itemindex != 0)
							{
								LstViewUser.Focus();
								LstViewUser.Items[itemindex - 1].Selected = true;
								LstViewUser.Items[itemindex - 1].Focused = true;
								FillDataGrid(LstViewUser.Items[LstViewUser.FocusedItem.Index].Text);
							}
							else
							{
								if(LstViewUser.Items.Count > 0)
								{
									LstViewUser.Focus();
									LstViewUser.Items[0].Selected = true;
									LstViewUser.Items[0].Focused = true;								
									FillDataGrid(LstViewUser.Items[LstViewUser.FocusedItem.Index].Text);
								}
							}
						}
					}				
				}
				else
				{
					//Else executed in case condition if(LstViewUser.Items.Count > 0) is not met
					if (splash.Visible)
						splash.Close();
					MessageBox.Show("No user exists to be deleted.",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					LstViewUser.Focus();
				}
			}
			//If the flow of the program throws a System.NullReferenceException exception
			//then control immediately goes to catch block
			catch(System.NullReferenceException)
			{
				if (splash.Visible)
					splash.Close();
				MessageBox.Show("You must select a user to delete.",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				LstViewUser.Focus();
			}
		}//BtnDelete_Click ends

		
		//ModifyProfile(string username)
		//Show the user profile to modify
		private void modifyprofile(string username)
		{
			// Loads the user from the server and opens the edit dialog. On OK it rebuilds the
			// list, reselects the item at the same index and reloads that user's rights grid.
			ClsUser objuser = new ClsUser();
			objuser = Server.GetUserInfo(username);
			FrmNewUser frm = new FrmNewUser(objuser);
			DialogResult result = frm.ShowDialog();
			if(result == DialogResult.OK)
			{
				int itemindex = 0;
				if(LstViewUser.Items.Count > 0)
				{
					itemindex = LstViewUser.FocusedItem.Index;
				}
				else
				{
					itemindex =0;
				}
				FillListView();
				if(itemindex != 0)
				{
					LstViewUser.Focus();
					LstViewUser.Items[itemindex].Selected = true;
					LstViewUser.Items[itemindex].Focused = true;
					FillDataGrid(LstViewUser.Items[LstViewUser.FocusedItem.Index].Text);
				}
				else
				{
					if(LstViewUser.Items.Count > 0)
					{
						LstViewUser.Focus();
						LstViewUser.Items[0].Selected = true;
						LstViewUser.Items[0].Focused = true;								
						FillDataGrid(LstViewUser.Items[LstViewUser.FocusedItem.Index].Text);
					}
				}
			}
		}

		private void BtnEdit_Click(object sender, System.EventArgs e)
		{
			// The inner catch turns a missing focused item into a prompt to select a user. The
			// outer catch shows any other failure, such as a server call inside modifyprofile.
			try
			{
				string username = "";
				try
				{
					if(LstViewUser.Items.Count > 0)
					{
						username = LstViewUser.Items[LstViewUser.FocusedItem.Index].Text;
						if(username != null)
						{
							modifyprofile(username); 
						}
					}
					else
					{
						if (splash.Visible)
							splash.Close();
						MessageBox.Show("No user exists to be edited.",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
						LstViewUser.Focus();
					}
				}
				catch(System.NullReferenceException)
				{
					if (splash.Visible)
						splash.Close();
					MessageBox.Show("You must select a user to edit.",Application.ProductName,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					LstViewUser.Focus();
				}
            }
            catch (Exception ex)
            {
                if (splash.Visible)
                    splash.Close();
                MessageBox.Show(ex.Message);
            }
		}
		
		private void LstViewUser_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// MouseDown and Click both reload the grid for the focused item. When the list has no
			// focused item, the NullReferenceException is ignored.
			try
			{
                if (LstViewUser.Items.Count > 0)
                {
                    FillDataGrid(LstViewUser.Items[LstViewUser.FocusedItem.Index].Text);
                }
			}
			catch(System.NullReferenceException)
			{
			}
		}

		private void GrdUser_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
		{
			// Forward navigation binds a child list with its own DataView, so AllowNew has to be
			// turned off again there.
			if (ne.Forward)
			{
				// Get a CurrencyManager and its DataView.
				CurrencyManager cm;
				cm = (CurrencyManager) this.BindingContext[GrdUser.DataSource,
					GrdUser.DataMember];

				DataView dv = (DataView) cm.List;
				// Set the AllowNew property to false.
				dv.AllowNew = false; 
			}
		}

		//Gets the user ids and folder type of a grid row
		private ClsUserRights GrdUserFind(int rownum)
		{
			// Builds the rights key for a grid row. The owning user is the focused list item, and
			// the other user and folder type are read from grid columns 0 and 1 of row rownum. The
			// server then turns both names into database IDs.
			CurrencyManager cm = (CurrencyManager)this.BindingContext[GrdUser.DataSource];
			int rowcount = GrdUser.VisibleRowCount;
			string mainuser = "";
			mainuser =LstViewUser.Items[LstViewUser.FocusedItem.Index].Text;
			string otheruser = "";
			string foldertype = "";
			for (int i = 0; i < rowcount;  i++)
			{
				otheruser = GrdUser[rownum, 0].ToString();
				foldertype = GrdUser[rownum, 1].ToString();
				if(i == rownum)
					break;
			}
			ClsUserRights objRights = new ClsUserRights();
			
			objRights.UserID = Server.GetDBUserID(mainuser);
			objRights.OtherUserID = Server.GetDBUserID(otheruser);
			objRights.FolderType = foldertype;
			return objRights;
		}
		
		private void HandleBoolChanges(object sender, BoolValueChangedEventArgs e)
		{
			// Only the flag for the column that changed carries the new value; the others are sent
			// as false, and e.Column tells the server which one applies. For example, ticking
			// Write on a row sends writeright true, readright and deleteright false, and column 3.
			long UserId			= 0;
			long OtherUserId	= 0;
            string FolderType = "";
			bool readright		= false;
			bool writeright		= false;
			bool deleteright	= false;

			ClsUserRights objRights = new ClsUserRights();
			objRights = GrdUserFind(e.Row);
			UserId		= objRights.UserID;
			OtherUserId = objRights.OtherUserID;
            FolderType = objRights.FolderType;
			if(e.Column == 2)
				readright = e.BoolValue;
			if(e.Column == 3)
				writeright = e.BoolValue;
			if(e.Column == 4)
				deleteright = e.BoolValue;

            Server.UpdateUserRights(UserId, OtherUserId, FolderType, readright, writeright, deleteright, e.Column);
		}

		private void LstViewUser_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
            if (LstViewUser.Items.Count > 0)
            {
                FillDataGrid(LstViewUser.Items[LstViewUser.FocusedItem.Index].Text);
            }
		}
		
		private void BtnLogin_Click(object sender, System.EventArgs e)
		{
			// Two checks run in order: AuthenticateUser confirms the name and password, then
			// ServerAuthenticateUser confirms administrator rights. The login panel is hidden only
			// when both pass. Both fields are trimmed, so spaces around the password are ignored.
			try
			{               
				if(this.TxtLogin.Text.Trim().Length ==0)
				{
					if (splash.Visible)
						splash.Close();
					MessageBox.Show("Username cannot be blank","OfficeCalendar",MessageBoxButtons.OK,MessageBoxIcon.Warning); 
					// The login button's DialogResult is Yes, which sets the form's result when it
					// is clicked, so the result is reset to None here.
					this.DialogResult = DialogResult.None;
					return;
				}
				
				if(this.TxtUserPassword.Text.Trim().Length == 0)
				{
					if (splash.Visible)
						splash.Close();
					MessageBox.Show("Password cannot be blank","OfficeCalendar",MessageBoxButtons.OK,MessageBoxIcon.Warning); 
					this.DialogResult = DialogResult.None;
					return;
				}
                long UserId = 0;
				bool authflag = Server.AuthenticateUser(this.TxtLogin.Text.Trim(),this.TxtUserPassword.Text.Trim(),out UserId);
				if(authflag)
				{
					if(Server.ServerAuthenticateUser(this.TxtLogin.Text.Trim(),this.TxtUserPassword.Text.Trim()))
					{
                        pnluserlogin.Visible = false;
                        pnluserlogin.SendToBack();
					}
					else
					{
						if (splash.Visible)
							splash.Close();
						MessageBox.Show("Entered User is not a valid OfficeCalendar Administrator.","OfficeCalendar",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					}
				}
				else
				{
					if (splash.Visible)
						splash.Close();
					MessageBox.Show("Incorrect login or password","OfficeCalendar",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				}
			}
			catch(System.NullReferenceException)
			{
			}
		}

		private void FrmServerComponent_SizeChanged(object sender, System.EventArgs e)
		{
			// Minimizing hides the window. Any size change, including a restore, puts the login
			// panel back in front with empty fields while administrator accounts exist.
			if(WindowState == FormWindowState.Minimized)
			{
				Hide();
			}
			else
			{
				Visible = true;
			}
			if(Server != null && Server.AdminUserCount() > 0)
			{
				pnluserlogin.Visible = true;
				pnluserlogin.BringToFront();
				TxtLogin.Text = "";			
				TxtUserPassword.Text ="";
			}
		}

		private void LstViewUser_Click(object sender, System.EventArgs e)
		{
			try
			{
                if (LstViewUser.Items.Count > 0)
                {
                    FillDataGrid(LstViewUser.Items[LstViewUser.FocusedItem.Index].Text);
                }
			}
			catch(System.NullReferenceException)
			{
			}
		}

		private void BtnCancelLogin_Click(object sender, System.EventArgs e)
		{
			// Clears the fields and hides the window; the login panel stays in front for the next
			// time the window is shown.
			this.TxtLogin.Text = "";			
			this.TxtUserPassword.Text ="";
			this.Hide();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// Opens the license entry dialog. On OK the code is validated for this machine and, if
			// valid, registered, and the returned user count goes into the message. The eighth
			// character of the code picks the message: U gives the no-expiration text and anything
			// else the demo-extension text. The license display is refreshed even after a cancel.
			FrmLicenseEntry frm = new FrmLicenseEntry();
			DialogResult result = frm.ShowDialog();

			if(result == DialogResult.OK)
			{

				if(Server.IsValidLicense(System.Environment.MachineName, frm.LicenseCode, false ))
				{
					//Write the license code onto the Configuration File
					int maxusers = Server.RegisterServer(frm.LicenseCode);
					if(frm.LicenseCode.Substring(7,1).ToUpper() == "U")
						MessageBox.Show("The keycode entered is correct. OfficeCalendar is now licensed for " 
							+ maxusers.ToString() + " user(s) with no expiration date.",Application.ProductName);
					else
						MessageBox.Show("The keycode entered is correct. The OfficeCalendar demo expiration date has been updated.",Application.ProductName);
				}
				else
				{
					MessageBox.Show("Invalid license keycode entered.",Application.ProductName);
				}
			}
			UpdateLicenseDisplay();
		}
		
		private void btnHelp_Click(object sender, System.EventArgs e)
		{
            if (splash.Visible)
                splash.Close();
			// Opens the help file path set in FrmServerComponent_Load.
			Help.ShowHelp(this, helpOffCal.HelpNamespace);
		}

		private void btnAddNew_Click(object sender, System.EventArgs e)
		{
            // The server decides whether the license allows another user. When there are no
            // administrators yet, the new-user form has its admin option disabled. After OK the
            // list is rebuilt and the item after the one focused before is selected; when index 0
            // or nothing was focused, the first item is selected instead.
            if (Server.AllowAdd())
            {
                FrmNewUser frm = new FrmNewUser(null);
                if (Server.AdminUserCount() == 0)
                {
                    //setting first user as admin
                    frm.DisableIsAdmin();
                }
                DialogResult result = frm.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    int itemindex = 0;
                    if (LstViewUser.Items.Count > 0)
                    {
                        itemindex = LstViewUser.FocusedItem.Index;
                    }
                    else
                    {
                        itemindex = 0;
                    }
                    FillListView();
                    if (itemindex != 0)
                    {
                        LstViewUser.Focus();
                        LstViewUser.Items[itemindex + 1].Selected = true;
                        LstViewUser.Items[itemindex + 1].Focused = true;
                        FillDataGrid(LstViewUser.Items[LstViewUser.FocusedItem.Index].Text);
                    }
                    else
                    {
                        if (LstViewUser.Items.Count > 0)
                        {
                            LstViewUser.Focus();
                            LstViewUser.Items[0].Selected = true;
                            LstViewUser.Items[0].Focused = true;
                            FillDataGrid(LstViewUser.Items[LstViewUser.FocusedItem.Index].Text);
                        }
                    }
                    // StayOpen makes the handler call itself and open a fresh dialog for another
                    // user. This repeats until a dialog is cancelled or StayOpen is false.
                    if (frm.StayOpen)
                    {
                        btnAddNew_Click(sender, e);
                    }
                }
            }
            else
            {
                MessageBox.Show("You currently have all the users your license allows. To add a new user, you will either need to purchase additional licenses or you will need to delete one or more of your current users.", "OfficeCalendar License Error");
            }
		}				

		private void BtnClose_Click(object sender, System.EventArgs e)
		{
			//Remove the tray icon as well
            ServerSystemTray.WSNotifyIcon.Visible = false;
			// This handler is also wired to the Close button on the keycode panel. Setting
			// winclosing lets FrmServerComponent_Closing allow the close that Application.Exit
			// triggers.
			winclosing = true;
			Application.Exit();
		}

		//Added Enter Key Processing
		private void Login_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter submits only when both fields have text. The null arguments are fine because
			// BtnLogin_Click does not use them.
			if((e.KeyCode == Keys.Enter)&&(this.TxtLogin.Text.Trim()!="")&&(this.TxtUserPassword.Text.Trim()!="")) 
			{
				this.BtnLogin_Click(null,null);
			}
		}

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Opens the vendor site in the default browser through the shell.
			System.Diagnostics.Process.Start("http://www.vendorsite.example/");
		}

		private void btnKeycodeErrorEnter_Click(object sender, System.EventArgs e)
		{

			// The channel was stopped when the license failed, so the proxy is brought back before
			// the new code is checked. SetupStartPanel then checks the license again, and the
			// channel is closed once more if the keycode panel is still showing.
			RestartProcess();
			
			
			
			if(Server.IsValidLicense(System.Environment.MachineName, this.txtCodeErrorNewCode.Text, false ))
			{
				//Write the license code onto the Configuration File
				int maxusers = Server.RegisterServer(this.txtCodeErrorNewCode.Text);
				// The eighth character picks the message here in the same way as in button1_Click.
				if(this.txtCodeErrorNewCode.Text.Substring(7,1).ToUpper() == "U")
					MessageBox.Show("The keycode entered is correct. OfficeCalendar is now licensed for " 
						+ maxusers.ToString() + " user(s) with no expiration date.",Application.ProductName);
				else
					MessageBox.Show("The keycode entered is correct. The OfficeCalendar demo expiration date has been updated.",Application.ProductName);
			}
			else
			{
				MessageBox.Show("Invalid license keycode entered.",Application.ProductName);
			}

			this.SetupStartPanel();
			UpdateLicenseDisplay();
			if (pnlKeycodeError.Visible)
			{
				ExecuteStopProcess();
			}
		}
	}
}
