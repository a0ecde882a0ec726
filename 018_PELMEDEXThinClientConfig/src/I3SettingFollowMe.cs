/*
 * Edits an ordered list of follow-me entries, each a phone number, an alert timeout and a PIN
 * flag, kept as three "|"-separated string settings whose part i belongs to row i of a
 * three-column ListView. LoadInitialValue reads the three strings through the data manager and
 * fills the rows. Clicking a cell a second time places an editor control (m_ctrlChooser) over it,
 * and UpdateValue writes the editor text back into the matching part. Adding, deleting and moving
 * change the list and all three settings together so their indexes stay aligned. SaveCurrentValue
 * writes the modified settings in a fixed order, and most changes raise ControlValueChanged
 * through FireEvents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using PELMEDEX.ThinClient.Config.DataBuffer;
using PELMEDEX.Windows.Forms;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Implements the IUserSettingControlCallback members (load, validate, modified check, save,
	/// revert) over the three parallel settings rather than over a single value.
	/// </summary>
	internal class I3SettingFollowMe : System.Windows.Forms.UserControl, IUserSettingControlCallback
	{
        /// <summary>
        /// Raised by FireEvents after edits, adds, deletes, moves, closed editors and saves, but
        /// never in design mode.
        /// </summary>
        public event EventHandler ControlValueChanged;

        /// <summary>
        /// Phone numbers, timeouts and PIN flags are three parallel settings. Every operation that
        /// inserts, removes or swaps a part must apply to all three, or row i would mix data from
        /// different entries.
        /// </summary>
        private StringSettingData         m_phoneNumbers = new StringSettingData();
        private StringSettingData         m_timeouts     = new StringSettingData();
        private StringSettingData         m_pins         = new StringSettingData();
        private System.Windows.Forms.ColumnHeader m_columnValue;
        /// <summary>
        /// Index of the last clicked row, or -1 for none. OnClick_followMeList opens an editor only
        /// when the clicked row equals this, so the first click on a row just selects it.
        /// </summary>
        private int                       m_lastIndex = -1;
        /// <summary>
        /// Never changes, because the SettingType setter accepts only this value and does not store
        /// it.
        /// </summary>
        private ControlSettingType        m_settingType = ControlSettingType.DSAttribute;
        /// <summary>
        /// When null, LoadInitialValue returns false and SaveCurrentValue returns true without
        /// writing anything.
        /// </summary>
        private IDataManager              m_dataManager = null;
        private System.Windows.Forms.ListView followMeList;
        private System.Windows.Forms.Button FollowMeDown;
        private System.Windows.Forms.Button FollowMeUp;
        private System.Windows.Forms.Button deleteFollowMe;
        private System.Windows.Forms.Button NewFollowMe;
        /// <summary>
        /// Holds the result of UpdateFollowMeEntriesBlank. While true, ValueIsValid passes at once
        /// and the list is not filled from the settings.
        /// </summary>
        private bool                      m_bNoFollowMeEntries = true;
        /// <summary>
        /// Set by EditFollowMe for a newly added row. It lets Escape remove that row, and
        /// TBKeyDownHandler clears it after every key.
        /// </summary>
        private bool                      m_bAutoDeleteIfCancel = false;
        /// <summary>
        /// True only while KillChooser(true) hides the editor, so any UpdateValue that runs during
        /// the hide discards the editor text.
        /// </summary>
        private bool                      m_bDisregardChooserUpdate = false;

        ///////////////////// Temp stuff for editing follow me numbers
        private int       m_editRow = -1;
        /// <summary>
        /// Together with m_editRow, names the cell being edited. KillChooser resets both to -1 and
        /// NO_INDEX, and Tab navigation reads them.
        /// </summary>
        private colIndex  m_editCol = colIndex.NO_INDEX;
        private System.Windows.Forms.ImageList picImages;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Current in-place editor, either a text box or a combo box. It is non-null only while a
        /// cell is being edited, and UpdateButtons disables all four buttons during that time.
        /// </summary>
        private Control   m_ctrlChooser = null;
        /// <summary>
        /// Localized display text for the PIN column. UpdateValue stores the fixed words
        /// "Yes"/"No", while NewFollowMe stores NoValue, so the validation and display code accepts
        /// both forms.
        /// </summary>
        private string YesValue { get { return Localization.LoadString("YES_DISPLAY_STRING"); } }
        private string NoValue  { get { return Localization.LoadString("NO_DISPLAY_STRING");  } }

		/// <summary>
		/// Reads and sets tracing on the phone number setting only. The timeout and PIN settings
		/// are not affected.
		/// </summary>
		public bool TraceSettingValues
		{
			get { return m_phoneNumbers.TraceSettingValues; }
			set { m_phoneNumbers.SetTraceSettingValues(value); }
		}

		public I3SettingFollowMe()
		{
			InitializeComponent();
            // Passes the fixed setting type to FixDataManager, which can replace m_dataManager
            // through the ref argument.
            SettingControlStaticHelpers.FixDataManager(m_settingType, "", ref m_dataManager );

            // These setting objects are the ones handed to LoadValue and SaveCurrentValue, so each
            // name selects which stored value is read or written.
            m_phoneNumbers.SettingName = "Follow Me Telephone Numbers";
            m_timeouts.SettingName = "Follow Me Alert Timeout";
            m_pins.SettingName = "Follow Me Pin Authentication";
            // The separator splits each stored string into entries. For example, "100|200",
            // "15|20" and "Yes|No" load as two rows.
            m_phoneNumbers.StringSeparator = "|";
            m_timeouts.StringSeparator = "|";
            m_pins.StringSeparator = "|";
            
            // Columns are added in the order phone, timeout, PIN so that their positions match the
            // colIndex values 0, 1 and 2. A width of -2 auto-sizes to the header text until
            // FixColumns widens column 0.
            followMeList.Columns.Clear();
            followMeList.Columns.Add(Localization.LoadString("COL_PHONE_NUMBER"), -2, HorizontalAlignment.Left);
            followMeList.Columns.Add(Localization.LoadString("COL_TIMEOUT"), -2, HorizontalAlignment.Center);
            followMeList.Columns.Add(Localization.LoadString("COL_USE_PIN"), -2, HorizontalAlignment.Center);
            // Clicks drive cell editing through OnClick_followMeList. This handler is attached
            // here rather than in InitializeComponent.
            followMeList.Click += new System.EventHandler(this.OnClick_followMeList);

            FixColumns();
        }

        public void UpdateForState()
        {

        }

        // IUserSettingControlCallback interface
        public object InitialValueLoadedByControl
        {
            // Always null. This control loads its data itself in LoadInitialValue.
            get { return null; }
        }

        public ControlSettingType SettingType
        {
            get { return m_settingType; }

            set
            {
                // Any other type throws. DSAttribute is accepted but ignored, since m_settingType
                // already holds it.
                if (value != ControlSettingType.DSAttribute)
                {
                    throw new NotSupportedException("Due to the specialized nature of the FollowMe control, it only supports DSAttribute for the SettingType");
                }   
            }
        }

        public bool Initialize()
        {
            // No setup is needed, so this reports success.
            return true;
        }

        /// <summary>
        /// Returns true if any of the three settings differs from its original. ModifiedString is
        /// overwritten with a localized message only when the caller passes a non-null string.
        /// </summary>
        public bool IsModified( ref string ModifiedString )
        {
            if(m_phoneNumbers.IsModified || m_timeouts.IsModified || m_pins.IsModified)
            {
                if( ModifiedString != null )
                {
                    ModifiedString = Localization.LoadString("FOLLOW_ME_SETTINGS_CHANGED");
                }
                return true;
            }

            return false;            
        }

        /// <summary>
        /// Gives the phone column whatever width the timeout and PIN columns leave, with a floor of
        /// 50. For example, a 400-pixel list with columns of 80 and 60 gives 400-(80+60+4)=256. A
        /// 150-pixel list would give 6, which is raised to 50.
        /// </summary>
        private void FixColumns()
        {
            // The guard keeps the reads of Columns[1] and Columns[2] in range when fewer than
            // three columns exist.
            if (followMeList.Columns.Count >= 3)
            {
                int colSize = followMeList.Width - (followMeList.Columns[1].Width + followMeList.Columns[2].Width + 4);

                // Arbitrary minimal width for the Phone Number column
                if (colSize < 50)
                {
                    colSize = 50;
                }
                 
                followMeList.Columns[0].Width = colSize;
            }
        }
        /// <summary>
        /// Loads phone numbers, then timeouts, then PINs, stopping at the first LoadValue that
        /// fails. On success each string becomes both current and original, so IsModified is false
        /// afterward, and the rows are rebuilt.
        /// </summary>
        public bool LoadInitialValue()
        {
            bool   bLoadedData;

            if (m_dataManager != null)
            {
                Object tmpObjectValue;
                bLoadedData = m_dataManager.LoadValue(m_phoneNumbers, out tmpObjectValue);
                if (bLoadedData)
                {
                    string tmpPhoneNumbers = (string)tmpObjectValue;

                    bLoadedData = m_dataManager.LoadValue(m_timeouts, out tmpObjectValue);
                    if (bLoadedData)
                    {
                        string tmpTimeouts = (string)tmpObjectValue;

                        bLoadedData = m_dataManager.LoadValue(m_pins, out tmpObjectValue);
                        if (bLoadedData)
                        {
                            string tmpPins = (string)tmpObjectValue;
                            int    loop;

                            // Old rows are removed before the new values are applied, so rows are
                            // rebuilt only from the loaded data.
                            followMeList.Items.Clear();
                            
                            m_phoneNumbers.SetCurrentStringValue(tmpPhoneNumbers);
                            m_phoneNumbers.SaveCurrentToOriginal();

                            m_timeouts.SetCurrentStringValue(tmpTimeouts);
                            m_timeouts.SaveCurrentToOriginal();

                            m_pins.SetCurrentStringValue(tmpPins);
                            m_pins.SaveCurrentToOriginal();
                    
                            // Must run before the fill below, because the fill is skipped when all
                            // three strings are empty.
                            UpdateFollowMeEntriesBlank();

                            if (!m_bNoFollowMeEntries)
                            {
                                string tmpValue = null;
                                // Rows are filled only if the loaded data validates. The loop's
                                // step assigns bLoadedData from ItemToFollowMeList and then
                                // increments, so a row whose parts cannot be read ends the loop
                                // with false. For two parts this fills rows 0 and 1, and the loop
                                // stops when loop reaches 2.
                                if (ValueIsValid(ref tmpValue)) for (loop = 0; loop < m_phoneNumbers.CurrentValuePartsCount && bLoadedData != false; bLoadedData = ItemToFollowMeList(loop, loop), loop++);
                            }
                        }
                    }
                }
                // Runs after any failed LoadValue or row fill. All three settings are set to empty
                // strings and stored as originals, so the control reports no modification, and the
                // method returns false.
                if (!bLoadedData)
                {
                    string tmpValue = "";

                    m_phoneNumbers.SetCurrentStringValue(tmpValue);
                    m_phoneNumbers.SaveCurrentToOriginal();
                    m_timeouts.SetCurrentStringValue(tmpValue);
                    m_timeouts.SaveCurrentToOriginal();
                    m_pins.SetCurrentStringValue(tmpValue);
                    m_pins.SaveCurrentToOriginal();

                    UpdateFollowMeEntriesBlank();
                }
            }
            else
            {
                bLoadedData = false;
            }
            return bLoadedData;
        }

		/// <summary>
		/// Restores all three settings to their originals, recomputes the blank flag, then rebuilds
		/// every row from the restored parts. This always returns true.
		/// </summary>
		public bool RevertToOriginal()
        {
            m_timeouts.RevertToOriginal();
            m_pins.RevertToOriginal();
            if( m_phoneNumbers.RevertToOriginal() )
            {
                string tmpStringValue = "";
                m_phoneNumbers.GetCurrentStringValue(ref tmpStringValue);
            }
			
            UpdateFollowMeEntriesBlank();

            followMeList.Items.Clear();
            if (!m_bNoFollowMeEntries)
            {
                // The row count follows the phone number parts count, and each row reads the same
                // index from all three settings.
                for (int loop = 0; loop < m_phoneNumbers.CurrentValuePartsCount; loop++)
                {
                    ItemToFollowMeList(loop, loop);
                }
            }

            return true;
        }

        /// <summary>
        /// Writes each modified setting in the order phone numbers, timeouts, PINs. Each success is
        /// saved as the new original. Settings that are not modified are skipped but leave bSaved
        /// true.
        /// </summary>
        public bool SaveCurrentValue()
        {
            bool bSaved = false;

            if( m_dataManager != null )
            {
                // If any of the three has no current value, nothing is written, no event fires,
                // and the result is false.
                if( m_phoneNumbers.IsCurrentValueSet() && m_timeouts.IsCurrentValueSet() && m_pins.IsCurrentValueSet() )
                {
                    bSaved = true;
                    string tmpStringValue = "";

                    if(m_phoneNumbers.IsModified)
                    {
                        bSaved = m_phoneNumbers.GetCurrentStringValue(ref tmpStringValue);
                        if(bSaved)
                        {
                            bSaved = m_dataManager.SaveCurrentValue(m_phoneNumbers, tmpStringValue);
                            if( bSaved )
                            {
                                m_phoneNumbers.SaveCurrentToOriginal();
                            }
                        }
                    }

                    if(m_timeouts.IsModified)
                    {
                        // A failure on an earlier setting leaves bSaved false, which skips this
                        // and every later write, so the result reflects the first failure.
                        if(bSaved)
                        {
                            bSaved = m_timeouts.GetCurrentStringValue(ref tmpStringValue);
                            if(bSaved)
                            {
                                bSaved = m_dataManager.SaveCurrentValue(m_timeouts, tmpStringValue);
                                if( bSaved )
                                {
                                    m_timeouts.SaveCurrentToOriginal();
                                }
                            }
                        }
                    }

                    if(m_pins.IsModified)
                    {
                        if(bSaved)
                        {
                            bSaved = m_pins.GetCurrentStringValue(ref tmpStringValue);
                            if(bSaved)
                            {
                                bSaved = m_dataManager.SaveCurrentValue(m_pins, tmpStringValue);
                                if( bSaved )
                                {
                                    m_pins.SaveCurrentToOriginal();
                                }
                            }
                        }
                    }

                    // Raised whenever the three values were set, whether or not every write
                    // succeeded.
                    FireEvents();
                }
            }
            else
            {
                // Without a data manager there is nowhere to write, and this reports success.
                bSaved = true;
            }

            return bSaved;
        }
        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3SettingFollowMe));
            this.picImages = new System.Windows.Forms.ImageList(this.components);
            this.followMeList = new System.Windows.Forms.ListView();
            this.FollowMeDown = new System.Windows.Forms.Button();
            this.FollowMeUp = new System.Windows.Forms.Button();
            this.deleteFollowMe = new System.Windows.Forms.Button();
            this.NewFollowMe = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // picImages
            // 
            this.picImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.picImages, "picImages");
            this.picImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // followMeList
            // 
            resources.ApplyResources(this.followMeList, "followMeList");
            this.followMeList.FullRowSelect = true;
            this.followMeList.GridLines = true;
            this.followMeList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.followMeList.HideSelection = false;
            this.followMeList.MultiSelect = false;
            this.followMeList.Name = "followMeList";
            this.followMeList.UseCompatibleStateImageBehavior = false;
            this.followMeList.View = System.Windows.Forms.View.Details;
            this.followMeList.SelectedIndexChanged += new System.EventHandler(this.followMeList_SelectedIndexChanged);
            // 
            // FollowMeDown
            // 
            resources.ApplyResources(this.FollowMeDown, "FollowMeDown");
            this.FollowMeDown.Name = "FollowMeDown";
            this.FollowMeDown.Click += new System.EventHandler(this.FollowMeDown_Click);
            // 
            // FollowMeUp
            // 
            resources.ApplyResources(this.FollowMeUp, "FollowMeUp");
            this.FollowMeUp.Name = "FollowMeUp";
            this.FollowMeUp.Click += new System.EventHandler(this.FollowMeUp_Click);
            // 
            // deleteFollowMe
            // 
            resources.ApplyResources(this.deleteFollowMe, "deleteFollowMe");
            this.deleteFollowMe.Name = "deleteFollowMe";
            this.deleteFollowMe.Click += new System.EventHandler(this.deleteFollowMe_Click);
            // 
            // NewFollowMe
            // 
            resources.ApplyResources(this.NewFollowMe, "NewFollowMe");
            this.NewFollowMe.Name = "NewFollowMe";
            this.NewFollowMe.Click += new System.EventHandler(this.NewFollowMe_Click);
            // 
            // I3SettingFollowMe
            // 
            this.Controls.Add(this.NewFollowMe);
            this.Controls.Add(this.deleteFollowMe);
            this.Controls.Add(this.FollowMeUp);
            this.Controls.Add(this.FollowMeDown);
            this.Controls.Add(this.followMeList);
            this.Name = "I3SettingFollowMe";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.I3SettingFollowMe_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #region IUserSettingControlCallback Members
       

        /// <summary>
        /// Accepts only an IDataManager. Any other object leaves the current manager in place and
        /// returns false.
        /// </summary>
        public bool SetDataManager(object DataManager)
        {
            bool bSuccessSetDataManager = false;

            if (DataManager is IDataManager)
            {
                m_dataManager = (IDataManager) DataManager;
                bSuccessSetDataManager = true;
            }

            return bSuccessSetDataManager;
        }
        #endregion

        /// <summary>
        /// Suppressed in design mode, and does nothing when no handler is attached.
        /// </summary>
        protected void FireEvents()
        {
            if(!DesignMode)
            {
                if( ControlValueChanged != null )
                {
                    ControlValueChanged( this, EventArgs.Empty );
                }
            }
        }
        /// <summary>
        /// Checks that all three settings have the same number of parts, then that each phone
        /// number is non-blank, each timeout is a whole number from 1 to 1000, and each PIN flag is
        /// Yes or No. Errors use 1-based entry numbers and are written only when ErrorReason is
        /// non-null.
        /// </summary>
        public bool ValueIsValid( ref string ErrorReason )
        {
            // if we don't have any Follow Me entries, then we ignore the rest of this function.
            if(m_bNoFollowMeEntries)
            {
                return true;
            }

            if(m_phoneNumbers.IsCurrentValueSet())
            {
                if(m_timeouts.CurrentValuePartsCount == m_pins.CurrentValuePartsCount && 
                    m_pins.CurrentValuePartsCount == m_phoneNumbers.CurrentValuePartsCount)
                {
                    // Zero parts with equal counts is treated as valid.
                    if(m_phoneNumbers.CurrentValuePartsCount > 0)
                    {
                        string curValue = "";

                        for(int loop = 0; loop < m_phoneNumbers.CurrentValuePartsCount; loop++)
                        {
                            if(m_phoneNumbers.CurrentValueStringAtIndex( loop, ref curValue))
                            {
                                // A number of only spaces counts as blank and fails.
                                if( curValue.Trim() == "" )
                                {
                                    if( ErrorReason != null )
                                    {
                                        ErrorReason = String.Format(Localization.LoadString("ERROR_PHONE_NUMBER_BLANK"), loop + 1);
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                                if( ErrorReason != null )
                                {
                                    ErrorReason = String.Format(Localization.LoadString("ERROR_UNABLE_TO_VALIDATE_PHONE_NUMBER"), loop + 1);
                                }
                                return false;
                            }
                        }

                        for(int loop = 0; loop < m_timeouts.CurrentValuePartsCount; loop++)
                        {
                            if(m_timeouts.CurrentValueStringAtIndex( loop, ref curValue))
                            {
                                int tmpInt = 0;
                                if( curValue.Trim() == "")
                                {
                                    // Blank and unparseable timeouts both become -1, so the range
                                    // check below rejects them with the same message.
                                    tmpInt = -1;
                                }
                                else
                                {
                                     if (!int.TryParse(curValue, out tmpInt))
                                     {
                                         tmpInt = -1;
                                     }
                                }

                                // For example, "15" and "1000" pass, while "0", "1001", "" and
                                // "abc" fail.
                                if(tmpInt < 1 || tmpInt > 1000)
                                {
                                    if( ErrorReason != null )
                                    {
                                        ErrorReason = String.Format(Localization.LoadString("ERROR_INVALID_FOLLOWME_TIMEOUT"), loop + 1);
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                                if( ErrorReason != null )
                                {
                                    ErrorReason = String.Format(Localization.LoadString("ERROR_UNABLE_TO_VALIDATE_TIMEOUT"), loop + 1);
                                }
                                return false;
                            }
                        }

                        for(int loop = 0; loop < m_pins.CurrentValuePartsCount; loop++)
                        {
                            if(m_pins.CurrentValueStringAtIndex( loop, ref curValue))
                            {
                                // Stored PIN parts are compared with the fixed text Yes/No and
                                // with the localized Yes/No display strings.
                                if(curValue.ToUpperInvariant() != "YES" && curValue.ToUpperInvariant() != "NO" &&
                                    curValue != YesValue && curValue != NoValue)
                                {
                                    if( ErrorReason != null )
                                    {
                                        // The message receives the entry number plus both
                                        // localized choices.
                                        ErrorReason = String.Format(Localization.LoadString("ERROR_INVALID_USE_PIN"), 
                                            loop + 1, YesValue, NoValue);
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                                if( ErrorReason != null )
                                {
                                    ErrorReason = String.Format(Localization.LoadString("ERROR_UNABLE_TO_VALIDATE_USE_PIN"), loop + 1);
                                }
                                return false;
                            }
                        }
                    }
                    
                    return true;
                }
                else
                {
                    if( ErrorReason != null )
                    {
                        ErrorReason = Localization.LoadString("ERROR_FOLLOW_ME_ARRAYS_UNEQUAL_DIMENSIONS");
                    }
                }
            }
            else
            {
                if( ErrorReason != null )
                {
                    ErrorReason = Localization.LoadString("ERROR_NO_VALUE_SET");
                }
            }
            // Reached after an unequal count or an unset phone value, with the matching message
            // already stored when requested.
            return false;
        }

        private void I3SettingFollowMe_Load(object sender, System.EventArgs e)
        {
	
        }
        /// <summary>
        /// With a row selected, Up needs a row above it and Down a row below it. For example, in a
        /// three-row list with row 2 selected, Up is enabled and Down is not. All four buttons stay
        /// disabled while an editor is open, except that New depends only on the editor.
        /// </summary>
        private void UpdateButtons()
        {
            if(followMeList.SelectedItems.Count > 0)
            {
                ListViewItem tmpListViewItem = followMeList.SelectedItems[0];
                FollowMeDown.Enabled = (tmpListViewItem.Index < (followMeList.Items.Count - 1)) 
                    && m_ctrlChooser == null;
                FollowMeUp.Enabled = (tmpListViewItem.Index > 0) 
                    && m_ctrlChooser == null;
            }
            else
            {
                FollowMeDown.Enabled = false;
                FollowMeUp.Enabled = false;
            }
            deleteFollowMe.Enabled = (followMeList.SelectedItems.Count > 0) && m_ctrlChooser == null;
            NewFollowMe.Enabled = (m_ctrlChooser == null);
        }
        private void followMeList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateButtons();
        }
        /// <summary>
        /// Column 0 is resized after every resize so the three columns keep filling the list width.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize (e);
            FixColumns();
        }
        /// <summary>
        /// Sets m_bNoFollowMeEntries to true when the three strings read back empty or a required
        /// setting is unset, and to false as soon as any of them holds text. The checks run in the
        /// order phone, timeout, PIN, and reading stops once a non-empty string decides the result.
        /// </summary>
        private void UpdateFollowMeEntriesBlank()
        {
            if(m_phoneNumbers.IsCurrentValueSet() && m_pins.IsCurrentValueSet() && m_timeouts.IsCurrentValueSet())
            {
                string tmpStringValue = null;

                if(m_phoneNumbers.GetCurrentStringValue(ref tmpStringValue))
                {
                    if(tmpStringValue.Length == 0)
                    {
                        if(m_timeouts.GetCurrentStringValue(ref tmpStringValue))
                        {
                            if(tmpStringValue.Length == 0)
                            {
                                if(m_pins.GetCurrentStringValue(ref tmpStringValue))
                                {
                                    if(tmpStringValue.Length == 0)
                                    {
                                        m_bNoFollowMeEntries = true;
                                    }
                                    else
                                    {
                                        m_bNoFollowMeEntries = false;
                                    }
                                }
                            }
                            else
                            {
                                m_bNoFollowMeEntries = false;
                            }
                        }
                        else
                        {
                            m_bNoFollowMeEntries = true;
                        }
                    }
                    else
                    {
                        m_bNoFollowMeEntries = false;
                    }
                }
                else
                {
                    m_bNoFollowMeEntries = true;
                }
            }
            else
            {
                m_bNoFollowMeEntries = true;
            }
        }
        
        /// <summary>
        /// Removes the row and the same part from each of the three settings, keeping row i and
        /// part i matched. Indexes outside the list are ignored.
        /// </summary>
        private void DeleteFollowMeItem( int ItemIndex )
        {
            if( ItemIndex < followMeList.Items.Count && ItemIndex >= 0 )
            {
                ListViewItem tmpItemToDelete = followMeList.Items[ItemIndex];
                if( tmpItemToDelete != null )
                {
                    followMeList.Items.Remove( tmpItemToDelete );
                    m_phoneNumbers.DeletePartAtIndex(ItemIndex);
                    m_timeouts.DeletePartAtIndex(ItemIndex);
                    m_pins.DeletePartAtIndex(ItemIndex);
                    UpdateFollowMeEntriesBlank();
                    FireEvents();
                }
            }
        }
        /// <summary>
        /// Handles keys for the text box and combo box editors. Return commits and closes, Escape
        /// discards and closes, and Tab or Shift+Tab commits the cell and opens the next or
        /// previous one. Other keys may be blocked for number-only boxes.
        /// </summary>
        private void TBKeyDownHandler(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            Keys tmpKey = e.KeyCode;
            switch (tmpKey)
            {
                case Keys.Return:
                    e.Handled = true;
                    // The text is written before the editor is closed, because KillChooser drops
                    // m_ctrlChooser and UpdateValue needs it.
                    UpdateValue();
                    KillChooser(false);
                    break;
                case Keys.Escape:
                    e.Handled = true;
                    int rowNumberSelected;
                    if (m_bAutoDeleteIfCancel)
                    {
                        // The row is captured before KillChooser, because KillChooser resets
                        // m_editRow to -1.
                        rowNumberSelected = m_editRow;
                    }
                    else
                    {
                        rowNumberSelected = -1;
                    }
                    // Passing true discards the editor text. A row added by NewFollowMe is then
                    // deleted if Escape was the first key pressed in its editor.
                    KillChooser(true);
                    if (rowNumberSelected >= 0)
                    {
                        DeleteFollowMeItem(rowNumberSelected);
                    }
                    break;
                case Keys.Tab:
                    e.Handled = true;
                    if (m_editRow != -1)
                    {
                        // Row and column are copied before KillChooser resets them.
                        int nextEditRow = m_editRow;
                        colIndex nextEditCol = m_editCol;
                        KillChooser(false);
                        if (e.Shift)
                        {
                            // Shift+Tab from the phone column moves to the PIN column of the
                            // previous row, wrapping from row 0 to the last row.
                            if (nextEditCol == colIndex.PHONE_NUMBER_INDEX)
                            {
                                followMeList.Items[nextEditRow].Selected = false;
                                nextEditRow--;
                                nextEditCol = colIndex.PIN_INDEX;
                                if (nextEditRow < 0)
                                {
                                    if (followMeList.Items.Count == 0)
                                    {
                                        return;
                                    }
                                    nextEditRow = followMeList.Items.Count - 1;
                                }
                                // Updating m_lastIndex lets a later click on the new row open an
                                // editor directly.
                                m_lastIndex = nextEditRow;
                            }
                            else
                            {
                                // Valid only because the colIndex values are consecutive. Here,
                                // TIMEOUT moves to PHONE_NUMBER and PIN moves to TIMEOUT.
                                nextEditCol--;
                            }
                        }
                        else
                        {
                            // Tab from the PIN column moves to the phone column of the next row,
                            // wrapping to row 0. For example, with three rows, Tab from row 2's
                            // PIN opens row 0's phone.
                            if (nextEditCol == colIndex.PIN_INDEX)
                            {
                                followMeList.Items[nextEditRow].Selected = false;
                                nextEditRow++;
                                nextEditCol = colIndex.PHONE_NUMBER_INDEX;
                                if (nextEditRow >= followMeList.Items.Count)
                                {
                                    if (followMeList.Items.Count == 0)
                                    {
                                        return;
                                    }
                                    nextEditRow = 0;
                                }
                                m_lastIndex = nextEditRow;
                            }
                            else
                            {
                                nextEditCol++;
                            }
                        }
                        followMeList.Items[nextEditRow].Selected = true;

                        EditFollowMe(followMeList.Items[nextEditRow], nextEditCol, false);
                    }
                    else
                    {
                        // With no recorded cell, Tab just closes the editor and discards its text.
                        KillChooser(true);
                    }
                    break;
                default:
                    if (sender is TabEscEnter_TextBox)
                    {
                        TabEscEnter_TextBox tmpTBBox = (TabEscEnter_TextBox)sender;
                        if (tmpTBBox.LimitToNumbers)
                        {
                            // For a number-only box, any key outside the top-row digits is marked
                            // handled.
                            if (tmpKey < Keys.D0 || tmpKey > Keys.D9)
                            {
                                if (tmpKey != Keys.Tab)
                                {
                                    e.Handled = true;
                                }
                            }
                        }
                    }
                    break;
            }
            // Cleared after every key, so auto-delete applies only when Escape is the first key.
            // If the user types "5" and then presses Escape, the row is kept.
            m_bAutoDeleteIfCancel = false;
            // Buttons and listeners are updated only once no editor remains open.
            if (m_ctrlChooser == null)
            {
                UpdateButtons();
                FireEvents();
            }
        }

        /// <summary>
        /// Hides the editor and forgets it. DisregardChooserUpdate stays set only during the hide,
        /// so UpdateValue calls made during it skip the write. The edit cell is cleared, and the
        /// main window is told this control no longer needs Escape and Return.
        /// </summary>
        private void KillChooser(bool DisregardChooserUpdate)
        {
            if (m_ctrlChooser != null)
            {
                m_bDisregardChooserUpdate = DisregardChooserUpdate;
                m_ctrlChooser.Visible = false;
                m_ctrlChooser = null;
                m_bDisregardChooserUpdate = false;
            }
            m_editRow = -1;
            m_editCol = colIndex.NO_INDEX;
            SettingsMain.MainWindow.ControlWantsEscapeAndReturnInput = false;
        }

        /// <summary>
        /// In the PIN combo box, a new selection is written at once, without waiting for focus to
        /// leave.
        /// </summary>
        private void OnValueSelected(object sender, EventArgs args)
        {
            UpdateValue();
        }

        /// <summary>
        /// When focus leaves the editor, the text is committed, the editor is closed, and the
        /// buttons and listeners are updated.
        /// </summary>
        private void OnLeave_Value(object sender, EventArgs args)
        {
            UpdateValue();
            KillChooser(false);
            UpdateButtons();
            FireEvents();
        }

        /// <summary>
        /// Writes the editor text into the part given by the editor's row (its Tag) and the column
        /// stored in m_columnValue, then copies it into the visible cell. Nothing happens without
        /// an editor or while KillChooser(true) is hiding it.
        /// </summary>
        private void UpdateValue()
        {
            if (m_ctrlChooser != null && !m_bDisregardChooserUpdate)
            {
                SettingsMain.MainWindow.ControlWantsEscapeAndReturnInput = true;

                ListViewItem tmpListViewItem = (ListViewItem)m_ctrlChooser.Tag;
                if (tmpListViewItem != null)
                {
                    switch ((colIndex)m_columnValue.Index)
                    {
                        case colIndex.PHONE_NUMBER_INDEX:
                            // The typed number is stored first, so it stays in place if the lookup
                            // below fails or throws.
                            m_phoneNumbers.UpdateStringAtIndex(tmpListViewItem.Index, m_ctrlChooser.Text);

                            // Try to query the number details if we have a valid phone number and a Connection to the server.
                            if (m_ctrlChooser.Text.Length > 0)
                            {
                                try
                                {
                                    SettingsMain.MainWindow.SetBusyBee();
                                    
                                    IConnection tmpConnection = PELMEDEX.ThinClient.Desktop.ConnManager.Connection;

                                    string[] tmpNumbers = { m_ctrlChooser.Text };
                                    PhoneNumberInfo[] tmpResults = null;

                                    // Only the first result is used. When the server answers, its
                                    // display form replaces the typed number in both the setting
                                    // and the editor.
                                    if (tmpConnection.QueryNumberDetails(tmpNumbers, out tmpResults) && tmpResults.GetLength(0) > 0)
                                    {
                                        m_phoneNumbers.UpdateStringAtIndex(tmpListViewItem.Index, tmpResults[0].DisplayNumber);
                                        m_ctrlChooser.Text = tmpResults[0].DisplayNumber;

                                        // Warn User if the number will be cnfirmed as undialable by the dialer
                                        if (!tmpResults[0].Dialable)
                                        {
                                            LocalizedMessageBox.Show(this, String.Format(Localization.LoadString("ERROR_UNDIALABLE_NUMBER"), tmpResults[0].DisplayNumber), SettingsMain.MessageBoxTitle);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A lookup failure is logged and the typed number is kept. The
                                    // finally block always clears the busy indicator.
                                    TraceTopics.UserSettings.exception(ex, "Exception caught in UpdateValue");
                                }
                                finally
                                {
                                    SettingsMain.MainWindow.ClearBusyBee();
                                }
                            }
                            break;
                        case colIndex.TIMEOUT_INDEX:
                            m_timeouts.UpdateStringAtIndex(tmpListViewItem.Index, m_ctrlChooser.Text);
                            break;
                        case colIndex.PIN_INDEX:
                            // PINs are stored as the fixed words, not the localized text. Any text
                            // other than YesValue is stored as "No".
                            if (m_ctrlChooser.Text == YesValue)
                            {
                                m_pins.UpdateStringAtIndex(tmpListViewItem.Index, "Yes");
                            }
                            else
                            {
                                m_pins.UpdateStringAtIndex(tmpListViewItem.Index, "No");
                            }
                            break;
                    }

                    // The cell shows the editor text, which for phone numbers is the display form
                    // after a successful lookup.
                    tmpListViewItem.SubItems[m_columnValue.Index].Text = m_ctrlChooser.Text;
                    UpdateFollowMeEntriesBlank();
                    FireEvents();
                }
            }
        }

        /// <summary>
        /// Builds the editor for one cell and places it over that cell inside the list. The x
        /// position is the sum of the widths of the columns to its left; for example, with columns
        /// of 200, 80 and 60, the timeout editor sits at x=200 and the PIN editor at x=280.
        /// NO_INDEX returns false, and so does a null item.
        /// </summary>
        private bool EditFollowMe(ListViewItem item, colIndex ColumnIndex, bool AutoDeleteIfCancel)
        {
            bool bSuccess = false;

            if (item != null)
            {
                int minimumValueIndex = 0;
                switch (ColumnIndex)
                {
                    case colIndex.PHONE_NUMBER_INDEX:
                        TabEscEnter_TextBox ctrlChooserTextBox = new TabEscEnter_TextBox();
                        ctrlChooserTextBox.Leave += new System.EventHandler(this.OnLeave_Value);
                        ctrlChooserTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TBKeyDownHandler);
                        m_ctrlChooser = ctrlChooserTextBox;
                        break;
                    case colIndex.TIMEOUT_INDEX:
                        // The timeout editor starts after the phone column and accepts digits
                        // only.
                        minimumValueIndex = followMeList.Columns[0].Width;
                        TabEscEnter_TextBox ctrlChooserNumericTextBox = new TabEscEnter_TextBox();
                        ctrlChooserNumericTextBox.Leave += new EventHandler(OnLeave_Value);
                        ctrlChooserNumericTextBox.KeyDown += new KeyEventHandler(this.TBKeyDownHandler);
                        ctrlChooserNumericTextBox.LimitToNumbers = true;
                        m_ctrlChooser = ctrlChooserNumericTextBox;
                        break;
                    case colIndex.PIN_INDEX:
                        minimumValueIndex = followMeList.Columns[0].Width + followMeList.Columns[1].Width;

                        TabEscEnter_ComboBox ctrlChooserComboBox = new TabEscEnter_ComboBox();
                        ctrlChooserComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                        ctrlChooserComboBox.Items.Add(YesValue);
                        ctrlChooserComboBox.Items.Add(NoValue);
                        ctrlChooserComboBox.KeyDown += new KeyEventHandler(this.TBKeyDownHandler);

                        string tmpStringValue = null;
                        // The initial selection comes from the stored part. "Yes" in any case, or
                        // the localized yes text, selects index 0, and any other value selects No.
                        if (m_pins.CurrentValueStringAtIndex(item.Index, ref tmpStringValue))
                        {
                            if (tmpStringValue.ToUpperInvariant() == "YES" || tmpStringValue == YesValue)
                            {
                                ctrlChooserComboBox.SelectedIndex = 0;
                            }
                            else
                            {
                                ctrlChooserComboBox.SelectedIndex = 1;
                            }
                        }
                        // SelectedIndexChanged is attached only after the initial selection, so
                        // opening the editor does not write a value.
                        ctrlChooserComboBox.SelectedIndexChanged += new EventHandler(OnValueSelected);
                        ctrlChooserComboBox.Leave += new EventHandler(OnLeave_Value);
                        m_ctrlChooser = ctrlChooserComboBox;
                        break;

                    case colIndex.NO_INDEX:
                    default:
                        return false;
                }
                // UpdateValue reads m_columnValue and the Tag to know which part to update.
                m_columnValue = followMeList.Columns[(int)ColumnIndex];
                m_ctrlChooser.Tag = item;
                // Sized to the column width and the row height, and placed at the row's vertical
                // position.
                m_ctrlChooser.Size = new System.Drawing.Size(followMeList.Columns[(int)ColumnIndex].Width, followMeList.GetItemRect(item.Index).Height);
                m_ctrlChooser.Location = new System.Drawing.Point(minimumValueIndex, followMeList.GetItemRect(item.Index).Y);
                m_ctrlChooser.Text = item.SubItems[(int)ColumnIndex].Text;

                if (m_ctrlChooser != null)
                {
                    // The main window is told that this control wants Escape and Return input
                    // while the editor is open.
                    item.EnsureVisible();
                    SettingsMain.MainWindow.ControlWantsEscapeAndReturnInput = true;

                    m_ctrlChooser.Enabled = true;
                    m_ctrlChooser.Name = "ctrlChooser";
                    m_ctrlChooser.Visible = true;
                    followMeList.Controls.Add(m_ctrlChooser);
                    m_ctrlChooser.Focus();
                    if (typeof(ComboBox) == m_ctrlChooser.GetType())
                    {
                        ((ComboBox)m_ctrlChooser).DroppedDown = true;
                    }
                    // The edit cell and the auto-delete flag are recorded for TBKeyDownHandler.
                    // UpdateButtons then disables the buttons while the editor is open.
                    m_editRow = item.Index;
                    m_editCol = ColumnIndex;
                    m_bAutoDeleteIfCancel = AutoDeleteIfCancel;
                    UpdateButtons();
                }
                bSuccess = true;
            }
            return bSuccess;
        }

        /// <summary>
        /// The values equal the column positions and are cast to int to index Columns and SubItems.
        /// Tab navigation steps through them by one. NO_INDEX marks no cell, such as a click past
        /// the last column.
        /// </summary>
        private enum colIndex
        {
            NO_INDEX = -1,
            PHONE_NUMBER_INDEX = 0,
            TIMEOUT_INDEX = 1,
            PIN_INDEX = 2
        }

        /// <summary>
        /// The first click on a row only records it. A click on the row already recorded opens an
        /// editor for the column under the mouse. For example, with columns of 200, 80 and 60,
        /// x=250 edits the timeout and x=350 edits nothing.
        /// </summary>
        private void OnClick_followMeList(object sender, EventArgs e)
        {
            if( followMeList.SelectedItems.Count > 0 )
            {
                ListViewItem tmpListViewItem = followMeList.SelectedItems[0];

                Point tmpPoint = followMeList.PointToClient(Control.MousePosition);

                if(tmpListViewItem != null)
                {
                    if(tmpListViewItem.Index != m_lastIndex)
                    {
                        m_lastIndex = tmpListViewItem.Index;
                    }
                    else
                    {
                        colIndex ColumnIndex;
                        if(tmpPoint.X < followMeList.Columns[0].Width)
                        {
                            ColumnIndex = colIndex.PHONE_NUMBER_INDEX;
                        }
                        else if(tmpPoint.X < followMeList.Columns[1].Width + followMeList.Columns[0].Width)
                        {
                            ColumnIndex = colIndex.TIMEOUT_INDEX;
                        }
                        else if(tmpPoint.X < followMeList.Columns[1].Width + followMeList.Columns[0].Width + followMeList.Columns[2].Width)
                        {
                            ColumnIndex = colIndex.PIN_INDEX;
                        }
                        else
                        {
                            ColumnIndex = colIndex.NO_INDEX;
                        }
                        EditFollowMe(tmpListViewItem, ColumnIndex, false);
                    }
                }
                else
                {
                    m_lastIndex = -1;
                }
            }
            else
            {
                m_lastIndex = -1;
            }
        }
        /// <summary>
        /// Copies part DataIndex of each setting into row ListViewIndex, first appending
        /// placeholder rows ("", "15", No) until that row exists. Returns false for a negative row
        /// or when any part cannot be read, and in that case the row is left unchanged.
        /// </summary>
        private bool ItemToFollowMeList( int DataIndex, int ListViewIndex )
        {
            if (ListViewIndex < 0)
            {
                return false;
            }
            bool bItemModified = false;

            while(ListViewIndex >= followMeList.Items.Count)
            {
                ListViewItem tmpListViewItem = followMeList.Items.Add("");
                tmpListViewItem.SubItems.Add("15");
                tmpListViewItem.SubItems.Add(NoValue);
            }
            if( ListViewIndex < followMeList.Items.Count )
            {
                ListViewItem tmpListViewItem = followMeList.Items[ListViewIndex];

                string tmpPhoneNumber = "";
                bItemModified = m_phoneNumbers.CurrentValueStringAtIndex(DataIndex, ref tmpPhoneNumber);
                if(bItemModified)
                {
                    string tmpTimeout = "";
                    bItemModified = m_timeouts.CurrentValueStringAtIndex(DataIndex, ref tmpTimeout);
                    if(bItemModified)
                    {
                        string tmpPin = "";
                        bItemModified = m_pins.CurrentValueStringAtIndex(DataIndex, ref tmpPin);
                        if(bItemModified)
                        {
                            tmpListViewItem.Text = tmpPhoneNumber;                 
                            tmpListViewItem.SubItems[1].Text = tmpTimeout;            
                            // "Yes" and "No" in any case are shown as the localized text. Any
                            // other stored value is shown blank.
                            if(tmpPin.ToUpperInvariant() == "YES")
                            {
                                tmpListViewItem.SubItems[2].Text = YesValue;
                            }
                            else if(tmpPin.ToUpperInvariant() == "NO")
                            {
                                tmpListViewItem.SubItems[2].Text = NoValue;
                            }
                            else
                            {
                                tmpListViewItem.SubItems[2].Text = "";
                            }
                            bItemModified = true;                 
                        }
                    }
                }
            }
            else
            {
                bItemModified = false; 
            }
            return bItemModified;
        }
        /// <summary>
        /// Swaps the selected entry with the row Direction places away, so -1 moves it up and 1
        /// moves it down. For example, selecting row 1 of 3 with -1 writes part 1 into row 0 and
        /// part 0 into row 1, then swaps the parts so the settings match the display.
        /// </summary>
        private bool BumpCurrentSelection( int Direction )
        {
            bool bSuccess = false;

            if( followMeList.SelectedItems.Count > 0 && Direction != 0 )
            {
                ListViewItem tmpCurrentlySelected = followMeList.SelectedItems[0];
                if( tmpCurrentlySelected != null )
                {
                    int swapIndex = tmpCurrentlySelected.Index + Direction;
                    int currentIndex = tmpCurrentlySelected.Index;
                    tmpCurrentlySelected = followMeList.Items[currentIndex];
                    // A swap that would leave the list does nothing and returns false.
                    if(swapIndex >= 0 && swapIndex < followMeList.Items.Count)
                    {
                        // Both rows are written from the parts before the swap. Swapping the parts
                        // first would make each row show its own data again.
                        ItemToFollowMeList(currentIndex, swapIndex);
                        ItemToFollowMeList(swapIndex, currentIndex);
                        m_phoneNumbers.SwapCurrentStringValueParts( currentIndex, swapIndex );
                        m_timeouts.SwapCurrentStringValueParts( currentIndex, swapIndex );
                        m_pins.SwapCurrentStringValueParts( currentIndex, swapIndex );
                        // The selection follows the moved entry, so repeated clicks keep moving
                        // the same entry.
                        if(tmpCurrentlySelected.Selected)
                        {
                            tmpCurrentlySelected.Selected = false;
                            followMeList.Items[swapIndex].Selected = true;   
                        }
                        UpdateButtons();  
                        FireEvents();
                        // m_lastIndex follows the moved row, so the next click on it opens an
                        // editor directly.
                        if(m_lastIndex == currentIndex)
                        {
                            m_lastIndex = swapIndex;
                        }                 
                        bSuccess = true;
                    }
                }
            }
            return bSuccess;
        }
        private void FollowMeUp_Click(object sender, System.EventArgs e)
        {
            BumpCurrentSelection(-1);
        }

        private void FollowMeDown_Click(object sender, System.EventArgs e)
        {
            BumpCurrentSelection(1);	
        }

        /// <summary>
        /// Deletes after confirmation, then selects the row that took the deleted row's place, or
        /// the new last row. For example, deleting row 2 of 3 selects row 1. Deleting the only row
        /// selects nothing.
        /// </summary>
        private void deleteFollowMe_Click(object sender, System.EventArgs e)
        {
            if( followMeList.SelectedItems.Count > 0 )
            {
                if( LocalizedMessageBox.Show( this, Localization.LoadString("DELETE_CURRENT_SELECTED_ENTRY"), 
                         Localization.LoadString("DELETE_FOLLOW_ME_ENTRY"),
                         MessageBoxButtons.YesNo) == DialogResult.Yes )
                {
                    int rowNumberSelected = followMeList.SelectedItems[0].Index;

                    DeleteFollowMeItem( rowNumberSelected );

                    if( rowNumberSelected >= followMeList.Items.Count )
                    {
                        rowNumberSelected--;
                    }

                    if( rowNumberSelected >= 0 )
                    {
                        followMeList.Items[rowNumberSelected].Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a row with an empty number, a timeout of 15 and No, adds the same defaults to the
        /// three settings, then opens the phone editor.
        /// </summary>
        private void NewFollowMe_Click(object sender, System.EventArgs e)
        {
            ListViewItem item = followMeList.Items.Add("");
            item.SubItems.Add("15");
            item.SubItems.Add(NoValue);

            // When there are no entries but the settings still report parts, part 0 is overwritten
            // instead of appended, so the new row at index 0 matches part 0.
            if(m_bNoFollowMeEntries && m_phoneNumbers.CurrentValuePartsCount > 0)
            {
                m_phoneNumbers.UpdateStringAtIndex( 0, "" );
                m_timeouts.UpdateStringAtIndex( 0, "15" );
                m_pins.UpdateStringAtIndex( 0, NoValue );
            }
            else
            {
                m_phoneNumbers.AppendStringPart( "" );
                m_timeouts.AppendStringPart( "15" );
                m_pins.AppendStringPart( NoValue );
            }

			item.EnsureVisible();
            UpdateFollowMeEntriesBlank();
            FireEvents();

            // Auto-delete is on, so pressing Escape as the first key removes the just-added row.
            EditFollowMe(item, colIndex.PHONE_NUMBER_INDEX, true);
        }
	}
}
