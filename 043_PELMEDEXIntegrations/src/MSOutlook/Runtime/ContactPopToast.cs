/*
 * A WinForms toast shows contact-lookup progress for one interaction: an engine name, a number, a
 * status line and a cancel link. The constructor starts a show timer set from the
 * "ContactPopToastTimeout" setting, which defaults to 8000 ms. If that timer fires before any
 * dissolve is requested, the form is passed to Toaster.PopNewToast so the user can cancel. Callers
 * fill the labels through SetEngine, SetNumber and UpdateLookupProgress, and end the toast with
 * StartDissolve. StartDissolve either hands the form to a ToastDissovler or closes it at once.
 * m_dissolveSecs is the flag shared between the timer thread and the UI thread.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers ;
using PELMEDEX.ThinClient.Alerting ;
using PELMEDEX.Integrations.MSOutlook.Interfaces;
using PELMEDEX.ThinClient.Interactions ;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	internal class ContactPopToast : System.Windows.Forms.Form, PELMEDEX.Integrations.MSOutlook.Interfaces.ContactEnginePopStatus
	{
		private ToastDissovler _toastdissolver;
		private System.Windows.Forms.PictureBox _pbIcon;
		private System.Windows.Forms.Label engineLabel;
		private System.Windows.Forms.Label engine;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.LinkLabel cancelLookup;
		private System.Windows.Forms.Label status;
		private System.Timers.Timer m_showTimer;
		/// <summary>
		/// The value -1 means StartDissolve has not run yet, and the show timer pops the toast only
		/// while it still holds -1.
		/// </summary>
		private int m_dissolveSecs = -1;
		private PELMEDEX.ThinClient.Interaction m_intc;
		private System.Windows.Forms.Label number;
		private System.Windows.Forms.Label numberLabel;
		private System.ComponentModel.Container components = null;

		public ContactPopToast(PELMEDEX.ThinClient.Interaction intc)
		{
			using (TraceTopics.OutlookInteractionClient.scope("ContactPopToast ctor"))
			{
				m_intc = intc;
				InitializeComponent();
				Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
				_pbIcon.Image = new Icon(thisExe.GetManifestResourceStream("PELMEDEX.Integrations.MSOutlook.Runtime.businessman_find.ico")).ToBitmap();

				// get popup timeout in ms
				int timeout = PELMEDEX.ThinClient.Desktop.LocalSettings.GetConfigValue("ContactPopToastTimeout", 8000);
				
				// make sure the timeout value is greater than zero
				if (timeout < 1)
				{
					TraceTopics.OutlookInteractionClient.warning("Contact pop toast show timeout of {} is < 1ms.  Resetting to 1 ms.");
					timeout = 1;
				}

				// No SynchronizingObject is set, so Elapsed is raised on a thread-pool thread.
				// AutoReset is left at its default of true, which is why the handler stops the
				// timer itself.
				m_showTimer = new System.Timers.Timer(Convert.ToDouble(timeout));
				m_showTimer.Elapsed+=new ElapsedEventHandler(m_showTimer_Elapsed);
				m_showTimer.Start();
			}
		}

		#region Overrides
		/// <summary>
		/// The dissolver is disposed before the designer components. Exceptions are logged rather
		/// than thrown, so base.Dispose in the finally block still runs.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			using (TraceTopics.OutlookInteractionClient.scope("Dispose"))
			{
				try
				{
					if( disposing )
					{
						if (_toastdissolver != null)
						{
							TraceTopics.OutlookInteractionClient.note("_toastdissolver not null.  Disposing.");
							_toastdissolver.Dispose();
							_toastdissolver = null;
						}
						if(components != null)
						{
							components.Dispose();
						}
					}
				}
				catch(Exception exception)
				{
					TraceTopics.OutlookInteractionClient.exception(exception, "Exception caught in Dispose");
				}
				finally
				{
					base.Dispose(disposing );
				}
			}
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// BeginInvoke queues this same method on the UI thread and returns at once, so the caller
		/// continues before the dissolve has actually started.
		/// </summary>
		public void StartDissolve(int secs)
		{
			if (this.InvokeRequired)
			{
				TraceTopics.OutlookInteractionClient.note("StartDissolve (invoke)");
				this.BeginInvoke(new StartDissolveDelegate(this.StartDissolve), new object[] { secs });
			}
			else
			{
				using (TraceTopics.OutlookInteractionClient.scope("StartDissolve"))
				{
					try
					{
						TraceTopics.OutlookInteractionClient.note("Stopping show timer.");
						// Stopping the timer here, and setting m_dissolveSecs below, keeps the
						// show timer from popping a toast that is already being dismissed.
						m_showTimer.Stop();
						// Values below 1 are clamped; for example, StartDissolve(0) dissolves over
						// 1 second.
						if (secs < 1)
						{
							TraceTopics.OutlookInteractionClient.note("Seconds to dissolve was less than 1.  Resetting to 1 second dissolve time.");
							secs = 1;
						}

						m_dissolveSecs = secs;

						// disable the cancel link
						cancelLookup.Enabled = false;

						// if the toast is visible, start the dissolver
						if (this.Visible)
						{
							// setup the closing timer
							TraceTopics.OutlookInteractionClient.note("Toast is visible.  Creating toast dissolver.");
							_toastdissolver = new ToastDissovler(this);
							_toastdissolver.StartCloseTimer(secs);
						}
						else
							// close the window
						{
							TraceTopics.OutlookInteractionClient.note("Toast is not visible.  Closing.");
							GoAway();
						}

					}
					catch (Exception exception)
					{
						TraceTopics.OutlookInteractionClient.exception(exception, "Exception caught in StartDissolve");
					}
				}
			}
		}

		/// <summary>
		/// This uses the same marshal-then-run pattern as StartDissolve, and the given text
		/// replaces the engine label's text.
		/// </summary>
		public void SetEngine(string EngineLabel)
		{
			if (this.InvokeRequired)
			{
				TraceTopics.OutlookInteractionClient.note("SetEngine (invoke)");
				this.BeginInvoke(new SetEngineDelegate(this.SetEngine), new object[] { EngineLabel });
			}
			else
			{
				using (TraceTopics.OutlookInteractionClient.scope("SetEngine(EngineLabel='{}')", EngineLabel))
				{
					try
					{
						engine.Text = EngineLabel;
					}
					catch (Exception exception)
					{
						TraceTopics.OutlookInteractionClient.exception(exception, "Exception caught in SetEngine");
					}
				}
			}
		}

		/// <summary>
		/// This works like SetEngine but targets the number label.
		/// </summary>
		public void SetNumber(string NumberText)
		{
			if (this.InvokeRequired)
			{
				TraceTopics.OutlookInteractionClient.note("SetNumber (invoke)");
				this.BeginInvoke(new SetNumberDelegate(this.SetNumber), new object[] { NumberText });
			}
			else
			{
				using (TraceTopics.OutlookInteractionClient.scope("SetNumber(NumberText='{}')", NumberText))
				{
					try
					{
						number.Text = NumberText;
					}
					catch (Exception exception)
					{
						TraceTopics.OutlookInteractionClient.exception(exception, "Exception caught in SetNumber");
					}
				}
			}

		}
		#endregion
		#region Private Methods
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactPopToast));
			this._pbIcon = new System.Windows.Forms.PictureBox();
			this.engineLabel = new System.Windows.Forms.Label();
			this.engine = new System.Windows.Forms.Label();
			this.statusLabel = new System.Windows.Forms.Label();
			this.status = new System.Windows.Forms.Label();
			this.cancelLookup = new System.Windows.Forms.LinkLabel();
			this.number = new System.Windows.Forms.Label();
			this.numberLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._pbIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// _pbIcon
			// 
			resources.ApplyResources(this._pbIcon, "_pbIcon");
			this._pbIcon.Name = "_pbIcon";
			this._pbIcon.TabStop = false;
			// 
			// engineLabel
			// 
			resources.ApplyResources(this.engineLabel, "engineLabel");
			this.engineLabel.Name = "engineLabel";
			// 
			// engine
			// 
			resources.ApplyResources(this.engine, "engine");
			this.engine.Name = "engine";
			// 
			// statusLabel
			// 
			resources.ApplyResources(this.statusLabel, "statusLabel");
			this.statusLabel.Name = "statusLabel";
			// 
			// status
			// 
			resources.ApplyResources(this.status, "status");
			this.status.Name = "status";
			// 
			// cancelLookup
			// 
			resources.ApplyResources(this.cancelLookup, "cancelLookup");
			this.cancelLookup.Name = "cancelLookup";
			this.cancelLookup.TabStop = true;
			this.cancelLookup.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.cancelLookup_LinkClicked);
			// 
			// number
			// 
			resources.ApplyResources(this.number, "number");
			this.number.Name = "number";
			// 
			// numberLabel
			// 
			resources.ApplyResources(this.numberLabel, "numberLabel");
			this.numberLabel.Name = "numberLabel";
			// 
			// ContactPopToast
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Info;
			this.Controls.Add(this.number);
			this.Controls.Add(this.numberLabel);
			this.Controls.Add(this.cancelLookup);
			this.Controls.Add(this.status);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.engine);
			this.Controls.Add(this.engineLabel);
			this.Controls.Add(this._pbIcon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ContactPopToast";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this._pbIcon)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#region Private Methods
		/// <summary>
		/// The timer is stopped before Close, so it cannot fire against a closing form.
		/// </summary>
		private void GoAway()
		{
			using (TraceTopics.OutlookInteractionClient.scope("GoAway"))
			{
				try
				{
					// stop the show timer
					if (m_showTimer != null)
					{
						TraceTopics.OutlookInteractionClient.note("Stopping show timer.");
						m_showTimer.Stop();
					}

					Close();
				}
				catch (Exception exception)
				{
					TraceTopics.OutlookInteractionClient.exception(exception, "Exception caught in GoAway");
				}
			}
		}
		#endregion
		#region Public ContactEnginePopStatus Implementation
		/// <summary>
		/// This implements ContactEnginePopStatus. Unlike the setters above, the try block also
		/// covers the InvokeRequired and BeginInvoke calls, so exceptions from them are logged
		/// rather than propagated.
		/// </summary>
		public void UpdateLookupProgress(string LookupState)
		{
			try
			{
				if (this.InvokeRequired)
				{
					TraceTopics.OutlookInteractionClient.note("UpdateLookupProgress (invoke)");
					this.BeginInvoke(new UpdateLookupProgressDelegate(this.UpdateLookupProgress), new object[] { LookupState });
				}
				else
				{
					using (TraceTopics.OutlookInteractionClient.scope("UpdateLookupProgress(LookupState='{}')", LookupState))
					{
						this.status.Text = LookupState;
					}
				}
			}
			catch (Exception exception)
			{
				TraceTopics.OutlookInteractionClient.exception(exception, "Exception caught in UpdateLookupProgress");
			}
		}
		#endregion
		#region Private Event Handlers
		/// <summary>
		/// This handler runs on the timer's thread. Stopping the timer first makes it fire only
		/// once.
		/// </summary>
		private void m_showTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			using (TraceTopics.OutlookInteractionClient.scope("m_showTimer_Elapsed"))
			{
				// stop the timer
				m_showTimer.Stop();

				// if the dissolve timeout has not been set, we should 
				// always pop this toast
				if (m_dissolveSecs == -1)
				{
					TraceTopics.OutlookInteractionClient.note("Popping contact pop toast so user can cancel if they want to.");
					Toaster.PopNewToast(this);
				}

			}
		}

		/// <summary>
		/// The lookup is cancelled through OCRuntime only when an interaction was supplied, but the
		/// toast always dissolves after 1 second. Because this handler runs on the UI thread,
		/// StartDissolve executes directly and disables the link, which blocks repeated clicks.
		/// </summary>
		private void cancelLookup_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			using (TraceTopics.OutlookInteractionClient.scope("cancelLookup_LinkClicked"))
			{
				// cancel the lookup for the current interaction
				if (m_intc != null)
				{
					TraceTopics.OutlookInteractionClient.note("Cancelling contact pop for interaction {}", m_intc.ID);
					OCRuntime.Instance.CancelContactPopLookup(m_intc);
				}
				else
				{
					TraceTopics.OutlookInteractionClient.note("Not cancelling contact pop because interaction is NULL.");
				}
				
				StartDissolve(1);
			}
		}
		#endregion
		/// <summary>
		/// These delegates match the signatures of the public methods so that BeginInvoke can
		/// re-enter each method on the UI thread.
		/// </summary>
		private delegate void UpdateLookupProgressDelegate(string LookupState);
		private delegate void StartDissolveDelegate(int secs);
		private delegate void SetEngineDelegate(string EngineLabel);
		private delegate void SetNumberDelegate(string NumberText);
	}
}
