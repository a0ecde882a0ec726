/*
 * Tracks the call that is currently connected through the Interaction Client and exposes it to the
 * dial pad as a caller ID and an active connection flag. The constructor subscribes to connected
 * call events and to ConnManager callbacks, and Dispose removes both subscriptions. Each callback
 * or connected call event first stores the interaction and raises ActiveConnectionChanged, then
 * rebuilds the caller ID and raises CallerIdChanged. SendDigits and Disconnect act on the stored
 * interaction only while the connection manager is up.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

// using PELMEDEX.ThinClient.ClientTypes;  // binds nothing in the tree
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;

using Style = System.Windows.Forms.DataGridColumnStyle;
using PELMEDEX.ThinClient.ClientHelpers;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Provides an implementation of IDialPadService based on Interaction Client.
	/// </summary>
	public class ICDialPadService : PELMEDEX.ThinClient.Interactions.IDialPadService, System.IDisposable, PELMEDEX.ThinClient.Desktop.IConnManagerCallback
	{

		///////////////////////////////////////////////////////////////////
		// EVENTS

		public event System.EventHandler ActiveConnectionChanged;
		public event System.EventHandler CallerIdChanged;

		///////////////////////////////////////////////////////////////////
		// MEMBERS

		private Interaction interaction;
		/// <summary>
		/// Turns an interaction into the identifier shown as the caller ID.
		/// </summary>
		private IntcHelpers interactionHelper;
		/// <summary>
		/// Starts empty; after any update it holds either the call's identifier or the localized
		/// no-call text.
		/// </summary>
		private string callerId;
		private bool activeConnection;

		///////////////////////////////////////////////////////////////////
		// CONSTRUCTION

		public ICDialPadService ()
		{
			interaction = null;
			interactionHelper = new IntcHelpers (ConnManager.Interactions);
			callerId = "";
			activeConnection = false;

			// Subscribing in the constructor means the service receives updates as soon as it
			// exists, until Dispose is called.
			RegisterService ();
		}

		///////////////////////////////////////////////////////////////////
		// IDialPadService INTERFACE

		public void Dispose ()
		{
			UnregisterService ();
		}

		public string CallerId
		{
			get
			{
				return callerId;
			}
		}

		public bool ActiveConnection
		{
			get
			{
				return activeConnection;
			}
		}

		/// <summary>
		/// Returns false and does nothing when the connection is down or no call is connected.
		/// Otherwise it sends the tones on the call and plays a matching local sound
		/// asynchronously.
		/// </summary>
		public bool SendDigits (params char[] digits)
		{
			if (ConnManager.Up && interaction != null)
			{
				string dtmfDigits = new String (digits);

                ConnManager.Interactions.BeginPlayDigits(interaction, dtmfDigits, null, null); 

				// The file name is built from the whole digit string, and only a string that is
				// exactly "*" or "#" is renamed. For example, '5' gives dtmf_5.wav and '#' gives
				// dtmf_pound.wav.
				string soundName = dtmfDigits;
				if (soundName == "*")
					soundName = "star";
				else if (soundName == "#")
					soundName = "pound";

				string wavPath = RingSoundHelper.InstalledPath + String.Format ("\\Resources\\dtmf_{0}.wav", soundName);
                WinMM.PlaySound(wavPath, IntPtr.Zero, WinMM.SoundFlags.SND_ASYNC | WinMM.SoundFlags.SND_NODEFAULT);

				return true;
			}

			return false;
		}

		public void Disconnect ()
		{
			if (ConnManager.Up && interaction != null)
			{
                ConnManager.Session.Disconnect(interaction);
			}
		}

		///////////////////////////////////////////////////////////////////
		// IConnManagerCallback INTERFACE

		public void ConnDown ()
		{
			// A lost or killed connection clears the stored call, so SendDigits and Disconnect do
			// nothing until a call is connected again.
			UpdateConnectionInfo (null);
			UpdateCallerId (null);
		}

		public void ConnKilled ()
		{
			UpdateConnectionInfo (null);
			UpdateCallerId (null);
		}

		public void ConnUp ()
		{
			// When the connection comes up, the state is rebuilt from the connected call that
			// MonitoredQueuesEvents reports at that moment.
			UpdateConnectionInfo (MonitoredQueuesEvents.Instance.ConnectedCall);
			UpdateCallerId (MonitoredQueuesEvents.Instance.ConnectedCall);
		}

		public void NewConn ()
		{
			UpdateConnectionInfo (MonitoredQueuesEvents.Instance.ConnectedCall);
			UpdateCallerId (MonitoredQueuesEvents.Instance.ConnectedCall);
		}

		///////////////////////////////////////////////////////////////////
		// PROTECTED METHODS

		protected virtual void OnActiveConnectionChanged (EventArgs e)
		{
			if (ActiveConnectionChanged != null)
			{
				ActiveConnectionChanged (this, e);
			}
		}

		protected virtual void OnCallerIdChanged (EventArgs e)
		{
			if (CallerIdChanged != null)
			{
				CallerIdChanged (this, e);
			}
		}

		///////////////////////////////////////////////////////////////////
		// PRIVATE METHODS

		private void HandleConnectedCall (Interaction intc, System.EventArgs e)
		{
			UpdateConnectionInfo (intc);
			UpdateCallerId (intc);
		}

        /// <summary>
        /// Callers run this before UpdateCallerId, so listeners see the new connection state before
        /// the caller ID changes.
        /// </summary>
        private void UpdateConnectionInfo (Interaction intc)
        {
            interaction = intc;
            activeConnection = (interaction != null);
            OnActiveConnectionChanged (EventArgs.Empty);
        }

        private void UpdateCallerId (Interaction intc)
        {
            // A null interaction gives the localized "NO_CONNECTED_CALL" text rather than an empty
            // string.
            callerId = (intc != null) ? interactionHelper.GetIdentifier (intc) : Localization.LoadString ("NO_CONNECTED_CALL");
            OnCallerIdChanged (EventArgs.Empty);
        }

		private void RegisterService ()
		{
			MonitoredQueuesEvents.Instance.OnConnectedCall += new MonitoredQueuesEvents.MonitoredQueueEventHandler (HandleConnectedCall);
			ConnManager.Subscribe (this);
		}
		
		private void UnregisterService ()
		{
			// This must stay paired with RegisterService, or the shared event and the connection
			// manager keep calling a disposed service.
			MonitoredQueuesEvents.Instance.OnConnectedCall -= new MonitoredQueuesEvents.MonitoredQueueEventHandler (HandleConnectedCall);
			ConnManager.Unsubscribe (this);

		}
	}
}
