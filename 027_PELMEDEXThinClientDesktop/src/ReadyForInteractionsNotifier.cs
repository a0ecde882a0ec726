using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Desktop
{
	// Can't be sure when all the new connections have completed due to the ferry both being asynchronous,
	// and sometimes run at the same time, we can't set the order.
	// So we keep track of the fact when the all connections have completed and make sure that happens before
	// we send the Ready for Interactions to the server

	public class ReadyForInteractionsNotifier : IConnManagerCallback, IConnManangerCallbackExtended
	{
		/// <summary>
		/// Single shared instance; building it subscribes to Application.Idle and to the connection
		/// callbacks, so the first touch of Instance starts the tracking.
		/// </summary>
		public static readonly ReadyForInteractionsNotifier Instance = new ReadyForInteractionsNotifier();

		private EventHandler m_IdleProcessor;
		private bool m_HasSentReadyForInteractionsNotification;
		/// <summary>
		/// Starts with AllNewConnsCompleted already set, so only ConnectionUp and
		/// ApplicationHasIdled must still be added before the status equals All.
		/// </summary>
		private ReadyForInteractionsStatus m_ReadyForInteractions = ReadyForInteractionsStatus.AllNewConnsCompleted;

		private ReadyForInteractionsNotifier()
		{
			// The handler is kept in a field so Application_Idle can unsubscribe this same
			// delegate after the first idle.
			m_IdleProcessor = new EventHandler(Application_Idle);
			System.Windows.Forms.Application.Idle += m_IdleProcessor;
			ConnManager.Subscribe(this);
			ConnManager.SubscribeExtendedEvents(this);
		}

		public ReadyForInteractionsStatus Status
		{
			get
			{
				return m_ReadyForInteractions;
			}
			set
			{
				using (TraceTopics.Desktop.scope("ReadyForInteractionsNotifier.Status"))
				{
					// Repeated equal values are ignored, so the notification is not sent twice for
					// the same state.
					if (m_ReadyForInteractions == value)
					{
						TraceTopics.Desktop.verbose("ReadyForInteractionsStatus has not changed, performing nop");
						return;
					}

					// if we've lost connection, we need to make sure we re-send the SetReadyForInteractions
					if ((m_ReadyForInteractions & ReadyForInteractionsStatus.ConnectionUp) == ReadyForInteractionsStatus.None)
					{
						TraceTopics.Desktop.verbose("Connection isn't up, so keeping track that we haven't sent notification");
						m_HasSentReadyForInteractionsNotification = false;
					}
					TraceTopics.Desktop.verbose("Current ReadyForInteractionsStatus = {}", value);

					// keep track of what is going on in this class
					m_ReadyForInteractions = value;

					// The notification goes out only when every flag in All is set at once:
					// connection up, all new connections completed, and the application has idled.
					if (value == ReadyForInteractionsStatus.All)
					{
						if (PrimeForm.Form != null)
						{
							// BeginInvoke queues the send on the main form's thread and returns at
							// once, so the flag below is set before the send actually runs.
							PrimeForm.Form.BeginInvoke(new MethodInvoker(SetReadyForInteractions));
						}
						else
						{
							TraceTopics.Desktop.warning("PrimeForm.Form NOT AVAILABLE. Doing send ready for interactions notification on CURRENT thread.");
							SetReadyForInteractions();
						}

						m_HasSentReadyForInteractionsNotification = true;
					}
				}
			}
		}

		private void SetReadyForInteractions()
		{
			using (TraceTopics.Desktop.scope("SetReadyForInteractions"))
			{
				try
				{
					TraceTopics.Desktop.note("Conditions met -- sending out SetReadyForInteractions asynchronously");
					// The result arrives later in ProcessSetReadyForInteractionsResult; an
					// exception here only covers starting the call.
					ConnManager.IceLibSession.SetReadyForInteractionsAsync(
						ProcessSetReadyForInteractionsResult,
						null);
				}
				catch (Exception ex)
				{
					TraceTopics.Desktop.exception(ex,
						"Could not BeginSetReadyForInteractions! No ACD Calls can come through");
				}
			}
		}

		/// <summary>
		/// Only logs the outcome; a failed call does not clear the sent flag, and nothing retries
		/// it.
		/// </summary>
		private static void ProcessSetReadyForInteractionsResult(object sender, System.ComponentModel.AsyncCompletedEventArgs args)
		{
			using (TraceTopics.Desktop.scope("ProcessSetReadyForInteractionsResult"))
			{
				// Check its done
				if (args.Error == null)
				{
					TraceTopics.Desktop.verbose("received confirmation of SetReadyForInteractions asynchronously");
				}
				else
				{
					TraceTopics.Desktop.exception(args.Error,
						"Failed to EndSetReadyForInteractions! No ACD Calls can come through");
				}
			}
		}

		public bool HasSentNotification
		{
			get { return m_HasSentReadyForInteractionsNotification; }
		}

		/// <summary>
		/// Recomputes ConnectionUp from the live connection state on every callback, so callbacks
		/// that arrive in any order still leave the same result.
		/// </summary>
		private void UpdateStatus()
		{
			// if the connection is down, or in progress, we need to not mark that ready for interactions sent
			// - otherwise re-connecting doesn't work
			if (ConnManager.ConnectionInProgress || !ConnManager.Valid || !ConnManager.Up)
			{
				Status &= ~ReadyForInteractionsStatus.ConnectionUp;
				return;
			}
			Status |= ReadyForInteractionsStatus.ConnectionUp;
		}

		private void Application_Idle(object sender, EventArgs e)
		{
			// Only the first idle counts: the handler detaches itself, and later idles do nothing
			// until a killed connection attaches it again.
			if (m_IdleProcessor != null)
			{
				System.Windows.Forms.Application.Idle -= m_IdleProcessor;
				m_IdleProcessor = null;
			}
			Status |= ReadyForInteractionsStatus.ApplicationHasIdled;
		}

		#region IConnManagerCallback Members

		public void StartNewConnection()
		{
			Status &= ~ReadyForInteractionsStatus.AllNewConnsCompleted;
			UpdateStatus();
		}

		public void EndNewConnection()
		{
			// Marks that the batch of new connections has finished before rechecking the
			// connection, so both changes are seen by the same status update.
			Status |= ReadyForInteractionsStatus.AllNewConnsCompleted;
			UpdateStatus();
		}

		public void StartEndConnection()
		{
			UpdateStatus();
		}

		public void EndEndConnection()
		{
			UpdateStatus();
		}

		public void NewConn()
		{
			UpdateStatus();
		}

		public void ConnKilled()
		{
			// A killed connection withdraws the idle flag, and the idle handler is attached again
			// so that the first idle after it sets the flag once more.
			Status &= ~ReadyForInteractionsStatus.ApplicationHasIdled;
			if (m_IdleProcessor == null)
			{
				m_IdleProcessor = new EventHandler(Application_Idle);
				System.Windows.Forms.Application.Idle += m_IdleProcessor;
			}
			UpdateStatus();
		}

		public void ConnDown()
		{
			UpdateStatus();
		}

		public void ConnUp()
		{
			UpdateStatus();
		}

		#endregion
	}
}
