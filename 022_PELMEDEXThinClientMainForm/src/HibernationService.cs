using System;
using System.Timers;

using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// Raises the Hibernate event after a period without activity.
	/// </summary>
	public class HibernationService : IHibernationService
	{		
		/// <summary>
		/// Hibernation service enabled by default on client side if server param not returned
		/// =true
		/// =false
		/// </summary>
		private static bool DefaultEnableHibernationService = true;

		/// <summary>
		/// Server parameter that defines the hibernation timeout value, resides under URN_WORKGROUP_PROPS
		/// </summary>
		private static string TimeoutServerParamName = "ClientPageSuspendDelay";

		/// <summary>
		/// Server parameter the defines if the hibernation service is enabled, resides under URN_WORKGROUP_PROPS
		/// </summary>
		private static string EnableHibernationServerParamName = "ClientPageSuspendEnabled";

		/// <summary>
		/// Default timeout value if not specified in server params.  Also used if string value
		/// read is not an integer.
		/// </summary>
		private const int DefaultTimeoutInSeconds = 30;

		/// <summary>
		/// Timer to handle hibernation timeout
		/// </summary>
		private System.Timers.Timer _hibernationTimer;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="synchronizingObject">Synchronizing object, usually a form, for triggering
		/// the events on the main thread.  If null, will be invoked from background thread.</param>
		public HibernationService( System.ComponentModel.ISynchronizeInvoke synchronizingObject )
		{
			// Determine our time out value
			//
			int timeoutSeconds = DefaultTimeoutInSeconds;
			// The enable flag defaults to true, so without a readable server parameter the timer
			// runs.
			bool enableHibernationService = DefaultEnableHibernationService;

			TraceTopics.ThinClient.note("HibernationService.ctor Defaults set: timeoutSeconds={}, enableHibernationService={}", timeoutSeconds,enableHibernationService);

			// First read the server parameters and change our defaults if present
			//
			int valueRead;
			// Any integer parses here; only a positive value whose milliseconds fit in an int is used.
			if (this.GetServerParameter( HibernationService.TimeoutServerParamName, out valueRead ) && (valueRead > 0) && (valueRead <= int.MaxValue / 1000))
			{
				TraceTopics.ThinClient.status("HibernationService.ctor Got server param for Timeout: {}", valueRead);
				timeoutSeconds = valueRead;
			} //if

			// Boolean.Parse accepts only "True" or "False" in any case, with surrounding spaces
			// allowed; anything else, "1" or "yes" included, leaves the default.
			bool boolValueRead;
			if (this.GetServerParameter( HibernationService.EnableHibernationServerParamName, out boolValueRead ))
			{
				TraceTopics.ThinClient.status("HibernationService.ctor Got server param for Enable service: {}", boolValueRead);
				enableHibernationService = boolValueRead;
			} //if

			TraceTopics.ThinClient.status("HibernationService.ctor Values after checking server parameters: timeoutSeconds={}, enableHibernationService={}", timeoutSeconds, enableHibernationService);

			// If we are enabled, create our timer and go
			//
			if (enableHibernationService)
			{
				TraceTopics.ThinClient.status("HibernationService.ctor service enabled, configuring timer");

				// Create the timer and set its timeout value, give it the form to
				// synchronize events so we can switch context to it's thread!
				//
				double timeoutMilliseconds = timeoutSeconds * 1000;
				// The value is seconds; the default 30 gives 30 * 1000 = 30000 ms. The multiply is
				// done in int before widening; the check above keeps it from wrapping around.
				_hibernationTimer = new System.Timers.Timer( timeoutMilliseconds );
				// With a null synchronizing object, Elapsed runs on a thread-pool thread, and
				// Hibernate subscribers must not touch controls directly.
				_hibernationTimer.SynchronizingObject = synchronizingObject;
				// AutoReset off makes the timer fire once per idle period; only Activate starts it
				// again.
				_hibernationTimer.AutoReset = false;

				// Add the elapsed handler to the timer
				//
				_hibernationTimer.Elapsed += new System.Timers.ElapsedEventHandler( this.OnHibernationTimerElapsed );

				// Start the timer since we want it counting now
				//
				_hibernationTimer.Start();
			} //if
		} //HibernationService


		/// <summary>
		/// Reads a specific integer server parameter out of the DB
		/// </summary>
		/// <param name="serverParamName">Param name to read</param>
		/// <param name="serverParamValue">The value read, if any, -1 on failure</param>
		/// <returns>True on success, false otherwise</returns>
		private bool GetServerParameter( string serverParamName, out int serverParamValue )
		{
			// -1 is returned on every failure path; callers must check the bool result, not the
			// value.
			serverParamValue = -1; //Inits out parameter
			TraceTopics.ThinClient.note("HibernationService.GetServerParameter retrieving value for {}", serverParamName);

			// Get the actual value out of the DB
			//
			string serverValue;
			if ((ConnManager.ServerParameters.GetServerParameter( serverParamName, out serverValue )) && (serverValue != null) && (serverValue.Length > 0))
			{
				try
				{
					TraceTopics.ThinClient.status("HibernationService.GetServerParameter retrieved value successfully: Name={}, Value={}", serverParamName, serverValue);
					// Invariant culture keeps parsing the same whatever the client's regional
					// settings.
					serverParamValue = System.Int32.Parse( serverValue, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture );
					return true;
				}
				catch (Exception ex)
				{
					TraceTopics.ThinClient.exception( ex, "HibernationService.GetServerParameter error parsing server param value" );
				} //try
			} //if
			return false;
		} //GetServerParameter


		/// <summary>
		/// Reads a specific bool server parameter out of the DB
		/// </summary>
		/// <param name="serverParamName">Param name to read</param>
		/// <param name="serverParamValue">The value read, if any, false on failure</param>
		/// <returns>True on success, false otherwise</returns>
		private bool GetServerParameter( string serverParamName, out bool serverParamValue )
		{
			serverParamValue = false; //Inits out parameter
			TraceTopics.ThinClient.note("HibernationService.GetServerParameter retrieving value for {0}", serverParamName);

			// Get the actual value out of the DB
			//
			string serverValue;
			if ((ConnManager.ServerParameters.GetServerParameter( serverParamName, out serverValue )) && (serverValue != null) && (serverValue.Length > 0))
			{
				try
				{
					TraceTopics.ThinClient.status("HibernationService.GetServerParameter retrieved value successfully: Name={0}, Value={1}", serverParamName, serverValue);
					serverParamValue = Boolean.Parse( serverValue );
					return true;
				}
				catch (Exception ex)
				{
					TraceTopics.ThinClient.exception( ex, "HibernationService.GetServerParameter error parsing server param value" );
				} //try
			} //if
			return false;
		} //GetServerParameter


		#region [ IHibernationService implementation ]
		/// <summary>
		/// The event to register with that will be triggered when Hibernation is activated.
		/// </summary>
		public event EventHandler Hibernate;

		/// <summary>
		/// Resets the hibernation period, should be called when the caller is
		/// "active" (i.e. doing something).
		/// </summary>
		public void Activate()
		{
			// When the service is disabled no timer exists and activity is ignored.
			if (_hibernationTimer != null)
			{
				// We do a stop then a start as Reset doesn't seem to work right, doing
				// a stop/start forces the timeout to be reset.
				//
				_hibernationTimer.Stop();
				// Stopping then starting restarts the full interval from now.
				_hibernationTimer.Start();
			} //if
		} //Activate
		#endregion


		/// <summary>
		/// Handles when our timer goes off, this triggers our Hibernate event to be posted to
		/// all our event subscribers.
		/// </summary>
		private void OnHibernationTimerElapsed( object sender, ElapsedEventArgs e )
		{
			// Post the event to trigger hibernation; the timer's synchronizing object
			// switches us back to the calling thread, otherwise visual components would
			// get a cross thread operation error...
			//
			TraceTopics.ThinClient.status("OnHibernationTimerElapsed: calling OnHibernate");
			OnHibernate( EventArgs.Empty );
		} //OnHibernationTimerElapsed


		/// <summary>
		/// This method post the Hibernate event to all event subscribers.  If you wish to sub-class
		/// make sure to call the base method to get the event posted.  Sub-classes can
		/// use this method to post the event directly, or setup a timer with a local handler that fires off
		/// our event after the timeout period.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnHibernate( EventArgs e )
		{
			try 
			{
				// Get a copy of the delegate chain
				EventHandler tmp = this.Hibernate;

				// The tmp may be null if no one is listening so check
				if (tmp != null)
				{
					// Get the list of subscribers as an array so we don't end up in
					// an infinite recursive loop
					Delegate[] listeners = tmp.GetInvocationList();

					TraceTopics.ThinClient.status("Triggering hibernation for {} subscribers", listeners.Length);

					// Now loop through the delegate chain and trigger each one explicitly
					if (listeners != null)
					{
						// Each subscriber is invoked on its own so that one throwing does not stop
						// the others from being told to hibernate.
						foreach (Delegate listener in listeners)
						{
							try
							{
								// DynamicInvoke wraps a subscriber's exception in
								// TargetInvocationException, so the log shows the real error as
								// the inner exception.
								listener.DynamicInvoke( new object[] {this, e});
							}
							catch (Exception ex)
							{
								TraceTopics.ThinClient.exception( ex, "Error invoking Hibernate event, continuing");
							} //try
						} //foreach
					} //if
				}
				else
				{
					TraceTopics.ThinClient.status("Hibernate event is empty, doing nothing");
				}
			}
			catch (Exception ex)
			{
				TraceTopics.ThinClient.exception( ex, "Error processing OnHibernate, ignoring");
			} //try
		} //OnHibernate
	} //class HibernationService
} //namespace PELMEDEX.ThinClient.MainForm
