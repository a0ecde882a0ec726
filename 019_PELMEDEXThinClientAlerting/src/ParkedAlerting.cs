/*
 * Tracks interactions whose Eic_State attribute is "P" in a list, fed by queue state-change and
 * removal events. Each new park can pop a toast and ring once, and every addition or removal
 * re-evaluates a repeating audio timer. That timer rings for the first listed interaction every
 * configured number of minutes while the list is non-empty and the repeat type is "Interval". The
 * pop, sound, repeat time and repeat type settings are reread through ConnManager on connect and
 * whenever one of them changes. A lost connection clears the list and stops the timer, and Dispose
 * undoes the constructor's subscriptions.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ClientHelpers;

using Intc = PELMEDEX.ThinClient.Interaction;  // 039's Interaction, as ConnManager.Interactions and MonitoredQueuesEvents take

namespace PELMEDEX.ThinClient.Alerting
{
	/// <summary>
	/// Alerts the user about parked interactions with a toast and sounds.
	/// </summary>
	public class ParkedAlerting : Disposable, IConnManagerCallback, IUserSettingsCallback
	{
		/// <summary>
		/// Win32 PlaySound flag bits; Ring combines SND_ASYNC, SND_NOSTOP and SND_FILENAME, so the
		/// call returns at once, treats the string as a file path and leaves a sound already
		/// playing uninterrupted.
		/// </summary>
		[Flags]
		private enum SoundFlags
		{
			SND_ASYNC		= 0x0001,	/* play asynchronously */
			SND_NODEFAULT	= 0x0002,	/* silence (!default) if sound not found */
			SND_MEMORY		= 0x0004,	/* pszSound points to a memory file */
			SND_LOOP		= 0x0008,	/* loop the sound until next SndPlaySound */
			SND_NOSTOP		= 0x0010,	/* don't stop any currently playing sound */
			SND_NOWAIT		= 0x00002000, /* don't wait if the driver is busy */
			SND_ALIAS		= 0x00010000, /* name is a registry alias */
			SND_ALIAS_ID	= 0x00110000, /* alias is a predefined ID */
			SND_FILENAME	= 0x00020000, /* name is file name */
			SND_RESOURCE	= 0x00040004, /* name is resource name or atom */
            SND_SYNC = 0,
		};

		/// <summary>
		/// A false return means the sound was not played, which Ring logs as an error.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("winmm.dll", SetLastError = true)]
		private static extern bool PlaySound (string strSound, System.IntPtr hMod, SoundFlags sf);

		private static string			_strTitle = Localization.LoadString("PARKED_INTERACTION");	// Parked Interaction
		/// <summary>
		/// Interactions currently known to be parked, in arrival order; index 0 is the one the
		/// repeat timer rings for. Add, Remove and Clear all run under SyncRoot.
		/// </summary>
		private System.Collections.ArrayList _arrParkedInteractions = new System.Collections.ArrayList();
		/// <summary>
		/// Repeat ring timer; DoAudioAlerting sets its Interval from _iAudioRepeat minutes and
		/// starts or stops it.
		/// </summary>
		private System.Timers.Timer	_timerAudio;
		/// <summary>
		/// Minutes between repeated rings; reset to 1 whenever the setting fails to parse.
		/// </summary>
		private int				_iAudioRepeat = 1;
		/// <summary>
		/// Both flags stay false until UpdateUserSettings reads them, so before that no toast pops
		/// and no immediate ring plays.
		/// </summary>
		private bool			_bAudioAlert= false;
		/// <summary>
		/// True unless the repeat type setting equals "Interval"; while true the repeat timer is
		/// kept stopped.
		/// </summary>
		private bool			_bAudioOnce	= false;
		private bool			_bPopMessage= false;

		/// <summary>
		/// The timer is created disabled and is started only by DoAudioAlerting; ConnManager
		/// callbacks (NewConn, ConnUp, ConnDown, ConnKilled) load settings or clear the list.
		/// </summary>
		public ParkedAlerting()
		{
			_timerAudio					= new System.Timers.Timer();
			_timerAudio.Enabled			= false;
			_timerAudio.Elapsed			+= new System.Timers.ElapsedEventHandler(TimerAudio_Elapsed);
			
			MonitoredQueuesEvents.Instance.OnStateChanged += new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnInteractionStateChanged);
			MonitoredQueuesEvents.Instance.OnInteractionRemoved += new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnInteractionRemoved);

			ConnManager.Subscribe(this);
		}


		/// <param name="interaction"></param>
		/// <param name="e"></param>		
		private void OnInteractionRemoved(Intc interaction, EventArgs e)
		{
			// Removal events for interactions never tracked are ignored, so the timer is
			// re-evaluated only for tracked ones.
			if (_arrParkedInteractions.Contains(interaction) == true)
			{
                TraceTopics.Alerting.note("ParkedAlerting.OnInteractionRemoved {}", interaction);
				RemoveParkedCall(interaction);
			}
		}


		/// <param name="sender"></param>
		/// <param name="e"></param>		
		private void OnInteractionStateChanged (object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
		{
			string strState ;
            bool bNewParked;
            // The state is read from the server attribute on every event; only "P", compared
            // case-insensitively, counts as parked. Example: "p" parks, while "H" or null does
            // not.
            ConnManager.Interactions.QueryAttribute(e.Interaction , "Eic_State", out strState);
            bNewParked = String.Compare(strState, "P", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
			
            // The two early returns drop repeated park notices and changes to untracked, unparked
            // interactions, leaving only a new park to add or a tracked unpark to remove.
            if (bNewParked == true)
			{
				if (_arrParkedInteractions.Contains(e.Interaction) == true)
				{
                    TraceTopics.Alerting.note("ParkedAlerting.InteractionStateChanged parked interaction but we already knew about it:{}", e.Interaction);
					// already in list, don't worry about it.
					return;
				}
			}
			else
			{
				if (_arrParkedInteractions.Contains(e.Interaction) == false)
					// not in list and not a parked interaction don't bother
					return;
			}
			
			if (bNewParked == true && _arrParkedInteractions.Contains(e.Interaction) == false)
			{
                TraceTopics.Alerting.note("ParkedAlerting.InteractionStateChanged new parked interaction:{}", e.Interaction);
				AddParkedCall(e.Interaction);
			}
			else if (bNewParked == false)
			{
				if (_arrParkedInteractions.Contains(e.Interaction) == true)
				{
                    TraceTopics.Alerting.note("ParkedAlerting.OnInteractionStateChanged no longer parked:{}", e.Interaction);
					RemoveParkedCall(e.Interaction);
				}
			}
		}


		/// <param name="interaction"></param>
		private void AddParkedCall(Intc interaction)
		{
			// Only the mutation is locked; the toast and sound steps below run outside the lock.
			lock (_arrParkedInteractions.SyncRoot)
			{
				_arrParkedInteractions.Add(interaction);
			}
			// Order is toast, then an immediate ring if enabled, then the repeat timer is set
			// again so the next repeat comes a full interval after this park.
			StartToast(interaction);
			if (_bAudioAlert == true)
			{
                TraceTopics.Alerting.note("ParkedAlerting.AddParkedCall Ringing");
				Ring(interaction);
			}
			DoAudioAlerting();
		}


		/// <summary>
		/// Matches StartToast's signature so the call can be marshalled to the main form's thread.
		/// </summary>
		private delegate void StartToastDel(Intc interaction);

		/// <summary>
		/// pop up the toast
		/// </summary>
		/// <param name="interaction"></param>
		private void StartToast (Intc interaction)
		{

			if (_bPopMessage == true)
			{
				// Events may arrive off the UI thread, and a toast control belongs to the thread
				// that creates it, so the call is re-posted to the main form and this invocation
				// returns.
				if (PrimeForm.Form.InvokeRequired == true)
				{
                    TraceTopics.Alerting.verbose("StartToast Doing a BeginInvoke");
					StartToastDel startToast = new StartToastDel(StartToast);
                    PrimeForm.Form.BeginInvoke(startToast, new object[] { interaction });
					return;
				}
                else
				{
                    TraceTopics.Alerting.note("ParkedAlerting.StartToast popping toast");
                    
                    // No monitored queue is passed for a parked toast, and its title is replaced
                    // with the localized parked-interaction text.
                    InteractionToast toastPopup = new InteractionToast(interaction, null);

					toastPopup.Text = _strTitle;

                    Toaster.PopNewToast(toastPopup);
				}
			}
		}


		/// <param name="interaction"></param>
		private void RemoveParkedCall(Intc interaction)
		{
			lock (_arrParkedInteractions.SyncRoot)
			{
				_arrParkedInteractions.Remove(interaction);
			}
	
			// Removing the last tracked interaction makes the count zero, which stops the repeat
			// timer here.
			DoAudioAlerting();
		}


		private void DoAudioAlerting ()
		{
			// The timer runs only while something is parked and the repeat type is "Interval";
			// otherwise, including an empty list, it is stopped.
			if (_arrParkedInteractions.Count > 0 && _bAudioOnce == false)
			{
                TraceTopics.Alerting.note("ParkedAlerting.DoAlerting setting timer duration to {}", _iAudioRepeat);
				// Minutes to milliseconds: a setting of 2 gives 2 * 1000 * 60 = 120000 ms.
				// Assigning Interval also restarts the countdown of a running timer.
				_timerAudio.Interval = _iAudioRepeat * 1000 * 60 ;
				_timerAudio.Start();
			}
			else
			{
                TraceTopics.Alerting.verbose("ParkedAlerting.DoAlerting turing off audio timer");
				_timerAudio.Stop();
			}
		}


		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TimerAudio_Elapsed(object sender, ElapsedEventArgs e )
		{
			// Runs on a thread-pool thread; only the first parked interaction is rung, so each
			// tick plays one sound however many are parked.
			if (_arrParkedInteractions.Count > 0)
			{
				Intc interaction = _arrParkedInteractions[0] as Intc;
                TraceTopics.Alerting.note("ParkedAlerting.TimerAudio_Elapsed ringing for intc:{}", interaction);
				Ring(interaction);
			}
		}


		///<param name="interaction"></param>
		private void Ring(Intc interaction)
		{
			try
			{
                string sndPath;
                // Plays only when a sound path is found; any exception from the lookup or playback
                // is caught and logged, so a park event or timer tick does not throw because of
                // audio.
                if (Ringing.GetRingSoundPath(interaction, out sndPath))
                {
                    TraceTopics.Alerting.note("ParkedAlerting.Ring PlaySound intc:{} sound:{}", interaction, sndPath);
                    if (!PlaySound(sndPath, IntPtr.Zero, SoundFlags.SND_ASYNC | SoundFlags.SND_NOSTOP | SoundFlags.SND_FILENAME))
                    {
                        TraceTopics.Alerting.error("Ringing.RingNext PlaySound failed intc:{} sound:{}", interaction, sndPath);
                    }
                }
            }
			catch
			{
                TraceTopics.Alerting.error("ParkedAlerting.Ring PlaySound exception");
            }
        }


        private void UpdateUserSettings()
        {
            if (ConnManager.Up == true)
            {
                // popup toast msg
                string strPopMsg;
                // Each setting arrives as a string and UserSettings.IsValueTrue turns it into a
                // flag, with false passed as its default.
                ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_PARK_POP_MSG, out strPopMsg);
                _bPopMessage = UserSettings.IsValueTrue(strPopMsg, false);

                // audio alerts
                string strAudioAlert;
                ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_PARK_PLAY_SOUND, out strAudioAlert);
                _bAudioAlert = UserSettings.IsValueTrue(strAudioAlert, false);

                string strAudioRepeat;
                ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_PARK_PLAY_TIME, out strAudioRepeat);
                // Int32.Parse throws on null, empty or non-numeric text, and each such case falls
                // back to one minute. Example: "5" gives 5, "five" gives 1.
                try
                {
                    _iAudioRepeat = Int32.Parse(strAudioRepeat);
                }
                catch
                {
                    TraceTopics.Alerting.note("ParkedAlerting.UpdateUserSettings failed to convert play time value: {}", strAudioRepeat);
                    _iAudioRepeat = 1;
                }

                string strAudioRepeatType;
                ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_PARK_PLAY_TYPE, out strAudioRepeatType);
                // Case-insensitive, so "interval" also enables repeats; any other value, null
                // included, sets _bAudioOnce and keeps the timer off.
                _bAudioOnce = !(String.Compare("Interval", strAudioRepeatType, true, System.Globalization.CultureInfo.InvariantCulture) == 0);
            }

            // Runs even while disconnected, re-evaluating the timer with the values currently
            // held.
            DoAudioAlerting();
        }


		/// <param name="p_Names"></param>
        /// <param name="p_Values"></param>
        public void UserSettingsValuesChanged(string[] p_Names, string[][] p_Values)
		{
            // Any one of the four parking settings in the batch triggers a single full reread of
            // all of them; other names are ignored.
            for (int i = 0; i < p_Names.Length; i++)
            {
                if (p_Names[i] == UserSettings.ALERTING_PARK_PLAY_TYPE)
                {
                    UpdateUserSettings();
                    break;
                }
                else if (p_Names[i] == UserSettings.ALERTING_PARK_PLAY_TIME)
                {
                    UpdateUserSettings();
                    break;
                }
                else if (p_Names[i] == UserSettings.ALERTING_PARK_PLAY_SOUND)
                {
                    UpdateUserSettings();
                    break;
                }
                else if (p_Names[i] == UserSettings.ALERTING_PARK_POP_MSG)
                {
                    UpdateUserSettings();
                    break;
                }
            }
		}


        /// <param name="p_FileName"></param>
		public void UserSettingsFileChanged(string p_FileName)
		{
		}


		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Stops and disposes the timer, then unhooks the handlers and ConnManager subscription
			// made in the constructor; the new delegates match the originals because they target
			// the same method on this instance.
			if (disposing == true)
			{
                using (TraceTopics.Alerting.scope("Alerting.Ringing dispose"))
                {
                    _timerAudio.Stop();
                    _timerAudio.Dispose();
                    MonitoredQueuesEvents.Instance.OnStateChanged -= new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnInteractionStateChanged);
                    MonitoredQueuesEvents.Instance.OnInteractionRemoved -= new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnInteractionRemoved);
                    ConnManager.Unsubscribe(this);
                }
            }
			base.Dispose(disposing);
		}

		#region IConnManager Members

        /// <summary>
        /// Called for a new connection; starts watching the user settings
        /// </summary>
        public void NewConn ()
        {
            TraceTopics.Alerting.verbose("ParkedAlerting ConnUp");
            // Registers for user-settings change callbacks on the new connection before reading
            // the current values.
            ConnManager.UserSettings.WatchUserSettingsChanges(this, true, false);
            UpdateUserSettings();
        }

		public void ConnUp()
		{
			TraceTopics.Alerting.verbose("ParkedAlerting ConnUp");
			UpdateUserSettings();
		}


		public void ConnDown()
		{
			TraceTopics.Alerting.verbose("ParkedAlerting ConnDown clearing list");
			// The list is cleared under its lock, and DoAudioAlerting then stops the timer because
			// the count is zero.
			lock (_arrParkedInteractions.SyncRoot)
			{
				_arrParkedInteractions.Clear();
				DoAudioAlerting();
			}
		}


		/// <summary>
		/// Same clearing as ConnDown.
		/// </summary>
		public void ConnKilled()
		{
			TraceTopics.Alerting.verbose("ParkedAlerting ConnKilled clearing list");
			lock (_arrParkedInteractions.SyncRoot)
			{
				_arrParkedInteractions.Clear();
				DoAudioAlerting();
			}
		}

		#endregion
	}
}
