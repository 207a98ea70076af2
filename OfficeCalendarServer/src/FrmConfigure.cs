/*
 * Reads the text of the root element of ConfigServer.xml, in the Windows system directory, into a
 * multiline box when the form loads. On Save it loads the same file again, replaces that text with
 * the trimmed box contents and writes the file back. Load and Save each catch any exception and
 * show its message, so a missing or malformed file leaves the dialog open. Cancel or Escape closes
 * the form without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OfficeCalendarServer
{
	/// <summary>
	/// Shows and changes the database connection string kept in ConfigServer.xml.
	/// </summary>
	public class FrmConfigure : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblConnString;
		private System.Windows.Forms.TextBox TxtConnString;
		private System.Windows.Forms.Button BtnSave;
		private System.Windows.Forms.Button BtnCancel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmConfigure()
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
			this.lblConnString = new System.Windows.Forms.Label();
			this.TxtConnString = new System.Windows.Forms.TextBox();
			this.BtnSave = new System.Windows.Forms.Button();
			this.BtnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblConnString
			// 
			this.lblConnString.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblConnString.Location = new System.Drawing.Point(8, 8);
			this.lblConnString.Name = "lblConnString";
			this.lblConnString.Size = new System.Drawing.Size(400, 16);
			this.lblConnString.TabIndex = 0;
			this.lblConnString.Text = "Database connection string:";
			// 
			// TxtConnString
			// 
			this.TxtConnString.Location = new System.Drawing.Point(8, 28);
			this.TxtConnString.Multiline = true;
			this.TxtConnString.Name = "TxtConnString";
			this.TxtConnString.Size = new System.Drawing.Size(400, 56);
			this.TxtConnString.TabIndex = 1;
			this.TxtConnString.Text = "";
			// 
			// BtnSave
			// 
			this.BtnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.BtnSave.Location = new System.Drawing.Point(252, 92);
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
			this.BtnCancel.Location = new System.Drawing.Point(333, 92);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(75, 23);
			this.BtnCancel.TabIndex = 3;
			this.BtnCancel.Text = "&Cancel";
			this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
			// 
			// FrmConfigure
			// 
			this.AcceptButton = this.BtnSave;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.BtnCancel;
			this.ClientSize = new System.Drawing.Size(416, 124);
			this.Controls.Add(this.BtnCancel);
			this.Controls.Add(this.BtnSave);
			this.Controls.Add(this.TxtConnString);
			this.Controls.Add(this.lblConnString);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmConfigure";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Configure Database";
			this.Load += new System.EventHandler(this.FrmConfigure_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FrmConfigure_Load(object sender, System.EventArgs e)
		{
			try
			{
				System.Xml.XmlDocument myDoc = new System.Xml.XmlDocument();
				myDoc.Load(Environment.SystemDirectory + @"\ConfigServer.xml");
				// InnerText joins the text of every node under the root, so the box shows one flat
				// string even if the root has child elements.
				TxtConnString.Text = myDoc.DocumentElement.InnerText;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Configure");
			}
		}

		private void BtnSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				string strFile = Environment.SystemDirectory + @"\ConfigServer.xml";
				System.Xml.XmlDocument myDoc = new System.Xml.XmlDocument();
				myDoc.Load(strFile);
				// Assigning InnerText replaces all child nodes of the root with a single text
				// node, so any nested structure in the file is gone after a save.
				myDoc.DocumentElement.InnerText = TxtConnString.Text.Trim();
				myDoc.Save(strFile);
				// Close is reached only when load, edit and save all succeeded; on an exception
				// the dialog stays open and keeps the edited text.
				this.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Configure");
			}
		}

		private void BtnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
