/*
 * Shows one shared, modeless dialog warning that the password has expired or will expire soon, and
 * opens the change-password dialog when the user accepts. CheckPasswordExpiredEnteredNagPeriod
 * reads the password policy, decides whether the nag period has begun and builds the message.
 * DisplayPasswordExpiredMessage marshals to the parent form's thread, then creates the dialog or
 * reuses the live one under syncRoot. The dialog's Disposed handler clears the shared instance so
 * the next call builds a new one. SetMessageText sets the title and text for either kind and can
 * be called again to switch kinds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.Client.Common;
using PELMEDEX.IceLib.Connection.Extensions;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Login
{
	/// <summary>
	/// Summary description for PasswordExpiredDialog.
	/// </summary>
	public class PasswordExpiredDialog : System.Windows.Forms.Form
	{
        /// <summary>
        /// Set by the last SetMessageText call so the Yes button knows which change-password mode
        /// to open.
        /// </summary>
        private PasswordExpiredType _expiredtype;
        public enum PasswordExpiredType {EnteredNagPeriod,Expired};


        private delegate void DisplayPasswordExpiredMessageDelegate(Form parentForm, PasswordEventArgs e, PasswordExpiredType type);

        private delegate void SetMessageTextDelegate
            (PasswordEventArgs eventArgs, PasswordExpiredType type);
        
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button _btYes;
		private System.Windows.Forms.Button _btNo;
		private System.Windows.Forms.Label _lbMesssage;
		private System.Windows.Forms.PictureBox _pictureBoxKey;
		/// <summary>
		/// The dialog shown through the static methods. It is read and replaced under syncRoot and
		/// reset to null by the Disposed handler.
		/// </summary>
		private static PasswordExpiredDialog _instance = null;
		private static readonly object syncRoot = new object();

		#region Constructor
        private PasswordExpiredDialog(PasswordEventArgs eventsPassword, PasswordExpiredType type)
		{
			InitializeComponent();
            SetMessageText(eventsPassword, type);            
		}

        public void SetMessageText(PasswordEventArgs eventArgs, PasswordExpiredType type)
        {
            try
            {
				// Reposts to the dialog's own thread when needed; the reposted call does the work.
				if(InvokeRequired)
				{
					TraceTopics.ThinClient.note("PasswordExpiredDialog.SetMessageText - InvokeRequired");
					SetMessageTextDelegate pasexd = new SetMessageTextDelegate(this.SetMessageText);
                    BeginInvoke(pasexd, new object[] { eventArgs, type });
				}
				else
				{
                    _expiredtype = type;
                    if (_expiredtype == PasswordExpiredType.EnteredNagPeriod)
                    {
                        Text = Localization.LoadString("PASSWD_EXPIREDNAGPERIOD_TITLE");
						// Text supplied in the event args goes inside the change prompt. With
						// none, a default phrase for this kind of expiry is used instead.
						if( eventArgs != null && eventArgs.Text.Length > 0 )
						{
							_lbMesssage.Text = string.Format(
								Localization.LoadString("PASSWD_EXPIRED_CHANGEPROMPT")
								, eventArgs.Text );
						}
						else
						{
							string message = Localization.LoadString("PASSWD_EXPIREDNAGPERIOD_SOON");
							_lbMesssage.Text = string.Format(
								Localization.LoadString("PASSWD_EXPIRED_CHANGEPROMPT")
								, message );
						}
                    }
                    else
                    {                     
						Text = Localization.LoadString("PASSWD_EXPIRED_TITLE");
						if( eventArgs != null && eventArgs.Text.Length > 0 )
						{
							_lbMesssage.Text = string.Format(
								Localization.LoadString("PASSWD_EXPIRED_CHANGEPROMPT")
								, eventArgs.Text );
						}
						else
						{
							string message = Localization.LoadString("PASSWD_EXPIRED");
							_lbMesssage.Text = string.Format(
								Localization.LoadString("PASSWD_EXPIRED_CHANGEPROMPT")
								, message );
						}
                    }

					TraceTopics.ThinClient.note("PasswordExpiredDialog.SetMessageText - Message Text {}", _lbMesssage.Text);
				}
			}
			catch (Exception we)
			{
				TraceTopics.ThinClient.exception(we, "PasswordExpiredDialog.SetMessageText");
			}
	
        }
		
        
		#endregion

		#region Event Handlers
        private void _btNo_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.No;
			Close();
		}

		private void _btYes_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Close is called explicitly below because the dialog is shown modelessly, where
				// setting DialogResult alone does not close it.
				DialogResult = DialogResult.Yes;
                ChangePasswordDialog.ChangePasswordType type = ChangePasswordDialog.ChangePasswordType.UserChange ;

                // An expired password opens the change dialog in Expired mode; a nag-period
                // warning opens it in UserChange mode.
                if (_expiredtype == PasswordExpiredType.Expired)
				{
                    type = ChangePasswordDialog.ChangePasswordType.Expired;                
				}
                ChangePasswordDialog.CreateCommonInstance(type, false);
			}
			catch (Exception ce)
			{
				TraceTopics.ThinClient.exception(ce, "PasswordExpiredDialog._btYes_Click");
			}
			
			// Runs even when opening the change dialog threw, so the prompt closes after Yes in
			// every case.
			Close();
		}
		#endregion
        
        #region Static Methods

        public static void PasswordExpiredPrompt(Form parentForm, PasswordEventArgs eventsPassword)
        {
			try
			{
				TraceTopics.ThinClient.note("PasswordExpiredDialog - Password has expired.");
				DisplayPasswordExpiredMessage(parentForm, eventsPassword, PasswordExpiredType.Expired);
			}
			catch (Exception pe)
			{
				TraceTopics.ThinClient.exception(pe, "PasswordExpiredDialog.PasswordExpiredPrompt");
			}
			
        }

        public static void PasswordExpiredNagPeriodPrompt(Form parentForm, PasswordEventArgs eventsPassword)
        {
			try
			{
                DisplayPasswordExpiredMessage(parentForm, eventsPassword, PasswordExpiredType.EnteredNagPeriod);
				TraceTopics.ThinClient.note("PasswordExpiredDialog - Password has entered the ExpiredNagPeriodPrompt");
			}
			catch (Exception pe)
			{
				TraceTopics.ThinClient.exception(pe, "PasswordExpiredDialog.PasswordExpiredNagPeriodPrompt");
			}
			
        }

        public static void DisplayPasswordExpiredMessage(Form parentForm, PasswordEventArgs eventsPassword, PasswordExpiredType type)
        {
			try
			{
				// With no parent form there is nothing to marshal through, so the dialog is built
				// on the calling thread.
				if( parentForm != null && parentForm.InvokeRequired )
				{
					TraceTopics.ThinClient.note("PasswordExpiredDialog.DisplayPasswordExpiredMessage - InvokeRequired");
					DisplayPasswordExpiredMessageDelegate del = new DisplayPasswordExpiredMessageDelegate( DisplayPasswordExpiredMessage );
					parentForm.BeginInvoke( del, new object[] {parentForm, eventsPassword, type } );
				}
				else
				{
					lock( syncRoot )
					{
						// A dialog that was closed and disposed is replaced; a live one is reused
						// with new text, so this path shows only one dialog at a time.
						if( null == _instance || _instance.IsDisposed )
						{
							_instance = new PasswordExpiredDialog(eventsPassword, type);
							_instance.Disposed += new EventHandler( PasswordExpiredDialog_FormDisposed );
							_instance.Owner = parentForm;
                        }
						else
						{
							// Set the message (in case we've switched between password expired and password nag since last time this dialog was displayed).
							_instance.SetMessageText(eventsPassword, type);
						}
					}
					// Activate, center and show run outside the lock, on the thread that owns
					// parentForm.
					_instance.Activate();
					_instance.CenterToParent();
					_instance.Show();
					TraceTopics.ThinClient.verbose("Displaying PasswordExpiredDialog");
				}
			}
			catch (Exception be)
			{
				TraceTopics.ThinClient.exception(be, "PasswordExpiredDialog.DisplayPasswordExpiredMessage");
			}
			
        }
		public static bool CheckPasswordExpiredEnteredNagPeriod( Security security, bool displayNag, Form parentForm )
		{
			bool bPasswordExpiredEnteredNagPeriod = false;
			using( ScopeTrace traceScope = TraceTopics.ThinClient.scope("CheckPasswordExpiredEnteredNagPeriod") )
			{
				try
				{
					// A null security object, like a null policy below, counts as not being in the
					// nag period.
					if( null == security)
					{
						return false;
					}

                    PasswordPolicy passwordPolicy = security.GetPasswordPolicy();

					if( null != passwordPolicy )
					{
						// A non-positive MaximumAge means the password never expires, and a zero
						// MaximumNagPeriod turns warnings off; both leave the result false.
						if( passwordPolicy.MaximumAge <= 0  )
						{
							//MaximumAge is non-positive; password never expires
							TraceTopics.ThinClient.note("MaximumAge is non-positive; password never expires");
						}
						else if( passwordPolicy.MaximumNagPeriod == 0 )
						{
							// MaximumNagPeriod is zero; supress warnings and do not display the PasswordExpiredDialog.
							TraceTopics.ThinClient.note("MaximumNagPeriod is zero; supress warnings and do not display the PasswordExpiredDialog");
						}
						else
						{
							// The nag period starts once the age passes MaximumAge minus
							// MaximumNagPeriod. With 90 and 14, an age of 77 qualifies and 76
							// doesn't. The result is true even when displayNag is false.
							if( passwordPolicy.CurrentAge > passwordPolicy.MaximumAge - passwordPolicy.MaximumNagPeriod )
							{
								bPasswordExpiredEnteredNagPeriod = true;
								if (displayNag)
								{
									// With a maximum of 90: age 80 leaves 10 days and uses the
									// days message, age 89 leaves 1, and age 90 leaves 0. Age 95
									// leaves -5, which switches the dialog to the Expired kind.
									int daysremaining = passwordPolicy.MaximumAge - passwordPolicy.CurrentAge;
									PasswordExpiredType type = PasswordExpiredType.EnteredNagPeriod;
									string display;
									if (daysremaining == 0)
									{
										TraceTopics.ThinClient.note("Zero days remaining on password");
										display = Localization.LoadString("PASSWD_EXPIREDNAGPERIOD_TODAY");
									
									}
									else if (daysremaining == 1)
									{
										TraceTopics.ThinClient.note("1 day remaining on password");
										display = Localization.LoadString("PASSWD_EXPIREDNAGPERIOD_1DAY");
									}
									else if (daysremaining < 0)
									{
										TraceTopics.ThinClient.note("PasswordNagPeriod - password has expired ");
										display = Localization.LoadString("PASSWD_EXPIRED");
										type = PasswordExpiredType.Expired;
									
									}
									else
									{
										display = string.Format(Localization.LoadString("PASSWD_EXPIREDNAGPERIOD_DAYS"), daysremaining);
									
									}
									
									// The ages travel with the message, but SetMessageText reads
									// only Text.
									PasswordEventArgs passNagEvent = new PasswordEventArgs();
									passNagEvent.PasswordAge = passwordPolicy.CurrentAge;
									passNagEvent.PasswordMaxAge = passwordPolicy.MaximumAge;
									passNagEvent.PasswordNagAge = passwordPolicy.MaximumNagPeriod;
									passNagEvent.Text = display;
			
									DisplayPasswordExpiredMessage(parentForm, passNagEvent, type);
									
								}
							}
						}
					}
				}
				catch (Exception ce)
				{
					// Errors are logged, and the flag is returned as it stood when the exception
					// was thrown.
					TraceTopics.ThinClient.exception(ce, "PasswordExpiredDialog.CheckPasswordExpiredEnteredNagPeriod");
				}
			}
			return bPasswordExpiredEnteredNagPeriod;
		}
		#endregion

		#region PUBLIC EVENTS
		protected static void PasswordExpiredDialog_FormDisposed(object sender, EventArgs e)
		{
			try
			{
				lock(syncRoot)
				{
					// Clears the shared field only if it still points to the dialog being
					// disposed, so a newer instance isn't lost.
					if (_instance == sender)
					{
						_instance = null;
					}
				}
			}
			catch (Exception fe)
			{
				TraceTopics.ThinClient.exception(fe, "PasswordExpiredDialog.PasswordExpiredDialog_FormDisposed");
			}
			
		}
		
		private void PasswordExpiredDialog_load(object sender, System.EventArgs e)
		{
			StartPosition = FormStartPosition.CenterParent;
		}
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordExpiredDialog));
			this._btYes = new System.Windows.Forms.Button();
			this._btNo = new System.Windows.Forms.Button();
			this._lbMesssage = new System.Windows.Forms.Label();
			this._pictureBoxKey = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxKey)).BeginInit();
			this.SuspendLayout();
			// 
			// _btYes
			// 
			resources.ApplyResources(this._btYes, "_btYes");
			this._btYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this._btYes.Name = "_btYes";
			this._btYes.UseVisualStyleBackColor = true;
			this._btYes.Click += new System.EventHandler(this._btYes_Click);
			// 
			// _btNo
			// 
			resources.ApplyResources(this._btNo, "_btNo");
			this._btNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this._btNo.Name = "_btNo";
			this._btNo.UseVisualStyleBackColor = true;
			this._btNo.Click += new System.EventHandler(this._btNo_Click);
			// 
			// _lbMesssage
			// 
			resources.ApplyResources(this._lbMesssage, "_lbMesssage");
			this._lbMesssage.Name = "_lbMesssage";
			// 
			// _pictureBoxKey
			// 
			resources.ApplyResources(this._pictureBoxKey, "_pictureBoxKey");
			this._pictureBoxKey.Name = "_pictureBoxKey";
			this._pictureBoxKey.TabStop = false;
			// 
			// PasswordExpiredDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._pictureBoxKey);
			this.Controls.Add(this._lbMesssage);
			this.Controls.Add(this._btNo);
			this.Controls.Add(this._btYes);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "PasswordExpiredDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.PasswordExpiredDialog_load);
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxKey)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
