/*
 * Modal prompt that shows the local machine name, read-only, beside a keycode box limited to 15
 * characters and forced to upper case. The form checks nothing itself: OK and Cancel only set
 * DialogResult, and the caller reads LicenseCode after ShowDialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OfficeCalendarServer
{
	/// <summary>
	/// Asks for a licence keycode; the console checks and stores it.
	/// </summary>
	public class FrmLicenseEntry : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblMachineName;
		private System.Windows.Forms.TextBox TxtMachineName;
		private System.Windows.Forms.Label lblLicenseCode;
		private System.Windows.Forms.TextBox TxtLicenseCode;
		private System.Windows.Forms.Button BtnOK;
		private System.Windows.Forms.Button BtnCancel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmLicenseEntry()
		{
			InitializeComponent();
			// Filled after InitializeComponent, because the designer code sets this box to empty
			// text.
			TxtMachineName.Text = System.Environment.MachineName;
		}

		/// <summary>
		/// The keycode as entered.
		/// </summary>
		public string LicenseCode
		{
			// Trimmed on every read, so spaces typed before or after the code are never returned.
			get { return TxtLicenseCode.Text.Trim(); }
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
			this.lblMachineName = new System.Windows.Forms.Label();
			this.TxtMachineName = new System.Windows.Forms.TextBox();
			this.lblLicenseCode = new System.Windows.Forms.Label();
			this.TxtLicenseCode = new System.Windows.Forms.TextBox();
			this.BtnOK = new System.Windows.Forms.Button();
			this.BtnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMachineName
			// 
			this.lblMachineName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblMachineName.Location = new System.Drawing.Point(8, 12);
			this.lblMachineName.Name = "lblMachineName";
			this.lblMachineName.Size = new System.Drawing.Size(100, 20);
			this.lblMachineName.TabIndex = 0;
			this.lblMachineName.Text = "Machine name:";
			// 
			// TxtMachineName
			// 
			this.TxtMachineName.Location = new System.Drawing.Point(112, 10);
			this.TxtMachineName.Name = "TxtMachineName";
			this.TxtMachineName.ReadOnly = true;
			this.TxtMachineName.Size = new System.Drawing.Size(150, 20);
			this.TxtMachineName.TabIndex = 1;
			this.TxtMachineName.TabStop = false;
			this.TxtMachineName.Text = "";
			// 
			// lblLicenseCode
			// 
			this.lblLicenseCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLicenseCode.Location = new System.Drawing.Point(8, 40);
			this.lblLicenseCode.Name = "lblLicenseCode";
			this.lblLicenseCode.Size = new System.Drawing.Size(100, 20);
			this.lblLicenseCode.TabIndex = 2;
			this.lblLicenseCode.Text = "Keycode:";
			// 
			// TxtLicenseCode
			// 
			this.TxtLicenseCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.TxtLicenseCode.Location = new System.Drawing.Point(112, 38);
			this.TxtLicenseCode.MaxLength = 15;
			this.TxtLicenseCode.Name = "TxtLicenseCode";
			this.TxtLicenseCode.Size = new System.Drawing.Size(150, 20);
			this.TxtLicenseCode.TabIndex = 3;
			this.TxtLicenseCode.Text = "";
			// 
			// BtnOK
			// 
			this.BtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.BtnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.BtnOK.Location = new System.Drawing.Point(106, 72);
			this.BtnOK.Name = "BtnOK";
			this.BtnOK.Size = new System.Drawing.Size(75, 23);
			this.BtnOK.TabIndex = 4;
			this.BtnOK.Text = "&OK";
			// 
			// BtnCancel
			// 
			this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.BtnCancel.Location = new System.Drawing.Point(187, 72);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(75, 23);
			this.BtnCancel.TabIndex = 5;
			this.BtnCancel.Text = "&Cancel";
			// 
			// FrmLicenseEntry
			// 
			this.AcceptButton = this.BtnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.BtnCancel;
			this.ClientSize = new System.Drawing.Size(272, 104);
			this.Controls.Add(this.BtnCancel);
			this.Controls.Add(this.BtnOK);
			this.Controls.Add(this.TxtLicenseCode);
			this.Controls.Add(this.lblLicenseCode);
			this.Controls.Add(this.TxtMachineName);
			this.Controls.Add(this.lblMachineName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmLicenseEntry";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Enter License Keycode";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
