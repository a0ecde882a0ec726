/*
 * Shows an About dialog whose text, images and links come from the form's resources, and fills in
 * the live connection details when it loads. On Load, About_Load reads the shared SessionManager
 * session and sets the server and user labels, plus a lock icon and its tooltip. Each link handler
 * calls a public static Goto method, which can also be called without an instance. These methods
 * look up a localized URL and pass it to LaunchURL, which opens it through the shell and shows a
 * localized error box if that fails.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.Windows.Forms;
using PELMEDEX.IceLib.Configuration;

namespace PELMEDEX.Voicemail.Player
{
	/// <summary>
	/// Summary description for About.
	/// </summary>
	public class About : DialogForm
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.LinkLabel linkPELMEDEX;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.LinkLabel linkSupport;
		private System.Windows.Forms.LinkLabel linkCommunity;
		private System.Windows.Forms.LinkLabel linkFeedback;
		private System.Windows.Forms.GroupBox connectionInfoGroupBox;
		/// <summary>
		/// lblServer and lblUserId get only resource text; lblServerName and lblUserName are
		/// overwritten in About_Load when the session is up.
		/// </summary>
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.Label lblUserId;
		private System.Windows.Forms.Label lblServerName;
		private System.Windows.Forms.Label lblUserName;
		private System.Windows.Forms.PictureBox securePicBox;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.PictureBox pelmedexPictureBox;
		private System.Windows.Forms.PictureBox minevelPictureBox;
		private System.Windows.Forms.Label label7;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Ctor.
		/// </summary>
		public About()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true only on an explicit Dispose call, so the container, which owns the
			// tooltip, is released then and not on the finalizer path.
			if( disposing )
			{
				if(this.components != null)
				{
					this.components.Dispose();
				}
			}
			// The base call always runs, so the form's own window and child controls are released
			// on either path.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
			this.label1 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.connectionInfoGroupBox = new System.Windows.Forms.GroupBox();
			this.securePicBox = new System.Windows.Forms.PictureBox();
			this.lblUserName = new System.Windows.Forms.Label();
			this.lblServerName = new System.Windows.Forms.Label();
			this.lblUserId = new System.Windows.Forms.Label();
			this.lblServer = new System.Windows.Forms.Label();
			this.pelmedexPictureBox = new System.Windows.Forms.PictureBox();
			this.minevelPictureBox = new System.Windows.Forms.PictureBox();
			this.label7 = new System.Windows.Forms.Label();
			this.linkPELMEDEX = new System.Windows.Forms.LinkLabel();
			this.linkSupport = new System.Windows.Forms.LinkLabel();
			this.linkCommunity = new System.Windows.Forms.LinkLabel();
			this.linkFeedback = new System.Windows.Forms.LinkLabel();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.connectionInfoGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.securePicBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pelmedexPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.minevelPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// connectionInfoGroupBox
			// 
			resources.ApplyResources(this.connectionInfoGroupBox, "connectionInfoGroupBox");
			this.connectionInfoGroupBox.Controls.Add(this.securePicBox);
			this.connectionInfoGroupBox.Controls.Add(this.lblUserName);
			this.connectionInfoGroupBox.Controls.Add(this.lblServerName);
			this.connectionInfoGroupBox.Controls.Add(this.lblUserId);
			this.connectionInfoGroupBox.Controls.Add(this.lblServer);
			this.connectionInfoGroupBox.Name = "connectionInfoGroupBox";
			this.connectionInfoGroupBox.TabStop = false;
			// 
			// securePicBox
			// 
			resources.ApplyResources(this.securePicBox, "securePicBox");
			this.securePicBox.Name = "securePicBox";
			this.securePicBox.TabStop = false;
			// 
			// lblUserName
			// 
			resources.ApplyResources(this.lblUserName, "lblUserName");
			this.lblUserName.Name = "lblUserName";
			// 
			// lblServerName
			// 
			resources.ApplyResources(this.lblServerName, "lblServerName");
			this.lblServerName.Name = "lblServerName";
			// 
			// lblUserId
			// 
			resources.ApplyResources(this.lblUserId, "lblUserId");
			this.lblUserId.Name = "lblUserId";
			// 
			// lblServer
			// 
			resources.ApplyResources(this.lblServer, "lblServer");
			this.lblServer.Name = "lblServer";
			// 
			// pelmedexPictureBox
			// 
			this.pelmedexPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.pelmedexPictureBox, "pelmedexPictureBox");
			this.pelmedexPictureBox.Name = "pelmedexPictureBox";
			this.pelmedexPictureBox.TabStop = false;
			// 
			// minevelPictureBox
			// 
			this.minevelPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.minevelPictureBox, "minevelPictureBox");
			this.minevelPictureBox.Name = "minevelPictureBox";
			this.minevelPictureBox.TabStop = false;
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// linkPELMEDEX
			// 
			resources.ApplyResources(this.linkPELMEDEX, "linkPELMEDEX");
			this.linkPELMEDEX.Name = "linkPELMEDEX";
			this.linkPELMEDEX.TabStop = true;
			this.linkPELMEDEX.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkPELMEDEX_LinkClicked);
			// 
			// linkSupport
			// 
			resources.ApplyResources(this.linkSupport, "linkSupport");
			this.linkSupport.Name = "linkSupport";
			this.linkSupport.TabStop = true;
			this.linkSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSupport_LinkClicked);
			// 
			// linkCommunity
			// 
			resources.ApplyResources(this.linkCommunity, "linkCommunity");
			this.linkCommunity.Name = "linkCommunity";
			this.linkCommunity.TabStop = true;
			this.linkCommunity.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCommunity_LinkClicked);
			// 
			// linkFeedback
			// 
			resources.ApplyResources(this.linkFeedback, "linkFeedback");
			this.linkFeedback.Name = "linkFeedback";
			this.linkFeedback.TabStop = true;
			this.linkFeedback.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkFeedback_LinkClicked);
			// 
			// About
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.btnOK;
			this.Controls.Add(this.label7);
			this.Controls.Add(this.minevelPictureBox);
			this.Controls.Add(this.pelmedexPictureBox);
			this.Controls.Add(this.connectionInfoGroupBox);
			this.Controls.Add(this.linkFeedback);
			this.Controls.Add(this.linkCommunity);
			this.Controls.Add(this.linkSupport);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.linkPELMEDEX);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.About_Load);
			this.connectionInfoGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.securePicBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pelmedexPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.minevelPictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Opens the company website.
		/// </summary>
		public static void GotoI3Home()
		{
			// The target comes from the localized string table, so each culture can point this
			// link somewhere else.
			LaunchURL(Localization.LoadString("URL_HOME"));
		}

		/// <summary>
		/// Opens the support page.
		/// </summary>
		public static void GotoI3Support()
		{
			LaunchURL(Localization.LoadString("URL_SUPPORT"));
		}

		/// <summary>
		/// Opens the community portal page.
		/// </summary>
		public static void GotoI3Community()
		{
			LaunchURL(Localization.LoadString("URL_COMMUNITY"));
		}

		/// <summary>
		/// Opens the customer feedback page.
		/// </summary>
		public static void GotoI3Feedback()
		{
			LaunchURL(Localization.LoadString("URL_FEEDBACK"));
		}

		/// <summary>
		/// Launches the given url path in the default browser
		/// </summary>
		private static void LaunchURL(string url)
		{
			// The trace scope is disposed on every exit, including the return inside the catch.
			using(TraceTopics.VoicemailPlayer.scope("About.LaunchURL"))
			{
				TraceTopics.VoicemailPlayer.status("url={}", url);
				try
				{
					// Any failure to start the URL, such as no registered handler, is caught below
					// instead of reaching the link's click handler.
					System.Diagnostics.Process.Start(url);
				}
				catch(Exception e)
				{
					TraceTopics.VoicemailPlayer.exception(e);
					// The URL fills the placeholder in the localized error text, so the user sees
					// which address failed.
					string errorMessage = String.Format(Localization.LoadString("LAUNCH_URL_ERROR"), url);
					LocalizedMessageBox.Show(errorMessage, Localization.LoadString("ERROR_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
		}

		/// <summary>
		/// Called when the click on the support link.  Opens up support page.
		/// </summary>
		private void linkSupport_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Each link handler ignores its sender and arguments and just calls the matching
			// static method.
			GotoI3Support();
		}

		/// <summary>
		/// Called when the click on the community link.  Opens up community page.
		/// </summary>
		private void linkCommunity_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			GotoI3Community();
		}

		/// <summary>
		/// Called when the click on the feedback link.  Opens up the customer feedback page.
		/// </summary>
		private void linkFeedback_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			GotoI3Feedback();
		}

		/// <summary>
		/// Called when the click on the visit link.  Opens up the company website.
		/// </summary>
		private void linkPELMEDEX_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			GotoI3Home();
		}

		/// <summary>
		/// Called when the form is loaded.  Capture the connection properties.
		/// </summary>
		private void About_Load(object sender, System.EventArgs e)
		{
			using(TraceTopics.VoicemailPlayer.scope("About.About_Load"))
			{
				try
				{
					// If the session is connected, get connection properties
					if( SessionManager.Instance.Session.ConnectionState == IceLib.Connection.ConnectionState.Up )
					{
						// Get server name
						lblServerName.Text = SessionManager.Instance.Session.ICServer;
						// A Regular copy of the label's own font replaces the resource font once a
						// live value is shown.
						lblServerName.Font = new Font(lblServerName.Font, FontStyle.Regular);

						// Get userid
						lblUserName.Text = SessionManager.Instance.Session.UserId;
						// The auth type picks the suffix. Both Windows types share one suffix, IC
						// auth has its own, and any other type adds nothing, leaving the bare user
						// id.
						IceLib.Connection.AuthSettings authSettings = SessionManager.Instance.Session.GetAuthSettings();
						if(authSettings is IceLib.Connection.WindowsAuthSettings || authSettings is IceLib.Connection.AlternateWindowsAuthSettings)
						{
							lblUserName.Text += Localization.LoadString("ABOUT_WINDOWS_AUTH");
						}
						else if(authSettings is IceLib.Connection.ICAuthSettings)
						{
							lblUserName.Text += Localization.LoadString("ABOUT_IC_AUTH");
						}
						lblUserName.Font = new Font(lblUserName.Font, FontStyle.Regular);

						// Determine if connection is encrypted
						if( SessionManager.Instance.Session.IsEncrypted )
						{
							securePicBox.Image = Images.Secure;
							toolTip.SetToolTip(securePicBox, Localization.LoadString("ABOUT_ENCRYPTED_CONN"));
						}
						else
						{
							securePicBox.Image = Images.Unsecure;
							toolTip.SetToolTip(securePicBox, Localization.LoadString("ABOUT_UNENCRYPTED_CONN"));
						}
					}
					// Otherwise, session is not connected
					else
					{
						securePicBox.Image = Images.Unsecure;
						toolTip.SetToolTip(securePicBox, Localization.LoadString("ABOUT_NOT_CONNECTED"));
					}
				}
				catch(Exception ex)
				{
					// Any exception while reading the session is traced and shown as the unsecure
					// icon with an error tooltip, so the dialog still opens. Labels set before the
					// failure keep their new text.
					TraceTopics.VoicemailPlayer.exception(ex);
					securePicBox.Image = Images.Unsecure;
					toolTip.SetToolTip(securePicBox, Localization.LoadString("ABOUT_ERROR"));
				}
			}
		}
	}
}
