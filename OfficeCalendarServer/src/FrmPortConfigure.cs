/*
 * Loads the text of the root element of PortConfig.xml, in the system directory, into a
 * five-character box when the form opens. On Save it writes the trimmed box text back into that
 * same element. Keystrokes other than digits and control keys are dropped as they are typed. Save
 * also checks the text with FrmServerComponent.IsNumeric, because pasting can put non-digits in
 * the box without raising KeyPress. File errors on load or save are shown in a message box and
 * leave the dialog open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OfficeCalendarServer
{
	/// <summary>
	/// Shows and changes the port number kept in PortConfig.xml.
	/// </summary>
	public class FrmPortConfigure : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblPortNo;
		private System.Windows.Forms.TextBox TxtPortNo;
		private System.Windows.Forms.Button BtnSave;
		private System.Windows.Forms.Button BtnCancel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmPortConfigure()
		{
			InitializeComponent();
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
			this.lblPortNo = new System.Windows.Forms.Label();
			this.TxtPortNo = new System.Windows.Forms.TextBox();
			this.BtnSave = new System.Windows.Forms.Button();
			this.BtnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPortNo
			// 
			this.lblPortNo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPortNo.Location = new System.Drawing.Point(8, 8);
			this.lblPortNo.Name = "lblPortNo";
			this.lblPortNo.Size = new System.Drawing.Size(176, 16);
			this.lblPortNo.TabIndex = 0;
			this.lblPortNo.Text = "Port number:";
			// 
			// TxtPortNo
			// 
			this.TxtPortNo.Location = new System.Drawing.Point(8, 28);
			this.TxtPortNo.MaxLength = 5;
			this.TxtPortNo.Name = "TxtPortNo";
			this.TxtPortNo.Size = new System.Drawing.Size(176, 20);
			this.TxtPortNo.TabIndex = 1;
			this.TxtPortNo.Text = "";
			this.TxtPortNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtPortNo_KeyPress);
			// 
			// BtnSave
			// 
			this.BtnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.BtnSave.Location = new System.Drawing.Point(28, 56);
			this.BtnSave.Name = "BtnSave";
			this.BtnSave.Size = new System.Drawing.Size(75, 23);
			this.BtnSave.TabIndex = 2;
			this.BtnSave.Text = "&Save";
			this.BtnSave.Click += new System.EventHandler(this.BtnSave_Click);
			// 
			// BtnCancel
			// 
			this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.BtnCancel.Location = new System.Drawing.Point(109, 56);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(75, 23);
			this.BtnCancel.TabIndex = 3;
			this.BtnCancel.Text = "&Cancel";
			this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
			// 
			// FrmPortConfigure
			// 
			this.AcceptButton = this.BtnSave;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.BtnCancel;
			this.ClientSize = new System.Drawing.Size(192, 88);
			this.Controls.Add(this.BtnCancel);
			this.Controls.Add(this.BtnSave);
			this.Controls.Add(this.TxtPortNo);
			this.Controls.Add(this.lblPortNo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmPortConfigure";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Configure Port";
			this.Load += new System.EventHandler(this.FrmPortConfigure_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FrmPortConfigure_Load(object sender, System.EventArgs e)
		{
			try
			{
				System.Xml.XmlDocument myDoc = new System.Xml.XmlDocument();
				myDoc.Load(Environment.SystemDirectory + @"\PortConfig.xml");
				TxtPortNo.Text = myDoc.DocumentElement.InnerText;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "SetPort");
			}
		}

		private void BtnSave_Click(object sender, System.EventArgs e)
		{
			// The check runs before the file is opened, so a rejected entry leaves PortConfig.xml
			// unchanged.
			if (!FrmServerComponent.IsNumeric(TxtPortNo.Text))
			{
				MessageBox.Show("The port must be a number.", "SetPort", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			try
			{
				string strFile = Environment.SystemDirectory + @"\PortConfig.xml";
				System.Xml.XmlDocument myDoc = new System.Xml.XmlDocument();
				myDoc.Load(strFile);
				// All children of the root are replaced by this one text value, so "8080" typed
				// with spaces around it is stored as just 8080.
				myDoc.DocumentElement.InnerText = TxtPortNo.Text.Trim();
				myDoc.Save(strFile);
				this.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "SetPort");
			}
		}

		//Numbers only
		private void TxtPortNo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Control characters such as Backspace must pass, or the box could not be edited.
			// Setting Handled to true discards every other non-digit key.
			if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		private void BtnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
