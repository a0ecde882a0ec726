using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Alerting
{
	/// <summary>
	/// Summary description for Toast.
	/// </summary>
	public class Toast : System.Windows.Forms.Form
	{
		private ToastDissovler _toastdissolver;
		private System.ComponentModel.IContainer components;
		private int m_dissolveTimeoutInSecs = 8;

		/// <summary>
		/// Constructor for the Toast Class
		/// </summary>
		public Toast()
		{
			using( TraceTopics.Alerting.scope("Alerting.Toast() ctor") )
			{
				TraceTopics.Alerting.verbose("Initializing Alerting.Toast components");
				InitializeComponent();
			}
		}

		/// <summary>
		/// Runs the default constructor first so the components exist before the timeout is set.
		/// </summary>
		public Toast(int DissolveTimeout) : this()
		{
			using( TraceTopics.Alerting.scope("Alerting.Toast(int DissolveTimeout) ctor") )
			{
				TraceTopics.Alerting.note("DissolveTimeout={}", DissolveTimeout );
				DissolveTimeoutInSecs = DissolveTimeout;
			}
		}

		/// <summary>
		/// This public member shall be called from the code behind the client to pop itself up to the user.
		/// </summary>
		public virtual void DisplayToUser()
		{
			// May be called from any thread; the call is re-posted so the toaster and the timer
			// only run on the UI thread.
			if( InvokeRequired )
			{
				TraceTopics.Alerting.note("Toast.DisplayToUser (invoke)");
				this.BeginInvoke( new MethodInvoker(DisplayToUser) );
				return;
			}
			
			using( TraceTopics.Alerting.scope("Toast.DisplayToUser") )
			{
				// Call the toaster to make the toast seen because it would be disruptive if the toaster
				// did not manage the toasts.
				TraceTopics.Alerting.note("Calling Toaster.PopNewToast to display the toast.");
				// Toaster decides placement and visibility, so the toast shows only if Visible is
				// true after this returns.
				Toaster.PopNewToast( this );

				// We only want to wait for the countdown IF the message's visibility is true
				// because we don't know why someone may have turned it off.
				if( Visible == true )
				{
					TraceTopics.Alerting.note("Toast is visible.");

					// create a dissolver if there is a sepcified amount of time that the toast needs to remain visible.
					// Otherwise, the user will have to manually close the toast with the close button.
					if (m_dissolveTimeoutInSecs > 0)
					{
						TraceTopics.Alerting.note("Creating ToastDissolver for this toast with timeout set to ({}) second(s).", m_dissolveTimeoutInSecs);
						// Start the countdown to close this toast.
						_toastdissolver = new ToastDissovler(this);
						_toastdissolver.StartCloseTimer(m_dissolveTimeoutInSecs);
					}
					else
					{
						TraceTopics.Alerting.note("Not creating ToastDissolver since toast's DissolveTimeoutInSecs property is set to 0.");
					}
				}
				else
				{
					// Close it because the user switched this toast off.
					TraceTopics.Alerting.note("Toast is NOT visible.  Closing the toast window because something must have gone wrong.");
					// A toast that Toaster left hidden is closed at once instead of lingering
					// unseen.
					Close();
				}
			}
		}

		#region Accessor methods for ExtendedCall supported toasts
		/// <summary>
		/// Time in seconds until this toast should dissolve... (0 = indefinitely).
		/// </summary>
		public int DissolveTimeoutInSecs
		{
			get { return m_dissolveTimeoutInSecs; }
			set 
			{
				// Check for valid input
				if (value < 0)
				{
					throw new ArgumentException("The DissolveTimeoutInSecs cannot be less than 0 milliseconds.");
				}
				// Set the number of secs.
				TraceTopics.Alerting.note("DissolveTimeoutInSecs being set to {}", value);
				m_dissolveTimeoutInSecs = value;
			}
		}
		#endregion

		#region display management code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				using( TraceTopics.Alerting.scope("Toast.Dispose") )
				{
					// Faults while disposing are traced and swallowed so base.Dispose still runs.
					try
					{
						if( _toastdissolver != null )
						{
							TraceTopics.Alerting.status("_toastdissolver not null.  Disposing.");
							_toastdissolver.Dispose();
							_toastdissolver = null;
						}

						if( components != null )
						{
							components.Dispose();
						}
					}
					catch( Exception ex )
					{
						TraceTopics.Alerting.exception(ex, "Exception caught in Toast.Dispose");
					}
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (Toast));
			this.SuspendLayout();
			// 
			// Toast
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Info;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Toast";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}
		#endregion

	}
}
