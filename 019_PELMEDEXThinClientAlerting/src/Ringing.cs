/*
 * Plays a looping alert sound for interactions alerting on monitored queues, one interaction at a
 * time. Alerting events append an entry to a first-in list, and the head entry is rung when
 * nothing is active. Stopped-alerting and removed events drop every matching entry, stop the sound
 * if that interaction was the one ringing, and move on to the next head. The sound file is chosen
 * per interaction from an attribute, the queue, user settings or a default, then played through
 * winmm PlaySound. Connection callbacks reload settings, stop the sound while the connection is
 * down and clear the list when it is killed.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ClientLib;

namespace PELMEDEX.ThinClient.Alerting
{
	/// <summary>
	/// Ringing
	/// Class that can play a sound file based on a preconfigured event
	/// </summary>
	public class Ringing : IConnManagerCallback, IUserSettingsCallback, IDisposable
	{
        /// <summary>
        /// Private class used for holding a pair of interaction and monitored queue for ringing.
        /// </summary>
        private class AlertingInteractionData
        {
            /// <summary>
            /// The interaction is the identity of the entry; the queue supplies the ring settings
            /// and, for calls, the ring sound.
            /// </summary>
            private Interaction _Interaction;
            private MonitoredQueue _MonitoredQueue;

            public AlertingInteractionData(Interaction interaction, MonitoredQueue monitoredQueue)
            {
                _Interaction = interaction;
                _MonitoredQueue = monitoredQueue;
            }

            public Interaction Interaction { get { return _Interaction; } }

            public MonitoredQueue MonitoredQueue { get { return _MonitoredQueue; } }

            /// <summary>
            /// Equality looks only at the interaction, so an entry matches either a bare
            /// Interaction or another entry for the same interaction, whatever its queue. This lets
            /// OnInteractionStoppedAlerting compare the active entry with the raw interaction and
            /// search the list with a probe built with a null queue.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                else if (obj is Interaction)
                {
                    Interaction intc = obj as Interaction;
                    return _Interaction.Equals(intc);
                }
                else if (obj is AlertingInteractionData)
                {
                    AlertingInteractionData data = obj as AlertingInteractionData;
                    return _Interaction.Equals(data._Interaction);
                }
                return false;
            }

            /// <summary>
            /// Hashes the interaction alone so that it agrees with Equals.
            /// </summary>
            public override int GetHashCode()
            {
                return _Interaction.GetHashCode();
            }
        }

        // alerting interactions
        private System.Collections.ArrayList _arrAlertingInteractions = new System.Collections.ArrayList();

		// active interaction
		private AlertingInteractionData _intcActive = null;

		/// <summary>
		/// Mirrors the ring-PC user setting so NewRingPCValue can act only on real changes;
		/// RingNext itself checks the queue's RingPC flag, not this field.
		/// </summary>
		private bool _bRingPC = false;
		/// <summary>
		/// Mirrors the ring-when-on-phone user setting for change detection; RingNext reads the
		/// queue's RingWhenOnPhone instead.
		/// </summary>
		private bool _bRingWhenOnPhone = false;
		/// <summary>
		/// Bit flags for the winmm PlaySound call, combined with bitwise or. RingNext uses
		/// asynchronous, looping, file-name playback, and StopRinging passes the zero value with a
		/// null sound.
		/// </summary>
		[Flags]
		private enum SoundFlags : int
		{ 
			SND_SYNC = 0x0000,  /* play synchronously (default) */
			SND_ASYNC = 0x0001,  /* play asynchronously */
			SND_NODEFAULT = 0x0002,  /* silence (!default) if sound not found */
			SND_MEMORY = 0x0004,  /* pszSound points to a memory file */
			SND_LOOP = 0x0008,  /* loop the sound until next sndPlaySound */ 
			SND_NOSTOP = 0x0010,  /* don't stop any currently playing sound */
			SND_NOWAIT = 0x00002000, /* don't wait if the driver is busy */
			SND_ALIAS = 0x00010000, /* name is a registry alias */
			SND_ALIAS_ID = 0x00110000, /* alias is a pre d ID */
			SND_FILENAME = 0x00020000, /* name is file name */
			SND_RESOURCE = 0x00040004, /* name is resource name or atom */

		}
		/// <summary>
		/// Returns false when the sound could not be played; both callers log that case rather than
		/// throw.
		/// </summary>
		[DllImport("winmm.dll", SetLastError=true)] 
			private static extern bool PlaySound(string strSound, IntPtr hMod, SoundFlags sf);
		/// <summary>
		/// Resources folder beside the executable, built on first use in GetRingSoundPath and
		/// shared by every instance because the field is static.
		/// </summary>
		private static string _strResPath;

		/// <summary>
		/// Subscribes to queue events and connection callbacks. Removal is routed to the same
		/// handler as stopped alerting, so a removed interaction also leaves the list and stops
		/// ringing.
		/// </summary>
		public Ringing()
		{
			using (TraceTopics.Alerting.scope("Alerting.Ringing ctor"))
			{
				MonitoredQueuesEvents.Instance.OnInteractionAlerting += new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnInteractionAlerting);
				MonitoredQueuesEvents.Instance.OnInteractionStoppedAlerting += new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnInteractionStoppedAlerting);
				MonitoredQueuesEvents.Instance.OnInteractionRemoved += new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnInteractionStoppedAlerting);
				ConnManager.Subscribe(this);

			}
		}

		private void OnInteractionAlerting(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
		{
            TraceTopics.Alerting.verbose("Ringing.OnInteractionAlerting id:{}", e.Interaction);

            if (ShouldRing(e.Interaction))
            {
                // Entries are appended in arrival order, and a new one starts ringing only when
                // nothing is active; otherwise it waits until earlier entries stop alerting.
                _arrAlertingInteractions.Add(new AlertingInteractionData(e.Interaction, e.MonitoredQueue));
                if (_intcActive == null)
                {
                    RingNext();
                }
            }
            else
            {
                TraceTopics.Alerting.note("Interaction is a WorkItemInteraction or configured for outlook integration, ignoring...");
            }
		}

        /// <summary>
        /// We don't want to ring if it's a workitem interaction or an email and we are configured for outlook integration
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        private bool ShouldRing(Interaction interaction)
        {
            // When the connection is down no type checks are made, so the method answers true and
            // the interaction is queued anyway.
            bool shouldNotRing = false;
            if (ConnManager.Up)
            {
                var session = ConnManager.Session;
                var helpers = new ClientHelpers.IntcHelpers(session);
                bool isWorkItem = helpers.IsWorkItem(interaction);
                bool isEmail = helpers.IsEmail(interaction);
                // Example: an email while Outlook integration is configured makes this true, so
                // the interaction is not rung; a work item is never rung.
                shouldNotRing = (isEmail && ConnManager.IsConfiguredForOutlookIntegration) || isWorkItem;
            }
            return !shouldNotRing;
        }

		private void OnInteractionStoppedAlerting(Interaction intc, EventArgs e)
		{
            TraceTopics.Alerting.verbose("Ringing.OnInteractionStoppedAlerting id:{}", intc);

            // The work-item test runs only when ShouldRing is true. When ShouldRing is false,
            // isWorkItem stays false, so the cleanup below still runs for those interactions.
            bool isWorkItem = false;
            if (ShouldRing(intc))
            {
                var session = ConnManager.Session;
                var helpers = new ClientHelpers.IntcHelpers(session);
                isWorkItem = helpers.IsWorkItem(intc);
            }

            if (!isWorkItem)
            {
                // Equals accepts the bare interaction here and compares it with the active entry's
                // interaction.
                if (_intcActive != null && _intcActive.Equals(intc))
                {
                    TraceTopics.Alerting.note("Ringing.OnInteractionStoppedAlerting stopping ringing of id:{}", intc);
                    StopRinging();
                }

                var alertingInteraction = new AlertingInteractionData(intc, null);

                // Add never checks for duplicates, so every copy for this interaction is removed;
                // the probe's null queue does not matter because equality ignores it.
                while (_arrAlertingInteractions.Contains(alertingInteraction))
                {
                    _arrAlertingInteractions.Remove(alertingInteraction);
                }

                // Runs even when the stopped interaction was not the active one, so the current
                // head is rung again if it may ring; a new PlaySound call replaces whatever sound
                // is already playing.
                RingNext();
            }
            else
            {
                TraceTopics.Alerting.note("Interaction is a WorkItem Interaction or configured for outlook integration or ConnManager is down, ignoring...");
            }
		}

		/// <summary>
		/// Stop ringing the active interaction
		/// </summary>
		private void StopRinging()
		{
			try
			{
				// A null sound name stops the sound this process is playing, which ends the
				// looping ring.
				if (!PlaySound(null, IntPtr.Zero, SoundFlags.SND_SYNC))
				{
					TraceTopics.Alerting.error("Ringing.StopRinging PlaySound failed");
				}
			}
			catch
			{
				TraceTopics.Alerting.error("Ringing.StopRinging PlaySound exception");
			}
			finally
			{
				// Cleared in finally so that, even after a failure, the next alert or RingNext can
				// make a new entry active.
				_intcActive = null;
			}
		}

		/// <summary>
		/// Ring the next interaction currently alerting
		/// </summary>
		private void RingNext()
		{
			// Only the head of the list is considered. If its queue has ringing off, or forbids
			// ringing during a call while MonitoredQueuesEvents reports a connected call, the
			// method returns without playing or changing _intcActive, and later entries are not
			// tried.
			if (_arrAlertingInteractions.Count > 0)
			{
			    var alertingIntcData = _arrAlertingInteractions[0] as AlertingInteractionData;
				
				if (!alertingIntcData.MonitoredQueue.RingPC)
				{
					TraceTopics.Alerting.verbose("Ringing.RingNext ringing turned off intc:{}", alertingIntcData);
					return;
				}

				if (!alertingIntcData.MonitoredQueue.RingWhenOnPhone && MonitoredQueuesEvents.Instance.ConnectedCall != null)
				{
					TraceTopics.Alerting.verbose("Ringing.RingNext not ring when on phone for intc{}, connectedIntc:{}", alertingIntcData, MonitoredQueuesEvents.Instance.ConnectedCall);
					return;
				}

				// The entry becomes active before the sound lookup, so it stays active even when
				// no sound file is found or playback fails, and later alerts only queue behind it.
				_intcActive = alertingIntcData;
				TraceTopics.Alerting.note("Ringing.RingNext active intc:{}", _intcActive.Interaction);
				
				try
				{
				    string strRingSound;
					if (GetRingSoundPath(_intcActive, out strRingSound))
					{
						TraceTopics.Alerting.note("Ringing.RingNext PlaySound intc:{} sound:{}", _intcActive.Interaction, strRingSound);
						// Looping asynchronous playback returns at once and keeps repeating until
						// StopRinging or another PlaySound call.
						if (!PlaySound(strRingSound, IntPtr.Zero, SoundFlags.SND_ASYNC | SoundFlags.SND_LOOP | SoundFlags.SND_FILENAME))
						{
							TraceTopics.Alerting.error("Ringing.RingNext PlaySound failed intc:{} sound:{}", _intcActive.Interaction, strRingSound);
						}
					}
				}
				catch
				{
					TraceTopics.Alerting.error("Ringing.RingNext PlaySound exception");
				}
				return;
			}
			TraceTopics.Alerting.verbose("Ringing.RingNext no more alerting interactions");
		}

		/// <summary>
		/// Change the state of ring interaction
		/// </summary>
		/// <param name="strValue"></param>
		private void NewRingPCValue(string strValue)
		{
			// Only an exact match with VALUE_TRUE turns the setting on; any other string,
			// including null, reads as off.
			bool bValueNew = (UserSettings.VALUE_TRUE == strValue) ? true : false;

			// Make sure there's a change
			if (_bRingPC == bValueNew)
				return;

			// Which way did we go?
			if (bValueNew)
			{
				// Turning ringing on retries the head of the list. Turning it off stops the sound
				// and clears the active entry but leaves the list intact.
				TraceTopics.Alerting.note("Ringing Ringing has been turned on");
				_bRingPC = true;
				RingNext();
			}
			else
			{
				TraceTopics.Alerting.note("Ringing Ringing has been turned off");
				_bRingPC = false;
				StopRinging();
			}
		}

		private void NewRingWhenOnPhoneValue(string strValue)
		{
			// Parsed the same way as in NewRingPCValue; this setting only updates the field and
			// starts or stops no sound.
			bool bValueNew = (UserSettings.VALUE_TRUE == strValue) ? true : false;

			// Make sure there's a change
			if (_bRingWhenOnPhone == bValueNew)
				return;

			// Which way did we go?
			if (bValueNew)
			{
				TraceTopics.Alerting.note("Ring when on phone has been turned on");
				_bRingWhenOnPhone = true;
			}
			else
			{
				TraceTopics.Alerting.note("Ring when on phone has been turned off");
				_bRingWhenOnPhone = false;
			}
		}

        /// <summary>
        /// Public entry point for callers that have no queue. The null queue means a call always
        /// takes its sound from the user setting rather than from a queue.
        /// </summary>
        public static bool GetRingSoundPath(Interaction intc, out string strRingSound)
        {
            return GetRingSoundPath(new AlertingInteractionData(intc, null), out strRingSound);
        }

        private static bool GetRingSoundPath(Ringing.AlertingInteractionData alertingInteractionData, out string strRingSound)
		{
			// Returns true only when strRingSound names an existing file. On false it may still
			// hold the last path tried, or be empty.
			bool bRC = false;
			strRingSound = string.Empty;
			string strPath = string.Empty;
			string tmp = string.Empty;
		    Interaction intc = alertingInteractionData.Interaction;
			if (!ConnManager.Up)
			{
				TraceTopics.Alerting.error("Ringing::GetRingSoundPath Conn is down intc:{}", intc);
			}
			else
			{
				// Interactions can have a configured ring sound. Check for that now.
				if (ConnManager.Interactions.QueryWatchedAttribute(intc, "Eic_AlertSound", out tmp))
				{
					// An empty attribute value falls through to the type-based lookup, and so does
					// a configured path whose file is missing.
					if (tmp.Length > 0)
					{
						if (File.Exists(tmp))
						{
							bRC = true;
							strRingSound = tmp;
							TraceTopics.Alerting.note("Ringing.GetRingSoundPath Found configured sound sound:{}, intc:{}", tmp, intc);
						}
						else
						{
							TraceTopics.Alerting.error("Ringing.GetRingSoundPath Found configured sound but it didn't exist sound:{}, intc:{}", tmp, intc);
						}
					}
				}

				// Find the ring sound based on our delightful logic
				if (!bRC)
				{
					String strType;
					if (ConnManager.Interactions.QueryWatchedAttribute(intc, "Eic_ObjectType", out strType))
					{
						// Each branch fills strRingSound from the queue or a user setting and,
						// when that is empty, puts the matching default into strPath. For calls,
						// the queue's own sound is used only when a queue is known and its type is
						// not IdenticalMediaType.
						switch (strType)
						{
							case "Call": // Voice calls FTW
								if (alertingInteractionData.MonitoredQueue != null && alertingInteractionData.MonitoredQueue.QueueType != MonitoredQueueType.IdenticalMediaType)
								{
									strRingSound = alertingInteractionData.MonitoredQueue.CallRingSound;
									if (strRingSound.Length == 0)
										strPath = RingSoundHelper.DefaultMonitoredQueueRingSound;
								}
								else
								{
									ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERT_SOUND_CALL, out strRingSound);
									if (strRingSound.Length == 0)
										strPath = RingSoundHelper.DefaultCallRingSound;
								}
								break;
							case "Chat":	
								ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERT_SOUND_CHAT, out strRingSound);
								if (strRingSound.Length == 0)
									strPath = RingSoundHelper.DefaultChatRingSound;
								break;
							case "Email":
								ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERT_SOUND_EMAIL, out strRingSound);
								if (strRingSound.Length == 0)
									strPath = RingSoundHelper.DefaultEmailRingSound;
								break;
							default:    // Guess... non-voice calls.
								ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERT_SOUND_OTHER, out strRingSound);
								if (strRingSound.Length == 0)
									strPath = RingSoundHelper.DefaultOtherRingSound;
								break;
						}

						// Example: an empty chat setting gives the default chat sound, which is
						// used only if it exists on disk.
						if (strRingSound.Length == 0)
						{
							if (strPath == null) 
							{
							    strPath = RingSoundHelper.DefaultCallRingSound;                                
							}
							strRingSound = strPath;
							bRC = File.Exists(strRingSound);
							if (!bRC)
							{
								TraceTopics.Alerting.error("Ringing.GetRingSoundPath can't find default sound file intc:{} soundfile:{}", intc, strRingSound);
							}
						}
						else
						{
							// The directory they were placed in was changed, so look there first.
							if (_strResPath == null)
								_strResPath = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "Resources\\");

							// A configured sound is looked for first by file name alone in the
							// Resources folder and then at its full path. For example, a setting
							// ending in ring.wav is tried as Resources\ring.wav beside the
							// executable before the original path.
							string strTestPath = Path.Combine(_strResPath, Path.GetFileName(strRingSound));
							if (File.Exists(strTestPath))
							{
								strRingSound = strTestPath;
								bRC = true;
							}
							else if (File.Exists(strRingSound))
							{
								bRC = true;
							}
							else
							{
								TraceTopics.Alerting.error("Ringing.GetRingSoundPath can't find sound file intc:{} soundfile:{}", intc, strRingSound);
							}
						}
					}
				}
			}
			return bRC;
		}

		private void GetUserSettings()
		{
			string strValue;
			// Only settings that can be read are applied; a missing one leaves its field
			// unchanged.
			if (ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_RING_PC, out strValue))
			{
				NewRingPCValue(strValue);
			}
			if (ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_RING_ON_PHONE, out strValue))
			{
				NewRingWhenOnPhoneValue(strValue);
			}
		}

        public void NewConn()
        {
            TraceTopics.Alerting.verbose("Ringing ConnUp");
            // Registers for change notifications, then reads the current values once so both
            // fields start in step with the settings.
            ConnManager.UserSettings.WatchUserSettingsChanges(this, true, false);
            GetUserSettings();
        }

        /// <summary>
        /// IConnManagerCallback implementation
        /// </summary>
        public void ConnUp()
        {
            TraceTopics.Alerting.verbose("Ringing ConnUp");
            GetUserSettings();
            // ConnDown stops the sound but keeps the list, so reconnecting retries the head entry.
            RingNext();
        }

        /// <summary>
        /// IConnManagerCallback implementation
        /// </summary>
        public void ConnDown()
        {
            TraceTopics.Alerting.verbose("Ringing ConnDown");
            // The list and its order survive the outage; only the sound and the active entry are
            // cleared.
            StopRinging();
        }

        /// <summary>
        /// IConnManagerCallback implementation
        /// </summary>
        public void ConnKilled()
        {
            TraceTopics.Alerting.verbose("Ringing ConnKilled");
            // Unlike ConnDown, every queued entry is dropped, so nothing rings again until new
            // alerts arrive.
            _intcActive = null;
            _arrAlertingInteractions.Clear();
            StopRinging();
        }

		public void UserSettingsValuesChanged(string[] p_Names, string[][] p_Values)
		{
			// p_Names and p_Values are parallel arrays, and only the first value of each setting
			// is used. The loop stops at the first recognised name, so a batch holding both
			// settings applies only whichever comes first.
			for (int i = 0; i < p_Names.Length; ++i)
			{
				if (p_Names[i] == UserSettings.ALERTING_RING_PC)
				{
					NewRingPCValue(p_Values[i][0]);
					break;
				}
				else if (p_Names[i] == UserSettings.ALERTING_RING_ON_PHONE)
				{
					NewRingWhenOnPhoneValue(p_Values[i][0]);
					break;
				}

			}
		}

		/// <summary>
		/// Changes to the settings file need no action here.
		/// </summary>
		public void UserSettingsFileChanged(string p_FileName)
		{
		}

		#region IDisposable Members

		public void Dispose()
		{
			// Removes the three queue handlers added in the constructor. A new delegate for the
			// same method and target compares equal, so the removal takes effect.
			using (TraceTopics.Alerting.scope("Alerting.Ringing dispose"))
			{
				MonitoredQueuesEvents.Instance.OnInteractionAlerting -= new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnInteractionAlerting);
				MonitoredQueuesEvents.Instance.OnInteractionStoppedAlerting -= new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnInteractionStoppedAlerting);
				MonitoredQueuesEvents.Instance.OnInteractionRemoved -= new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnInteractionStoppedAlerting);
			}
		}

		#endregion
	}
}
