using System;
using System.Web;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
// using PELMEDEX.Diagnostics;  // binds nothing in the tree
using PELMEDEX.ThinClient.Config.WinConfig.Pages;
using PELMEDEX.ThinClient.Config;


// outer most namespace
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// The Optimizer Settings Page provides a user interface to customize the look of the Interaction Optimizer control. 
	/// </summary>
	public partial class OptimizerSettingPage : AWinFormUserSettingControlPage
	{
		// public methods
		/// <summary>
		/// The OptimizerSettingPage constructor is called when the plug-ins settings page is being initialized.  
        /// It builds the activity and preference listviews, loads the reminder intervals and the colors,
        /// and attaches the profile data managers to the setting controls.
        /// </summary>
		public OptimizerSettingPage()
		{
			using( TraceTopics.InteractionOptimizer.scope("OptimizerSettingPage constructor") )
			{
				try
				{
					// The UI culture is set before InitializeComponent so the resource manager
					// loads the designer strings, including the reminder interval texts, in the
					// plug-in's language.
					Thread.CurrentThread.CurrentUICulture = OptimizerPlugIn.CurrentUICulture;
					InitializeComponent();

					// modifying the rightToLeft properties for the multilanguage support
					m_activityListView.RightToLeft = this.listView1.RightToLeft;
					// The designer listviews act as layout templates only; the settings listviews
					// copy their direction, position, size and anchor and are then added to the
					// same panels.
					m_activityListView.RightToLeftLayout = this.listView1.RightToLeftLayout;
					
					m_preferenceListView.RightToLeft = this.listView2.RightToLeft;
					m_preferenceListView.RightToLeftLayout = this.listView2.RightToLeftLayout;

					// add the events handlers
					m_activityListView.ItemChecked += new ItemCheckedEventHandler(OptimizerColorSettingPage_CheckedChanged);
					// Both lists check for checked items on every ItemChecked, so checking rows
					// one by one or through a select-all box gives the same button states.
					m_preferenceListView.ItemChecked += new ItemCheckedEventHandler(m_preferenceListView_ItemChecked);

					// intialize the listview display properties
					m_activityListView.Location = listView1.Location;
					m_preferenceListView.Location = listView2.Location;
					
					m_activityListView.Size = listView1.Size;
					m_preferenceListView.Size = listView2.Size;
					
					m_activityListView.Anchor = listView1.Anchor;
					m_preferenceListView.Anchor = listView2.Anchor;
					
					m_activityListView.CheckBoxes = true;
					m_preferenceListView.CheckBoxes = true;
					
					m_activityListView.FullRowSelect = true;
					m_preferenceListView.FullRowSelect = true;
					
					m_activityListView.GridLines = true;
					m_preferenceListView.GridLines = true;
					
					m_activityListView.Sorting = SortOrder.Ascending;
					m_preferenceListView.Sorting = SortOrder.None;
					
					// The font string goes through the Font type converter, so the listviews get
					// the same font whatever the designer font is.
					m_activityListView.Font = (Font)System.ComponentModel.TypeDescriptor.GetConverter( typeof( Font ) ).ConvertFromString( "Microsoft Sans Serif, 9.25pt" );
					m_preferenceListView.Font = (Font)System.ComponentModel.TypeDescriptor.GetConverter( typeof( Font ) ).ConvertFromString( "Microsoft Sans Serif, 9.25pt" );
					
					m_activityListView.View = View.Details;
					m_preferenceListView.View = View.Details;
					
					m_activityListView.PreferenceSettings = false;
					// This flag is the only setup difference between the two lists, apart from
					// sorting, columns and setting name; it chooses which set of colour
					// dictionaries the list uses.
					m_preferenceListView.PreferenceSettings = true;

					// load the columns into the listview
					m_activityListView.Columns.Add( SettingsPageStrings.ListBox_ActivitiesColumn_Title, (int)( 0.7 * m_activityListView.Width ), HorizontalAlignment.Left );
					// Column widths are taken from the width at construction time: with a 400
					// pixel list the activity column is 280 and the reminder column 125. The
					// reminder column is read later as SubItems[1], so the column order must stay.
					m_activityListView.Columns.Add( SettingsPageStrings.ListBox_ReminderColumn_Title, (int)( 0.3 * m_activityListView.Width ) + 5, HorizontalAlignment.Left );
					// The preference column keeps the width set in the designer's single column.
					m_preferenceListView.Columns.Add( AgentPreferencesStrings.SchedulePreferences_Label, this.listView2.Columns[0].Width, HorizontalAlignment.Left );

					// set the setting name, type and manager on the listview
					// use the custom profile manager to load/store all of the settings in 
					m_activityListView.SettingName = OptimizerConfigurationConstants.Persist_ActivityDetails;
					m_activityListView.SettingType = ControlSettingType.ProfileSetting;
					// Each list gets its own manager with an empty default string; the lists load
					// and save their items and colours through these managers.
					m_activityListView.SetDataManager( m_listViewProfileManager );
					m_preferenceListView.SettingName = OptimizerConfigurationConstants.Persist_PreferenceColor;
					m_preferenceListView.SettingType = ControlSettingType.ProfileSetting;
					m_preferenceListView.SetDataManager( m_listViewPreferenceProfileManager );

					// The reminder items must exist before the activity rows are read, because the
					// duration lookups compare row text with the combo item texts.
					LoadReminderData();

					// add the setting listview control to the panel
					this.activityColorsPanel.Controls.Add( m_activityListView );
					this.preferenceListViewPanel.Controls.Add( m_preferenceListView );

					// load the color setting for the activities and the reminder durations
					// alert the user if necessary
					try
					{
						// A failure here disables the whole tab control and shows the error label
						// and icon, so the user cannot edit a half-loaded page.
						LoadActivityColorsAndReminderDuration(true,true);
					}
					catch (Exception ex)
					{
						TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage constructor failed to initialize the activity colors");
						this.errorMessage.Text = OptimizerStrings.UnexpectedError;
						this.errorMessage.Visible = true;
						this.errorPictureBox.Visible = true;
						this.tabControl.Enabled = false;
					}

					//load the color setting for the agent preferences
					try
					{
						// Preference colours failing only logs; the page stays usable.
						LoadPreferenceColors(true);
					}
					catch (Exception ex)
					{
						TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage constructor failed to initialize the preference colors");
					}

					//construct a new colorDialog
					m_colorDialog = new ColorDialog();

					// instantiate the profilemanagers to save the state of all the check-boxes
					// 1. for the general tab
					ProfileStringManager activityDetailManager = new ProfileStringManager( "ActivityTypeName" );
                    // Each plain setting control gets a manager whose default matches the
                    // DefaultValue set in the designer; changing one without the other makes reset
                    // and first load disagree.
                    activityDetailStringSource.SetDataManager( activityDetailManager );
					ProfileColorManager warningColor = new ProfileColorManager( Color.Salmon );
                    warningColorTextBox.SetDataManager( warningColor );
					ProfileColorManager redayToSchedule = new ProfileColorManager( Color.LightSlateGray );
                    settingColorTextBoxRepublishedDates.SetDataManager( redayToSchedule );

					DateTime defaultWorkDayStartTime = new DateTime( 2000, 1, 1, 8, 0, 0 );
					ProfileDateTimeManager dateTime = new ProfileDateTimeManager( defaultWorkDayStartTime );
					// Only the time of day matters: the date part is fixed and the custom format
					// below shows just the short time pattern.
					this.startTimePicker.Value = defaultWorkDayStartTime;
					this.startTimePicker.SetDataManager( dateTime );
					this.startTimePicker.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

					DateTime defaultWorkDayEndTime = new DateTime( 2000, 1, 1, 17, 0, 0 );
					ProfileDateTimeManager dateTime2 = new ProfileDateTimeManager( defaultWorkDayEndTime );
					this.endTimePicker.Value = defaultWorkDayEndTime;
					this.endTimePicker.SetDataManager( dateTime2 );
					this.endTimePicker.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

					ProfileBooleanManager reminders = new ProfileBooleanManager( true );
                    i3SettingUseRemindersForActivities.SetDataManager( reminders );
					ProfileBooleanManager activityColor = new ProfileBooleanManager( false );
                    colorActivitiesCheckBox.SetDataManager( activityColor );
					ProfileInt32Manager pastMonths = new ProfileInt32Manager( 1 );
                    pastMonthsNumericUpDown.SetDataManager( pastMonths );
					ProfileInt32Manager futureMonths = new ProfileInt32Manager ( 3 );
					futureMonthsNumericUpDown.SetDataManager( futureMonths );
					ProfileStringManager workWeekStart = new ProfileStringManager( "Monday" );
                    firstDayOfWeekComboBox.SetDataManager( workWeekStart );

					// DayNames and the DayOfWeek enum names both start at Sunday, so index i of
					// the localized name matches index i of the stored English name. Stored values
					// stay culture independent.
					string[] displayValues = CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
					string[] underlyingValues = Enum.GetNames( typeof(DayOfWeek) );
					firstDayOfWeekComboBox.UpdateDisplayAndUnderlyingValueChoices( displayValues, underlyingValues );

					// This handler is attached last, after the lists are filled, so nothing during
					// construction runs it.
					selectAllCheckBox.CheckedChanged += new EventHandler( selectAllCheckBox_CheckedChanged );

				}
				catch (Exception ex)
				{
					TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage ctor failed");
				}
			}
		}

		/// <summary>
		/// This method creates the items to be loaded into the comboboxReminderIntervals.
		/// The combobox items have the Text and Value properties.  The Text is present in 
		/// the dropdown list and the value is the number of minutes the item represents.
		/// The dictionary is used in the SettingsListView class when a value is selected from
		/// the combobox. The value of the item is taken and used as the number of minutes for the
		/// reminder.
		/// </summary>
		private void LoadReminderData()
		{
			using( TraceTopics.InteractionOptimizer.scope( "OptimizerSettingPage constructor" ) )
			{
				try
				{
					// Items are ComboBoxItemStringToInt objects, so the list shows their Text
					// property.
					comboBoxReminderIntervals.DisplayMember = "Text";
					List<string> localizedText = new List<string>();
					int i;
					for( i = 0; i < comboBoxReminderIntervals.Items.Count; i++ )
					{
						// The localized texts are read before the items are cleared; they are
						// reused as the display text of the new items.
						localizedText.Add( comboBoxReminderIntervals.Items[i].ToString() );
					}
					comboBoxReminderIntervals.Items.Clear();
					// Index order must match the designer's fourteen resource items: the nth
					// resource text is paired with the nth minute value here. Fewer than fourteen
					// items throws, and the exception is only logged, leaving the combo partly
					// filled.
					comboBoxReminderIntervals.Items.Add( new ComboBoxItemStringToInt( -1, localizedText[0] ) );
					comboBoxReminderIntervals.Items.Add( new ComboBoxItemStringToInt( 0, localizedText[1] ) );
					comboBoxReminderIntervals.Items.Add( new ComboBoxItemStringToInt( 5, localizedText[2] ) );
					comboBoxReminderIntervals.Items.Add( new ComboBoxItemStringToInt( 10, localizedText[3] ) );
					comboBoxReminderIntervals.Items.Add( new ComboBoxItemStringToInt( 15, localizedText[4] ) );
					comboBoxReminderIntervals.Items.Add( new ComboBoxItemStringToInt( 30, localizedText[5] ) );
					comboBoxReminderIntervals.Items.Add( new ComboBoxItemStringToInt( 60, localizedText[6] ) );
					comboBoxReminderIntervals.Items.Add( new ComboBoxItemStringToInt( 120, localizedText[7] ) );
					comboBoxReminderIntervals.Items.Add( new ComboBoxItemStringToInt( 180, localizedText[8] ) );
					comboBoxReminderIntervals.Items.Add( new ComboBoxItemStringToInt( 240, localizedText[9] ) );
					comboBoxReminderIntervals.Items.Add( new ComboBoxItemStringToInt( 300, localizedText[10] ) );
					comboBoxReminderIntervals.Items.Add( new ComboBoxItemStringToInt( 360, localizedText[11] ) );
					comboBoxReminderIntervals.Items.Add( new ComboBoxItemStringToInt( 420, localizedText[12] ) );
					comboBoxReminderIntervals.Items.Add( new ComboBoxItemStringToInt( 480, localizedText[13] ) );

					// This dictionary is shared and is refilled on each construction; clearing it
					// first avoids a duplicate key exception on a second page. Two identical
					// localized texts would still throw on Add.
					SettingsPageStrings.ReminderText2Duration.Clear();

					foreach( ComboBoxItemStringToInt item in comboBoxReminderIntervals.Items )
					{
						SettingsPageStrings.ReminderText2Duration.Add( item.Text, item.Value );
					}
				}
				catch( Exception ex )
				{
					TraceTopics.InteractionOptimizer.exception( ex, "OptimizerSettingPage.LoadReminderData failed" );
				}
			}
		}

		/// <summary>
		/// This method builds the color and the duration dictionaries for the activities.
		/// If a flag is true the dictionary is taken from the listview defaults and the checked
		/// items are reset to their default color or duration.  If the flag is false the dictionary
		/// is filled with the current colors or the current durations assigned to each activity.
		/// These dictionaries are passed to the SettingsListView as its current values.
		/// </summary>
		/// <param name="useDefaultsColor">The flag indicating whether or not to use the default background color for each activity.</param>
		/// <param name="useDefaultsDuration">The flag indicating whether or not to use the default reminder duration for each activity.</param>
		private void LoadActivityColorsAndReminderDuration(bool useDefaultsColor, bool useDefaultsDuration)
		{
			try
			{
				lock(m_lockObject)
				{
					Dictionary<string, Color> activityDefaults = new Dictionary<string,Color>();
					Dictionary<string, int> durationDefaults = new Dictionary<string, int>();
					if (useDefaultsColor)
					{
						// With defaults the current colour dictionary starts as a copy of the list's
						// default dictionary, while only checked rows get their default colour painted;
						// unchecked rows keep what they show, and every row's colour is kept.
						activityDefaults = new Dictionary<string, Color>(m_activityListView.DefaultBackColorValue);
						for (int i = 0; i < m_activityListView.Items.Count; i++)
						{
							if (m_activityListView.Items[i].Checked)
							{
								m_activityListView.Items[i].BackColor =
									OptimizerStrings.GetDefaultActivityTypeColor(m_activityListView.Items[i].ImageKey);
							}
							activityDefaults[m_activityListView.Items[i].ImageKey] = m_activityListView.Items[i].BackColor;
						}
					}
					else
					{
						for (int i=0;i<m_activityListView.Items.Count;i++)
						{
							// Keyed by ImageKey, so two rows with the same key throw here and the
							// whole reload is only logged.
							activityDefaults.Add(m_activityListView.Items[i].ImageKey,m_activityListView.Items[i].BackColor);
						}
					}
					
					if (useDefaultsDuration)
					{
						durationDefaults = m_activityListView.DefaultReminderDurationValue;
						for (int i = 0; i < m_activityListView.Items.Count; i++)
						{
							if (m_activityListView.Items[i].Checked)
							{
								string defaultDuration = SettingsPageStrings.Default_Activity_Reminder;
								foreach(ComboBoxItemStringToInt item in comboBoxReminderIntervals.Items)
								{
									// Fifteen minutes is the default reminder. If no combo item
									// has that value, the text from
									// SettingsPageStrings.Default_Activity_Reminder is used.
									if(item.Value == 15)
									{
										defaultDuration = item.Text;
										break;
									}
								}
								m_activityListView.Items[i].SubItems[1].Text = defaultDuration;
							}
						}
					}
					else
					{
						for (int i=0;i<m_activityListView.Items.Count;i++)
						{
							string durationText = m_activityListView.Items[i].SubItems[1].Text;
							foreach(ComboBoxItemStringToInt item in comboBoxReminderIntervals.Items)
							{
								if ( item.Text == durationText)
								{
									// Rows whose reminder text matches no combo item are left out
									// of the dictionary rather than given a value.
									durationDefaults.Add(m_activityListView.Items[i].ImageKey, item.Value);
									break;
								}
							}
						}
					}
					// Both dictionaries are set inside the lock so the list never holds colours
					// from one pass and durations from another.
					m_activityListView.CurrentBackColorValue = activityDefaults;
					m_activityListView.CurrentReminderDurationValue = durationDefaults;
				}
			}
			catch (Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.LoadActivityColorsAndReminderDurations failed");
			}
		}

		/// <summary>
		/// This method loads the current (either from the listview items or the defaults) color for each preference.
		/// If the method is called with the flag to use the default values set to true, the default dictionary is taken
		/// and each checked item is given the default color of its preference type; otherwise the dictionary is filled
		/// with the current colors of the items.
		/// </summary>
		/// <param name="toBackGroundColorDefault">The flag indicating whether or not to use the default background colors.</param>
		private void LoadPreferenceColors(bool toBackGroundColorDefault)
		{
			using(TraceTopics.InteractionOptimizer.scope("OptimizerSettingPage.LoadPreferenceColors"))
			{
				try
				{
					lock(m_lockObject)
					{
						Dictionary<string, Color> colorDefaults = new Dictionary<string,Color>();
						if (toBackGroundColorDefault)
						{
							colorDefaults = m_preferenceListView.DefaultPreferences2BackColorValue;
							for (int i = 0; i < m_preferenceListView.Items.Count; i++)
							{
								if (m_preferenceListView.Items[i].Checked)
								{
									m_preferenceListView.Items[i].BackColor = AgentPreferencesStrings.GetDefaultColorForPreferenceType(
										AgentPreferencesStrings.PreferenceType2PersistenceName[m_preferenceListView.Items[i].ImageKey]);
								}
							}
						}
						else
						{
							for (int i=0;i<m_preferenceListView.Items.Count;i++)
							{
								colorDefaults.Add(m_preferenceListView.Items[i].ImageKey,m_preferenceListView.Items[i].BackColor);
							}
						}
						// Assigning the current dictionary is what gets the changed colours saved
						// with the settings.
						m_preferenceListView.CurrentPreferences2BackColorValue = colorDefaults;
					}
				}
				catch (Exception ex)
				{
					TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.LoadPreferenceColors failed");
				}
			}	
		}

        /// <summary>
        /// This event-handling method is called when the user double-clicks on any textbox with the task of setting
        /// up and displaying the color dialog. See ShowColorDialog() for detailed information.
        /// </summary>
        /// <remarks> 
        /// This method handles exceptions internally and does not throw.
        /// </remarks>
		private void colorTextBox_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				ShowColorDialog();
			}
			catch (System.Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.colorTextBox_DoubleClick failed");
			}
		}

        /// <summary>
        /// This method is fired when the user changes the select all checkbox. All entries of the
        /// activity listview get the same check state as the select all checkbox.
        /// </summary>
        /// <remarks> 
        /// This method handles exceptions internally and does not throw.
        /// </remarks>
		private void selectAllCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				for (int i = 0; i < m_activityListView.Items.Count; i++)
					m_activityListView.Items[i].Checked = selectAllCheckBox.Checked;

			}
			catch (System.Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.selectAllCheckBox_CheckedChanged failed");
			}
		}
		
		/// <summary>
		/// This method handles when a CheckBox is checked in the Activities List so that we can
		/// enable the ResetToDefaultButton and the ChangeMultColorsButton.
		/// </summary>
		private void OptimizerColorSettingPage_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				for (int i=0;i<m_activityListView.Items.Count;i++)
				{
					if (m_activityListView.Items[i].Checked)
					{
						resetToDefaultButton.Enabled = true;
						if (i3SettingUseRemindersForActivities.Checked)
						{
							buttonSetRemindersToDefault.Enabled = true;
							comboBoxReminderIntervals.Enabled = true;
							bool theSame = true;
							string itemDurationName = null;
							string durationName = null;
							for (int j=0;j<m_activityListView.Items.Count;j++)
							{
								if (m_activityListView.Items[j].Checked)
								{
									// All checked rows are compared; the combo shows a value only
									// when they all share the same reminder text.
									durationName = m_activityListView.Items[j].SubItems[1].Text;
									if (itemDurationName == null)
									{
										itemDurationName = durationName;
									}
									else if (itemDurationName != durationName)
									{
										theSame = false;
										break;
									}
								}
							}
							if (itemDurationName == null || theSame == false)
							{
								// Mixed durations leave the combo with no selection, so it does
								// not suggest one value for all checked rows.
								comboBoxReminderIntervals.SelectedItem = null;
							}
							else
							{
								foreach(ComboBoxItemStringToInt item in comboBoxReminderIntervals.Items)
								{
									if (item.Text == itemDurationName)
									{
										// Selecting an item raises SelectedIndexChanged, which
										// writes that text back to the checked rows; they already
										// share it, so nothing changes.
										comboBoxReminderIntervals.SelectedItem = item;
										break;
									}
								}
							}
							
						}
						// While the activity colour dialog is open, the change colour button stays
						// disabled even when rows are checked.
						lock (m_colorDialog)
						{
							if (!m_changingActivityColorsDialogOpen)
							{
								changeMultColorsButton.Enabled = true;
							}
						}
						// One checked row is enough; the disabling code below runs only when no
						// row is checked.
						return;
					}
				}
				resetToDefaultButton.Enabled = false;
				buttonSetRemindersToDefault.Enabled = false;
				comboBoxReminderIntervals.Enabled = false;
				lock (m_colorDialog)
				{
					if (!m_changingActivityColorsDialogOpen)
					{
						changeMultColorsButton.Enabled = false;
					}
				}
			}
			catch (System.Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.OptimizerSettingPage_CheckedChanged failed");
			}
		}

		/// <summary>
		/// This method handles when a CheckBox is checked in the Preferences List so that we can
		/// enable the reset to default and the change color buttons.
		/// </summary>
		private void m_preferenceListView_ItemChecked(object sender, EventArgs e)
		{
			try
			{
				PreferenceButtonState();
			}
			catch (System.Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.m_preferenceListView_ItemChecked failed");
			}
		}

		/// <summary>
		/// This method calls the ShowColorDialog method when the button is clicked in the
		/// GeneralTab panel4.
		/// </summary>
		private void changeColorButton_Click(object sender, EventArgs e)
		{
			try
			{
				ShowColorDialog();
			}
			catch (System.Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.changeColorButton_Click failed");
			}
		}
		
		/// <summary>
		/// This method disables the change color and reset defaults buttons of the general tab
		/// and then lets the user pick the warning and/or republish date color.
		/// </summary>
		private void ShowColorDialog()
		{
			try
			{
				lock (m_colorDialog)
				{
					changeColorButton.Enabled = false;
					resetGeneralDefaultsButton.Enabled = false;
				}
				// GetColor re-enables both general tab buttons in its finally block, so they come
				// back even if the dialog fails.
				GetColor();
			}
			catch (System.Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.ShowColorDialog failed");
			}
		}

		/// <summary>
		/// This method opens the color dialog with the warning and republish date colors as custom colors.
		/// The picked color is applied to the warning color and/or the republish date color, depending on
		/// which checkboxes are checked.  Finally the general tab buttons are enabled again.
		/// </summary>
		private void GetColor()
		{
			try
			{
				try
				{
					// m_colorDialog is global color dialog object for the panel
					int[] customColors = new int[ 2 ];
					int colorValue;

					// Warning color
					Color dialogColor = this.warningColorTextBox.BackColor;
					// ColorDialog custom colours use 0x00BBGGRR order. Salmon (R 250, G 128, B
					// 114) gives 250 + 128 × 256 + 114 × 65536 = 7504122.
					colorValue = dialogColor.R;
					colorValue += dialogColor.G << 8;
					colorValue += dialogColor.B << 16;
					customColors[ 0 ] = colorValue;

					// Republish date color
					dialogColor = this.settingColorTextBoxRepublishedDates.BackColor;
					colorValue = dialogColor.R;
					colorValue += dialogColor.G << 8;
					colorValue += dialogColor.B << 16;
					customColors[ 1 ] = colorValue;

					// Set the customcolors
					m_colorDialog.CustomColors = customColors;

					// Evaluate which checkboxes are checked
					if( this.checkBoxWarningBackGroundColor.Checked && !this.checkBoxRepublishDateColor.Checked )
					{
						// Only when exactly one box is checked does the dialog start on that
						// colour; with both checked it keeps the last colour picked.
						m_colorDialog.Color = this.warningColorTextBox.BackColor;
					}

					if( !this.checkBoxWarningBackGroundColor.Checked && this.checkBoxRepublishDateColor.Checked )
					{
						m_colorDialog.Color = this.settingColorTextBoxRepublishedDates.BackColor;
					}

					// Open the dialog
					if( m_colorDialog.ShowDialog() == DialogResult.OK )
					{
						if( this.checkBoxWarningBackGroundColor.Checked )
						{
							// With both boxes checked the one picked colour goes to both the
							// warning and the republish date colour.
							this.warningColorTextBox.BackColor = m_colorDialog.Color;
						}

						if( this.checkBoxRepublishDateColor.Checked )
						{
							this.settingColorTextBoxRepublishedDates.BackColor = m_colorDialog.Color;
						}
					}
				}
				catch (Exception ex)
				{
					TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.GetWarningColor failed");
				}
			}
			finally
			{
				lock(m_colorDialog)
				{
					changeColorButton.Enabled = true;
					resetGeneralDefaultsButton.Enabled = true;
				}
			}
		}

		/// <summary>
		/// The method retrieves the SettingsListView items that have been checked on the activity colors tab.
		/// Their colors are stored in an array that is then passed to the ColorDialog.  Filling the colors absorbs any potential exceptions
		/// that are logged.
		/// When the user sets a new color it is applied to all of the checked SettingsListView items.
		/// The dialog open flag is reset so that the button can be enabled again. 
		/// The LoadActivityColorsAndReminderDuration method is called to reset the current values and the SettingsListView
		/// forced to check the state of the page after the changes are made.
		/// </summary>
		private void GetActivityColor()
		{
			//handles getting custom background colors set from ColorDialog
			int[] customColors = new int[1];
			try
			{
				try
				{
					//fill list of selected items for customColors
					int customColorOptimizerCount = 0;
					for( int i = 0; i < m_activityListView.Items.Count; ++i )
					{
						if( m_activityListView.Items[i].Checked )
							customColorOptimizerCount++;
					}

					//if no items are selected, end
					if( customColorOptimizerCount == 0 )
					{
						lock( m_colorDialog )
						{
							changeMultColorsButton.Enabled = true;
							// The open flag is cleared on this early return too, otherwise the
							// change colour button would stay locked by the ItemChecked handler.
							m_changingActivityColorsDialogOpen = false;
						}
						return;
					}

					// One custom colour slot per checked row, in list order.
					customColors = new int[customColorOptimizerCount];
					int index = 0;
					bool dialogColorSet = false; //we don't need to set the color for every
					Color itemColor;
					int itemColorValue;
					//selected item, but we need to set it to at least 1 of the selected			
					for( int i = 0; i < m_activityListView.Items.Count; ++i )
					{
						if( m_activityListView.Items[i].Checked )
						{
							//set custom color value int
							itemColor = m_activityListView.Items[i].BackColor;
							// Same 0x00BBGGRR packing as in GetColor.
							itemColorValue = itemColor.R;
							itemColorValue += itemColor.G << 8;
							itemColorValue += itemColor.B << 16;
							customColors[index++] = itemColorValue;
							if( !dialogColorSet ) //set the current color in the dialog
							{
								// The dialog starts on the first checked row's colour.
								m_colorDialog.Color = m_activityListView.Items[i].BackColor;
								dialogColorSet = true;
							}
						}
					}
				}
				catch (Exception ae)
				{
					TraceTopics.InteractionOptimizer.exception(ae, "Exception caught while getting activity colors");
				}

				//open the dialog
				m_colorDialog.CustomColors = customColors;

				// If the user clicked OK
				if( m_colorDialog.ShowDialog() == DialogResult.OK )
				{
					try
					{
						//copy the new backGround color into every checked row
						for ( int i = 0; i < m_activityListView.Items.Count; ++i )
						{
							if ( m_activityListView.Items[i].Checked )
							{
								m_activityListView.Items[i].BackColor = m_colorDialog.Color;
							}
						}

						//reset currentActivityBackColor so it will be saved when settings are saved
						LoadActivityColorsAndReminderDuration(false,false);
						// Rows are repainted before the current dictionaries are rebuilt from
						// them; reversing the order would save the old colours.
						m_activityListView.UpdateForState();
					}
					catch (Exception ax)
					{
						TraceTopics.InteractionOptimizer.exception(ax, "Exception caught while setting activity colors");
					}
				}
			}
			catch (System.Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.GetActivityColor failed");
			}
			finally
			{
				//end of event
				lock(m_colorDialog)
				{
					changeMultColorsButton.Enabled = true;
					// The flag and button are reset inside the lock in the finally block so a
					// later ItemChecked sees the dialog as closed.
					m_changingActivityColorsDialogOpen = false;
				}
			}
		}
		
        /// <summary>
        /// The method retrieves the SettingsListView items that have been checked on the preference colors tab.
        /// Their colors are stored in an array that is then passed to the ColorDialog.  Filling the colors absorbs any potential exceptions
        /// that are logged.
        /// When the user sets a new color it is applied to all of the checked SettingsListView items.
        /// The dialog open flag is reset so that the button can be enabled again. 
        /// The LoadPreferenceColors method is called to reset the current values and the SettingsListView
        /// forced to check the state of the page after the changes are made.
        /// </summary>
        private void GetPreferenceColor()
		{
			//handles getting custom background colors set from ColorDialog
			int[] customColors = new int[1];
			try
			{
				try
				{
					//fill list of selected items for customColors
					int customColorAgentPrefCount = 0;
					for( int i = 0; i < m_preferenceListView.Items.Count; ++i )
					{
						if( m_preferenceListView.Items[i].Checked )
							customColorAgentPrefCount++;
					}

					//if no items are selected, end
					if( customColorAgentPrefCount == 0 )
					{
						lock( m_colorDialog )
						{
							this.buttonAgentPreferencesChangeColor.Enabled = true;
							m_changingPreferenceColorsDialogOpen = false;
						}
						return;
					}

					// One custom colour slot per checked preference row.
					customColors = new int[customColorAgentPrefCount];
					int index = 0;
					bool dialogColorSet = false; //we don't need to set the color for every
					Color itemColor;
					int itemColorValue;
					//selected item, but we need to set it to at least 1 of the selected			
					for( int i = 0; i < m_preferenceListView.Items.Count; ++i )
					{
						if( m_preferenceListView.Items[i].Checked )
						{
							//set custom color value int
							itemColor = m_preferenceListView.Items[i].BackColor;
							itemColorValue = itemColor.R;
							itemColorValue += itemColor.G << 8;
							itemColorValue += itemColor.B << 16;
							customColors[index++] = itemColorValue;
							if( !dialogColorSet ) //set the current color in the dialog
							{
								m_colorDialog.Color = m_preferenceListView.Items[i].BackColor;
								dialogColorSet = true;
							}
						}
					}
				}
				catch (Exception ae)
				{
					TraceTopics.InteractionOptimizer.exception(ae, "Exception caught while getting preference colors");
				}

				//open the dialog
				m_colorDialog.CustomColors = customColors;

				// If the user clicked OK
				if( m_colorDialog.ShowDialog() == DialogResult.OK )
				{
					try
					{
						//copy the new back color into every checked row
						for( int i = 0; i < m_preferenceListView.Items.Count; ++i )
						{
							if( m_preferenceListView.Items[i].Checked )
							{
								m_preferenceListView.Items[i].BackColor = m_colorDialog.Color;
							}
						}

						// Rebuilds the current preference dictionary from the repainted rows so
						// the new colours are saved.
						LoadPreferenceColors(false);
						m_preferenceListView.UpdateForState();
					}
					catch (Exception ax)
					{
						TraceTopics.InteractionOptimizer.exception(ax, "Exception caught while setting preference colors");
					}
				}
			}
			catch (System.Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.GetPreferenceColor failed");
			}
			finally
			{
				//end of event
				lock(m_colorDialog)
				{
					buttonAgentPreferencesChangeColor.Enabled = true;
					m_changingPreferenceColorsDialogOpen = false;
				}
			}
		}

		/// <summary>
		/// This method handles methods related with getting the desired color
		/// of the background color of the activities in the shedule editor
		/// When the Change Color button is pressed on the Optimizer preference 
		/// panel.  It calls the gettingActivityColor methods.  It also stops the 
		/// button from further usage until a color is picked.
		/// </summary>
        private void ShowGetActivityColor()
		{
			try
			{
				lock(m_colorDialog)
				{
					// The flag is set before the button is disabled and under the same lock the
					// ItemChecked handler uses, so that handler cannot re-enable the button while
					// the dialog is open.
					m_changingActivityColorsDialogOpen = true;
					changeMultColorsButton.Enabled = false;
				}
				GetActivityColor();
			}
			catch( Exception ex )
			{
				TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.ShowGetActivityColor failed");
			}
		}

		/// <summary>
		/// This method handles getting the desired background color of the
		/// schedule preferences when the change color button is pressed on the
		/// preferences tab.  It enables the preference buttons and calls the
		/// GetPreferenceColor method.
		/// </summary>
		private void ShowPreferenceColorDialog()
		{
			try
			{
				lock( m_colorDialog)
				{
					this.buttonAgentPreferencesChangeColor.Enabled = true;
					this.buttonAgPreferencesresetToDefault.Enabled = true;
				}

				GetPreferenceColor();
			}
			catch( Exception ex )
			{
				TraceTopics.InteractionOptimizer.exception(ex,"OptimizerSettingPage.ShowGetActivityColor failed");
			}
		}

        /// <summary>
        /// This event handler is called when the user clicks on the resetGeneralDefaultsButton button.
        /// This method resets the work day start and end times, the first day of the week, the color settings,
        /// the activity name format, the activity coloring checkbox and the months to load.
        /// </summary>
        private void resetGeneralDefaultsButton_Click(object sender, EventArgs e)
		{
			try
			{
                // Values come from each control's DefaultValue, which must match the defaults
                // given to the data managers in the constructor.
                this.startTimePicker.Value = this.startTimePicker.DefaultValue;
                this.endTimePicker.Value = this.endTimePicker.DefaultValue;
                this.firstDayOfWeekComboBox.SelectedItem = this.firstDayOfWeekComboBox.DefaultValue;
                this.warningColorTextBox.BackColor = warningColorTextBox.DefaultValue;
                this.settingColorTextBoxRepublishedDates.BackColor = settingColorTextBoxRepublishedDates.DefaultValue;
                this.activityTypeRadioButton.Checked = true;
                this.colorActivitiesCheckBox.Checked = colorActivitiesCheckBox.DefaultValue;
                // These numbers match the designer defaults and the Int32 managers for past and
                // future months.
                this.pastMonthsNumericUpDown.Value = 1;
                this.futureMonthsNumericUpDown.Value = 3;
				
			}
			catch (System.Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.ResetGeneralDefaultsButton_Click failed");
			}
		}

		/// <summary>
		/// This method controls the state of the buttons related to the preference list view.  The state
		/// depends on whether an item is checked or not, and whether or not the color dialog is open to
		/// change the color for the currently checked preferences.  If no item is checked both buttons
		/// are disabled.
		/// </summary>
		private void PreferenceButtonState()
		{
			bool isChecked = false;
			for(int i=0; i<m_preferenceListView.Items.Count; ++i)
			{
				if(m_preferenceListView.Items[i].Checked)
				{
					isChecked = true;
					break;
				}
			}

			if(isChecked)
			{
				lock(m_colorDialog)
				{
					if(!m_changingPreferenceColorsDialogOpen)
					{
						// While the preference colour dialog is open the buttons are left as they
						// are.
						this.buttonAgPreferencesresetToDefault.Enabled = true;
						this.buttonAgentPreferencesChangeColor.Enabled = true;
					}
				}
			}
			else
			{
				// With no checked row both preference buttons are disabled even if the dialog flag
				// is set.
				this.buttonAgPreferencesresetToDefault.Enabled = false;
				this.buttonAgentPreferencesChangeColor.Enabled = false;
			}
		}

        /// <summary>
        /// This method is called to change the status of the change color button.  The two checkboxes have an effect
        /// on whether the color button should be enabled.
        /// </summary>
        private void CheckChangeColorButtonState()
        {
            try
            {
                // The change colour button is usable only while at least one colour checkbox is
                // checked.
                this.changeColorButton.Enabled = this.checkBoxWarningBackGroundColor.Checked || this.checkBoxRepublishDateColor.Checked;
            }
            catch ( Exception ex )
            {
                TraceTopics.InteractionOptimizer.exception( ex, "Exception occured in CheckChangeColorButtonState()" );
            }
        }

        /// <summary>
        /// This event handler method handles the event from the buttonAgentPreferencesChangeColor button. 
        /// The method opens the color dialog with all of the background colors from all items checked in
        /// the SettingsListView.
        /// </summary>
        private void buttonAgentPreferencesChangeColor_Click(object sender, EventArgs e)
		{
			ShowPreferenceColorDialog();
		}

        /// <summary>
        /// This method handles the event from the checkBoxAgentPreferencesSelectAll check box.  When the 
        /// status of the checkbox changes, every preference item gets the same check state and the
        /// button status is updated.
        /// </summary>
        private void checkBoxAgentPreferencesSelectAll_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				for( int i = 0; i < m_preferenceListView.Items.Count; ++i )
					m_preferenceListView.Items[i].Checked = checkBoxAgentPreferencesSelectAll.Checked;

                // Setting each row raises ItemChecked, which already updates the buttons; this
                // call covers an empty list.
                PreferenceButtonState();
			}
			catch( Exception ex )
			{
				TraceTopics.InteractionOptimizer.exception(ex,"OptimizerSettingPage.checkBoxAgentPreferencesSelectAll failed");
			}
		}
		private void buttonAgPreferencesresetToDefault_Click(object sender, EventArgs e)
		{
			try
			{
				// Only checked preference rows get their default colour; UpdateForState then lets
				// the list refresh the page state.
				LoadPreferenceColors(true);
				m_preferenceListView.UpdateForState();
			}
			catch (System.Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.buttonAgPreferencesresetToDefault_Click failed");
			}
		}

        /// <summary>
        /// This method is called when the Warning background color check box is changed.
        /// The method calls the CheckChangeColorButtonState, which checks the status of the 
        /// checkboxes and then sets the state of the change color button.
        /// </summary>
        private void checkBoxWarningBackGroundColor_CheckedChanged(object sender, EventArgs e)
        {
            CheckChangeColorButtonState();
        }

        /// <summary>
        /// This method is called when the Republish date color checkbox is clicked. It calls the 
        /// CheckChangeColorButtonState in order to check the states of the checkboxes.
        /// </summary>
        private void checkBoxRepublishDateColor_CheckedChanged( object sender, EventArgs e )
        {
            CheckChangeColorButtonState();
        }
		/// <summary>
		/// eventhandling method for buttonSetRemindersToDefault_Click.
		/// </summary>
		private void buttonSetRemindersToDefault_Click(object sender, EventArgs e)
		{
			// Durations of checked rows reset to fifteen minutes while colours are read from the
			// rows as they are, so colours are not reset.
			LoadActivityColorsAndReminderDuration(false,true);
			m_activityListView.UpdateForState();
			foreach(ComboBoxItemStringToInt item in comboBoxReminderIntervals.Items)
			{
				if (item.Value == 15)
				{
					// Selecting the fifteen minute item raises SelectedIndexChanged, which writes
					// the same text to the checked rows and reloads the dictionaries again.
					comboBoxReminderIntervals.SelectedItem = item;
					break;
				}
			}
		}
		/// <summary>
		/// This event handling method responds to user input for the reminders combobox, it changes the alert
		/// durations associated with the checked activity items in the SettingsListView.
		/// </summary>
		private void comboBoxReminderIntervals_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
                for( int i = 0; i < m_activityListView.Items.Count; ++i )
                {
                    if (m_activityListView.Items[i].Checked)
                    {
                        // The selected text is copied into every checked row; the dictionaries
                        // below turn it back into minutes through the combo items.
                        m_activityListView.Items[i].SubItems[1].Text =  ((ComboBoxItemStringToInt)comboBoxReminderIntervals.SelectedItem).Text;
                    }
                }

				LoadActivityColorsAndReminderDuration(false,false);
				m_activityListView.UpdateForState();
			}
			catch (System.Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "OptimizerSettingPage.comboBoxReminderIntervals_SelectedIndexChanged failed");
			}
		}
		/// <summary>
		/// This event handling method responds to when the user checks or unchecks the
		/// use reminders for activities checkbox.
		/// </summary>
		private void i3SettingUseRemindersForActivities_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// Both controls are disabled first and re-enabled only when reminders are on and
				// at least one activity row is checked.
				buttonSetRemindersToDefault.Enabled = false;
				comboBoxReminderIntervals.Enabled = false;
				if ( i3SettingUseRemindersForActivities.Checked )
				{
					for( int i = 0; i < m_activityListView.Items.Count; ++i )
					{
						if (m_activityListView.Items[i].Checked)
						{
							buttonSetRemindersToDefault.Enabled = true;
							comboBoxReminderIntervals.Enabled = true;
						}
					}
				}
			}
			catch(System.Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex,"OptimizerSettingPage.i3SettingUseRemindersForActivities_CheckedChanged failed" );
			}

		}
		/// <summary>
		/// eventhandling method for changeMultColorsButton.
		/// </summary>
		private void changeMultColorsButton_Click(object sender, EventArgs e)
		{
			try
			{
				ShowGetActivityColor();
			}
			catch( Exception ex )
			{
				TraceTopics.InteractionOptimizer.exception(ex,"OptimizerSettingPage.changeMultColorsButton_Click failed" );
			}

		}
		/// <summary>
		/// This method is called when the event handler detects a click on Reset Default Button. This event handling method returns
		/// the background color of the checked activities to the default.
		/// </summary>
		private void resetToDefaultButton_Click(object sender, EventArgs e)
		{
			// Colours of checked rows reset to default while durations are read from the rows as
			// they are.
			LoadActivityColorsAndReminderDuration(true,false);
			m_activityListView.UpdateForState();
		}


	}
}
