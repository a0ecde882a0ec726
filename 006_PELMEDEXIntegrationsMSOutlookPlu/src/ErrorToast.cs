/*
 * Shows a small warning popup when an Outlook contact or journal item cannot be opened, or when it
 * is given plain error text. The private constructor picks the message from the first non-null
 * argument, checking contact, then journal, then text. It loads an embedded warning icon, hands
 * the form to Toaster.PopNewToast and starts a six-second timer. When the timer fires,
 * StartDissolve moves the work onto the UI thread and then either starts a ToastDissovler fade or
 * closes the form if it is hidden. The "Try Again" link reopens the held Outlook item, and Dispose
 * releases any COM reference still held.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Alerting;
using PELMEDEX.Windows.Forms;

#endregion

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{
	/// <summary>
	/// Summary description for ErrorToast.
	/// </summary>
	internal class ErrorToast : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created only by StartDissolve, and only while the form is visible; Dispose(true)
		/// disposes it and clears it.
		/// </summary>
		private ToastDissovler _toastdissolver = null;
		private PictureBox _pbIcon;


		/// <summary>
		/// Each public constructor sets at most one of m_contact and m_journal. The COM reference
		/// is released either after a successful Try Again or in Dispose, and whichever happens
		/// first nulls the field.
		/// </summary>
		private Outlook9.ContactItem m_contact = null;
		private Outlook9.JournalItem m_journal = null;

		/// <summary>
		/// No SynchronizingObject is set, so Elapsed is raised on a thread-pool thread rather than
		/// the UI thread.
		/// </summary>
		private System.Timers.Timer m_showTimer;
		private System.Windows.Forms.Panel panelRight;
		private System.ComponentModel.Container components;

		private System.Windows.Forms.LinkLabel tryAgain;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Label info;

		/// <summary>
		/// Stays -1 until StartDissolve runs on the UI thread.
		/// </summary>
		private int m_dissolveSecs = -1;

		public ErrorToast(Outlook9.JournalItem ji): this(null, ji, null)
		{
		}

		public ErrorToast(Outlook9.ContactItem ci): this(ci, null, null)
		{}

		public ErrorToast(string ErrorMessageToDisplay): this(null, null, ErrorMessageToDisplay)
		{}

		/// <summary>
		/// Arguments are checked in order: contact, then journal, then text. If all three are null,
		/// the constructor throws ArgumentException, and InitializeComponent has already run by
		/// then.
		/// </summary>
		private ErrorToast(Outlook9.ContactItem ci, Outlook9.JournalItem ji, string ErrorMessageToDisplay)
		{
			using (ScopeTrace st = TraceTopics.ContactPopOutlookPlugin.scope("ErrorToast ctor"))
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				// In the designer, construction stops here, so no Outlook items or timer are
				// touched.
				if(this.DesignMode == true)
				{
					// noop.  It is ok to construct one of these errortoasts because you are trying
					// to design the form.  Just don't try to set any properties on contacts or your app will crash.
					return;
				}

				this.m_contact = ci;
				this.m_journal = ji;


				if (this.m_contact != null)
				{
					info.Text = String.Format(PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.Localization.LoadString("UNABLE_TO_DISPLAY_CONTACT"), ci.FullName);
				}
				else if (this.m_journal != null)
				{
					info.Text = PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.Localization.LoadString("UNABLE_TO_DISPLAY_JOURNAL_ENTRY");
				}
				else if (ErrorMessageToDisplay != null)
				{
					info.Text = ErrorMessageToDisplay;
					// Text-only toasts have nothing to retry, so the link and its panel are
					// hidden.
					tryAgain.Visible = false;
					panelBottom.Visible = false;
				}
				else 
				{
					throw new ArgumentException("No valid parameters were passed to the Outlook contact pop error toast constructor.  Not displaying anything to the user.");
				}

				// Load the image from the embedded resource
				System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
				// The string must match the embedded resource's manifest name exactly. A null
				// stream would make the Icon constructor throw.
				this._pbIcon.Image = new System.Drawing.Icon(a.GetManifestResourceStream("PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.warning.ico")).ToBitmap();

				// The form is handed to Toaster before the timer starts, so the six seconds count
				// from this hand-off.
				Toaster.PopNewToast(this);

				// start a timer to wait until we close
				m_showTimer = new System.Timers.Timer(6000);
				m_showTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.m_showTimer_Elapsed);
				m_showTimer.Start();

				// The link handler is wired only when there is an item to reopen, which matches
				// the link being hidden in the text-only case.
				if (this.m_contact != null || this.m_journal != null)
				{
					tryAgain.LinkClicked += new LinkLabelLinkClickedEventHandler(tryAgain_LinkClicked);
				}

			}
		}

		/// <summary>
		/// Stopping the timer first makes it fire only once. It then requests a one-second
		/// dissolve.
		/// </summary>
		private void m_showTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			using (PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.TraceTopics.ContactPopOutlookPlugin.scope("m_showTimer_Elapsed"))
			{
				m_showTimer.Stop();
				this.StartDissolve(1);
			}
		}

		private delegate void StartDissolveDelegate(int secs);

		/// <summary>
		/// Off the UI thread, it re-queues itself through BeginInvoke with the same seconds and
		/// returns at once, so the timer thread never waits on the UI.
		/// </summary>
		public void StartDissolve(int secs)
		{
			if (this.InvokeRequired)
			{
				PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.TraceTopics.ContactPopOutlookPlugin.note("StartDissolve (invoke)");
				StartDissolveDelegate aDelegate = new StartDissolveDelegate(StartDissolve);
				this.BeginInvoke(aDelegate, new object[] { secs });
		
				return;
			}
			using (PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.TraceTopics.ContactPopOutlookPlugin.scope("StartDissolve"))
			{
				try
				{
					m_dissolveSecs = secs;
					// We cannot call the toast dissolver if we are not visible. It causes that annoying
					// ObjectDisposedException the next time we CreateHandle, such as when we set visible.
					if (this.Visible)
					{
						PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.TraceTopics.ContactPopOutlookPlugin.status("Toast is visible.  Creating toast dissolver.");
						this._toastdissolver = new ToastDissovler(this);
						this._toastdissolver.StartCloseTimer(secs);
					}
					else
					{
						PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.TraceTopics.ContactPopOutlookPlugin.status("Toast is not visible.  Closing.");
						// A hidden toast is closed outright instead of being dissolved.
						this.GoAway();
					}
				}
				catch (Exception e)
				{
					// Errors are logged and swallowed so they never escape to the timer thread.
					PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.TraceTopics.ContactPopOutlookPlugin.exception(e, "Exception caught in StartDissolve");
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			using (PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.TraceTopics.ContactPopOutlookPlugin.scope("Dispose"))
			{
				try
				{
					// COM references are released whether disposing is true or false, so the
					// finalizer path also lets go of the Outlook items.
					if (this.m_contact != null)
					{
						if (Marshal.IsComObject(this.m_contact)) Marshal.ReleaseComObject(this.m_contact);
						this.m_contact = null;
					}
					if (this.m_journal != null)
					{
						if (Marshal.IsComObject(this.m_journal)) Marshal.ReleaseComObject(this.m_journal);
						this.m_journal = null;
					}
					if( disposing )
					{
						if (null != this._toastdissolver)
						{
							PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.TraceTopics.ContactPopOutlookPlugin.note("_toastdissolver not null.  Disposing.");
							this._toastdissolver.Dispose();
							this._toastdissolver = null;
						}

						if(components != null)
						{
							components.Dispose();
						}
					}
				}
				catch (Exception e)
				{
					PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.TraceTopics.ContactPopOutlookPlugin.exception(e, "Exception caught in Dispose");
				}
				finally
				{
					// The base Form is disposed even if the releases above fail.
					base.Dispose( disposing );
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._pbIcon = new System.Windows.Forms.PictureBox();
			this.panelRight = new System.Windows.Forms.Panel();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.tryAgain = new System.Windows.Forms.LinkLabel();
			this.info = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._pbIcon)).BeginInit();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// _pbIcon
			// 
			this._pbIcon.BackColor = System.Drawing.SystemColors.Info;
			this._pbIcon.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._pbIcon.Location = new System.Drawing.Point(8, 8);
			this._pbIcon.Name = "_pbIcon";
			this._pbIcon.Size = new System.Drawing.Size(32, 32);
			this._pbIcon.TabIndex = 2;
			this._pbIcon.TabStop = false;
			// 
			// panelRight
			// 
			this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelRight.Location = new System.Drawing.Point(248, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(10, 96);
			this.panelRight.TabIndex = 9;
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.tryAgain);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 72);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(248, 24);
			this.panelBottom.TabIndex = 10;
			// 
			// tryAgain
			// 
			this.tryAgain.Dock = System.Windows.Forms.DockStyle.Right;
			this.tryAgain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tryAgain.LinkArea = new System.Windows.Forms.LinkArea(0, 13);
			this.tryAgain.Location = new System.Drawing.Point(48, 0);
			this.tryAgain.Name = "tryAgain";
			this.tryAgain.Size = new System.Drawing.Size(200, 24);
			this.tryAgain.TabIndex = 9;
			this.tryAgain.TabStop = true;
			this.tryAgain.Text = "Try Again";
			this.tryAgain.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.tryAgain.UseCompatibleTextRendering = true;
			// 
			// info
			// 
			this.info.Dock = System.Windows.Forms.DockStyle.Right;
			this.info.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.info.Location = new System.Drawing.Point(48, 0);
			this.info.Name = "info";
			this.info.Size = new System.Drawing.Size(200, 72);
			this.info.TabIndex = 11;
			// 
			// ErrorToast
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Info;
			this.ClientSize = new System.Drawing.Size(258, 96);
			this.Controls.Add(this.info);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelRight);
			this.Controls.Add(this._pbIcon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ErrorToast";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Unable to Pop";
			((System.ComponentModel.ISupportInitialize)(this._pbIcon)).EndInit();
			this.panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void GoAway()
		{
			// Close failures are logged, not rethrown, because this runs from the dissolve path.
			using (PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.TraceTopics.ContactPopOutlookPlugin.scope("GoAway"))
			{
				try
				{
					this.Close();
				}
				catch (Exception e)
				{
					PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.TraceTopics.ContactPopOutlookPlugin.exception(e, "Exception caught in GoAway");
				}
			}
		} // end GoAway()

		private void tryAgain_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The contact is tried first, then the journal. On a failure, a message box is shown
			// and the method returns without closing, so the user can click again. On a success,
			// the reference is released and nulled, so neither Dispose nor a later click touches
			// it again.
			using (PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.TraceTopics.ContactPopOutlookPlugin.scope("tryAgain_LinkClicked"))
			{
				if (this.m_contact != null)
				{
					try
					{
						// Passing false opens the Outlook inspector without making it modal.
						this.m_contact.Display(false);
						if (Marshal.IsComObject(this.m_contact)) Marshal.ReleaseComObject(this.m_contact);
						this.m_contact = null;
					}
					catch (Exception ex)
					{
						PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught trying to show Outlook contact record when user clicked on Try Again.");
						PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.Localization.LoadString("UNABLE_TO_DISPLAY_CONTACT_CHECK_MODAL"), PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.Localization.LoadString("OUTLOOK_ENGINE_TITLEBAR"));
						return;
					}
				}
				if (this.m_journal != null)
				{
					try
					{
						this.m_journal.Display(false);
						if (Marshal.IsComObject(this.m_journal)) Marshal.ReleaseComObject(this.m_journal);
						this.m_journal = null;
					}
					catch (Exception ex)
					{
						PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught trying to show new journal entry when user clicked on Try Again.");
						PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.Localization.LoadString("UNABLE_TO_OPEN_JOURNAL_ENTRY_CHECK_MODAL"), PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.Localization.LoadString("OUTLOOK_ENGINE_TITLEBAR"));
						return;
					}
				}
				// The toast closes only after every held item has been shown without error.
				this.Close();
			}
		} // end tryAgain_LinkClicked()
	}
}
