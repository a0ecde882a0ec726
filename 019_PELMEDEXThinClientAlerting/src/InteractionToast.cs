using System;
using System.Windows.Forms;
using PELMEDEX.Windows.Forms;

using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;

using Intc = PELMEDEX.ThinClient.Interaction;  // 039's Interaction, as ConnManager.Interactions and MonitoredQueuesEvents take

namespace PELMEDEX.ThinClient.Alerting
{
	/// <summary>
	/// Toast shown for an interaction, offering pickup, voicemail and hold actions.
	/// </summary>
	internal class InteractionToast : InteractionToastBase
	{
		/// <param name="intc">The interaction the toast is shown for</param>
		/// <param name="monitoredQueue">The monitored queue of the interaction</param>
		public InteractionToast(Intc intc, MonitoredQueue monitoredQueue) : base(intc, monitoredQueue)
		{
			// Add new toast actions here
			AddNewToastAdornment(new PickupAction(intc));
            AddNewToastAdornment(new VoicemailAction(intc));
            AddNewToastAdornment(new HoldAction(intc));

			// Subscribes to a singleton, so the toast stays referenced until Dispose removes this
			// handler; the toast must be disposed or it will keep receiving events.
			MonitoredQueuesEvents.Instance.OnStateChanged += new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnUpdatedInteraction);
			UpdateDisplay();
		}


		/// <summary>
		/// Refreshes the toast when its interaction changes state.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnUpdatedInteraction(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
		{
			// The event fires for every monitored interaction, so only this toast's interaction is
			// handled, and a disposed toast is skipped.
			if ((e.Interaction.Equals(Interaction)) && (false == IsDisposed))
			{				
				// State changes can arrive off the UI thread; the handler re-posts itself with
				// BeginInvoke so the controls are only touched on the thread that owns them.
				if (InvokeRequired)
				{
					MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler d = new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnUpdatedInteraction);
					BeginInvoke(d, new object[] { sender, e });
					return;
				}

                TraceTopics.Alerting.verbose("Toast OnUpdatedInteraction id:{}", e.Interaction);

				UpdateDisplay();
				// update any actions
				UpdateActions();
                // Runs after the display and actions are refreshed, so it sees the toast's current
                // state.
                UpdateDissolver();		
				
			}
		}


		protected override void UpdateDisplay()
		{
			base.UpdateDisplay();
			// Attributes can only be queried while the connection is up; otherwise the previous
			// texts stay.
			if (this.Interaction != null && ConnManager.Up == true)
			{
				// set the from and number texts.
				string strName;
				ConnManager.Interactions.QueryWatchedAttribute(Interaction, "Eic_RemoteName", out strName);
				string strId;
				ConnManager.Interactions.QueryWatchedAttribute(Interaction, "Eic_RemoteId", out strId);
				// A missing name or id becomes an empty string, so the labels are never given
				// null.
				if (string.IsNullOrEmpty(strName))
				{
					strName = string.Empty;
				}
				if (string.IsNullOrEmpty(strId))
				{
					strId = string.Empty;
				}
				this.FromText = strName;
				this.NumberText = strId;
				AutoSizeToast(false);
                

                TraceTopics.Alerting.verbose("Toast UpdateDisplay Name:{}, Number:{}", strName, strId); 
			}
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Removing a new delegate works because delegate equality compares target and
				// method, so it matches the one added in the constructor.
				MonitoredQueuesEvents.Instance.OnStateChanged -= new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnUpdatedInteraction);
			}
			base.Dispose( disposing );
		}
	}
}
