/*
 * Connects one queue watch on a client Session to a remote IRemoteQueueWatchEvents callback. The
 * constructor fixes the attribute list, Start registers this object for queue events and
 * user-setting changes, and Stop unregisters both. Each queue event is traced, enriched by
 * GetDetails with state flags and watched attribute values read from the session, and forwarded to
 * the callback. Socket or remoting failures while forwarding stop the queue watch. Permission
 * settings are folded into a button bitmask that is sent through OnQueueVisibilityChange at start
 * and whenever a watched permission changes.
 */
using System;
using System.Text;

using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.ClientHelpers;

using PELMEDEX.Integrations.RemotingPluginTracing;
using TraceTopics = PELMEDEX.Integrations.RemotingPluginTracing.TraceTopics;  // 023 has a TraceTopics in PELMEDEX.ThinClient too

namespace PELMEDEX.Integrations
{
	/// <summary>
	/// Implements both client-library callback interfaces, so one object serves as the listener for
	/// both the queue watch and the settings watch that Start registers.
	/// </summary>
	internal class QueueWatchAdapter : IQueueWatchCallback, IUserSettingsCallback
	{
		// We need additional attributes so we can do our own delegation:
		private static readonly String s_AttributePopApplication = "Eic_PopApplication";
		private static readonly String s_AttributePopAction = "Eic_PopAction";
		/// <summary>
		/// Prepended to every caller's attribute list in the constructor, so GetDetails can read
		/// the pop attributes for any watch.
		/// </summary>
		private static readonly String[] s_WatchedAttributes = new String[] {
			s_AttributePopApplication,
			s_AttributePopAction
		};

		// Conference support
		private static readonly String s_ConferenceLabel = Localization.LoadString("COLUMN_REMOTE_NAME_CONFERENCE");
		
		// Watch user settings for disabled buttons:
		private static readonly String[] s_VisibilityPermissionList = new String[] 
		{ 
			// The complete list of permissions
			Permissions.ALLOW_ACTION_DISCONNECT,
			Permissions.ALLOW_ACTION_HOLD,
			Permissions.ALLOW_ACTION_LISTEN,
			Permissions.ALLOW_ACTION_VOICE_MAIL,
			Permissions.ALLOW_ACTION_MUTE,
			Permissions.ALLOW_ACTION_PAUSE,
			Permissions.ALLOW_ACTION_PICKUP,
			Permissions.ALLOW_ACTION_PRIVATE,
			Permissions.ALLOW_ACTION_RECORD,
			Permissions.ALLOW_ACTION_ACD_HELP,
			Permissions.ALLOW_ACTION_TRANSFER,
			Permissions.ALLOW_ACTION_COACH
		};

		// The capability for that button
		private static readonly Int32[] s_VisibilityCapabilityList = new Int32[] 
		{ 
			2,
			4,
			8,
			16,
			32,
			128,
			256,
			512,
			1024,
			2048,
			4096,
			-2147483648
		};

		/// <summary>
		/// Null until Start runs; Stop checks it, while the event handlers and GetDetails use it
		/// directly.
		/// </summary>
		private Session m_Session;
		/// <summary>
		/// Created in Start from the same session; GetDetails uses it for the per-interaction state
		/// flags.
		/// </summary>
		private IntcHelpers m_Helpers;
		private IRemoteQueueWatchEvents m_Callback;
		private String m_ScopedQueueName;
		/// <summary>
		/// The two pop attributes followed by the caller's attributes, as returned by
		/// AddNecessaryAttributes; this is the list passed to QueueStartWatch.
		/// </summary>
		private String[] m_WatchedAttributes;

		/// <summary>
		/// Combines the queue name with the callback's hash code, e.g. queue "Q1" and hash 42 give
		/// "Q1[42]", so one callback watching two queues gets two distinct keys.
		/// </summary>
		public static String GetAdapterKey ( IRemoteQueueWatchEvents Callback, String ScopedQueueName )
		{
			return String.Format("{0}[{1}]",ScopedQueueName,Callback.GetHashCode());
		}

		public override String ToString()
		{
			StringBuilder rslt = new StringBuilder();
			// Reads m_Callback and m_WatchedAttributes, so it is only usable once the constructor
			// has assigned them.
			rslt.AppendFormat("[QueueWatchAdapter={0}]: Callback={1},ScopedQueueName={2},WatchedAttributes=[{3}]",
				this.GetHashCode(),m_Callback.GetHashCode(),m_ScopedQueueName,String.Join(",",m_WatchedAttributes));
			return rslt.ToString();
		}

		public QueueWatchAdapter ( IRemoteQueueWatchEvents Callback, String ScopedQueueName, String[] WatchedAttributes )
		{
			m_Callback = Callback;
			m_ScopedQueueName = ScopedQueueName;
			// Example: with three caller attributes the temporary array holds five entries, the
			// pop attributes at indexes 0 and 1 and the caller's at 2 to 4; a null
			// WatchedAttributes throws here.
			String[] tmpArray = new string[WatchedAttributes.Length+s_WatchedAttributes.Length];
			s_WatchedAttributes.CopyTo(tmpArray,0);
			WatchedAttributes.CopyTo(tmpArray,s_WatchedAttributes.Length);
			m_WatchedAttributes = IntcHelpers.AddNecessaryAttributes(tmpArray);
			// Traced last because ToString needs the fields assigned above.
			TraceTopics.RemotingPlugin.note( "QueueWatchAdapter..ctor: {}", this.ToString() );
		}

		//
		// Called from RemotingQueueWatchService, We drive our lib here
		//
		public void Start ( Session Session )
		{
			TraceTopics.RemotingPlugin.verbose( "QueueWatchAdapter.Start: {}", this.ToString() );

			// We need this for utility methods, like button states
			m_Session = Session;
			// Helpers must exist before the watch starts, because GetDetails calls them for each
			// forwarded event.
			m_Helpers = new IntcHelpers(m_Session);

			// On failure, the session's last error text becomes the exception message, so the
			// caller sees why the watch was refused.
			if ( ! m_Session.QueueStartWatch ( this, m_ScopedQueueName, m_WatchedAttributes ) )
			{
				TraceTopics.RemotingPlugin.error("QueueWatchAdapter.Start: QueueStartWatch Failed: {}{}{}", 
					m_Session.GetLastError(),Environment.NewLine,this.ToString());
				throw new ClientLibException(m_Session.GetLastErrorText());
			}

			// Same object as m_Session. Stop undoes this registration by calling the same method
			// with false as the first argument.
			if (!Session.WatchUserSettingsChanges(this, true, false))
			{
				// If we can't watch permissions changes, don't allow the watch service to start
				TraceTopics.RemotingPlugin.error("QueueWatchAdapter.Start: WatchUserSettingsChanges Failed: {}{}{}", 
					m_Session.GetLastError(),Environment.NewLine,this.ToString());
				throw new ClientLibException(m_Session.GetLastErrorText());
			}
			// Sends the initial button mask, so the callback has current permissions before any
			// settings change arrives.
			NotifyVisibilityChange();
		}
		
		// Remove lib-->us links:
		public void Stop()
		{
			TraceTopics.RemotingPlugin.verbose( "QueueWatchAdapter.Stop: {}", this.ToString() );
			// Null when Start was never called, in which case nothing was registered and nothing
			// needs removing.
			if ( m_Session != null )
			{
				m_Session.QueueStopWatch ( this, m_ScopedQueueName );
				m_Session.WatchUserSettingsChanges(this, false, false);
			}
		}

		public void UserSettingsValuesChanged(string[] p_Names, string[][] p_Values)
		{
			// Only the names are examined; p_Values is ignored because NotifyVisibilityChange
			// re-reads every permission itself. The return after the first match limits a batch to
			// one notification even when several watched permissions changed.
			foreach (String nameChanged in p_Names)
			{
				foreach (String name in s_VisibilityPermissionList)
				{
					// String.Compare without options is culture-sensitive and case-sensitive, so a
					// name differing only in case is not treated as a watched permission.
					if (String.Compare(name, nameChanged) == 0)
					{
						NotifyVisibilityChange();
						return;
					}
				}
			}
		}

		public void UserSettingsFileChanged(string p_FileName)
		{
			// Do nothing, as we don't need to do anything when this happens.
		}

		private void NotifyVisibilityChange()
		{
			TraceTopics.RemotingPlugin.note("QueueWatchAdapter.NotifyVisibilityChange");
			string[][] p_Values;
			try
			{
				// When the query reports failure, no notification is sent and the callback keeps
				// its previous mask.
				if (m_Session.UserSettingsGetValues(s_VisibilityPermissionList, out p_Values))
				{
					Int32 EnabledButtons = 0;
					// p_Values[i] is read as the value for s_VisibilityPermissionList[i] and
					// mapped to s_VisibilityCapabilityList[i]. Both lists hold twelve entries in
					// matching order, so editing one requires editing the other. Only the first
					// value of each setting is checked.
					for(int i = 0; i < p_Values.Length; i++)
					{
						// If the permissions are True, add that to the enabled buttons field
						if (p_Values[i][0] == Permissions.VALUE_TRUE)
						{
							TraceTopics.RemotingPlugin.verbose("Setting true: {}", Convert.ToString(s_VisibilityCapabilityList[i],16));
							// Each capability value has a single bit set, so ORing builds a mask;
							// if only the first two permissions are true, the result is 2 | 4 = 6.
							// The last entry sets the sign bit, making the mask negative whenever
							// that permission is true.
							EnabledButtons |= s_VisibilityCapabilityList[i];
						}
					}
					// Let the service deal with it
					m_Callback.OnQueueVisibilityChange(EnabledButtons);
				}
			}
			catch( Exception exc )
			{
				// Every failure here, including one thrown by the callback, is traced and
				// swallowed, so a notification error cannot abort Start.
				TraceTopics.RemotingPlugin.exception( exc, "QueueWatchAdapter.NotifyVisibilityChange");
			}
		}

		//
		// IQueueWatchCallback methods: delegate to callback from RemotingQueueWatchService
		//
		public void InteractionAdded ( Interaction p_Interaction, String p_ScopedQueueName, String[] p_AttributeNames )
		{
			try
			{
				TraceTopics.RemotingPlugin.verbose( "QueueWatchAdapter.InteractionAdded: {}\r\nInt={}, Queue={}, Attributes={}",
					this.ToString(),p_Interaction,p_ScopedQueueName,String.Join(",",p_AttributeNames) );
				// The event handlers below share one pattern: trace, build details, forward to the
				// callback, and treat socket or remoting exceptions as a remote listener that has
				// gone away.
				InteractionDetails details = GetDetails ( p_Interaction );
				m_Callback.OnInteractionAdded ( p_Interaction, p_ScopedQueueName, p_AttributeNames, details );
			}
			catch( Exception dead ) when ( dead is System.Net.Sockets.SocketException || dead is System.Runtime.Remoting.RemotingException )  // Mono reports a gone watcher as RemotingException
			{
				TraceTopics.RemotingPlugin.status( "QueueWatchAdapter.InteractionAdded: System.Net.Sockets.SocketException Removing {}", GetHashCode() );
				// Only the queue watch is stopped; the settings registration made in Start stays
				// in place.
				m_Session.QueueStopWatch ( this, m_ScopedQueueName );
			}
			catch( Exception exc )
			{
				// Other failures, including errors from GetDetails, are traced and the watch
				// continues.
				TraceTopics.RemotingPlugin.exception( exc, "QueueWatchAdapter.InteractionAdded" );
			}
		}
		
		public void InteractionModified ( Interaction p_Interaction, String p_ScopedQueueName, String[] p_ChangedAttributeNames )
		{
			try
			{
				TraceTopics.RemotingPlugin.verbose( "QueueWatchAdapter.InteractionModified: {}\r\nInt={}, Queue={}, Attributes={}",
					this.ToString(),p_Interaction,p_ScopedQueueName,String.Join(",",p_ChangedAttributeNames) );
				InteractionDetails details = GetDetails ( p_Interaction );
				m_Callback.OnInteractionModified ( p_Interaction, p_ScopedQueueName, p_ChangedAttributeNames, details );
			}
			catch( Exception dead ) when ( dead is System.Net.Sockets.SocketException || dead is System.Runtime.Remoting.RemotingException )
			{
				TraceTopics.RemotingPlugin.status( "QueueWatchAdapter.InteractionModified: System.Net.Sockets.SocketException Removing {}", GetHashCode() );
				m_Session.QueueStopWatch ( this, m_ScopedQueueName );
			}
			catch( Exception exc )
			{
				TraceTopics.RemotingPlugin.exception( exc, "QueueWatchAdapter.InteractionModified" );
			}
		}
		
		public void InteractionRemoved ( Interaction p_Interaction, String p_ScopedQueueName )
		{
			try
			{
				TraceTopics.RemotingPlugin.verbose( "QueueWatchAdapter.InteractionRemoved: {}\r\nInt={}, Queue={}",
					this.ToString(),p_Interaction,p_ScopedQueueName );
				// Removal is forwarded without calling GetDetails, so no attributes of the removed
				// interaction are queried.
				m_Callback.OnInteractionRemoved ( p_Interaction, p_ScopedQueueName );
			}
			catch( Exception dead ) when ( dead is System.Net.Sockets.SocketException || dead is System.Runtime.Remoting.RemotingException )
			{
				TraceTopics.RemotingPlugin.status( "QueueWatchAdapter.InteractionRemoved: System.Net.Sockets.SocketException Removing {}", GetHashCode() );
				m_Session.QueueStopWatch ( this, m_ScopedQueueName );
			}
			catch( Exception exc )
			{
				TraceTopics.RemotingPlugin.exception( exc, "QueueWatchAdapter.InteractionRemoved" );
			}
		}
		
		public void ConferenceItemAdded ( Interaction p_Interaction, String p_ScopedQueueName, Interaction p_ConferenceInteraction, Int32 p_ConferenceID )
		{
			try
			{
				TraceTopics.RemotingPlugin.verbose( "QueueWatchAdapter.ConferenceItemAdded: {}\r\nInt={}, Queue={}, ConfInt={}, ConfId={}",
					this.ToString(),p_Interaction,p_ScopedQueueName,p_ConferenceInteraction,p_ConferenceID );
				InteractionDetails details = GetDetails ( p_Interaction );
				m_Callback.OnConferenceItemAdded ( p_Interaction, p_ScopedQueueName, p_ConferenceInteraction, p_ConferenceID, details );
			}
			catch( Exception dead ) when ( dead is System.Net.Sockets.SocketException || dead is System.Runtime.Remoting.RemotingException )
			{
				TraceTopics.RemotingPlugin.status( "QueueWatchAdapter.ConferenceItemAdded: System.Net.Sockets.SocketException Removing {}", GetHashCode() );
				m_Session.QueueStopWatch ( this, m_ScopedQueueName );
			}
			catch( Exception exc )
			{
				TraceTopics.RemotingPlugin.exception( exc, "QueueWatchAdapter.ConferenceItemAdded" );
			}
		}
		
		public void ConferenceItemModified ( Interaction p_Interaction, String p_ScopedQueueName, Interaction p_ConferenceInteraction, Int32 p_ConferenceID, String[] p_ChangedAttributeNames )
		{
			try
			{
				TraceTopics.RemotingPlugin.verbose( "QueueWatchAdapter.ConferenceItemModified: {}\r\nInt={}, Queue={}, ConfInt={}, ConfId={}, Attributes={}",
					this.ToString(),p_Interaction,p_ScopedQueueName,p_ConferenceInteraction,p_ConferenceID,String.Join(",",p_ChangedAttributeNames) );
				InteractionDetails details = GetDetails ( p_Interaction );
				m_Callback.OnConferenceItemModified ( p_Interaction, p_ScopedQueueName, p_ConferenceInteraction, p_ConferenceID, p_ChangedAttributeNames, details );
			}
			catch( Exception dead ) when ( dead is System.Net.Sockets.SocketException || dead is System.Runtime.Remoting.RemotingException )
			{
				TraceTopics.RemotingPlugin.status( "QueueWatchAdapter.ConferenceItemModified: System.Net.Sockets.SocketException Removing {}", GetHashCode() );
				m_Session.QueueStopWatch ( this, m_ScopedQueueName );
			}
			catch( Exception exc )
			{
				TraceTopics.RemotingPlugin.exception( exc, "QueueWatchAdapter.ConferenceItemModified" );
			}
		}
		
		public void ConferenceItemRemoved ( Interaction p_Interaction, String p_ScopedQueueName, Interaction p_ConferenceInteraction, Int32 p_ConferenceID )
		{
			try
			{
				TraceTopics.RemotingPlugin.verbose( "QueueWatchAdapter.ConferenceItemRemoved: {}\r\nInt={}, Queue={}, ConfInt={}, ConfId={}",
					this.ToString(),p_Interaction,p_ScopedQueueName,p_ConferenceInteraction,p_ConferenceID );
				// Unlike InteractionRemoved, a removed conference item still has its details built
				// and forwarded.
				InteractionDetails details = GetDetails ( p_Interaction );
				m_Callback.OnConferenceItemRemoved ( p_Interaction, p_ScopedQueueName, p_ConferenceInteraction, p_ConferenceID, details );
			}
			catch( Exception dead ) when ( dead is System.Net.Sockets.SocketException || dead is System.Runtime.Remoting.RemotingException )
			{
				TraceTopics.RemotingPlugin.status( "QueueWatchAdapter.ConferenceItemRemoved: System.Net.Sockets.SocketException Removing {}", GetHashCode() );
				m_Session.QueueStopWatch ( this, m_ScopedQueueName );
			}
			catch( Exception exc )
			{
				TraceTopics.RemotingPlugin.exception( exc, "QueueWatchAdapter.ConferenceItemRemoved" );
			}
		}

		public void QueueLostRights(String p_ScopedQueueName)
		{
			try
			{
				TraceTopics.RemotingPlugin.verbose( "QueueWatchAdapter.QueueLostRights: {}\r\nQueue={}",
					this.ToString(),p_ScopedQueueName );
				// Only the queue name is forwarded; no details are built for this event.
				m_Callback.OnQueueLostRights(p_ScopedQueueName);
			}
			catch( Exception dead ) when ( dead is System.Net.Sockets.SocketException || dead is System.Runtime.Remoting.RemotingException )
			{
				TraceTopics.RemotingPlugin.status( "QueueWatchAdapter.QueueLostRights: System.Net.Sockets.SocketException Removing {}", GetHashCode() );
				m_Session.QueueStopWatch ( this, m_ScopedQueueName );
			}
			catch( Exception exc )
			{
				TraceTopics.RemotingPlugin.exception( exc, "QueueWatchAdapter.QueueLostRights" );
			}
		}

		//
		// Utility Functions
		//

		// Utility method and data to throw the sum of remote interactions
		// into the name label, while in conferences
		
		private InteractionDetails GetDetails(Interaction p_Interaction)
		{
			// Builds the snapshot in three steps: helper-derived state flags, raw watched
			// attributes, then the remote address and name, which a conference replaces with a
			// label and a party count.
			InteractionDetails details = new InteractionDetails();

			// The user id selects this user's view for the paused, recorded and monitored checks.
			String UserId = m_Session.UserId;

			// These all come from one query to get the capabilities
			details.Held = m_Helpers.IsHeld(p_Interaction);
			details.Muted = m_Helpers.IsMuted(p_Interaction);
			details.Paused = m_Helpers.IsPausedBy(p_Interaction, UserId);
			details.Private = m_Helpers.IsPrivate(p_Interaction);
			details.Recorded = m_Helpers.IsRecordedBy(p_Interaction, UserId);
			details.Listening = m_Helpers.IsMonitoredBy(p_Interaction, UserId);
			details.Disconnected = m_Helpers.IsDisconnected(p_Interaction);

			TraceTopics.RemotingPlugin.verbose("GetDetails.Step1: {}", details.ToString());

			// /////////////////////////////////////////////////////////////////
			// m_Session.Query errors are normally *REAL* indicators that something
			// went very very wrong.

			String strCaps;
			m_Session.QueryWatchedAttribute(p_Interaction,"Eic_Capabilities",out strCaps);
			// Convert.ToUInt32 accepts the full unsigned range and the cast in the default
			// unchecked context keeps the bit pattern, so "4294967295" becomes -1. A null string
			// converts to 0, while empty or non-numeric text throws FormatException, which the
			// calling handler traces.
			details.Capabilities = (Int32)Convert.ToUInt32(strCaps);
			// Out arguments write straight into the details fields, so no intermediate locals are
			// needed.
			m_Session.QueryWatchedAttribute(p_Interaction,"Eic_ObjectType",out details.ObjectType);
			m_Session.QueryWatchedAttribute(p_Interaction,"Eic_MonitorType",out details.MonitorType);
			m_Session.QueryWatchedAttribute(p_Interaction,"Eic_State",out details.State);
			m_Session.QueryWatchedAttribute(p_Interaction,s_AttributePopApplication,out details.PopApplication);
			m_Session.QueryWatchedAttribute(p_Interaction,s_AttributePopAction,out details.PopAction);
			
			TraceTopics.RemotingPlugin.verbose("GetDetails.Step2: {}", details.ToString());

			String remoteNumber = "No Number";
			// The query's out argument replaces the "No Number" initial value, and the same holds
			// for "No Name" below.
			m_Session.QueryWatchedAttribute(p_Interaction,"Eic_RemoteId",out remoteNumber);
			String remoteName = "No Name";
			m_Session.QueryWatchedAttribute(p_Interaction,"Eic_RemoteName",out remoteName);
			
			// add the conferencing label for conferences
			
			String remoteConferenceID;
			m_Session.QueryWatchedAttribute(p_Interaction,"Eic_ConferenceId",out remoteConferenceID);
			// A non-empty conference id switches Name to the conference label and Address to the
			// number of parties still connected.
			if (remoteConferenceID != null && remoteConferenceID.Length > 0)
			{
				remoteName = s_ConferenceLabel;
				Int32 connectedRemotes = 0;
				String objectType = null;
				// The object type is read again into a local to pass to ConferenceGetParties.
				m_Session.QueryWatchedAttribute(p_Interaction,"Eic_ObjectType",out objectType);
				// Uses the same unsigned-then-cast conversion as the capabilities, so a
				// non-numeric id throws.
				Int32 conferenceID = (Int32)Convert.ToUInt32(remoteConferenceID);
				Interaction[] connectedParties;
				// If the party query fails or yields null, the count stays 0 and Address becomes
				// "0".
				if (m_Session.ConferenceGetParties(objectType, conferenceID, out connectedParties))
				{
					if (connectedParties != null)
					{
						foreach(Interaction interaction in connectedParties)
						{
							if (!m_Helpers.IsDisconnected(interaction))
							{
								connectedRemotes++;
							}
						}
					}
				}
				// Example: four parties with one disconnected give Address "3".
				remoteNumber = connectedRemotes.ToString();
			}
			details.Address = remoteNumber;
			details.Name = remoteName;

			TraceTopics.RemotingPlugin.verbose("Int={}, Details={}",p_Interaction,details.ToString());
			return details;
		}
	}
}
