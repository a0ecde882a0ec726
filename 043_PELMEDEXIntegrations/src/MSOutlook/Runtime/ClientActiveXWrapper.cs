namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	#region Using directives

	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Threading;
	using System.Windows.Forms;
	using PELMEDEX.IceLib.People;

	#endregion

	/// <summary>
	/// This is the ActiveX control class that gets wrapped for COM usage.
	/// </summary>
	[ComVisible(true)]
	[Guid("5E48791C-D168-4ee6-B666-8950E2901C4A")]
	[ProgId("Minevel.Integrations.MSOutlook.Runtime.ClientActiveXWrapper")]
	public class ClientActiveXWrapper : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private ClientControlWrapper m_clientWrapper = null;
		private System.Windows.Forms.Panel notLoggedInPanel;
		private bool m_bLoaded = false;
		private System.Windows.Forms.Label loginCapabilities;
		private bool m_bLoginAttemptedDelegateRegistered;

		/// <summary>
		/// Constructor
		/// </summary>
		public ClientActiveXWrapper()
		{
			using (ScopeTrace scope = TraceTopics.OutlookInteractionClient.scope("ClientActiveXWrapper (ctor)"))
			{
				// Set thread as single thread apartment based
				Thread t = Thread.CurrentThread;
				
				// Setting the apartment can fail once the thread has already been initialised, for
				// example by the hosting program. Failure is only logged and construction goes on.
				if (t.GetApartmentState() != ApartmentState.STA && !t.TrySetApartmentState(ApartmentState.STA))
				{
					TraceTopics.OutlookInteractionClient.warning("Unable to get thread into the STA.");
				}
				else
				{
					TraceTopics.OutlookInteractionClient.note("Thread successfully entered STA.");
				}

				// This call is required by the Windows Form Designer.
				InitializeComponent();

				// Check to see if we're running in a supported version of Outlook
				if (!OCRuntime.IsSupportedOutlookVersion)
				{
					TraceTopics.OutlookInteractionClient.warning("The ClientActiveXWrapper Interaction Client window instance is shutting itself down because we're not running in a supported version of Outlook for the Interaction Client.");
					loginCapabilities.Text = Localization.LoadString("UNSUPPORTED_VERSION_OF_OUTLOOK");
				}
				else
				{
					// See if login has been attempted
					if (OCRuntime.LoginAttempted)
					{
						TraceTopics.OutlookInteractionClient.note("Login already attempted.  Getting a client control.");
						GetClientIfApplicable();
					}
					else
					{
						TraceTopics.OutlookInteractionClient.note("Login not attempted.  Registering a login attempted delegate.");
						// We need to get a client control.  Hook the delegate and wait.
						OCRuntime.LoginAttemptedEvent += new OCRuntime.LoginAttemptedDelegate(OCRuntime_LoginAttemptedEvent);
						// This flag lets Dispose unhook only what was actually hooked. It is never
						// cleared, so the handler stays attached until disposal.
						m_bLoginAttemptedDelegateRegistered = true;
					}					
				}
			}
		}

		/// <summary>
		/// Delegate used when to test the visibility of the form before we load ThinClient.
		/// </summary>
		private delegate void GetClientIfApplicableDelegate();
		
		/// <summary>
		/// Unhooking runs before the disposing check so the static LoginAttemptedEvent drops its
		/// reference to this instance even when only the finalizer runs. Exceptions are logged so
		/// that base.Dispose is always reached.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			using (ScopeTrace scope = TraceTopics.OutlookInteractionClient.scope("Dispose"))
			{
				try
				{
					// Remove the login attempted delegate if it's still hooked
					if (m_bLoginAttemptedDelegateRegistered)
					{
						TraceTopics.OutlookInteractionClient.note("Removing LoginAttempted delegate");
						// Removing uses a new delegate instance, which works because delegate
						// equality compares target and method.
						OCRuntime.LoginAttemptedEvent -= new OCRuntime.LoginAttemptedDelegate(OCRuntime_LoginAttemptedEvent);
					}

					if( disposing )
					{
						// Cleanup all of the child windows
						Cleanup();

						if( components != null )
							components.Dispose();
					}
				}
				catch (Exception ex)
				{
					TraceTopics.OutlookInteractionClient.exception(ex, "Exception caught in Dispose");
				}
				finally
				{
					TraceTopics.OutlookInteractionClient.note("Calling base.Dispose()");
					base.Dispose( disposing );
				}
			}
		}

		/// <summary>
		/// Gets the Client control from PrimeForm if we don't have one already.
		/// </summary>
		private void GetClient()
		{
			using (ScopeTrace scope = TraceTopics.OutlookInteractionClient.scope("GetClient"))
			{
				try
				{
					// See if we already have a client control.  We don't want to drecount.
					if (this.m_clientWrapper == null)
					{
						TraceTopics.OutlookInteractionClient.note("Client wrapper is null.  Getting client control.");
						// Get the class from PrimeForm.
						m_clientWrapper = OCRuntime.PrimeForm.GetClientControl();
						
						if (m_clientWrapper != null)
						{
							// Add it to the the UI.
							m_clientWrapper.ClientControl.Dock = DockStyle.Fill;
							// The client fills the panel over notLoggedInPanel, which
							// GetClientIfApplicable hides first.
							this.Controls.Add(m_clientWrapper.ClientControl);
							// If the control's own OnLoad has not run yet, the docks are laid out
							// here. A control coming back from PrimeForm after an earlier load
							// already has them.
							if (!m_clientWrapper.ClientControl.OnLoadCalled)
							{
								m_clientWrapper.ClientControl.UpdateDocks();
							}
						}
					}
					else
					{
						TraceTopics.OutlookInteractionClient.note("Client wrapper not null.  We already have a client control.  Nothing to do.");
					}
				}
				catch (Exception ex)
				{
					TraceTopics.OutlookInteractionClient.exception(ex, "Exception caught in GetClient");
				}
			}
		}
		
		/// <summary>
		/// Shared teardown for hiding and disposal. It saves the docking layout and detaches the
		/// client control, then either hands it back to PrimeForm or disposes it. Afterwards
		/// m_clientWrapper is always null unless an exception was thrown on the way.
		/// </summary>
		private void Cleanup()
		{
			using (ScopeTrace scope = TraceTopics.OutlookInteractionClient.scope("Cleanup"))
			{
				try
				{
					// Make sure we have a client control to work with.
					if (m_clientWrapper != null)
					{
						TraceTopics.OutlookInteractionClient.note("Client wrapper class is not null.  Performing cleanup.");
						if (m_clientWrapper.ClientControl != null)
						{
							TraceTopics.OutlookInteractionClient.note("ClientControl not null.  Saving Positions.");
							// save the docking positions
							m_clientWrapper.ClientControl.SavePositions("OutlookClientControl");
							// Remove the control and refresh the UI.
							this.Controls.Remove(m_clientWrapper.ClientControl);
							this.Refresh();
						}
                        // While shutting down, the control is not handed back. It is disposed
                        // below instead.
                        if (!OCRuntime.Instance.ShuttingDown)
                        {
                            TraceTopics.OutlookInteractionClient.note("Not shutting down.  Returning client control to PrimeForm.");
                            // Return the control to PrimeForm.
                            OCRuntime.PrimeForm.ReturnClientControl(ref m_clientWrapper);
                        }
                        else
                        {
                            TraceTopics.OutlookInteractionClient.note("Shutting down.  Not returning client control to PrimeForm.");
                        }
						// ReturnClientControl takes the field by ref. If it is still set here,
						// PrimeForm kept no claim on it, or we are shutting down, so this control
						// still owns it and must dispose it.
						if (m_clientWrapper != null)
						{
							TraceTopics.OutlookInteractionClient.note("Disposing client wrapper.  PrimeForm didn't want it or we're shutting down.");
							// ReturnClientControl didn't clear it which means that PrimeForm didn't want it back.
							// Let's just dispose it and set it to null.
							m_clientWrapper.Dispose();
							m_clientWrapper = null;
						}
					}
					else
					{
						TraceTopics.OutlookInteractionClient.note("No client control.  Nothing to clean up.");
					}
				}
				catch (Exception ex)
				{
					TraceTopics.OutlookInteractionClient.exception(ex, "Exception caught in Cleanup");
				}
			}
		}

		/// <summary>
		/// Cleans up when the control is hidden and gets a client control
		/// when it becomes visible.
		/// </summary>
		/// <param name="e">Event data</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			using (ScopeTrace scope = TraceTopics.OutlookInteractionClient.scope("OnVisibleChanged"))
			{
				// Hiding gives the client control back so another host can take it. Showing the
				// panel again fetches one. The layout is saved in Cleanup before the control
				// leaves.
				if (Visible == false)
				{
					TraceTopics.OutlookInteractionClient.note("ActiveX control is not visible.  Cleaning up.");
					// Cleanup when we're no longer visible.
					Cleanup();
				}
				else
				{
					TraceTopics.OutlookInteractionClient.note("ActiveX control is visible.  Seeing if we need to get a client control.");
					// Get the client when we become visible
					GetClientIfApplicable();
				}

				base.OnVisibleChanged (e);
			}
		}

		/// <summary>
		/// OnLoad
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			using (ScopeTrace scope = TraceTopics.OutlookInteractionClient.scope("OnLoad"))
			{
				try
				{
					base.OnLoad(e);
					// Keep track of whether we're loaded.
					m_bLoaded = true;
				}
				catch (Exception ex)
				{
					TraceTopics.OutlookInteractionClient.exception(ex, "Exception caught in OnLoad");
				}
			}
		}

		/// <summary>
		/// Called when the control is resized.
		/// </summary>
		/// <param name="e">Event data</param>
		protected override void OnResize(EventArgs e)
		{
			// m_bLoaded keeps the layout from being saved during resizes that happen before
			// OnLoad, when docks may not be laid out yet.
			if (m_clientWrapper != null && m_bLoaded)
			{
				// This uses the same key as Cleanup, so both places save to one shared layout
				// entry.
				m_clientWrapper.ClientControl.SavePositions("OutlookClientControl");
			}

			base.OnResize (e);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientActiveXWrapper));
			this.notLoggedInPanel = new System.Windows.Forms.Panel();
			this.loginCapabilities = new System.Windows.Forms.Label();
			this.notLoggedInPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// notLoggedInPanel
			// 
			this.notLoggedInPanel.Controls.Add(this.loginCapabilities);
			resources.ApplyResources(this.notLoggedInPanel, "notLoggedInPanel");
			this.notLoggedInPanel.Name = "notLoggedInPanel";
			// 
			// loginCapabilities
			// 
			resources.ApplyResources(this.loginCapabilities, "loginCapabilities");
			this.loginCapabilities.BackColor = System.Drawing.SystemColors.Window;
			this.loginCapabilities.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.loginCapabilities.ForeColor = System.Drawing.SystemColors.WindowText;
			this.loginCapabilities.Name = "loginCapabilities";
			// 
			// ClientActiveXWrapper
			// 
			this.Controls.Add(this.notLoggedInPanel);
			this.Name = "ClientActiveXWrapper";
			resources.ApplyResources(this, "$this");
			this.notLoggedInPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// When this event is raised we'll try getting a client control again.
		/// </summary>
		private void OCRuntime_LoginAttemptedEvent()
		{
			using (ScopeTrace t = TraceTopics.OutlookInteractionClient.scope("OCRuntime_LoginAttemptedEvent"))
			{
				// Get the client control.
				GetClientIfApplicable();
			}
		}
		
		/// <summary>
		/// This methods checks to see whether login has been attempted.
		/// If it is, we check to see if we can get a client control.
		/// </summary>
		private void GetClientIfApplicable()
		{
			// Make sure this is happening on the UI thread.
			if (InvokeRequired)
			{
				// The login event can be raised off the UI thread. The call is posted with
				// BeginInvoke rather than Invoke, so the raising thread does not block on the UI
				// thread. This needs a window handle to exist.
				TraceTopics.OutlookInteractionClient.note("GetClientIfApplicable (invoke)");
				BeginInvoke(new GetClientIfApplicableDelegate(GetClientIfApplicable), new object[]{});
				return;
			}

			using (ScopeTrace scope = TraceTopics.OutlookInteractionClient.scope("GetClientIfApplicable"))
			{
				try
				{
					// See if login has been attempted.	
					if (OCRuntime.LoginAttempted)
					{	TraceTopics.OutlookInteractionClient.note("Login has been attempted.  Getting client control.");
						//Hide Panel log in
						notLoggedInPanel.Visible = false;
						// Get the client control.

						GetClient();
					}
					else
					{
						TraceTopics.OutlookInteractionClient.note("Login has not been attempted.  Not getting client control");
					}
				}
				catch (Exception ex)
				{
					TraceTopics.OutlookInteractionClient.exception(ex, "Exception caught in GetClientIfApplicable");
				}
			}
		}
	}
}
