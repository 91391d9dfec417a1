/*
 * Shows a modal window that reports an exception and then ends the process. ReportError fills the
 * read-only text box with a report from ErrorMsg. That report holds the program title, the
 * framework version, an operating system name from Get_OS_Version, and the exception's message,
 * source and stack trace. Both the Close button and the return from ShowDialog lead to Dispose,
 * which exits.
 */
using System;
using System.Windows.Forms;

namespace LordaTo
{
	public class frmError : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.Button cmdClose;

		internal System.Windows.Forms.TextBox txtError;

		private System.Windows.Forms.PictureBox picError;
		private System.ComponentModel.Container components = null;

		public frmError()
		{
			InitializeComponent();

			cmdClose.Image = (System.Drawing.Image)EmbedRes.GetEmbeddedResource("Icons.close.ico");
			picError.Image = (System.Drawing.Image)EmbedRes.GetEmbeddedResource("Images.errorAnimated.gif");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
			// Closing this form ends the whole process with exit code -1 when Dispose is called
			// (disposing is true), so it must only be shown for fatal errors.
			if (disposing)
			{
				Environment.Exit(-1);
			}
		}

		private void InitializeComponent()
		{
			this.cmdClose = new System.Windows.Forms.Button();
			this.txtError = new System.Windows.Forms.TextBox();
			this.picError = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			//
			//cmdClose
			//
			this.cmdClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.cmdClose.Location = new System.Drawing.Point(408, 244);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(104, 23);
			this.cmdClose.TabIndex = 3;
			this.cmdClose.Text = "Close";
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			//
			//txtError
			//
			this.txtError.Location = new System.Drawing.Point(128, 0);
			this.txtError.Multiline = true;
			this.txtError.Name = "txtError";
			this.txtError.ReadOnly = true;
			this.txtError.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtError.Size = new System.Drawing.Size(384, 232);
			this.txtError.TabIndex = 2;
			this.txtError.Text = "";
			//
			//picError
			//
			this.picError.Location = new System.Drawing.Point(8, 8);
			this.picError.Name = "picError";
			this.picError.Size = new System.Drawing.Size(113, 113);
			this.picError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picError.TabIndex = 4;
			this.picError.TabStop = false;
			//
			//frmError
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(518, 275);
			this.Controls.Add(this.picError);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.txtError);
			this.MaximizeBox = false;
			this.Name = "frmError";
			this.Text = "Directory Password Security";
			this.ResumeLayout(false);

		}

		private void cmdClose_Click(System.Object sender, System.EventArgs e)
		{
			// Disposing here ends the process at once, so ShowDialog in ReportError does not
			// return along this path.
			this.Dispose();
		}

		public void ReportError(Exception e)
		{
			// The wait cursor covers the report building and is restored before the dialog
			// appears.
			MainClass.WaitCursor(this);
			txtError.Text = ErrorMsg(e).ToString();
			MainClass.DefaultCursor(this);
			// ShowDialog blocks until the user closes the form, however it is closed; disposing it then
			// ends the process, so the caller never continues past ReportError.
			this.ShowDialog();
			this.Dispose();
		}

		private System.Text.StringBuilder ErrorMsg(Exception e)
		{
			// Each field ends with MainClass.vbCrLf so the multiline text box shows one per line;
			// a null e throws at e.Message.
			System.Text.StringBuilder str = new System.Text.StringBuilder();
			str.Append("Program: " + App.AppTitle() + MainClass.vbCrLf);
			str.Append(".Net Framework: " + System.Environment.Version + MainClass.vbCrLf);
			str.Append("OS: " + Get_OS_Version() + MainClass.vbCrLf);
			str.Append("Message: " + e.Message + MainClass.vbCrLf);
			str.Append("Source: " + e.Source + MainClass.vbCrLf);
			str.Append("Stack Trace: " + e.StackTrace + MainClass.vbCrLf);
			return str;
		}

		private string Get_OS_Version()
		{
			// Maps platform and version numbers to a name: Win32NT 5.1 gives WinXP, and
			// Win32Windows minor 10 with build 2222 gives Win98 Second Edition. Any unmatched
			// combination, such as NT major 6, falls through to Failed.
			OperatingSystem vs = System.Environment.OSVersion;

			if (vs.Platform.Equals(PlatformID.Win32Windows))
			{
				if (vs.Version.Minor.Equals(0))
				{
					return "Win95";
				}
				else if (vs.Version.Minor.Equals(10))
				{
					if (vs.Version.Build.Equals(2222))
					{
						return "Win98 Second Edition";
					}
					else
					{
						return "Win98";
					}
				}
				else if (vs.Version.Minor.Equals(90))
				{
					return "WinMe";
				}
			}
			else if (vs.Platform.Equals(PlatformID.Win32NT))
			{
				if (vs.Version.Major.Equals(3))
				{
					return "WinNT351";
				}
				else if (vs.Version.Major.Equals(4))
				{
					return "WinNT4";
				}
				else if (vs.Version.Major.Equals(5))
				{
					if (vs.Version.Minor.Equals(0))
					{
						return "Win2K";
					}
					else if (vs.Version.Minor.Equals(1))
					{
						return "WinXP";
					}
					else if (vs.Version.Minor.Equals(2))
					{
						return "Win2003";
					}
				}
			}
			else
			{
				return "Failed";
			}
			return "Failed";
		}
	}
}
