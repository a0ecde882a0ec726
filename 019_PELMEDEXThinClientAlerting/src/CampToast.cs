/*
 * Shows a small tool-window toast for a camped contact: a call link is enabled while the contact's
 * status counts as available, and a close countdown runs while it does not. SetContactEntry must
 * be called after construction; it stores the contact, binds the status square to its status URI,
 * subscribes to local-setting changes and runs the first availability check. Availability flows
 * through CheckAvailablity into UserAvailable, which starts or cancels the close timer on the
 * shared ToastDissovler, a field that UpdateAutoHide keeps in step with the auto-hide setting.
 * Clicking the call link dials the contact's extension or default number and stops the camp, and a
 * successful call closes the toast with DialogResult.Cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Status;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.ThinClient.Alerting
{
    using ConnectionState = PELMEDEX.IceLib.Connection.ConnectionState;  // the session's state, not 039's
	/// <summary>
	/// Summary description for CampToast.
	/// </summary>
	class CampToast : System.Windows.Forms.Form
	{
		/// <summary>
		/// Signature used to re-enter UserAvailable on the form's thread through BeginInvoke.
		/// </summary>
		delegate void UserAvailableDel(bool bAvailable);

		/// <summary>
		/// Keys into LocalSettings; wherever this class reads them, auto-hide defaults to true and
		/// always-pop to false.
		/// </summary>
		public static readonly string AUTO_HIDE_SETTING = "CampToast\\AutoHide";
		public static readonly string ALWAYS_POP_SETTING = "CampToast\\AlwaysPop";

		ContactEntry _contactEntry;
		/// <summary>
		/// Seconds for the first close countdown; UserAvailable raises it to 10 after its first
		/// run, so the first unavailable report closes after 5 seconds and later ones after 10.
		/// </summary>
		int _iCloseTime = 5;
		private System.Windows.Forms.LinkLabel _linkCall;
		private StatusSquare _statusSquare;
		/// <summary>
		/// Null while auto-hide is off; UpdateAutoHide creates and disposes it, and
		/// CallCompletedClose creates it on demand.
		/// </summary>
		ToastDissovler _toastdissolver;
		private ContextMenu _menuOptions;
		private LinkLabel _linkOptions;
		private MenuItem _menuAutoHide;
		private MenuItem _menuAlwaysPop;
		private LinkLabel _linkStop;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CampToast()
		{
			TraceTopics.Alerting.verbose("CampToast ctor");
			InitializeComponent();

			// from the resources
			_menuOptions.RightToLeft = this.RightToLeft;

            // OK is the default result; stopping the camp or a successful call changes it to
            // Cancel.
            DialogResult = DialogResult.OK;

			// we need to look for disconnects so we don't ask for their status
			// while disconnected
			ConnManager.IceLibSession.ConnectionStateChanged += new EventHandler<ConnectionStateChangedEventArgs>(OnConnectionStateChanged);

			// Creates the dissolver at once when auto-hide is on, before any contact is set.
			UpdateAutoHide();
		}


		public override string ToString()
		{
			if( _contactEntry != null )
				return "CampToast " + _contactEntry.StatusUri;

			return base.ToString();
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}


		/// <summary>
		/// Returns false when the contact is null or has no status URI, leaving the status square
		/// unbound; otherwise it subscribes to setting changes and applies the given status.
		/// </summary>
		public bool SetContactEntry( ContactEntry contactEntry, UserStatus userStatus )
		{
			if( contactEntry == null )
			{
				TraceTopics.Alerting.error("CampToast null contact");
				return false;
			}

			_contactEntry = contactEntry;

			if( string.IsNullOrEmpty( _contactEntry.StatusUri ) == false )
			{
				TraceTopics.Alerting.note("CampToast new contact user:{}", _contactEntry.StatusUri);

				// CheckAvailablity looks up status by this ID, so it must be set before
				// SetContactStatus runs.
				_statusSquare.UserID = _contactEntry.StatusUri;
{
				this.Text = _contactEntry.DisplayName ?? _contactEntry.GetDisplayableIdentifier();
}

				// Subscribed here rather than in the constructor, so auto-hide setting changes are
				// tracked only once a contact is bound; Dispose removes it.
				LocalSettings.Events.ValueChanged += new LocalSettings.ValueChangedDelegate(LocalSettings_ValueChanged);

				SetContactStatus( userStatus );
				return true;
			}

			TraceTopics.Alerting.warning("CampToast new contact no user id");
			return false;
		}


		public void SetContactStatus( UserStatus status )
		{
			// The toastdissolver will cope with multiple requests to start its timer
			CheckAvailablity(status); 
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof (CampToast));
			this._linkCall = new System.Windows.Forms.LinkLabel();
			this._linkOptions = new System.Windows.Forms.LinkLabel();
			this._menuOptions = new System.Windows.Forms.ContextMenu();
			this._menuAutoHide = new System.Windows.Forms.MenuItem();
			this._menuAlwaysPop = new System.Windows.Forms.MenuItem();
			this._statusSquare = new PELMEDEX.ThinClient.Status.StatusSquare();
			this._linkStop = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// _linkCall
			// 
			resources.ApplyResources(this._linkCall, "_linkCall");
			this._linkCall.LinkBehavior =
				System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this._linkCall.Name = "_linkCall";
			this._linkCall.TabStop = true;
			this._linkCall.LinkClicked +=
				new System.Windows.Forms.LinkLabelLinkClickedEventHandler(OnCallNow);
			// 
			// _linkOptions
			// 
			resources.ApplyResources(this._linkOptions, "_linkOptions");
			this._linkOptions.ContextMenu = this._menuOptions;
			this._linkOptions.LinkBehavior =
				System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this._linkOptions.Name = "_linkOptions";
			this._linkOptions.TabStop = true;
			this._linkOptions.UseCompatibleTextRendering = true;
			this._linkOptions.LinkClicked +=
				new System.Windows.Forms.LinkLabelLinkClickedEventHandler(OnOptions);
			// 
			// _menuOptions
			// 
			this._menuOptions.MenuItems.AddRange(new MenuItem[]
				{
					this._menuAutoHide,
					this._menuAlwaysPop
				});
			this._menuOptions.Popup +=
				new System.EventHandler(OnOptionsMenuPopup);
			// 
			// _menuAutoHide
			// 
			this._menuAutoHide.Checked = true;
			this._menuAutoHide.Index = 0;
			resources.ApplyResources(this._menuAutoHide, "_menuAutoHide");
			this._menuAutoHide.Click +=
				new System.EventHandler(OnAutoHideChanged);
			// 
			// _menuAlwaysPop
			// 
			this._menuAlwaysPop.Checked = true;
			this._menuAlwaysPop.Index = 1;
			resources.ApplyResources(this._menuAlwaysPop, "_menuAlwaysPop");
			this._menuAlwaysPop.Click +=
				new System.EventHandler(OnAlwaysPopChanged);
			// 
			// _statusSquare
			// 
			this._statusSquare.Border = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this._statusSquare, "_statusSquare");
			this._statusSquare.ForeColor = System.Drawing.SystemColors.InfoText;
			this._statusSquare.Name = "_statusSquare";
			this._statusSquare.UserID = "";
			// 
			// _linkStop
			// 
			resources.ApplyResources(this._linkStop, "_linkStop");
			this._linkStop.LinkBehavior =
				System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this._linkStop.Name = "_linkStop";
			this._linkStop.TabStop = true;
			this._linkStop.LinkClicked +=
				new System.Windows.Forms.LinkLabelLinkClickedEventHandler(OnStopCamping);
			// 
			// CampToast
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Info;
			this.Controls.Add(this._linkStop);
			this.Controls.Add(this._linkCall);
			this.Controls.Add(this._linkOptions);
			this.Controls.Add(this._statusSquare);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CampToast";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A new delegate with the same target and method compares equal, so this removes
				// the handler added in the constructor.
				ConnManager.IceLibSession.ConnectionStateChanged -= new EventHandler<ConnectionStateChangedEventArgs>(OnConnectionStateChanged);

				LocalSettings.Events.ValueChanged -= new LocalSettings.ValueChangedDelegate(LocalSettings_ValueChanged);

				if( _toastdissolver != null )
				{
					_toastdissolver.Dispose();
					_toastdissolver = null;
				}

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		private void CheckAvailablity( UserStatus userStatus )
		{
			// A null status or a down connection both count as unavailable, which starts the close
			// countdown.
			if( userStatus != null && ConnManager.Up )
			{
				UserAvailable( ClientHelpers.Status.IsUserAvailable(_statusSquare.UserID, userStatus) );
			}
			else
			{
				UserAvailable( false );

                if (!ConnManager.Up)
                {
                    TraceTopics.Alerting.warning("CampToast.CheckAvailablity no connection");
                }
			}
		}

		private void UserAvailable( bool bAvailable )
		{
			// Calls from other threads are re-posted to the form's thread and return at once, so
			// the control updates below run on that thread.
			if( InvokeRequired )
			{
				UserAvailableDel del = new UserAvailableDel(UserAvailable);
				this.BeginInvoke( del, new object[]{bAvailable} );
				return;
			}

			if( bAvailable == true )
			{
				TraceTopics.Alerting.note("CampToast available, canceling close timer user:{}", _contactEntry.StatusUri);

				if( _toastdissolver != null )
					_toastdissolver.CancelCloseTimer();
			}
			else
			{
				TraceTopics.Alerting.note("CampToast unavailable, starting close timer user:{} time:{}", _contactEntry.StatusUri, _iCloseTime );

				// Cancel, then start, so each unavailable report begins a fresh countdown of
				// _iCloseTime seconds.
				if( _toastdissolver != null )
				{
					_toastdissolver.CancelCloseTimer();			
					_toastdissolver.StartCloseTimer( _iCloseTime );
				}
			}

			_iCloseTime = 10;

			// The call link needs both availability and a dialable number.
			_linkCall.Enabled = bAvailable && GetNumberToDial() != null;
		}


		/// <summary>
		/// Prefers the extension, falls back to the default phone number's dial string, and maps an
		/// empty result to null; e.g. an empty extension and an empty dial string give null.
		/// </summary>
		private string GetNumberToDial()
		{
			string number = null;

			if( _contactEntry != null )
			{
				number = _contactEntry.Extension;

				if( number == null || number.Length == 0 )
				{
					number = _contactEntry.GetDefaultPhoneNumber().DialString;
				}
			}

			if( number != null && number.Length == 0 )
				number = null;

			return number;
		}


		/// <summary>
		/// Reconnecting only re-applies the auto-hide setting; any other state marks the contact
		/// unavailable and starts the countdown.
		/// </summary>
		private void OnConnectionStateChanged( object sender, ConnectionStateChangedEventArgs e )
		{
			if( e.State == ConnectionState.Up )
			{
				UpdateAutoHide();
			}
			else
			{
				UserAvailable(false);
			}
		}

		private void OnCallNow(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			TraceTopics.Alerting.note("CampToast CallLinkClicked user:{}, ext:{}", 
				_contactEntry.StatusUri, _contactEntry.Extension );

			string number = GetNumberToDial();
			if( ConnManager.Up && number != null && number.Length > 0 )
			{
				AdvancedDialOptionsHelper dialHelper = AdvancedDialOptionsHelper.Instance;
				// CallCompleted receives the asynchronous result of this dial.
				dialHelper.BeginDial(number, null, null, this.FindForm(),
					MakeCallParams.MWIEnableWithUserOptions, CallCompleted);
			}
			else
			{
				// With no connection or no number, this re-runs the check as unavailable so the
				// countdown starts.
				CheckAvailablity(null);
			}

			TraceTopics.Alerting.verbose("CampToast CallLinkClicked, Stopping camp {}", _contactEntry.StatusUri );
			// The camp is stopped whether or not the dial was started.
			Campground.StopCampee( _contactEntry );
		}

		private void CallCompleted( IAsyncResult result )
		{
			Interaction intc;

			// EndMakeCall reports success; intc is only logged on failure.
			if (ConnManager.Interactions.EndMakeCall(out intc, result))
			{
				TraceTopics.Alerting.note("CampToast Call Now succeeded");

				// The close step is posted to the form's thread with BeginInvoke.
				this.BeginInvoke( new MethodInvoker(CallCompletedClose) );
			}
			else
			{
				TraceTopics.Alerting.note("CampToast Call Now failed, intc{}", intc);
			}
		}

		private void CallCompletedClose()
		{
			DialogResult = DialogResult.Cancel;

			// Creates a dissolver even when auto-hide is off, so a successful call starts a
			// zero-second close countdown in every case.
			if (_toastdissolver == null)
			{
				_toastdissolver = new ToastDissovler(this);
			}

			_toastdissolver.StartCloseTimer(0);
		}


		/// <summary>
		/// Handle options popup
		/// </summary>
		private void OnOptions( object sender, LinkLabelLinkClickedEventArgs e)
		{
			_menuOptions.Show( this, new Point(_linkOptions.Left, _linkOptions.Bottom) );
		}

		private void OnStopCamping(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			TraceTopics.Alerting.note("CampToast OnStopCamping user:{}", _contactEntry.StatusUri );

			// Set before Close so the form closes with a Cancel result.
			DialogResult = DialogResult.Cancel;

			Close();
		}


		void LocalSettings_ValueChanged( string p_strName, EventArgs e )
		{
			// if its our auto hide
			if( p_strName == AUTO_HIDE_SETTING )
			{
				UpdateAutoHide();
			}
		}

		private void UpdateAutoHide()
		{
			bool bOn = LocalSettings.GetValue( AUTO_HIDE_SETTING, true );

			if( bOn && _toastdissolver == null )
			{
				TraceTopics.Alerting.note("CampToast.UpdateAutoHide turning ON");
				_toastdissolver = new ToastDissovler(this);
			}
			else if( !bOn && _toastdissolver != null )
			{
				TraceTopics.Alerting.note("CampToast.UpdateAutoHide turning OFF");
				_toastdissolver.CancelCloseTimer();
				_toastdissolver.Dispose();
				_toastdissolver = null;
			}
		}

		private void OnOptionsMenuPopup(object sender, EventArgs e)
		{
			// Check marks are refreshed from the settings each time the menu opens, so they match
			// the values the click handlers invert.
			_menuAlwaysPop.Checked = LocalSettings.GetValue( ALWAYS_POP_SETTING, false );
			_menuAutoHide.Checked = LocalSettings.GetValue( AUTO_HIDE_SETTING, true );
		}

		private void OnAutoHideChanged(object sender, EventArgs e)
		{
			// WinForms does not toggle Checked on click, so writing the negation flips the stored
			// setting; the ValueChanged event then runs UpdateAutoHide.
			LocalSettings.SetValue( AUTO_HIDE_SETTING, !_menuAutoHide.Checked );
		}

		private void OnAlwaysPopChanged(object sender, EventArgs e)
		{
			LocalSettings.SetValue( ALWAYS_POP_SETTING, !_menuAlwaysPop.Checked );
		}


	}
}
