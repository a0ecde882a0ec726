/*
 * Drives a Windows Forms dialog for editing an agent's work preferences on a schedule control. It
 * loads per-type colors from the profile store, paints one menu icon per preference type, and lets
 * the user pick a type whose color then becomes the color of new time bars. Saving runs on a
 * BackgroundWorker: DoWork writes the entry and its data, then snapshots them into the last-saved
 * fields; ProgressChanged shows and advances a modal progress dialog; RunWorkerCompleted
 * broadcasts changes and closes the form when OK started the save. The constructor runs
 * LoadPreferenceColors before any type menu item can be clicked, and the click handlers read the
 * color map it fills.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;

using Zalvevik.WinControl.Schedule;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinClient.Desktop;
// using PELMEDEX.ThinClient.PluginSocket;  // binds nothing in the tree
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// PreferenceForm class for preferencing forms
	/// </summary>
	public partial class AgentPreferences : Form
	{
		#region Private Instance Variables

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Maps each preference type ID to its display color. It is filled from the profile store,
		/// topped up with defaults in LoadPreferenceColors, and read by the type-selection
		/// handlers.
		/// </summary>
		private Dictionary<string, Color> m_preferenceType2Color = new Dictionary<string, Color>();
		/// <summary>
		/// Copy of the persistence-name map's keys, taken when the form is built; persisted colors
		/// for types not in this list are skipped.
		/// </summary>
		private List<String> m_preferenceTypes = new List<string>(AgentPreferencesStrings.PreferenceType2PersistenceName.Keys);
		private Random m_random = new Random();
		
		/// <summary>
		/// Granularity derived from the combo index in the constructor as 90 times (index + 1), so
		/// the default index 1 gives 180.
		/// </summary>
		private int m_currentGranularity;
		private AgentPreferenceEntry m_ThisPreferenceEntry;
		private Dictionary<string, AgentPreferenceEntry> m_OtherPreferenceList =  new Dictionary<string, AgentPreferenceEntry>();
		/// <summary>
		/// Working preference data, each string key holding a list of entries; the save worker
		/// copies it into the last-saved map after a successful save.
		/// </summary>
		private Dictionary<string, List<AgentPreferenceData>> m_AgentPreferenceData = new Dictionary<string, List<AgentPreferenceData>>();
		/// <summary>
		/// Snapshot of the data as of the last successful save. It is rebuilt each time from newly
		/// constructed AgentPreferenceData objects, so later edits to the working lists do not
		/// reach it.
		/// </summary>
		private Dictionary<string, List<AgentPreferenceData>> m_LastSavedAgentPreferenceData = new Dictionary<string, List<AgentPreferenceData>>();
		/// <summary>
		/// Entry as of the last successful save, built as a new object from the five values of the
		/// current entry.
		/// </summary>
		private AgentPreferenceEntry m_LastSavedThisPreferenceEntry;
		/// <summary>
		/// While true, the list-width guard does not act.
		/// </summary>
		private bool m_InitialLoad = true;
		/// <summary>
		/// Either "add" or "edit". The save worker treats "add" as a new entry and switches to
		/// "edit" once that write succeeds, so later saves are not sent as new.
		/// </summary>
		public string ActionType = "add";
		private ContextMenuStrip m_preferenceContextMenu = new ContextMenuStrip();
		private DateTime m_tempCalendarEndTime;
		private DateTime m_tempCalendarStartTime;
		private bool m_bAllowCalendarTimeChangeProcess = true;
		private zalvevikSchedule.EventBeforeToolTipsHandler m_beforeToolTipsHandler;
		private Color m_PreferenceColor;

		private Infragistics.Win.ToolTip m_ToolTip;
		private int m_zoomFrequencyFctor;
		private bool m_MouseDownFired = false; //used to track if mouse down event has been fired
		private bool m_isListClicked = false;
		private zalvevikScheduleItem m_currentScheduleItem = null;
		/// <summary>
		/// When set, the worker's completion handler closes the form after the save.
		/// </summary>
		private bool m_closedByOk = false;

		public bool m_IsCurrentPreferenceChangedAtAll = false;
		private Infragistics.Win.ToolTip m_dbischeduleToolTip;
		/// <summary>
		/// Progress dialog, created at the 10 percent report and closed at 100.
		/// </summary>
		SaveProgressForm pF;
		DateTime m_MouseDownDate = new DateTime(2004, 1, 1);
		private string m_firstDayOfWeek = System.DayOfWeek.Monday.ToString();
		private List<System.DayOfWeek> m_sortedDayOfWeek = new List<System.DayOfWeek>();
		Dictionary<System.DayOfWeek, zalvevikScheduleItem> m_Day2PreferenceScheduleItem = new Dictionary<System.DayOfWeek, zalvevikScheduleItem>();

		Dictionary<String, List<zalvevikTimeBarItem>> m_ActionType2TimeBars = new Dictionary<string, List<zalvevikTimeBarItem>>();
		private int _maxToolStripItemLength = 0;

		public bool m_IsKeyPressed = false;
		private int m_resizeEventsCount = 0;
		private int m_totalEventsExpected = 0;
		private int m_waitUntilEventCount = 100;
		private int m_checkForWaitUntilEventCount = 0;
		private bool m_bIsWaitCountAlreadyComputed = false;

		private List<string> m_InitialSavedPreferenceDataIDList = new List<string>();
		public Image _setPreferenceIcon;
		private bool _preferenceTypeChanged = false;
		
		public Color m_HatchtAlternativeHatchColor = Color.DarkGray;	//For Hatch effect
		Label label3;
		private bool _timeBarDropOccured = false;
		ContextMenuStrip contextMenuStrip;
		ToolStripMenuItem PrefMeal;
		ToolStripMenuItem DefNotLikeToWork;
		ToolStripMenuItem PrefNotToWork;
		ToolStripMenuItem PrefToWork;
		ToolStripMenuItem DefLikeToWork;
		ToolStripMenuItem PrefBreak;
		Panel panel2;
		private ErrorProvider errorProvider1;
		private Panel panel3;
		private zalvevikSchedule zalvevikSchedule1;
		private GroupBox groupBox1;
		private DateTimePicker dateTimePickerEndTime;
		private ComboBox comboBoxTimeGranularity;
		private DateTimePicker dateTimePickerStartTime;
		private Label labelGranularity;
		private Label labelEndTime;
		private Label labelStartTime;
		private GroupBox groupBox2;
		private Label labelPreferenceName;
		private TextBox preferenceName;
		private CheckBox isDefault;
		private Panel panel1;
		private Button buttonCopyPreference;
		private Button btnCancel;
		private Button btnOk;
		private Button btnApply;
		private UltraCalendarCombo preferenceStopTime;
		private UltraCalendarCombo preferenceStartTime;
		private Label labelPreferenceStartDate;
		private Label labelPreferenceEndDate;
		private BackgroundWorker saveAgentPreference;
		private System.Windows.Forms.Timer resizedTimer;
		private ToolStrip toolStrip1;
		private ToolStripDropDownButton toolStripDropDownButton1;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem toolStripMenuItem1;
		private PictureBox addPreference;
		private System.Windows.Forms.ToolTip dragPreferenceToolTip;

		private System.Collections.Generic.List<System.DateTime> m_startPastePositions = new List<DateTime>();
		private System.Collections.Generic.List<System.DateTime> m_stopPastePositions = new List<DateTime>();
		private List<zalvevikScheduleItem> m_scheduleItems = new List<zalvevikScheduleItem>();
		private List<zalvevikTimeBarItem> m_adjustedTimeBars = new List<zalvevikTimeBarItem>();
		private List<System.DayOfWeek> m_lookUpDays = new List<System.DayOfWeek>();

		private string _orginalPreferenceFormText = String.Empty;
		private bool _cancelDateValidation = false;
		public bool _isFormGettingClosed = false;

		/// <summary>
		/// Last known good list width. The width guard restores it when the list is dragged nearly
		/// shut, and falls back to 200 when this value is itself 20 or less.
		/// </summary>
		private int _zalvevikListWidth = 200;//Default width of Preference

		#endregion Private Instance Variables

		#region Construction

		/// <summary>
		/// Builds the dialog, wires the handlers, sets defaults and loads the type colors. Any
		/// failure is logged and swallowed, so the form can come back only partly set up.
		/// </summary>
		public AgentPreferences()
		{
		using (TraceTopics.InteractionOptimizer.scope("AgentPreferences.AgentPreferences()"))
		{
			try
			{
				// Set before InitializeComponent so that designer resources and localized string
				// lookups made afterwards on this thread use the plug-in's UI culture.
				System.Threading.Thread.CurrentThread.CurrentUICulture = OptimizerPlugIn.CurrentUICulture;

	
				#region auto generated code
				InitializeComponent();
				// Error icons follow the form's right-to-left layout.
				errorProvider1.RightToLeft = (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes);
				// Lets the width guard undo a list column collapsed by the user.
				zalvevikSchedule1.ListWidthChanged += new EventHandler(zalvevikSchedule1_ListWidthChanged);
				#endregion auto generated code

				m_dbischeduleToolTip = new Infragistics.Win.ToolTip(this.zalvevikSchedule1);
				//set initial delay to zero for tormapTime bar's tool tip
				m_dbischeduleToolTip.InitialDelay = 0;

				// The pattern "MMMM  dd" is inserted into the localized format string, and year
				// scroll buttons are hidden on both calendar combos.
				preferenceStartTime.Format = string.Format(OptimizerStrings.DateFormat_DayOfWeek_ShortDate ,"MMMM  dd");
				preferenceStartTime.YearScrollButtonsVisible = DefaultableBoolean.False;
				preferenceStopTime.Format = string.Format(OptimizerStrings.DateFormat_DayOfWeek_ShortDate,"MMMM  dd");
				preferenceStopTime.YearScrollButtonsVisible = DefaultableBoolean.False;
				// Each combo gets its own creation filter instance for the month header.
				preferenceStartTime.CreationFilter = new MonthHeaderCreationFilter();
				preferenceStopTime.CreationFilter = new MonthHeaderCreationFilter();
				
				preferenceStartTime.DateButtons[0].Caption = OptimizerStrings.UltraCalendar_TodayButton_Text;
				preferenceStopTime.DateButtons[0].Caption = OptimizerStrings.UltraCalendar_TodayButton_Text;
	
			
				// Each type menu item gets its own click handler, which selects that type and its
				// color.
				resizedTimer.Tick += new System.EventHandler(this.resizedTimer_Tick);
				this.DefLikeToWork.Click += new EventHandler(wouldDefinitelyLikeToWorkToolStripMenuItem_Click);
				this.PrefToWork.Click += new EventHandler(wouldLikeToWorkToolStripMenuItem_Click);
				this.DefNotLikeToWork.Click += new EventHandler(wouldDefinitelyNotLikeToWorkToolStripMenuItem_Click);
				this.PrefNotToWork.Click += new EventHandler(wouldNotLikeToWorkToolStripMenuItem_Click);
				this.PrefMeal.Click += new EventHandler(wouldPreferMealToolStripMenuItem_Click);
				this.PrefBreak.Click += new EventHandler(wouldPreferBreakToolStripMenuItem_Click);
				this.preferenceStartTime.ValueChanged += new EventHandler(preferenceStartTime_ValueChanged);
				this.preferenceStopTime.ValueChanged += new EventHandler(preferenceStopTime_ValueChanged);
				// The three worker events form the save pipeline: DoWork performs the writes,
				// ProgressChanged drives the progress dialog, and RunWorkerCompleted broadcasts
				// and, after OK, closes.
				this.saveAgentPreference.DoWork += new DoWorkEventHandler(SaveAgentPreference_DoWork);
				this.saveAgentPreference.ProgressChanged += new ProgressChangedEventHandler(SaveAgentPreference_ProgressChanged);
				this.saveAgentPreference.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SaveAgentPreference_RunWorkerCompleted);

				this.isDefault.Checked = false;
				this.comboBoxTimeGranularity.SelectedIndex = 1;
				this.m_zoomFrequencyFctor = 2;
				// With SelectedIndex set to 1 just above, this yields 90 * 2 = 180.
				this.m_currentGranularity = 90 * (comboBoxTimeGranularity.SelectedIndex + 1);
				// New time bars start in the schedule's own back color until a preference type is
				// picked.
				this.zalvevikSchedule1.TimeBarBackColor = this.zalvevikSchedule1.BackColor;
				this.zalvevikSchedule1.Columns[0].Text = AgentPreferencesStrings.ZalvevikSchedule_listTitle;

				this.preferenceStartTime.NullDateLabel = OptimizerStrings.UltraCalendar_InvalidDate;
				this.preferenceStopTime.NullDateLabel = OptimizerStrings.UltraCalendar_InvalidDate;

				// Keeps the caption as it stands right after InitializeComponent.
				_orginalPreferenceFormText = this.Text;
								
				// Must run after InitializeComponent, because it reads the menu item texts and
				// writes their images.
				LoadPreferenceColors();

				this.toolStrip1.Renderer = new MySR();
				
				// Sized from the toolstrip: a 300 by 40 strip gives a 250 by 26 button.
				this.toolStripDropDownButton1.Size = new Size(this.toolStrip1.Width - 50, this.toolStrip1.Height - 14);

				// Remembers the starting list width as the value the width guard restores.
				_zalvevikListWidth = zalvevikSchedule1.ListWidth;
			}			
			catch (Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.AgentPreferences(): unexpected failure");
			}
		}
		}
		#endregion Construction

		/// <summary>
		/// Keeps the schedule's list column from being dragged shut. Once the initial load is over,
		/// a width under 20 is replaced by the remembered width, or by 200 if that is also 20 or
		/// less. For example, a drag to 5 while the remembered width is 200 puts it back to 200.
		/// The new value is never under 20, so a re-entry would not act again.
		/// </summary>
		private void zalvevikSchedule1_ListWidthChanged(object sender, EventArgs e)
       {
			try
			{
               if (!m_InitialLoad && zalvevikSchedule1.ListWidth < 20)
               {
				   if(_zalvevikListWidth > 20)
				   {
					zalvevikSchedule1.ListWidth = _zalvevikListWidth;
				   }
				   else
				   {
					   zalvevikSchedule1.ListWidth = 200;
				   }
               }
			}
			catch(Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "zalvevikSchedule1_ListWidthChanged failed");
				zalvevikSchedule1.ListWidth = 200;
			}
       }

		private void dragDropPreference_MouseDown(object sender, MouseEventArgs e)
		{
			DataObject dataObject;
			try
			{
				dataObject = new DataObject(DataFormats.Text, AgentPreferencesStrings.Preference_DragDrop_ToolTipText);
				// DoDragDrop does not return until the drag ends, so the tooltip is set only after
				// the drop or cancel.
				addPreference.DoDragDrop(dataObject, DragDropEffects.Copy);
				dragPreferenceToolTip.SetToolTip(addPreference, AgentPreferencesStrings.Preference_DragDrop_ToolTipText);
			}
			catch (Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.dragDropPreference_MouseDown failed");
			}
		}


		/// <summary>
		/// Runs on the worker thread and saves only when the current entry reports unsaved changes.
		/// The entry is written first, and the data and snapshots follow only if that write
		/// succeeds. Progress goes to 10, then 20 after the entry, then 100. The catch also reports
		/// 100, so the dialog closes after a failure too.
		/// </summary>
		private void SaveAgentPreference_DoWork(object o, DoWorkEventArgs e)
		{
			TraceTopics.InteractionOptimizer.verbose("AgentPreferences.SaveAgentPreference_DoWork: Started...");

			try
			{
				//initialize the progress bar
				saveAgentPreference.ReportProgress(10);

				// Cleared up front, before the save outcome is known.
				m_IsCurrentPreferenceChangedAtAll = false;
				if (!this.ThisPreference.IsLastChangesSaved)
				{
					bool isAddNew = false;
					// Only the exact string "add" counts as a new entry.
					if (this.ActionType == "add")
					{
						isAddNew = true;
					}

					if (SaveAgentPreferenceEntry(this.ThisPreference, isAddNew))
					{
						if (isAddNew)
						{
							this.ActionType = "edit";
						}
                       
						m_LastSavedThisPreferenceEntry = new AgentPreferenceEntry(this.ThisPreference.PreferenceEntryID, this.ThisPreference.PreferenceName, this.ThisPreference.PreferenceStartTime, this.ThisPreference.PreferenceStopTime, this.ThisPreference.IsPreferenceDefault);
						saveAgentPreference.ReportProgress(20);

						SaveAgentPreferenceData();
						ChangeTimeBarHatchStyleToDefault();
						// The last-saved map is emptied and rebuilt key by key. Each copy keeps
						// the data ID, entry ID, type and times, but gets an empty string as its
						// final argument.
						m_LastSavedAgentPreferenceData.Clear();
						foreach (KeyValuePair<string, List<AgentPreferenceData>> kp in PreferenceData)
						{
							List<AgentPreferenceData> tempAgentPreferenceDataList = new List<AgentPreferenceData>();

							foreach (AgentPreferenceData data in kp.Value)
							{
								tempAgentPreferenceDataList.Add(new AgentPreferenceData(data.PreferenceDataID, data.PreferenceEntryID, data.PreferenceType, data.PreferenceStartTime, data.PreferenceStopTime, string.Empty));
							}
							m_LastSavedAgentPreferenceData.Add(kp.Key, tempAgentPreferenceDataList);
						}
						// Marked saved only after the entry, data and snapshot steps finish. If
						// the entry write fails, the flag stays false and the next save tries
						// again.
						this.ThisPreference.IsLastChangesSaved = true;
						_preferenceTypeChanged = false;
					}
					else
					{
						// The failure is only logged; progress still reaches 100 below, so the
						// dialog closes.
						TraceTopics.InteractionOptimizer.error("Error saving preference to database. Look into transaction server logs for more information");
					}
				}

				//complete long task execution
				saveAgentPreference.ReportProgress(100);
				
			}
			catch (Exception ex)
			{

				TraceTopics.InteractionOptimizer.exception(ex, "SaveAgentPreference_DoWork threw an exception");
				saveAgentPreference.ReportProgress(100);
			}
		}

		/// <summary>
		/// Runs on the UI thread. The 10 report creates the progress dialog and shows it modally.
		/// ShowDialog blocks this call, but its modal message loop still dispatches the later
		/// reports. Those reports reach the else branch, step the bar, and close the dialog at 100,
		/// which lets ShowDialog return.
		/// </summary>
		private void SaveAgentPreference_ProgressChanged(object o, ProgressChangedEventArgs e)
		{
			using (TraceTopics.InteractionOptimizer.scope("AgentPreferences.SaveAgentPreference_ProgressChanged"))
			{
				try
				{
					TraceTopics.InteractionOptimizer.verbose("AgentPreferences.SaveAgentPreference_ProgressChanged: set progress = {}",
						e.ProgressPercentage);

					//display progress bar dialog
					if (e.ProgressPercentage == 10)
					{
						pF = new SaveProgressForm();
						pF.StepValue = e.ProgressPercentage;
						pF.ShowDialog();
					}
					//update progress bar's value
					else if (pF != null)
					{
						pF.StepValue = e.ProgressPercentage;
						pF.SetProgress();

						if (e.ProgressPercentage == 100) pF.Close();
					}
				}
				catch (Exception ex)
				{
					TraceTopics.InteractionOptimizer.exception(
						ex, "SaveAgentPreference_ProgrssChanged threw an exception");
				}
			}
		}

		/// <summary>
		/// Runs after DoWork whether the save succeeded or not, so viewers are told of changes
		/// either way. _isFormGettingClosed is set before Close, so it is already true while the
		/// closing events run.
		/// </summary>
		private void SaveAgentPreference_RunWorkerCompleted(Object o, RunWorkerCompletedEventArgs e)
		{
			TraceTopics.InteractionOptimizer.verbose("AgentPreferences.SaveAgentPreference_RunWorkerCompleted: Completed...");

			BroadCastChangesToViewers();
			
			if (this.m_closedByOk)
			{
				this._isFormGettingClosed = true;
				this.Close();
			}
		}
		#region Getters and Setters

		#region Getters and Setters for PreferenceEntry

		/// <summary>
		/// Returns the live dictionary, not a copy; callers that change it change the form's state.
		/// </summary>
		public Dictionary<string, AgentPreferenceEntry> OtherPreferenceList
		{
			get
			{
				return m_OtherPreferenceList;
			}
			set
			{
				m_OtherPreferenceList = value;
			}
		}
		

		#endregion
		#region Getters and Setters for PreferenceData

		/// <summary>
		/// Live working data. The save worker iterates it to build the last-saved snapshot, so
		/// replacing it through the setter changes what gets snapshotted.
		/// </summary>
		public Dictionary<string, List<AgentPreferenceData>> PreferenceData
		{
			get
			{
				return m_AgentPreferenceData;
			}
			set
			{
				m_AgentPreferenceData = value;
			}
		}

		/// <summary>
		/// Setting this replaces the snapshot dictionary; the next successful save clears and
		/// refills whichever dictionary is then assigned.
		/// </summary>
		public Dictionary<string, List<AgentPreferenceData>> LastSavedPreferenceData
		{
			get
			{
				return m_LastSavedAgentPreferenceData;
			}
			set
			{
				m_LastSavedAgentPreferenceData = value;
			}
		}

		/// <summary>
		/// The entry being edited. The save worker reads IsLastChangesSaved on it, so it must be
		/// assigned before a save starts.
		/// </summary>
		public AgentPreferenceEntry ThisPreference
		{
			get
			{
				return m_ThisPreferenceEntry;
			}
			set
			{
				m_ThisPreferenceEntry = value;
			}
		}

		public AgentPreferenceEntry LastSavedThisPreference
		{
			get
			{
				return m_LastSavedThisPreferenceEntry;
			}
			set
			{
				m_LastSavedThisPreferenceEntry = value;
			}
		}

		#endregion
		#endregion
		#region Preference Color Actions
		/// <summary>
		/// Reads the persisted color list from the profile store and adds entries to the
		/// type-to-color map without clearing it first. The stored text is pipe-separated pairs,
		/// each a type ID and an ARGB integer joined by "&amp;". Unknown types are skipped. An
		/// empty segment, or one without exactly two parts, stops parsing but keeps the pairs
		/// already added. Example: "A&amp;10|B&amp;20|" adds A and B if known, then the trailing
		/// empty segment logs a warning and ends the loop.
		/// </summary>
		public void GetPersistedPreferenceColors()
		{
			using (TraceTopics.InteractionOptimizer.scope("AgentPreferences.GetPersistedPreferenceColors"))
			{
				try
				{
					Dictionary<string, Color> presistedPreferenceColorTemp = new Dictionary<string, Color>();

					string PreferenceColorListString = string.Empty;
						ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace,
							OptimizerConfigurationConstants.Persist_PreferenceColor, out PreferenceColorListString);

						// An empty stored value is logged as an error and leaves the map
						// unchanged.
						if (PreferenceColorListString.Length > 0)
						{
							string[] PreferenceColorList = PreferenceColorListString.Split(new string[] { "|" }, StringSplitOptions.None);

							foreach (string prefColor in PreferenceColorList)
							{
								if (prefColor != string.Empty)
								{
									string[] PreferenceColorData = prefColor.Split(new string[] { "&" }, StringSplitOptions.None);

									if (PreferenceColorData.Length == 2)
									{
										if (!m_preferenceTypes.Contains(PreferenceColorData[0].ToString() ))
											continue;
										// Add throws on a type already in the map, and
										// Convert.ToInt32 throws on non-numeric text. Either
										// exception is caught below and ends loading, keeping the
										// earlier pairs.
										m_preferenceType2Color.Add(
											PreferenceColorData[0].ToString(),
											Color.FromArgb(Convert.ToInt32(PreferenceColorData[1]))
										);
									}
									else
									{
										TraceTopics.InteractionOptimizer.warning("Suspicious persistence data(2). skipping");
										break;
									}
								}
								else
								{
									TraceTopics.InteractionOptimizer.warning("Suspicious persistence data(3). skipping");
									break;
								}
							}
						}
						else
						{
							TraceTopics.InteractionOptimizer.error("Error retrieving the persistence data for preference colors");
						}
				}
				catch (Exception ex)
				{
					TraceTopics.InteractionOptimizer.exception(ex, "Exception caught while loading persisted data");
				}
			}
		}//END private void GetPersistedPreferenceColors()
		/// <summary>
		/// Gives every known type a color and paints the matching menu icon. It uses the persisted
		/// color when one exists; otherwise it takes the default for the matching menu item's text.
		/// The type's persistence name picks which of the six menu items it feeds. A type matching
		/// none of the six gets no default and no icon.
		/// </summary>
		private void LoadPreferenceColors()
		{
			using (TraceTopics.InteractionOptimizer.scope("AgentPreferences.LoadPreferenceColors()"))
			{
			try
			{
				string persistedPreferenceTypeID = string.Empty;
				
				bool isNew = false;

				GetPersistedPreferenceColors();

				foreach (string preferenceTypeID in m_preferenceTypes)
				{
					isNew = false;

					//try getting the persisted preference color with PreferenceType ID
					if (m_preferenceType2Color.ContainsKey(preferenceTypeID))
					{
						TraceTopics.InteractionOptimizer.verbose("AgentPreferences.LoadPreferenceColors:Set color for preferenceTypeID '{}' to '{}'",
								preferenceTypeID, m_preferenceType2Color[preferenceTypeID].ToArgb().ToString());
					}
					else//didn't find any
					{
						isNew = true;
					}
					
					if (AgentPreferencesStrings.PreferenceType2PersistenceName.ContainsKey(preferenceTypeID))
					{
						if (AgentPreferencesStrings.PreferenceType2PersistenceName[preferenceTypeID] == AgentPreferencesStrings.Definitely_Work)
						{
							if (isNew)
							{
								// The default is looked up by the menu item's current text, so it
								// depends on that caption.
								m_preferenceType2Color[preferenceTypeID] = AgentPreferencesStrings.GetDefaultColorForPreferenceType(DefLikeToWork.Text);
								TraceTopics.InteractionOptimizer.verbose("AgentPreferences.LoadPreferenceColors:Set default color for preferenceTypeID '{}' to '{}'",
								preferenceTypeID, m_preferenceType2Color[preferenceTypeID]);
							}
							DefLikeToWork.Image = GetPreferenceImage(m_preferenceType2Color[preferenceTypeID]);
						}
						else if (AgentPreferencesStrings.PreferenceType2PersistenceName[preferenceTypeID] == AgentPreferencesStrings.Prefer_To_Work)
						{
							if (isNew)
							{
								m_preferenceType2Color[preferenceTypeID] = AgentPreferencesStrings.GetDefaultColorForPreferenceType(PrefToWork.Text);
								TraceTopics.InteractionOptimizer.verbose("AgentPreferences.LoadPreferenceColors:Set default color for preferenceTypeID '{}' to '{}'",
									preferenceTypeID, m_preferenceType2Color[preferenceTypeID]);
							}
							PrefToWork.Image = GetPreferenceImage(m_preferenceType2Color[preferenceTypeID]);
						}
						else if (AgentPreferencesStrings.PreferenceType2PersistenceName[preferenceTypeID] == AgentPreferencesStrings.Definitely_Not_Work)
						{
							if (isNew)
							{
								m_preferenceType2Color[preferenceTypeID] = AgentPreferencesStrings.GetDefaultColorForPreferenceType(DefNotLikeToWork.Text);
								TraceTopics.InteractionOptimizer.verbose("AgentPreferences.LoadPreferenceColors:Set default color for preferenceTypeID '{}' to '{}'",
									preferenceTypeID, m_preferenceType2Color[preferenceTypeID]);
							}
							DefNotLikeToWork.Image = GetPreferenceImage(m_preferenceType2Color[preferenceTypeID]);
						}
						else if (AgentPreferencesStrings.PreferenceType2PersistenceName[preferenceTypeID] == AgentPreferencesStrings.Prefer_Not_To_Work)
						{
							if (isNew)
							{
								m_preferenceType2Color[preferenceTypeID] = AgentPreferencesStrings.GetDefaultColorForPreferenceType(PrefNotToWork.Text);
								TraceTopics.InteractionOptimizer.verbose("AgentPreferences.LoadPreferenceColors:Set default color for preferenceTypeID '{}' to '{}'",
									preferenceTypeID, m_preferenceType2Color[preferenceTypeID]);
							}
							PrefNotToWork.Image = GetPreferenceImage(m_preferenceType2Color[preferenceTypeID]);
						}
						else if (AgentPreferencesStrings.PreferenceType2PersistenceName[preferenceTypeID] == AgentPreferencesStrings.Prefer_Break)
						{
							if (isNew)
							{
								m_preferenceType2Color[preferenceTypeID] = AgentPreferencesStrings.GetDefaultColorForPreferenceType(PrefBreak.Text);
								TraceTopics.InteractionOptimizer.verbose("AgentPreferences.LoadPreferenceColors:Set default color for preferenceTypeID '{}' to '{}'",
									preferenceTypeID, m_preferenceType2Color[preferenceTypeID]);
							}
							PrefBreak.Image = GetPreferenceImage(m_preferenceType2Color[preferenceTypeID]);
						}
						else if (AgentPreferencesStrings.PreferenceType2PersistenceName[preferenceTypeID] == AgentPreferencesStrings.Prefer_Meal)
						{
							if (isNew)
							{
								m_preferenceType2Color[preferenceTypeID] = AgentPreferencesStrings.GetDefaultColorForPreferenceType(PrefMeal.Text);
								TraceTopics.InteractionOptimizer.verbose("AgentPreferences.LoadPreferenceColors:Set default color for preferenceTypeID '{}' to '{}'",
									preferenceTypeID, m_preferenceType2Color[preferenceTypeID]);
							}
							PrefMeal.Image = GetPreferenceImage(m_preferenceType2Color[preferenceTypeID]);
						}
					}
				}
			}
			catch (Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.LoadPreferenceColors(): unexpected failure");
			}
			}
		}

		/// <summary>
		/// Reverse lookup: finds a type whose persistence name equals the text and returns its
		/// color. It returns Blue when no type matches or the matching type has no color. For
		/// example, text equal to the Prefer_Break name returns that type's color.
		/// </summary>
		private Color ColorFromToolstripText(string text)
		{
			try
			{
				foreach (KeyValuePair<string, string> kp in AgentPreferencesStrings.PreferenceType2PersistenceName)
				{
					if (kp.Value == text && m_preferenceType2Color.ContainsKey(kp.Key))
					{
						return m_preferenceType2Color[kp.Key];
					}
				}
			}
			catch (Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "ColorFromToolstripText threw exception");
			}
			return Color.Blue;
		}

		private Bitmap GetPreferenceImage(Color color)
		{
		using (TraceTopics.InteractionOptimizer.scope("AgentPreferences.GetPreferenceImage()"))
		{
			// The caller owns the returned bitmap. The loops paint all 256 pixels with one
			// SetPixel call each. After a failure the bitmap is still returned, possibly only
			// partly painted.
			Bitmap PreferenceImage = new Bitmap(16,16);

			try
			{
				for (int x = 0; x < PreferenceImage.Width; x++)
				{
					for (int y = 0; y < PreferenceImage.Height; y++)
					{
						PreferenceImage.SetPixel(x, y, color);
					}
				}
			}
			catch (Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.GetPreferenceImage(): unexpected failure");
			}

			return PreferenceImage;
		}
		}

		private void ChangeTimeBarColor()
		{
			try
			{
				// New time bars take their color from the schedule's TimeBarBackColor.
				zalvevikSchedule1.TimeBarBackColor = m_PreferenceColor;
			}
			catch (Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.ChangeTimeBarColor: unexpected failure");
			}
		}

		/// <summary>
		/// Selects the definitely-work type. It looks up the color by persistence name and shows
		/// the item's text and icon on the dropdown. It then enables the add-preference drag source
		/// with its enabled icon and applies the color to time bars.
		/// </summary>
		private void wouldDefinitelyLikeToWorkToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				// White stays as the color if no type with this persistence name has a color in
				// the map.
				m_PreferenceColor = Color.White;
				foreach (KeyValuePair<string, string> kp in AgentPreferencesStrings.PreferenceType2PersistenceName)
				{
					if (kp.Value == AgentPreferencesStrings.Definitely_Work && m_preferenceType2Color.ContainsKey(kp.Key))
					{
						m_PreferenceColor = m_preferenceType2Color[kp.Key];
						break;
					}
				}

				toolStripDropDownButton1.Text = DefLikeToWork.Text;
				toolStripDropDownButton1.Image = DefLikeToWork.Image;

				addPreference.Enabled = true;
				addPreference.Image = Properties.Resources.Add_Preference_Enabled.ToBitmap();

				ChangeTimeBarColor();
			}
			catch (Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.wouldDefinitelyLikeToWorkToolStripMenuItem_Click: unexpected failure");
			}
		}

		/// <summary>
		/// Same steps as the definitely-work handler, for the Prefer_To_Work type.
		/// </summary>
		private void wouldLikeToWorkToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_PreferenceColor = Color.White;
				foreach (KeyValuePair<string, string> kp in AgentPreferencesStrings.PreferenceType2PersistenceName)
				{
					if (kp.Value == AgentPreferencesStrings.Prefer_To_Work && m_preferenceType2Color.ContainsKey(kp.Key))
					{
						m_PreferenceColor = m_preferenceType2Color[kp.Key];
						break;
					}
				}
				toolStripDropDownButton1.Text = PrefToWork.Text;
				toolStripDropDownButton1.Image = PrefToWork.Image;

				addPreference.Enabled = true;
				addPreference.Image = Properties.Resources.Add_Preference_Enabled.ToBitmap();

				ChangeTimeBarColor();
			}
			catch (Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.wouldLikeToWorkToolStripMenuItem_Click: unexpected failure");
			}
		}

		/// <summary>
		/// Same steps as the definitely-work handler, for the Definitely_Not_Work type.
		/// </summary>
		private void wouldDefinitelyNotLikeToWorkToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_PreferenceColor = Color.White;
				foreach (KeyValuePair<string, string> kp in AgentPreferencesStrings.PreferenceType2PersistenceName)
				{
					if (kp.Value == AgentPreferencesStrings.Definitely_Not_Work && m_preferenceType2Color.ContainsKey(kp.Key))
					{
						m_PreferenceColor = m_preferenceType2Color[kp.Key];
						break;
					}
				}
				toolStripDropDownButton1.Text = DefNotLikeToWork.Text;
				toolStripDropDownButton1.Image = DefNotLikeToWork.Image;

				addPreference.Enabled = true;
				addPreference.Image = Properties.Resources.Add_Preference_Enabled.ToBitmap();

				ChangeTimeBarColor();
			}
			catch (Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.wouldDefinitelyNotLikeToWorkToolStripMenuItem_Click: unexpected failure");
			}
		}

		/// <summary>
		/// Same steps as the definitely-work handler, for the Prefer_Not_To_Work type.
		/// </summary>
		private void wouldNotLikeToWorkToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_PreferenceColor = Color.White;
				foreach (KeyValuePair<string, string> kp in AgentPreferencesStrings.PreferenceType2PersistenceName)
				{
					if (kp.Value == AgentPreferencesStrings.Prefer_Not_To_Work && m_preferenceType2Color.ContainsKey(kp.Key))
					{
						m_PreferenceColor = m_preferenceType2Color[kp.Key];
						break;
					}
				}
				toolStripDropDownButton1.Text = PrefNotToWork.Text;
				toolStripDropDownButton1.Image = PrefNotToWork.Image;

				addPreference.Enabled = true;
				addPreference.Image = Properties.Resources.Add_Preference_Enabled.ToBitmap();

				ChangeTimeBarColor();
			}
			catch (Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex, "AgentPreferences.wouldNotLikeToWorkToolStripMenuItem_Click: unexpected failure");
			}
		}
		#endregion Preference Color Actions
	}
}
