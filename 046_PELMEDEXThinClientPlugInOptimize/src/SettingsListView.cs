using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Config;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// SettingsListView.cs --
	/// 
	/// This class is inherited from ListView for handling all the 
	/// preferences related function. It has basically taken from the
	/// alerting plug-in to get a generic UI properties UI design and 
	/// calling of the list properly and then later handle the stuff
	/// using the plug-in callback.
	/// </summary>
	public class SettingsListView : ListView, IUserSettingControlCallback
	{
		/// <summary>
		/// Never populated by InitializeComponent, so Dispose normally has nothing extra to
		/// release.
		/// </summary>
		private System.ComponentModel.Container components = null;

		// Its basically an optional member value that would hold our data manager instance for this config control.
		// If it was not passed, then we should never enter into the persistence functionality since an exception will
		// be thrown at that point.
		private IDataManager m_dataManager;
		/// <summary>
		/// Carries SettingName, which is the key the data manager loads and saves under; set
		/// SettingName before loading or saving.
		/// </summary>
		private ColorSettingData m_dataBuffer = new ColorSettingData();

		// Used for Initial value determination
		private bool m_bLoading;

		// Our definition of the ControlSettingType
		private ControlSettingType m_settingType = ControlSettingType.Callback;

		// Member variable for holding the activityTypeID to TypeName mapping as well as activityID to original BackColor mapping
		private Dictionary<string, string> m_activitiesID2DisplayName = new Dictionary<string, string>();
		/// <summary>
		/// Original, current and default maps are swapped by reference, not copied, so after a
		/// load, revert or save two of them can be the same dictionary object and editing one edits
		/// both.
		/// </summary>
		private Dictionary<string, Color> m_originalActivitiesID2BackColor = new Dictionary<string, Color>();
		private Dictionary<string, Color> m_currentActivitiesID2BackColor = new Dictionary<string, Color>();
		private Dictionary<string, Color> m_defaultActivitiesID2BackColor = new Dictionary<string, Color>();

		// Member variable for holding the activityTypeID to reminderTime value mapping
		private Dictionary<string, int> m_originalActivitiesID2ReminderDuration = new Dictionary<string, int>();
		private Dictionary<string, int> m_currentActivitiesID2ReminderDuration = new Dictionary<string, int>();
		private Dictionary<string, int> m_defaultActivitiesID2ReminderDuration = new Dictionary<string, int>();

		// Member variable for holding the preferenceName to BackColor mapping
		private Dictionary<string, Color> m_originalPreferences2BackColor = new Dictionary<string, Color>();
		private Dictionary<string, Color> m_currentPreferences2BackColor = new Dictionary<string, Color>();
		private Dictionary<string, Color> m_defaultPreferences2BackColor = new Dictionary<string, Color>();
        /// <summary>
        /// Selects which of the two setting families every load, compare, revert and save works on;
        /// set it before LoadInitialValue runs.
        /// </summary>
        private Boolean _isPreferenceSettings = false;

		// If traced then returns the value as expected
		private bool m_bTraceSettingValues = true;

		// For validation value now everything is valid
		public bool ValueIsValid(ref string ErrorReason)
		{
			// Always true, so a save is never blocked by validation.
			return true;
		}

		/// <summary>
		/// This is our default constructor as usual, it just tries to initialize the stuff for us that is being 
		/// drawn by the VisualStudio designer.
		/// </summary>
		public SettingsListView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        public Boolean PreferenceSettings 
        {
            set { _isPreferenceSettings = value; }
            get { return _isPreferenceSettings; }
        }

		/// <summary>
		/// Notifies the listeners that the underlying state has changed
		/// </summary>
		public void UpdateForState()
		{
			// UpdateForState normally will occur when change occurs to underlying state by a third party method, so we can fire change
			// events and update other UI's if necessary accordingly.
			FireEvents();
		}

		/// <summary>
		/// Ok, the whole idea here is to default the color in an identifier by identifier basis since there is no way to get to them
		/// just by using the columns. I have tentatively planned to inherit from the system.windows.forms.ListView.ListViewItem .Tag
		/// property and then place the activityID, which I think should be the best suited solution for this.
		/// </summary>
		public Dictionary<string, Color> DefaultBackColorValue
		{
			set
			{
				m_defaultActivitiesID2BackColor = value;
			}
			get
			{
				return m_defaultActivitiesID2BackColor;
			}
		}

		/// <summary>
		/// Every instance must have an original stored so we always be able to process it for that certain state.
		/// </summary>
		public Dictionary<string, Color> OriginalBackColorValue
		{
			set
			{
				m_originalActivitiesID2BackColor = value;
			}
			get
			{
				return m_originalActivitiesID2BackColor;
			}
		}

		/// <summary>
		/// Dictionary to hold the current back color value for each of the activities
		/// </summary>
		public Dictionary<string, Color> CurrentBackColorValue
		{
			set
			{
				m_currentActivitiesID2BackColor = value;
			}
			get
			{
				return m_currentActivitiesID2BackColor;
			}
		}

		/// <summary>
		/// Dictionary to hold the default value of the reminder timine for each of the activities
		/// </summary>
		public Dictionary<string, int> DefaultReminderDurationValue
		{
			set
			{
				m_defaultActivitiesID2ReminderDuration = value;
			}
			get
			{
				return m_defaultActivitiesID2ReminderDuration;
			}
		}

		/// <summary>
		/// Dictionary to hold the original value of the reminder timine for each of the activities
		/// </summary>
		public Dictionary<string, int> OriginalReminderDurationValue
		{
			set
			{
				m_originalActivitiesID2ReminderDuration = value;
			}
			get
			{
				return m_originalActivitiesID2ReminderDuration;
			}
		}

		/// <summary>
		/// Dictionary to hold the current value of the reminder timine for each of the activities
		/// </summary>
		public Dictionary<string, int> CurrentReminderDurationValue
		{
			set
			{
				m_currentActivitiesID2ReminderDuration = value;
			}
			get
			{
				return m_currentActivitiesID2ReminderDuration;
			}
		}

		/// <summary>
		/// Dictionary to hold the default value of preference vs Color for each of the Preferences
		/// </summary>
		public Dictionary<string, Color> DefaultPreferences2BackColorValue
		{
			set
			{
				m_defaultPreferences2BackColor = value;
			}
			get
			{
				return m_defaultPreferences2BackColor;
			}
		}

		/// <summary>
		/// Dictionary to hold the original value of preference vs Color for each of the Preferences
		/// </summary>
		public Dictionary<string, Color> OriginalPreferences2BackColorValue
		{
			set
			{
				m_originalPreferences2BackColor = value;
			}
			get
			{
				return m_originalPreferences2BackColor;
			}
		}

		/// <summary>
		/// Dictionary to hold the current value of preference vs Color for each of the Preferences
		/// </summary>
		public Dictionary<string, Color> CurrentPreferences2BackColorValue
		{
			set
			{
				m_currentPreferences2BackColor = value;
			}
			get
			{
				return m_currentPreferences2BackColor;
			}
		}

		/// <summary>
		/// SettingName-Property Accessor for this control's name
		/// </summary>
		public string SettingName
		{
			set
			{
				m_dataBuffer.SettingName = value;
			}
			get
			{
				return m_dataBuffer.SettingName;
			}
		}

		/// <summary>
		/// SettingType-Property Accessor for the model that we use to implement this control
		/// </summary>
		public ControlSettingType SettingType
		{
			set
			{
				// Just a check we only support this one setting type. Other types definitely will throw exceptions
				// when passed, so we can later revert back and change it any time.
				if(value != ControlSettingType.Callback)
				{
					// At this initial point the custom plugin supports only the Callback setting model
					throw new NotSupportedException(@"This control only supports the callback type.");
				}

				// Ok, updated to try and except
				m_settingType = value;
			}
			get
			{
				return m_settingType;
			}
		}

		/// <summary>
		/// Our standard for initialization
		/// </summary>
		public bool Initialize()
		{
			return true;
		}

        public Boolean SetValues(string[] CtrlDisplayValues, string[] CtrlUnderlyingValues)
        {
            // Always reports failure; values reach this control only through the data manager.
            return false;
        }

		/// <summary>
		/// IsModified-Accessor for our built in version functionality to check whether our values were modified
		/// </summary>
		public bool IsModified(ref string ModifiedString)
		{
			// Only keys present in the original map are checked, so a key found only in the
			// current map never marks the control as modified.
			if(PreferenceSettings)
			{
				foreach(KeyValuePair<string, Color> item in m_originalPreferences2BackColor)
				{
					if(m_currentPreferences2BackColor.ContainsKey(item.Key))
					{
                        // Color equality compares name state as well as ARGB, so a named colour
                        // and the same ARGB built with FromArgb count as different.
                        if (m_currentPreferences2BackColor[item.Key] != m_originalPreferences2BackColor[item.Key])
						{
							return true;
						}
					}
					else
					{
						// Something wrong and has to be dirty bit reource
						return true;
					}
				}
			}
			else
			{
				// First step -- Color comparison
				foreach(KeyValuePair<string, Color> item in m_originalActivitiesID2BackColor)
				{
					// A key missing from the current map counts as modified, so the user is
					// offered a revert rather than the gap being ignored.
					if(m_currentActivitiesID2BackColor.ContainsKey(item.Key))
					{
						if(m_currentActivitiesID2BackColor[item.Key] != m_originalActivitiesID2BackColor[item.Key])
						{
							return true;
						}
					}
					else
					{
						// Seems like we have a structural error since the current dictionary must always contain this particular key.
						// We cannot do anything in this case but to do our job is to show that we are dirty and then give an option
						// user to revert desperately and then we would be able to bounce again. Hopefully not a slugfest there :)
						return true;
					}
				}

				// Second step -- Reminder tenure
				foreach(KeyValuePair<string, int> item in m_originalActivitiesID2ReminderDuration)
				{
					// Reminder durations are compared only when no colour differs; any single
					// difference makes the result true.
					if(m_currentActivitiesID2ReminderDuration.ContainsKey(item.Key))
					{
						if(m_currentActivitiesID2ReminderDuration[item.Key] != m_originalActivitiesID2ReminderDuration[item.Key])
						{
							return true;
						}
					}
					else
					{
						return true;
					}
				}
			}

			// All in all we are clean here...
			return false;
		}

		/// <summary>
		/// Function to process the underlying data values and transform them into display values to get the ball rolling
		/// and initialize an instance with some superlative quality data... ha
		/// </summary>
		/// <returns></returns>
		public bool LoadInitialPreferencesValue()
		{
			// Scope covers the whole load so its trace entries group together.
			using(TraceTopics.InteractionOptimizer.scope("SettingsListView::LoadInitialPreferencesValue"))
			{
				try
				{
					// First, seed this bogus control with some initial data eh ?
					// We want everything here with default values set, if something fails in between, we revert
					// back to hard coded defaults and then later move on to get some good default data from db at first ....
					m_bLoading = true;

					// Start seeding the model in here for the default value...
					List<string> prefTypes = new List<string>(AgentPreferencesStrings.PreferenceType2PersistenceName.Keys);
					// Add throws on a repeated key, so calling this load twice on one instance
					// ends up in the catch with the defaults half seeded.
					for(int i = 0; i < prefTypes.Count; i++)
					{
						m_defaultPreferences2BackColor.Add(prefTypes[i], AgentPreferencesStrings.GetDefaultColorForPreferenceType(AgentPreferencesStrings.PreferenceType2PersistenceName[prefTypes[i]]));
					}

					// Now the data that we load for our persistence part ....
					Dictionary<string, Color> originalPref2Color = new Dictionary<string, Color>();
					bool bDataFromPreference = false, bDefaultForPersistedData = false;
					if(m_dataManager != null)
					{
						// we need to pull data out of the preferences now...
						object persistedData = null;
						// The persisted form is "name&argb" pairs joined by "|", for example
						// "Busy&-65536|Free&-16711936", which is what SaveCurrentValue writes.
						bDataFromPreference = m_dataManager.LoadValue(m_dataBuffer, out persistedData);
						if(bDataFromPreference)
						{
							// Preferences values would be stored as a self indexable key and another boolean value whether to show or not
							// having the key as the type of the preference and the boolean value would be if its visible or not.
							// if that is not visible then we should not show it on some reports though.
							// string[0] = PreferenceName
							// string[1] = absolute color value
							string[] preferenceNameAndColorPairs = ((string)persistedData).Split(new string[]{"|"}, StringSplitOptions.None);
							// String.Split always returns at least one element, so an empty string
							// arrives here as a single empty item and is caught further down, not
							// by this test.
							if(preferenceNameAndColorPairs.Length == 0)
							{
								// We didnt have something here, suspected foul play to bypass the compulsory stuff that we had to insert
								// by design. Okie noted, fallback as the action that should be taken when this happen
								TraceTopics.InteractionOptimizer.warning("Suspicious persistence data(1). Falling back on default");
								bDefaultForPersistedData = true;
							}

							foreach(string item in preferenceNameAndColorPairs)
							{
								// An empty item means a doubled or trailing "|"; the whole
								// persisted value is discarded in favour of defaults rather than
								// partly used.
								if(item != string.Empty)
								{
									string[] keyValuePair = item.Split(new string[]{ "&" }, StringSplitOptions.None);
									if(keyValuePair.Length == 2)
									{
										// A repeated name or a number that will not parse throws
										// here; the outer catch then leaves the original and
										// current maps unassigned.
										originalPref2Color.Add(keyValuePair[0].ToString(), Color.FromArgb(Convert.ToInt32(keyValuePair[1])));
									}
									else
									{
										// hmmm, there might be some wrong entry or some issue when persisting, so we wil fall back to the original data now.
										TraceTopics.InteractionOptimizer.warning("Suspicious persistence data(2). Falling back on default");
										bDefaultForPersistedData = true;
										break;
									}
								}
								else
								{
									// We are stuck with this last element. Fall back to default ...
									TraceTopics.InteractionOptimizer.warning("Suspicious persistence data(3). Falling back on default");
									bDefaultForPersistedData = true;
									break;
								}
							}
						}
						else
						{
							TraceTopics.InteractionOptimizer.warning("Suspicious persistence data(4). Falling back on default");
							bDefaultForPersistedData = true;
						}
					}
					else
					{
						// Without a data manager nothing is loaded and no list items are created.
						return false;
					}

					if(bDefaultForPersistedData)
					{
						// Defaults become both original and current by reference, so IsModified
						// stays false until one of these references is replaced.
						m_originalPreferences2BackColor = m_defaultPreferences2BackColor;
						m_currentPreferences2BackColor = m_defaultPreferences2BackColor;
					}
					else
					{
						m_originalPreferences2BackColor = originalPref2Color;
						m_currentPreferences2BackColor = originalPref2Color;
					}
				}
				catch(Exception e)
				{
					TraceTopics.InteractionOptimizer.exception(e, "Exception caught while loading persisted data");
				}

				// Finally once we here, we should have something that would qualify as our original and current dictionaries and
				// that we could use it to display the things that we actually want to set to the user on the screen to process it..
				foreach(KeyValuePair<string, Color> item in CurrentPreferences2BackColorValue)
				{
					// Any stored name that is no longer a known preference type throws away the
					// whole stored set, not just that entry.
					if(AgentPreferencesStrings.PreferenceType2PersistenceName.ContainsKey(item.Key))
					{
						System.Windows.Forms.ListViewItem lvi = new ListViewItem(AgentPreferencesStrings.PreferenceType2PersistenceName[item.Key], item.Key);
						lvi.BackColor = item.Value;
						this.Items.Add(lvi);
						// The tag keeps the key so later code can map a row back to its dictionary
						// entry.
						this.Items[this.Items.Count - 1].Tag = item.Key;
					}
					else
					{
						// If you get here, you managed to do unimaginable here, your persistent data was totally screwed. Since we had
						// a very loose screw on the persistent data as we are on the dictionary, your data corruption must be odd
						// and then we have to do some extra sanity check here, but we dont have a choice there since we are sure that
						// we are on the right path if we have gotton here, but havent had a good enough iteration to get to this point.
						TraceTopics.InteractionOptimizer.error("Suspicious persistent data. Load the default and exit");

						// Items already added by the loop above are not removed, so the list can
						// show some entries twice.
						foreach(KeyValuePair<string, string> item1 in AgentPreferencesStrings.PreferenceType2PersistenceName)
						{
							System.Windows.Forms.ListViewItem lvi = new ListViewItem(item1.Value, item1.Key);
							if(m_defaultPreferences2BackColor.ContainsKey(item1.Key))
							{
								lvi.BackColor = m_defaultPreferences2BackColor[item1.Key];
							}

							this.Items.Add(lvi);
							this.Items[this.Items.Count - 1].Tag = item1.Key;
						}

						m_originalPreferences2BackColor = m_defaultPreferences2BackColor;
						m_currentPreferences2BackColor = m_defaultPreferences2BackColor;
						// Returns straight away because the current map is reassigned while it is
						// being enumerated, and continuing the loop would throw.
						return true;
					}
				}

				// All in all we are clean here...
				return true;
			}
		}

		/// <summary>
		/// Function to process the underlying data values and transform them into display values to get the ball rolling
		/// and initialize an instance with some superlative quality data... ha
		/// </summary>
		/// <returns></returns>
		public bool LoadInitialValue()
		{
			try
			{
				if(PreferenceSettings)
				{
					return LoadInitialPreferencesValue();
				}
				else
				{
					// First, seed this bogus control with some initial data eh ?
					// We want everything here with default values set, if something fails in between, we revert
					// back to hard coded defaults and then later move on to get some good default data from db at first ....
					m_bLoading = true;

					// Start seeding the model in here for the default value...
					CActivityTypeArray atArray = null;
					try
					{
						// A licence failure turns the whole page off instead of showing defaults.
						atArray = OptimizerPlugIn.GetActivityTypesArray();
					}
					catch(LicenseFailureException)
					{
						TraceTopics.InteractionOptimizer.warning("SettingListView.LoadInitialValue: License failed, so disabling the configuration");
						return false;
					}
					catch(Exception e)
					{
						TraceTopics.InteractionOptimizer.exception(e, "SettingListView.LoadInitialValue failed");
						return false;
					}

					for(int i = 0; i < atArray.Count; i++)
					{
						// Defaults are built per activity type from the live type list, so types
						// absent from persisted data still get a colour and a reminder.
						m_defaultActivitiesID2BackColor.Add(atArray[i].strActivityTypeID, OptimizerStrings.GetDefaultActivityTypeColor(atArray[i].strActivityTypeID));

						// The reminder times are also stored in the DB using the same key
						m_defaultActivitiesID2ReminderDuration.Add(atArray[i].strActivityTypeID, (int)ActivityListViewColumn.DefaultReminderMinutes);
					}

					// Now the data that we load for our persistence part ....
					Dictionary<string, Color> originalActivities2BackColor = new Dictionary<string, Color>();
					Dictionary<string, int> originalActivities2ReminderDuration = new Dictionary<string, int>();
					bool bDataFromPreference = false, bDefaultForPersistedData = false;
					if(m_dataManager != null)
					{
						// we need to pull data out of the preferences now...
						object persistedData = null;
						bDataFromPreference = m_dataManager.LoadValue(m_dataBuffer, out persistedData);
						// A missing value is handled like a failed load; both fall back on
						// defaults.
						if(bDataFromPreference && persistedData != null)
						{
							// Critical stuff -- now deserializing out and then putting stuff in their own places ....
							// Major recap -- the persistedData is in base 64 encoded format and we need to make use of the Convert
							// to make sure that the stuff remains as is...
							// Now we should have all required information for users and we need to call apply based on that eventually ...
							try
							{
								List<ActivityPersistence> persistedData2ActPersistence = new List<ActivityPersistence>();
								persistedData2ActPersistence = OptimizerPlugIn.DeserializeObjectFromString(persistedData2ActPersistence, Convert.ToString(persistedData)) as List<ActivityPersistence>;
								if(persistedData2ActPersistence == null || persistedData2ActPersistence.Count == 0)
								{
									TraceTopics.InteractionOptimizer.warning("Null/Empty value got back for activity colors/duration persistence. Falling back on default");
									bDefaultForPersistedData = true;
								}
								else
								{
									List<string> activitiesCaptured = new List<string>();
									foreach(ActivityPersistence item in persistedData2ActPersistence)
									{
										activitiesCaptured.Add(item.ActivityID);
										// A repeated ActivityID in the stored list throws, and the
										// catch below then falls back on defaults for every type.
										originalActivities2ReminderDuration.Add(item.ActivityID, item.ActivityReminderDuration);
										TraceTopics.InteractionOptimizer.verbose("Set reminder for activityTypeID '{}' to value '{}'", item.ActivityID, item.ActivityReminderDuration);
										originalActivities2BackColor.Add(item.ActivityID, Color.FromArgb(item.ActivityBackColor));
										TraceTopics.InteractionOptimizer.verbose("Set color for activityTypeID '{}' to ARGB value '{}'", item.ActivityID, item.ActivityBackColor);
									}

									string activityTypeID = string.Empty;
									for(int i = 0; i < atArray.Count; i++)
									{
										activityTypeID = atArray[i].strActivityTypeID;
										// Types added since the last save are filled from
										// defaults, while stored types that no longer exist are
										// still kept and shown.
										if(!activitiesCaptured.Contains(activityTypeID))
										{
											// We havent got this then we have an incurrance so we immediately bail out and then
											// add them to the list .....
											originalActivities2ReminderDuration.Add(activityTypeID, DefaultReminderDurationValue[activityTypeID]);
											TraceTopics.InteractionOptimizer.verbose("Set reminder for incurred activityTypeID '{}' to value '{}'", activityTypeID, DefaultReminderDurationValue[activityTypeID]);
											originalActivities2BackColor.Add(activityTypeID, DefaultBackColorValue[activityTypeID]);

											// Show me..., what not just happen to be there ...
											TraceTopics.InteractionOptimizer.verbose("Set color for incurred activityTypeID '{}' to value '{}'", activityTypeID, DefaultBackColorValue[activityTypeID]);
										}
									}
								}
							}
							catch(Exception e)
							{
								// I need to show the what not here...
								TraceTopics.InteractionOptimizer.exception(e);
								bDefaultForPersistedData = true;
							}
						}
						else
						{
							TraceTopics.InteractionOptimizer.warning("Invalid values persisted for activity settings. Falling back on default");
							bDefaultForPersistedData = true;
						}
					}
					else
					{
						// Without a data manager no defaults are applied and no rows are built.
						return false;
					}

					if(bDefaultForPersistedData)
					{
						// Everything then hits here...
						m_originalActivitiesID2BackColor = m_defaultActivitiesID2BackColor;
						m_originalActivitiesID2ReminderDuration = m_defaultActivitiesID2ReminderDuration;
						m_currentActivitiesID2BackColor = m_defaultActivitiesID2BackColor;
						m_currentActivitiesID2ReminderDuration = m_defaultActivitiesID2ReminderDuration;
					}
					else
					{
						m_originalActivitiesID2BackColor = originalActivities2BackColor;
						m_originalActivitiesID2ReminderDuration = originalActivities2ReminderDuration;
						m_currentActivitiesID2BackColor = originalActivities2BackColor;
						m_currentActivitiesID2ReminderDuration = originalActivities2ReminderDuration;
					}
				}
			}
			catch(Exception e)
			{
				TraceTopics.InteractionOptimizer.exception(e, "Exception caught while loading persisted data");
			}

			// Finally once we here, we should have something that would qualify as our original and current dictionaries and
			// that we could use it to display the things that we actually want to set to the user on the screen to process it..
			foreach(KeyValuePair<string, Color> item in CurrentBackColorValue)
			{
				// Since I know this is always our fat index, we just process the data out using this as a count ...
				System.Windows.Forms.ListViewItem lvi = new ListViewItem(OptimizerStrings.GetLocalActivityNameForID(item.Key), item.Key);

				// setup subitem ...
				int duration = (int)ActivityListViewColumn.DefaultReminderMinutes;
				// A duration with no matching entry in ReminderText2Duration shows the default
				// reminder text, even though the stored value is kept.
				string strTypeSubItem = SettingsPageStrings.Default_Activity_Reminder;
				if(CurrentReminderDurationValue.ContainsKey(item.Key))
				{
					duration = CurrentReminderDurationValue[item.Key];
					foreach(KeyValuePair<string, int> item2 in SettingsPageStrings.ReminderText2Duration)
					{
						if(item2.Value == duration)
						{
							strTypeSubItem = item2.Key;
							break;
						}
					}
				}
				lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, strTypeSubItem));

				// setup style here...
				lvi.UseItemStyleForSubItems = false;

				// setup style here...
				lvi.BackColor = item.Value;
				this.Items.Add(lvi);
				this.Items[this.Items.Count - 1].Tag = item.Key;
			}
			return true;
		}

		/// <summary>
		/// RevertToOriginal-Reverts the current back to original value
		/// </summary>
		public bool RevertToOriginal()
		{
			if(PreferenceSettings)
			{
				// Current then shares the original dictionary object, so any later edit made
				// through current also changes original.
				m_currentPreferences2BackColor = m_originalPreferences2BackColor;
			}
			else
			{
				m_currentActivitiesID2BackColor = m_originalActivitiesID2BackColor;
				m_currentActivitiesID2ReminderDuration = m_originalActivitiesID2ReminderDuration;
			}
			return true;
		}

		/// <summary>
		/// Function to save the current value to persistence so that we can apply it
		/// </summary>
		public bool SaveCurrentValue()
		{
			using(TraceTopics.InteractionOptimizer.scope("SettingsListView::SaveCurrentValue"))
			{
				// API to handle the persistence gesture
				try
				{
					// Save the stuff that we have onto persistent ground now
					if(m_dataManager != null)
					{
						if(PreferenceSettings)
						{
							// recreate the preference property keys ....
							string strPrefPropertyKeys = string.Empty;
							foreach(KeyValuePair<string, Color> item in m_currentPreferences2BackColor)
							{
								// Each pair gets a trailing "|"; the loader treats an empty item
								// as corrupt, so the last one must be trimmed off.
								strPrefPropertyKeys = strPrefPropertyKeys + item.Key + "&" + item.Value.ToArgb().ToString() + "|";
							}

							// Remove the last "|", it might give some unusual result later if we parse it out
							if(strPrefPropertyKeys.Length > 0)
							{
								// An empty map saves an empty string, which on the next load gives
								// defaults.
								strPrefPropertyKeys = strPrefPropertyKeys.Remove(strPrefPropertyKeys.Length - 1, 1);
							}

							m_dataManager.SaveCurrentValue(m_dataBuffer, strPrefPropertyKeys);
							m_originalPreferences2BackColor = m_currentPreferences2BackColor;
						}
						else
						{
							// Critical stuff -- serializeing stuff back into our data models and save it to Dbase...
							List<ActivityPersistence> actPersistence2Serializing = new List<ActivityPersistence>();
							ActivityPersistence singleItemPersistence = new ActivityPersistence();

							// We get the data out of current dictionary and then process into db fields and also the underlying
							// persistent should be upgraded now aswell to make sure that we take the current data and apply to that digit as well..
							foreach(string item in m_currentActivitiesID2BackColor.Keys)
							{
								// process the original data out of current dictionary with our indexing action
								singleItemPersistence = new ActivityPersistence();
								// Any type that has a colour but no reminder is saved with the
								// default 15 minutes.
								int duration = (int)ActivityListViewColumn.DefaultReminderMinutes;
								if(m_currentActivitiesID2ReminderDuration.ContainsKey(item))
								{
									duration = m_currentActivitiesID2ReminderDuration[item];
								}
								else
								{
									TraceTopics.InteractionOptimizer.warning("Cannot find reminder value for activityTypeID '{}'. Applying default value instead", item);
								}
								singleItemPersistence.SetPersistence(item, m_currentActivitiesID2BackColor[item].ToArgb(), duration);
								actPersistence2Serializing.Add(singleItemPersistence);
							}

							// Try to serialize this object and save it to DB now ....
							m_dataManager.SaveCurrentValue(m_dataBuffer, (object)OptimizerPlugIn.SerializeObjectToString(actPersistence2Serializing));

							// Now we save off our own copy of the model in memory to update with the latest copy that we had
							// that we are going to work with if new data will come off....
							m_originalActivitiesID2BackColor = m_currentActivitiesID2BackColor;
							m_originalActivitiesID2ReminderDuration = m_currentActivitiesID2ReminderDuration;
						}

						// Raised only after a successful save; a failure is traced but the method
						// still returns true.
						FireEvents();
					}
				}
				catch(Exception e)
				{
					TraceTopics.InteractionOptimizer.exception(e, "Error thrown while trying to save data for persistence");
				}
			}
			return true;
		}

		/// <summary>
		/// Dispose is what you actually call when you are completely done with your control. 
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support specifically set for this control...
		///
		/// N note that this might not work properly if we try to add any controls to it using VisualStudio 2003, since we built in the code manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SettingsListView
			// 
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// SetDataManager-Function to set the DataManager -blah-blah- something like that for this code
		/// </summary>
		public bool SetDataManager(object DataManager)
		{
			if(DataManager is IDataManager)
			{
				m_dataManager = (IDataManager)DataManager;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Raises the value changed event on the UI thread, unless the control is going away.
		/// </summary>
		protected void FireEvents()
		{
			// Raising on a disposed control would fail when BeginInvoke has no window handle to
			// post to.
			if(IsDisposed == false && this.Disposing == false)
			{
				if(this.InvokeRequired == true)
				{
					// Moves the event onto the UI thread; the call returns before any handler has
					// run.
					this.BeginInvoke(new MethodInvoker(FireEvents));
					return;
				}

				// Notify that our preview has changed if needed
				if(ControlValueChanged != null)
				{
					ControlValueChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// To make sure that the Configuration form pre-sets the properties on us before we get too far ...
		/// </summary>
		public object InitialValueLoadedByControl
		{
			get
			{
				if(m_dataManager != null)
				{
					return m_dataManager.InitialLoadedValue;
				}
				else
				{
					return null;
				}
			}
		}

		// This is our standard event for our control, we could have ignored it but in the future we would want to make use of it :))
		public event EventHandler ControlValueChanged;

		/// <summary>
		/// TraceSettingValues-Allows us to do a value trace
		/// </summary>
		public bool TraceSettingValues
		{
			set
			{
				m_bTraceSettingValues = value;
			}
			get
			{
				return m_bTraceSettingValues;
			}
		}
	}
}
