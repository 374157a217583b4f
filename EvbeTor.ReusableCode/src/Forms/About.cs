/*
 * Builds a fixed-size About dialog whose title label, version label and caption are filled when it
 * is constructed, from the running program's entry assembly. The title comes from the assembly's
 * title attribute when there is one, and from its assembly name otherwise. Callers set
 * DisplayImage before showing the dialog. The single OK button is both the accept and the cancel
 * button, so Enter and Esc both close it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace EvbeTor.ReusableCode.Forms
{
	/// <summary>
	/// The Help > About box: the program's image beside the entry assembly's title and version.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Button btnOK;

		public About()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The program that is running names itself.
			Assembly entryAssem = Assembly.GetEntryAssembly();
			string title = entryAssem.GetName().Name;
			// With no title attribute the assembly name stays; if several are returned, the last
			// one read wins.
			foreach (object o in entryAssem.GetCustomAttributes(typeof(AssemblyTitleAttribute), false))
			{
				title = ((AssemblyTitleAttribute)o).Title;
			}
			lblTitle.Text = title;
			lblVersion.Text = "Version " + entryAssem.GetName().Version.ToString();
			Text = "About " + title;
		}

		/// <summary>
		/// The image shown at the left of the box.
		/// </summary>
		public Image DisplayImage
		{
			get
			{
				return pictureBox.Image;
			}
			set
			{
				pictureBox.Image = value;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.pictureBox.Location = new System.Drawing.Point(12, 12);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(48, 48);
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(72, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(232, 20);
			this.lblTitle.TabIndex = 1;
			this.lblTitle.Text = "Title";
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(72, 36);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(232, 20);
			this.lblVersion.TabIndex = 2;
			this.lblVersion.Text = "Version";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(229, 72);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(316, 107);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pictureBox,
																		  this.lblTitle,
																		  this.lblVersion,
																		  this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
