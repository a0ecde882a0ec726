/*
 * Shows a modal dialog that edits the values of one rule Parameter, using an input control chosen
 * by EditorMode: free text, phone number, date, time, device type, user status, local audio file,
 * or a hosted plug-in control. Callers set Mode first, then PlugIn in plug-in mode and any label
 * overrides, then call Initialize with the parameter clone, then Show. Initialize copies the
 * clone's existing values into the list box and sizes the form by hiding the panels the mode does
 * not use. In multi-value mode each Add builds a ParameterValue in HandleAdd, rejects duplicates
 * through EnableAdd, and appends it to both the parameter and the list box, which Remove keeps
 * aligned by index. In single-value mode OK clears the list and stores the current input as the
 * only value, while audio paths are checked on a one-second restartable timer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

using PELMEDEX.Windows.Forms;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Rules.UI.Interfaces;
using PELMEDEX.ThinClient.Rules.DataHelpers;
using PELMEDEX.ThinClient.Status;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Rules.UI
{
	/// <summary>
	/// Implements IRulePartEditControl, so the rule UI drives it through Initialize, Show and
	/// AllowMultipleValues; HandleAdd, EnableAdd and ClickOK are public too, so a plug-in can call
	/// back into the editor.
	/// </summary>
	internal class GenericEditor : System.Windows.Forms.Form, PELMEDEX.ThinClient.Rules.UI.Interfaces.IRulePartEditControl
	{
		private System.Windows.Forms.Panel panelBottomButtons;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.Button cancel;
		
		#region Private UI parts
		/// <summary>
		/// Set only at the end of a successful layout in Initialize; Show refuses to open the
		/// dialog while it is false.
		/// </summary>
		private bool						m_bInitialized;
		/// <summary>
		/// Form height right after InitializeComponent; UpdateUserInputControls starts from it and
		/// subtracts the heights of the panels it hides.
		/// </summary>
		private int							m_origHeight;
		#endregion

		#region private variables
		/// <summary>
		/// The clone passed to Initialize; HandleAdd, remove_Click, ok_Click and EnableAdd change
		/// its ParameterValueList directly, so none of them may run before Initialize.
		/// </summary>
		protected Parameter					m_parameter;
		/// <summary>
		/// Starts true and is overwritten from the parameter definition in Initialize, before the
		/// layout that depends on it.
		/// </summary>
		private	bool						m_bAllowMultipleValues = true;
		/// <summary>
		/// Cleared in Initialize only when the parameter already had values; UpdateButtonStates
		/// uses it to decide whether an empty list may be confirmed.
		/// </summary>
		private	bool						m_bInitialValueWasBlank = true;
		/// <summary>
		/// Width restored to the text box in multi-value, non-audio modes; the constructor sets it,
		/// so the -1 never reaches the layout.
		/// </summary>
		private int							m_origValueWidth = -1;
		#endregion

        private Panel panelGenericValue;
        private DateTimePicker dateTimeValue;
        private ComboBox comboValue;
        private Button add;
        private TextBox stringValue;
        private Label stringValueLabel;
        private Panel panelGenericValues;
        private Label stringValuesLabel;
        private Button remove;
        private ListBox genericValues;
        private Panel panelControlPlugIn;
        /// <summary>
        /// Defaults to plain strings, so an editor whose mode is never set still passes the
        /// EditorMode.None check in Initialize.
        /// </summary>
        private EditorMode m_mode = EditorMode.StraightStrings;
        private ImageList editorImages;
        private Button playLocalAudioFile;
        private Button browseLocalAudioFile;
		private PELMEDEX.ThinClient.Status.StatusCombo userStatusCombo;
		/// <summary>
		/// Created on first use and restarted on every call to StartLocalAudioFileCheck;
		/// CheckAudioFile stops it, so each burst of edits leads to a single path check.
		/// </summary>
		private System.Windows.Forms.Timer m_timer;
        /// <summary>
        /// Written once through the PlugIn property and used only when Mode is PlugIn.
        /// </summary>
        private IGenericEditorPlugIn m_plugIn;
		/// <summary>
		/// The three StraightString fields stay null unless a caller sets them, and null keeps the
		/// text chosen by the mode or the plug-in.
		/// </summary>
		private string m_StraightStringTitle;
		private string m_StraightStringValueLabel;
		private string m_StraightStringValuesLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// When set, it replaces the window title from the mode or the plug-in; it is read during
		/// Initialize, so it must be assigned before that call.
		/// </summary>
		public string StraightStringTitle
		{
			get
			{
				return m_StraightStringTitle;
			}
			set
			{
				m_StraightStringTitle = value;
			}
		}

		/// <summary>
		/// When set, it replaces the label above the single input control; like the title, it takes
		/// effect only if assigned before Initialize.
		/// </summary>
		public string StraightStringValueLabel
		{
			get
			{
				return m_StraightStringValueLabel;
			}
			set
			{
				m_StraightStringValueLabel = value;
			}
		}

		/// <summary>
		/// When set, it replaces the label of the value list, even one supplied by a plug-in
		/// through GetDisplayInfo.
		/// </summary>
		public string StraightStringValuesLabel
		{
			get
			{
				return m_StraightStringValuesLabel;
			}
			set
			{
				m_StraightStringValuesLabel = value;
			}
		}

		/// <summary>
		/// Only stores the mode; layout happens in Initialize, so changing it afterwards does not
		/// rearrange the form.
		/// </summary>
		public EditorMode Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                if (value != m_mode)
                {
                    m_mode = value;
                }
            }
        }

        /// <summary>
        /// Write-once; the value must be a Control and must supply an add button, or the setter
        /// throws and leaves no plug-in set.
        /// </summary>
        public IGenericEditorPlugIn PlugIn
        {
            get
            {
                return m_plugIn;
            }
            set
            {
                // A second assignment throws even if it passes the same object.
                if (m_plugIn == null)
                {
                    if (value is Control)
                    {
                        // The field is set before GetAddButton runs because GetAddButton reads it;
                        // GetAddButton asks the plug-in only when Mode is already PlugIn,
                        // otherwise it returns the built-in add button and the check always
                        // passes, so set Mode before PlugIn.
                        m_plugIn = value;
                        Button b = null;
                        if (!GetAddButton(ref b))
                        {
                            // Cleared so that a rejected plug-in is not left half-installed and a
                            // later assignment is still allowed.
                            m_plugIn = null;
                            string errorString = "Plug in does not have an add button defined.  It must have one ( which will normally be invisible when modifying single value parameters.";
                            TraceTopics.PersonalRules.error(errorString);
                            throw new Exception(errorString);
                        }
                    }
                    else
                    {
                        string errorString = "Plug in is not a Windows control (System.Windows.Forms.Control).  It has to be a control to work with the generic editor.";
                        TraceTopics.PersonalRules.error(errorString);
                        throw new Exception(errorString);
                    }
                }
                else
                {
                    throw new Exception("cannot change the plug in on the generic editor once it has been set.");
                }
            }
        }

        /// <summary>
        /// None is rejected by Initialize; PlugIn needs the PlugIn property; each other mode
        /// selects one of the designer controls.
        /// </summary>
        public enum EditorMode
        {
            None,
            Date,
            DeviceType,
            PlugIn,
            LocalAudioFile,
            PhoneNumber,
            StraightStrings,
            Time,
            UserStatus
        }

		/// <summary>
		/// Delays the audio path check: each call pushes the check one second past the latest call,
		/// so typing a path is not checked on every keystroke.
		/// </summary>
		protected void StartLocalAudioFileCheck()
		{
			// DesignMode keeps the designer from creating live timers.
			if (!DesignMode)
			{
				if (m_timer != null)
				{
					// Stop followed by Start restarts the full 1000 ms countdown instead of
					// keeping the time already elapsed.
					m_timer.Stop();
					m_timer.Start();
				}
				else
				{
					m_timer = new Timer();
					m_timer.Interval = 1000;
					m_timer.Tick += new EventHandler(CheckAudioFile);
					m_timer.Start();
				}
			}
		}

        /// <summary>
        /// Lays out the form for the current mode and AllowMultipleValues. The height is
        /// m_origHeight minus each hidden panel, plus or minus the plug-in's height change. It then
        /// sets labels and sizes per mode, applies caller overrides, and shows only the matching
        /// input control. It returns false with ErrorString set only when the plug-in's
        /// GetDisplayInfo throws.
        /// </summary>
        private bool UpdateUserInputControls(ref string ErrorString)
        {
			using (TraceTopics.PersonalRules.scope("UpdateUserInputControls"))
			{
				int newHeight = m_origHeight;
				if (!m_bAllowMultipleValues)
				{
					// shrink size to take out listbox
					newHeight -= panelGenericValues.Height;
					panelGenericValues.Visible = false;
				}

				// Without a plug-in, its panel is removed; e.g. an 80-pixel value panel is cut to
				// 56, so the form loses the plug-in panel height plus 24 more.
				if (m_mode != EditorMode.PlugIn)
				{
					newHeight -= panelControlPlugIn.Height;
					panelControlPlugIn.Visible = false;
					if (panelGenericValue.Height > 56)
					{
						newHeight -= (panelGenericValue.Height - 56);
						panelGenericValue.Height = 56;
					}
				}
				else
				{
					// In plug-in mode the plug-in control replaces the whole value panel,
					// including the built-in add button.
					panelGenericValue.Visible = false;
					newHeight -= panelGenericValue.Height;  // hide the generic value panel when in plug in mode
					// configure the for the plug in
					string windowTitle = null;
					string multipleValueLabel = null;
					// Default height used if the plug-in leaves the ref argument unchanged; title
					// and label stay null unless the plug-in fills them.
					int newPlugInHeight = 25;
					try
					{
						m_plugIn.GetDisplayInfo(ref windowTitle, ref multipleValueLabel, ref newPlugInHeight);
					}
					catch (System.Exception e)
					{
						TraceTopics.PersonalRules.exception(e, "Exception caught while configuring the display information.  Generic editor will continue to initialize.");
						ErrorString = string.Format(
							Localization.LoadString("EXCEPTION_THROWN_BY_PLUG_IN_CALLOUT"),
							"GetDisplayInfo",
							e.Message != null ? e.Message : "?");
						// Returning here skips the height change, the mode switch and the
						// MinimumSize assignment.
						return false;
					}
					if (windowTitle != null)
					{
						if (windowTitle.Length == 0)
						{
							TraceTopics.PersonalRules.warning("The plug in returned a blank window title string.");
						}
						this.Text = windowTitle;
					}
					if (multipleValueLabel != null)
					{
						if (multipleValueLabel.Length == 0)
						{
							TraceTopics.PersonalRules.warning("The plug in returned a blank multiple value label.");
						}
						this.stringValuesLabel.Text = multipleValueLabel;
					}
					// Heights under 25 are raised to 25 so the hosted control keeps a visible
					// area.
					if (newPlugInHeight < 25)
					{
						newPlugInHeight = 25;
						TraceTopics.PersonalRules.warning("Plug in returned a height of less than 25.  Resetting to 25 so the user has something to see (we hope!).");
					}
			
					// adjust new height
					newHeight -= panelControlPlugIn.Height;
					newHeight += newPlugInHeight;

					// add plugin to form
					Control c = (Control)m_plugIn;
					// The plug-in control fills the panel, so its own size is set by the panel
					// height chosen above.
					panelControlPlugIn.Controls.Add(c);
					c.Dock = DockStyle.Fill;
					panelControlPlugIn.Height = newPlugInHeight;
				}
                TraceTopics.PersonalRules.verbose("Setting form height to {}", newHeight);
                this.Height = newHeight;

                // Labels and title come from localized resources; StraightStrings and PlugIn have
                // no case and keep the designer or plug-in texts.
                switch (m_mode)
                {
                    case EditorMode.PhoneNumber:
                        stringValueLabel.Text = Localization.LoadString("ENTER_PHONE_NUMBER");
                        stringValuesLabel.Text = Localization.LoadString("PHONE_NUMBERS");
                        this.Text = Localization.LoadString("PHONE_NUMBER_EDITOR_TITLE");
                        break;
					case EditorMode.UserStatus:
						stringValueLabel.Text = Localization.LoadString("SELECT_USER_STATUS");
						stringValuesLabel.Text = Localization.LoadString("USER_STATUSES");
						this.Text = Localization.LoadString("USER_STATUS_EDITOR_TITLE");
						// Lists only statuses the current user can select, with no recently-used
						// entries at the top.
						userStatusCombo.ShowUnselectableStatuses = false;
						userStatusCombo.MaxMRU = 0;
						userStatusCombo.LoadStatuses(ConnManager.User, false);
						break;
                    case EditorMode.DeviceType:
                        stringValueLabel.Text = Localization.LoadString("SELECT_DEVICE_TYPE");
                        stringValuesLabel.Text = Localization.LoadString("CLIENT_TYPE");
                        this.Text = Localization.LoadString("DAY_OF_WEEK_EDITOR_TITLE");
                        // Only Desktop and WorkStation are offered; each item's stored value is
                        // the enum name, and its label comes from the resource key "DEVICE_TYPE_"
                        // plus that name.
                        foreach (DeviceType d in Enum.GetValues(typeof(DeviceType)))
                        {
                            switch (d)
                            {
                                case DeviceType.Desktop:
                                case DeviceType.WorkStation:
                                    comboValue.Items.Add(new ResourceStringWrapper("DEVICE_TYPE_" + d.ToString(), d.ToString()));
                                    break;
                            }
                        }
                        // Sorting runs before the first item is selected, so the default is the
                        // first label in sorted order.
                        comboValue.Sorted = true;
                        if (comboValue.Items.Count > 0)
                        {
                            comboValue.SelectedIndex = 0;
                        }
                        break;
                    case EditorMode.Date:
                        dateTimeValue.Format = DateTimePickerFormat.Custom;
                        dateTimeValue.CustomFormat = Localization.LoadString("DEFAULT_DATE_FORMAT");
                        stringValueLabel.Text = Localization.LoadString("ENTER_DATE");
                        stringValuesLabel.Text = Localization.LoadString("DATES");
                        this.Text = Localization.LoadString("DATE_EDITOR_TITLE");
						// adjust width
						if (!m_bAllowMultipleValues)
						{
							// With no list to show, the date or time picker alone needs only a
							// 230-pixel window.
							this.Width = 230;
						}
                        break;
                    case EditorMode.Time:
                        stringValueLabel.Text = Localization.LoadString("ENTER_TIME");
                        stringValuesLabel.Text = Localization.LoadString("TIMES");
                        this.Text = Localization.LoadString("TIME_EDITOR_TITLE");
                        dateTimeValue.Format = DateTimePickerFormat.Custom;
                        dateTimeValue.CustomFormat = Localization.LoadString("DEFAULT_TIME_FORMAT");
                        dateTimeValue.ShowUpDown = true;
						// adjust width
						if (!m_bAllowMultipleValues)
						{
							this.Width = 230;
						}
                        break;
                    case EditorMode.LocalAudioFile:
                        stringValuesLabel.Text = Localization.LoadString("AUDIO_FILES");
                        this.Text = Localization.LoadString("AUDIO_FILE");
                        stringValueLabel.Text = Localization.LoadString("ENTER_AUDIO_FILE_PATH");

                        // Play and Browse sit two pixels above the text box so they line up with
                        // it.
                        playLocalAudioFile.Top = stringValue.Top - 2;
                        browseLocalAudioFile.Top = playLocalAudioFile.Top;

                        // Right-to-left: the buttons start at the add button's left edge, and the
                        // text box takes the room from Browse to the right edge of the values
                        // label.
                        if (this.RightToLeft == RightToLeft.Yes)
                        {
                            playLocalAudioFile.Left = add.Left;
                            browseLocalAudioFile.Left = playLocalAudioFile.Right + 4;
                            stringValue.Left = browseLocalAudioFile.Right + 4;
                            stringValue.Width = stringValuesLabel.Right - (browseLocalAudioFile.Right + 4);
                        }
                        else
                        {
                            // Left-to-right: Play sits at the right end of the text box, Browse to
                            // its left, and the box ends 4 pixels before Browse; e.g. box left 10,
                            // width 200, button width 24 gives Play at 184, Browse at 156 and a
                            // box width of 142.
                            playLocalAudioFile.Left = stringValue.Left + stringValue.Width - browseLocalAudioFile.Width - 2;
                            browseLocalAudioFile.Left = playLocalAudioFile.Left - browseLocalAudioFile.Width - 4;
                            stringValue.Width = browseLocalAudioFile.Left - 4 - stringValue.Left;
                        }


						// adjust width
						if (!m_bAllowMultipleValues)
						{
							int width;
							if (this.RightToLeft == RightToLeft.Yes)
							{
								width = add.Left - playLocalAudioFile.Left;
							}
							else
							{
								width = add.Right - playLocalAudioFile.Right;
							}
							if (width > 0)
							{
								if (this.RightToLeft != RightToLeft.Yes)
								{
									playLocalAudioFile.Left = playLocalAudioFile.Left + width;
									browseLocalAudioFile.Left = browseLocalAudioFile.Left + width;
								}
								stringValue.Width = stringValue.Width + width;
							}
						}

                        break;
                }

				//if titles or value labels were set by the caller and we had already configured them above, then set the label
				//to the string value
				if (m_StraightStringTitle != null)
				{
					this.Text = m_StraightStringTitle;
				}
				if (m_StraightStringValueLabel != null)
				{
					this.stringValueLabel.Text = m_StraightStringValueLabel;
				}
				if (m_StraightStringValuesLabel != null)
				{
					this.stringValuesLabel.Text = m_StraightStringValuesLabel;
				}

				// At most one input control is visible; in PlugIn mode the whole value panel is
				// hidden anyway.
				stringValue.Visible = (m_mode == EditorMode.StraightStrings ||
										m_mode == EditorMode.PhoneNumber ||
										m_mode == EditorMode.LocalAudioFile);
				comboValue.Visible = (m_mode == EditorMode.DeviceType);
				dateTimeValue.Visible = (m_mode == EditorMode.Time || m_mode == EditorMode.Date);
				userStatusCombo.Visible = (m_mode == EditorMode.UserStatus);

				browseLocalAudioFile.Visible = (m_mode == EditorMode.LocalAudioFile);
				playLocalAudioFile.Visible = (m_mode == EditorMode.LocalAudioFile);

				// Outside audio mode: multi-value mode restores the cached width, single-value
				// mode stretches the box over the hidden add button's area; in right-to-left
				// layout the left edge moves to the add button while the right edge stays.
				if (m_mode != EditorMode.LocalAudioFile)
				{
					if (m_bAllowMultipleValues)
					{
						stringValue.Width = m_origValueWidth;
					}
					else
					{
						if (this.RightToLeft == RightToLeft.Yes)
						{
							stringValue.Width = stringValue.Right - add.Left;
							stringValue.Left = add.Left;
						}
						else
						{
							stringValue.Width = add.Right - stringValue.Left;
						}
					}
				}

                // In single-value mode there is no Add: ok_Click turns the current input into the
                // only value.
                add.Visible = m_bAllowMultipleValues;
                add.Enabled = m_bAllowMultipleValues;

                // make the combos and date pickers the same width as the string value text box
                comboValue.Width = stringValue.Width;
				// The status combo copies the text box's final width and position, so its layout
				// follows whatever the branches above did to the box.
				userStatusCombo.Width = stringValue.Width;
				comboValue.Location = stringValue.Location;
				if (this.RightToLeft == RightToLeft.Yes)
				{
					// In right-to-left layout the date picker takes the add button's position
					// instead of the text box's.
					dateTimeValue.Location = add.Location;
					dateTimeValue.Width = stringValue.Width;
				}
				else
				{
					dateTimeValue.Location = stringValue.Location;
					dateTimeValue.Width = stringValue.Width;
				}
				userStatusCombo.Location = stringValue.Location;
			}
			// Sits outside the trace scope but still runs only on the success path; the laid-out
			// size becomes the smallest size the user can resize to.
			this.MinimumSize = this.Size;
			return true;
		}

        /// <summary>
        /// Builds the designer controls and captures their sizes before any mode layout changes
        /// them, then loads the Play icon from an embedded resource stream.
        /// </summary>
        public GenericEditor()
        {
			using (TraceTopics.PersonalRules.scope("GenericEditor contructor"))
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
				Icon = RulesMain.PersonalRulesIcon;

				TraceTopics.PersonalRules.note("Configuring controls on form.");

				//
				// Cached UI information
				//
				m_origHeight = this.Height;
				// Taken from the values label, not the text box; UpdateUserInputControls gives
				// this width to the text box in multi-value mode.
				m_origValueWidth = stringValuesLabel.Width;

				// Each change of the date or time re-runs the duplicate check that enables Add.
				dateTimeValue.ValueChanged += new EventHandler(dateTimeValue_ValueChanged); // used to enable/disable the add button

				// Mode is still the default here, so the built-in add button's state decides the
				// initial Enter key target.
				UpdateAcceptButton();

				Assembly asmb = Assembly.GetExecutingAssembly();
				if (asmb != null)
				{
					// The icon is appended, so the last index in the image list is the one that
					// was just added.
					editorImages.Images.Add(new Icon(asmb.GetManifestResourceStream("PELMEDEX.ThinClient.Rules.res.Play16.ico")));
					playLocalAudioFile.ImageIndex = editorImages.Images.Count - 1;
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericEditor));
            this.panelBottomButtons = new System.Windows.Forms.Panel();
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.panelControlPlugIn = new System.Windows.Forms.Panel();
            this.panelGenericValue = new System.Windows.Forms.Panel();
            this.userStatusCombo = new PELMEDEX.ThinClient.Status.StatusCombo();
            this.playLocalAudioFile = new System.Windows.Forms.Button();
            this.editorImages = new System.Windows.Forms.ImageList(this.components);
            this.browseLocalAudioFile = new System.Windows.Forms.Button();
            this.dateTimeValue = new System.Windows.Forms.DateTimePicker();
            this.comboValue = new System.Windows.Forms.ComboBox();
            this.add = new System.Windows.Forms.Button();
            this.stringValue = new System.Windows.Forms.TextBox();
            this.stringValueLabel = new System.Windows.Forms.Label();
            this.panelGenericValues = new System.Windows.Forms.Panel();
            this.stringValuesLabel = new System.Windows.Forms.Label();
            this.remove = new System.Windows.Forms.Button();
            this.genericValues = new System.Windows.Forms.ListBox();
            this.panelBottomButtons.SuspendLayout();
            this.panelGenericValue.SuspendLayout();
            this.panelGenericValues.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottomButtons
            // 
            this.panelBottomButtons.Controls.Add(this.ok);
            this.panelBottomButtons.Controls.Add(this.cancel);
            resources.ApplyResources(this.panelBottomButtons, "panelBottomButtons");
            this.panelBottomButtons.Name = "panelBottomButtons";
            // 
            // ok
            // 
            resources.ApplyResources(this.ok, "ok");
            this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok.Name = "ok";
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // cancel
            // 
            resources.ApplyResources(this.cancel, "cancel");
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Name = "cancel";
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // panelControlPlugIn
            // 
            resources.ApplyResources(this.panelControlPlugIn, "panelControlPlugIn");
            this.panelControlPlugIn.Name = "panelControlPlugIn";
            // 
            // panelGenericValue
            // 
            this.panelGenericValue.Controls.Add(this.userStatusCombo);
            this.panelGenericValue.Controls.Add(this.playLocalAudioFile);
            this.panelGenericValue.Controls.Add(this.browseLocalAudioFile);
            this.panelGenericValue.Controls.Add(this.dateTimeValue);
            this.panelGenericValue.Controls.Add(this.comboValue);
            this.panelGenericValue.Controls.Add(this.add);
            this.panelGenericValue.Controls.Add(this.stringValue);
            this.panelGenericValue.Controls.Add(this.stringValueLabel);
            resources.ApplyResources(this.panelGenericValue, "panelGenericValue");
            this.panelGenericValue.Name = "panelGenericValue";
            // 
            // userStatusCombo
            // 
            resources.ApplyResources(this.userStatusCombo, "userStatusCombo");
            this.userStatusCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.userStatusCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.userStatusCombo.InInvalidState = false;
            this.userStatusCombo.MaxMRU = 3;
            this.userStatusCombo.MRUTimerInterval = 2000;
            this.userStatusCombo.Name = "userStatusCombo";
            this.userStatusCombo.ShowAvailableStatuses = true;
            this.userStatusCombo.ShowDoNotDisturbStatuses = true;
            this.userStatusCombo.ShowUnselectableStatuses = false;
            this.userStatusCombo.SelectedIndexChanged += new System.EventHandler(this.userStatusCombo_SelectedIndexChanged);
            // 
            // playLocalAudioFile
            // 
            this.playLocalAudioFile.ImageList = this.editorImages;
            resources.ApplyResources(this.playLocalAudioFile, "playLocalAudioFile");
            this.playLocalAudioFile.Name = "playLocalAudioFile";
            this.playLocalAudioFile.Click += new System.EventHandler(this.playLocalAudioFile_Click);
            // 
            // editorImages
            // 
            this.editorImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.editorImages, "editorImages");
            this.editorImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // browseLocalAudioFile
            // 
            resources.ApplyResources(this.browseLocalAudioFile, "browseLocalAudioFile");
            this.browseLocalAudioFile.Name = "browseLocalAudioFile";
            this.browseLocalAudioFile.Click += new System.EventHandler(this.browseLocalAudioFile_Click);
            // 
            // dateTimeValue
            // 
            resources.ApplyResources(this.dateTimeValue, "dateTimeValue");
            this.dateTimeValue.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimeValue.Name = "dateTimeValue";
            // 
            // comboValue
            // 
            resources.ApplyResources(this.comboValue, "comboValue");
            this.comboValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboValue.Name = "comboValue";
            this.comboValue.SelectedIndexChanged += new System.EventHandler(this.comboValue_SelectedIndexChanged);
            // 
            // add
            // 
            resources.ApplyResources(this.add, "add");
            this.add.Name = "add";
            this.add.Click += new System.EventHandler(this.add_Click);
            // 
            // stringValue
            // 
            resources.ApplyResources(this.stringValue, "stringValue");
            this.stringValue.Name = "stringValue";
            this.stringValue.TextChanged += new System.EventHandler(this.stringValue_TextChanged);
            // 
            // stringValueLabel
            // 
            resources.ApplyResources(this.stringValueLabel, "stringValueLabel");
            this.stringValueLabel.Name = "stringValueLabel";
            // 
            // panelGenericValues
            // 
            this.panelGenericValues.Controls.Add(this.stringValuesLabel);
            this.panelGenericValues.Controls.Add(this.remove);
            this.panelGenericValues.Controls.Add(this.genericValues);
            resources.ApplyResources(this.panelGenericValues, "panelGenericValues");
            this.panelGenericValues.Name = "panelGenericValues";
            // 
            // stringValuesLabel
            // 
            resources.ApplyResources(this.stringValuesLabel, "stringValuesLabel");
            this.stringValuesLabel.Name = "stringValuesLabel";
            // 
            // remove
            // 
            resources.ApplyResources(this.remove, "remove");
            this.remove.Name = "remove";
            this.remove.Click += new System.EventHandler(this.remove_Click);
            // 
            // genericValues
            // 
            resources.ApplyResources(this.genericValues, "genericValues");
            this.genericValues.Name = "genericValues";
            this.genericValues.SelectedIndexChanged += new System.EventHandler(this.genericValues_SelectedIndexChanged);
            // 
            // GenericEditor
            // 
            this.AcceptButton = this.remove;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancel;
            this.Controls.Add(this.panelGenericValues);
            this.Controls.Add(this.panelGenericValue);
            this.Controls.Add(this.panelControlPlugIn);
            this.Controls.Add(this.panelBottomButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GenericEditor";
            this.panelBottomButtons.ResumeLayout(false);
            this.panelGenericValue.ResumeLayout(false);
            this.panelGenericValue.PerformLayout();
            this.panelGenericValues.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Validates an audio path and updates the editor to match. Play is enabled only for a
		/// non-empty path of an existing file. Add is enabled only when that path is also not
		/// already in the list, compared by display string. The path is then written back into the
		/// text box.
		/// </summary>
		public void UpdateLocalAudioFilePath(string AudioFilePath)
		{
			bool enablePlaySound = false;

			using (TraceTopics.PersonalRules.scope("UpdateLocalAudioFilePath"))
			{
				// A null path is treated as empty, which disables both Play and Add.
				if (AudioFilePath == null)
				{
					AudioFilePath = "";
				}
				else if (AudioFilePath.Length > 0)
				{
					enablePlaySound = File.Exists(AudioFilePath);
				}
				TraceTopics.PersonalRules.note("Audio file path '{}', EnablePlaySound set to {}", AudioFilePath, enablePlaySound);
			
				playLocalAudioFile.Enabled = enablePlaySound;
				if (AudioFilePath.Length == 0 || !enablePlaySound)
				{
					add.Enabled = false;
				}
				else
				{
					// EnableAdd with UpdateUI set also moves the Enter key target; the disabled
					// branch above leaves the target unchanged.
					EnableAdd(AudioFilePath, true, true);
				}
				stringValue.Text = AudioFilePath;
			}
		}
		#region IRulePartEditControl Members

        /// <summary>
        /// Reflects the parameter definition once Initialize has run; before that it reports the
        /// default true.
        /// </summary>
        public bool AllowMultipleValues
        {
            get
            {
                return m_bAllowMultipleValues;
            }
        }

		/// <summary>
		/// Prepares the editor for one parameter. It returns false with ErrorString set for a null
		/// clone, EditorMode.None, or a plug-in whose Initialize returns false. If the layout step
		/// fails, the method still returns true, but m_bInitialized stays false, so Show declines
		/// to open the dialog. On success it loads the existing values, sets button states and
		/// gives focus to the mode's input.
		/// </summary>
		public bool Initialize(Rule RuleToEdit, EditPart PartToEdit, int ParameterIndex, Parameter ParameterClone, ref string ErrorString)
		{
			using (TraceTopics.PersonalRules.scope("Initialize"))
			{
				if (ParameterClone == null)
				{
					TraceTopics.PersonalRules.error("null parameter clone passed in.  Nothing to edit.");
					ErrorString = Localization.LoadString("NULL_PARAMETER_CLONE_PASSED_IN");
					return false;
				}
				TraceTopics.PersonalRules.verbose("editing parameter '{}'", ParameterClone.Def.Label);

				if (m_mode == EditorMode.None)
				{
					TraceTopics.PersonalRules.error("An editor mode has not been set up.  It is currently set to EditorMode.None which means we don't know how to edit the parameter value.");
					ErrorString = Localization.LoadString("GENERIC_EDITOR_MODE_NOT_SET");
					return false;
				}

				m_parameter = ParameterClone;
				// Must be read before UpdateUserInputControls, which hides or shows the list based
				// on it.
				m_bAllowMultipleValues = ParameterClone.Def.AllowMultipleValues;
                TraceTopics.PersonalRules.note("Configuring generic editor for {} value editing.", m_bAllowMultipleValues ? "multiple" : "single");
                if (m_mode == EditorMode.PlugIn)
                {
                    try
                    {
                        // The plug-in is initialized before layout so GetDisplayInfo can report
                        // its title and height; if it throws, the exception is only logged and
                        // initialization continues.
                        if (!m_plugIn.Initialize(this, ref ErrorString))
                        {
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        TraceTopics.PersonalRules.exception(e, "Error initializing plug in for generic editor.");
                    }
                }

				if (this.UpdateUserInputControls(ref ErrorString))
				{
					TraceTopics.PersonalRules.note("Adding {} values to genericValues list.", (m_parameter.AllParameterValues != null)? m_parameter.AllParameterValues.Length : 0);
					if (m_parameter.AllParameterValues != null)
					{
						for (int i = 0; i < m_parameter.AllParameterValues.Length; i++)
						{
							// The list box holds the same ParameterValue objects in array order;
							// remove_Click deletes the same index from ParameterValueList, so the
							// two orders must match.
							genericValues.Items.Add(m_parameter.AllParameterValues[i]);
						}
						if (genericValues.Items.Count > 0)
						{
							// Selecting the first item raises genericValues_SelectedIndexChanged,
							// which loads that value into the input control.
							genericValues.SelectedIndex = 0;
						}
					}

					if (genericValues.Items.Count > 0)
					{
						m_bInitialValueWasBlank = false;
					}

					UpdateButtonStates();
					TraceTopics.PersonalRules.note("Configuring editor for mode {}", m_mode);
					switch (m_mode)
					{
						case GenericEditor.EditorMode.PhoneNumber:
						case GenericEditor.EditorMode.StraightStrings:
							stringValue.Focus();
							stringValue.SelectAll();
							// The handlers are called directly with null arguments just to
							// recompute the Add and Enter key state for the current input.
							stringValue_TextChanged(null, null);
							break;
                        case EditorMode.PlugIn:
                            try
                            {
                                m_plugIn.SetInitialFocus();
                            }
                            catch (System.Exception e)
                            {
                                TraceTopics.PersonalRules.exception(e, "Exception caught while trying to set the initial focus for the plug in.");
                            }
                            break;
						case GenericEditor.EditorMode.Date:
						case GenericEditor.EditorMode.Time:
							dateTimeValue.Focus();
							break;
						case EditorMode.UserStatus:
							userStatusCombo.Focus();
							userStatusCombo_SelectedIndexChanged(null, null);
							break;
                        case GenericEditor.EditorMode.DeviceType:
                            comboValue.Focus();
                            comboValue_SelectedIndexChanged(null, null);
                            break;
                        case GenericEditor.EditorMode.LocalAudioFile:
                            browseLocalAudioFile.Focus();
                            // An empty path disables Play; otherwise the timed check later
                            // validates the path and sets Play and Add.
                            if (stringValue.Text.Length == 0)
                            {
                                playLocalAudioFile.Enabled = false;
                            }
                            else
                            {
                                StartLocalAudioFileCheck();
                            }
                            break;
					}

					m_bInitialized = true;
					this.UpdateAcceptButton();
				}
			}
			TraceTopics.PersonalRules.note("Editor successfully initialized.");
			return true;
		}

		/// <summary>
		/// OK is disabled only in multi-value mode when the parameter started empty and the list is
		/// still empty. A parameter that arrived with values keeps OK enabled even after all of
		/// them are removed, so the user can clear it.
		/// </summary>
		private void UpdateButtonStates()
		{
			if (m_bAllowMultipleValues &&
				m_bInitialValueWasBlank &&
				genericValues.Items.Count == 0)
			{
				ok.Enabled = false;
			}
			else
			{
				ok.Enabled = true;
			}
		}

		/// <summary>
		/// Shows the editor modally, centred on Parent. It returns Cancel without showing anything
		/// if Initialize did not finish, or if ShowDialog throws.
		/// </summary>
		public DialogResult Show(Control Parent)
		{
			DialogResult dr = DialogResult.None;

			using (TraceTopics.PersonalRules.scope("Show GenericEditor"))
			{
				if (!m_bInitialized)
				{
					TraceTopics.PersonalRules.error("Not showing generic editor because editor has not been initialized.");
					LocalizedMessageBox.Show(this, Localization.LoadString("EDITOR_NOT_INITIALIZED"), RulesMain.MessageBoxTitle);
					dr = DialogResult.Cancel;
				}
				else
				{
					this.StartPosition = FormStartPosition.CenterParent;
					try
					{
						dr = this.ShowDialog(Parent);
					}
					catch (Exception e)
					{
						TraceTopics.PersonalRules.exception(e, "Exception caught while showing the dialog.  Returning Cancel.");
						LocalizedMessageBox.Show(this, Localization.LoadString("EXCEPTION_CAUGHT_DISPLAYING_EDITOR"), RulesMain.MessageBoxTitle);
						dr = DialogResult.Cancel;
					}
					TraceTopics.PersonalRules.note("Returning DialogResult of {}", dr);
				}
			}
			return dr;
		}

        #endregion

        /// <summary>
        /// Keeps the input controls in step with the list selection. A selected value is loaded
        /// into the matching control, or handed to the plug-in. With no selection, the controls'
        /// own handlers re-run so Add reflects the current input. Remove is enabled only while
        /// something is selected.
        /// </summary>
        private void genericValues_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (genericValues.SelectedIndex == -1)
            {
                if (m_mode == EditorMode.PlugIn)
                {
                    try
                    {
                        m_plugIn.ConfigureForParameterValue(null);
                    }
                    catch (System.Exception ex)
                    {
                        TraceTopics.PersonalRules.exception(ex, "Plug in threw an exception while trying to configure for a parameter value of null.");
                    }
                }
                else
                {
                    if (stringValue.Visible)
                    {
                        stringValue_TextChanged(null, null);
                    }
                    if (comboValue.Visible)
                    {
                        comboValue_SelectedIndexChanged(null, null);
                    }
                    if (dateTimeValue.Visible)
                    {
                        // Resetting the picker raises ValueChanged, which re-runs the duplicate
                        // check for the new date or time.
                        dateTimeValue.Value = DateTime.Now;
                    }
                    if (userStatusCombo.Visible)
                    {
                        userStatusCombo_SelectedIndexChanged(null, null);
                    }
                }
            }
            else
            {
                // The text box receives the display string in every mode, even when it is hidden.
                stringValue.Text = genericValues.SelectedItem.ToString();

                // The cast holds because only Initialize and HandleAdd add items, and both add
                // ParameterValue objects.
                ParameterValue pv = (ParameterValue)genericValues.SelectedItem;

                switch (m_mode)
                {
                    case EditorMode.UserStatus:
                        for (int i = 0; i < userStatusCombo.Items.Count; i++)
                        {
                            if (userStatusCombo.Items[i] is StatusCombo.StatusItem &&
								((StatusCombo.StatusItem)userStatusCombo.Items[i]).Status.Id == pv.Value)
                            {
	                            userStatusCombo.SelectedIndex = i;
                                break;
                            }
                        }
                        break;

                    case EditorMode.DeviceType:
                        for (int i = 0; i < comboValue.Items.Count; i++)
                        {
                            if (comboValue.Items[i] is ResourceStringWrapper &&
                                ((ResourceStringWrapper)comboValue.Items[i]).Value == pv.Value)
                            {
                                comboValue.SelectedIndex = i;
                                break;
                            }
                        }
                        break;

                    case EditorMode.Date:
                        string date = pv.Value;
                        // date should be 8 characters of yyyyMMdd
                        if (date.Length == 8)
                        {
                            // get year
                            dateTimeValue.Value = new DateTime(Convert.ToInt32(date.Substring(0, 4)),
                                Convert.ToInt32(date.Substring(4, 2)),
                                Convert.ToInt32(date.Substring(6, 2)));
                        }
                        break;

                    case EditorMode.Time:
                        string time = pv.Value;
                        // time should be 6 characters HHmmss
                        if (time.Length == 6)
                        {
                            // Only the time of day matters; e.g. a value of 093015 shows 09:30:15
                            // on the fixed date.
                            dateTimeValue.Value = new DateTime(2001, 1, 8, // get any date
                                Convert.ToInt32(time.Substring(0, 2)),
                                Convert.ToInt32(time.Substring(2, 2)),
                                Convert.ToInt32(time.Substring(4, 2)));

                        }
                        break;

                    case EditorMode.PlugIn:
                        try
                        {
                            m_plugIn.ConfigureForParameterValue(pv);
                        }
                        catch (System.Exception ex)
                        {
                            TraceTopics.PersonalRules.exception(ex, "Plug in threw an exception while trying to configure for a parameter value.");
                        }
                        break;

                    case EditorMode.LocalAudioFile:
                        stringValue.Text = genericValues.SelectedItem.ToString();
                        break;

                }
            }
            remove.Enabled = (genericValues.SelectedIndex != -1);

            UpdateAcceptButton();
            return;
        }

        /// <summary>
        /// In text and phone modes with a list, Add is enabled for non-empty text that does not
        /// match any display string already listed. Single-value mode does nothing, because Add is
        /// hidden there. In audio mode each edit restarts the one-second path check.
        /// </summary>
        private void stringValue_TextChanged(object sender, System.EventArgs e)
        {
			switch (m_mode)
            {
                case EditorMode.PhoneNumber:
                case EditorMode.StraightStrings:
                    if (m_bAllowMultipleValues)
                    {
                        if (stringValue.Text.Length > 0)
                        {
                            EnableAdd(stringValue.Text, true, true);
                        }
                        else
                        {
                            add.Enabled = false;
                            UpdateAcceptButton();
                        }
                    }
                    break;
                case EditorMode.LocalAudioFile:
                    StartLocalAudioFileCheck();
                    break;
            }
        }

        /// <summary>
        /// The base implementation leaves ParmValue unchanged; derived editors may override it.
        /// </summary>
        protected virtual void GetDisplayString(ref string ParmValue)
        {
            return;
        }

        /// <summary>
        /// Runs the OK logic only when the OK button is enabled, and reports whether it did.
        /// </summary>
        public bool ClickOK()
        {
            if (ok.Enabled)
            {
                this.ok_Click(null, null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a ParameterValue from the active input for the current mode. It returns null and
        /// shows a message when nothing could be built, and returns null silently when the stored
        /// value is already in the list. On success the value is tied to the parameter definition
        /// and appended to both the parameter and the list box, and the add button is disabled
        /// because the value is now a duplicate.
        /// </summary>
        public ParameterValue HandleAdd()
        {
            ParameterValue pv = null;

            try
            {
                switch (m_mode)
                {
                    case EditorMode.PhoneNumber:
                        PhoneNumberInfo[] info;
                        // The connection normalizes the typed number; the normalized form is
                        // stored and the display number becomes the label, falling back to the
                        // normalized form when the display number is empty.
                        if (ConnManager.Connection.QueryNumberDetails(new string[] { stringValue.Text }, out info) &&
                            info.GetLength(0) > 0)
                        {
                            // If the query fails or returns no entries, pv stays null and the
                            // "nothing to add" message is shown.
                            pv = new ParameterValue(info[0].NormalizedNumber, new ExtendedProperty("ToString", info[0].DisplayNumber.Length > 0 ? info[0].DisplayNumber : info[0].NormalizedNumber));
                        }
                        break;

                    case EditorMode.UserStatus:
                        try
                        {
                            if (userStatusCombo.SelectedItem is StatusCombo.StatusItem)
                            {
                                StatusCombo.StatusItem si = (StatusCombo.StatusItem)userStatusCombo.SelectedItem;
                                // Stores the status Id and uses the status message text as the
                                // label.
                                pv = new ParameterValue(si.Status.Id, new ExtendedProperty("ToString", si.Status.MessageText));
                            }
                        }
                        catch (System.Exception e)
                        {
                            TraceTopics.PersonalRules.exception(e, "Exception caught while adding user status.");
                        }
                        break;

                    case EditorMode.LocalAudioFile:
                    case EditorMode.StraightStrings:
                        pv = new ParameterValue(stringValue.Text);
                        break;

                    case EditorMode.DeviceType:
                        if (comboValue.SelectedItem is ResourceStringWrapper)
                        {
                            ResourceStringWrapper rsw = (ResourceStringWrapper)comboValue.SelectedItem;
                            pv = new ParameterValue(rsw.Value, new ExtendedProperty("ToString", rsw.Label));
                        }
                        break;

                    case EditorMode.Date:
                        DateTime date = dateTimeValue.Value;
                        // The stored form is always yyyyMMdd, which
                        // genericValues_SelectedIndexChanged parses back; only the label uses the
                        // localized format.
                        pv = new ParameterValue(date.ToString("yyyyMMdd"), new ExtendedProperty("ToString", dateTimeValue.Value.ToString(Localization.LoadString("DEFAULT_DATE_FORMAT"))));
                        break;

                    case EditorMode.Time:
                        DateTime time = dateTimeValue.Value;
                        // Stored as 24-hour HHmmss, matching the six-character parse when the
                        // value is selected again.
                        pv = new ParameterValue(time.ToString("HHmmss"), new ExtendedProperty("ToString", dateTimeValue.Value.ToString(Localization.LoadString("DEFAULT_TIME_FORMAT"))));
                        break;

                    case EditorMode.PlugIn:
                        try
                        {
                            pv = m_plugIn.GetNewParameterValueForCurrentItem();
                        }
                        catch (System.Exception e)
                        {
                            TraceTopics.PersonalRules.exception(e, "Exception thrown while trying to get new parameter value item.");
                        }
                        break;
                }
            }
            catch (System.Exception e)
            {
                // Catches failures from any mode, such as the phone query, so the caller only sees
                // a null result.
                TraceTopics.PersonalRules.exception(e, "Exception caught while adding value item.  The mode is {}", m_mode);
            }

            if (pv == null)
            {
                LocalizedMessageBox.Show(this, Localization.LoadString("NO_STRING_TO_ADD"), RulesMain.MessageBoxTitle);
            }
            else
            {
                // This duplicate check compares stored values rather than labels and does not
                // touch the UI; a duplicate makes HandleAdd return null.
                if (EnableAdd(pv.Value, false, false))
                {
                    pv.UpdateDef(m_parameter.Def);
                    m_parameter.ParameterValueList.Add(pv);

                    genericValues.Items.Add(pv);
                    Button b = null;
                    if (GetAddButton(ref b))
                    {
                        b.Enabled = false;
                    }
                    UpdateButtonStates();
                }
                else
                {
                    pv = null;
                }
            }
            UpdateAcceptButton();
            return pv;
        }

        /// <summary>
        /// Add stays enabled only when HandleAdd returned null; after a successful add, focus goes
        /// back to the text box with its text selected.
        /// </summary>
        private void add_Click(object sender, System.EventArgs e)
        {
            add.Enabled = (HandleAdd() == null);
            if (!add.Enabled) { stringValue.Focus(); stringValue.SelectAll(); } // Windows moves the focus on from the disabled button to the box, its text selected; Mono leaves both where they were
        }

        /// <summary>
        /// Commits the edit and closes the dialog. In multi-value mode the values are already in
        /// ParameterValueList, so it only closes with OK. In single-value mode it clears the list
        /// and stores the current input as the single value, or an empty array when there is no
        /// input. Setting DialogResult to None and returning keeps the dialog open.
        /// </summary>
        private void ok_Click(object sender, System.EventArgs e)
        {
			using (TraceTopics.PersonalRules.scope("ok_Click"))
			{
				if (false == AllowMultipleValues)
				{
					// clear out any existing paramater values so they don't interfere
					m_parameter.ParameterValueList.Clear();
					// If there is something in the text area, then consider that the parameter information.
					bool addParm = false;
					switch (m_mode)
					{
						case EditorMode.LocalAudioFile:
							// A path that does not exist needs user confirmation; any answer but
							// Yes keeps the dialog open.
							if (!File.Exists(this.stringValue.Text))
							{
								if (LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("CONFIRM_AUDIO_FILE"), this.stringValue.Text), this.Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
								{
									DialogResult = DialogResult.None;
									return;
								}
							}
							// A confirmed path is stored even if the file does not exist, as long
							// as the text is not empty.
							addParm = this.stringValue.Text.Length > 0;
							break;
                        case EditorMode.PhoneNumber:
                        case EditorMode.StraightStrings:
                            addParm = this.stringValue.Text.Length > 0;
                            break;
						case EditorMode.UserStatus:
							addParm = userStatusCombo.SelectedIndex != -1;
							break;
                        case EditorMode.DeviceType:
                            addParm = (comboValue.SelectedIndex != -1);
                            break;
                        case EditorMode.Date:
                        case EditorMode.Time:
                            // A picker always holds a value, so date and time modes always store
                            // one.
                            addParm = true;
                            break;
                        case EditorMode.PlugIn:
                            try
                            {
                                // If the plug-in throws, addParm stays false and the parameter
                                // ends up with no values.
                                addParm = m_plugIn.IsCurrentItemValid();
                            }
                            catch (System.Exception ex)
                            {
                                TraceTopics.PersonalRules.exception(ex, "Plug in threw exception when being asked if current item is valid.  Assuming item is not valid.");
                            }
                            break;
					}
					if (addParm)
					{
						// When the add fails or is a duplicate, the result is reset to None before
						// returning, and the dialog stays open.
						if (null == HandleAdd())
						{
							DialogResult = DialogResult.None;
							return;
						}
					}
					else
					{
						m_parameter.ParameterValues = new ParameterValue[0];
					}
				}

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

        /// <summary>
        /// Closes with Cancel; values already added or removed on the clone are not rolled back
        /// here.
        /// </summary>
        private void cancel_Click(object sender, System.EventArgs e)
        {
			using (TraceTopics.PersonalRules.scope("cancel_Click"))
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

        /// <summary>
        /// Deletes the selected value from ParameterValueList and from the list box at the same
        /// index. The selection then moves to the item that took its place, or to the new last
        /// item; e.g. removing index 2 of three items selects index 1. The new selection reloads
        /// the input controls through genericValues_SelectedIndexChanged.
        /// </summary>
        private void remove_Click(object sender, System.EventArgs e)
        {
			using (TraceTopics.PersonalRules.scope("remove_Click"))
			{
				if (genericValues.SelectedItem != null)
				{
					int currIdx = genericValues.SelectedIndex;
					m_parameter.ParameterValueList.RemoveAt(currIdx);

					genericValues.Items.RemoveAt(currIdx);
					// May disable OK again when the parameter started empty and the list is now
					// empty.
					UpdateButtonStates();
					if (genericValues.Items.Count > 0)
					{
						if (currIdx >= genericValues.Items.Count)
						{
							genericValues.SelectedIndex = currIdx - 1;
						}
						else
						{
							genericValues.SelectedIndex = currIdx;
						}
					}
				}
			}
		}

        /// <summary>
        /// For device types the check compares stored enum names, not labels; with no selection Add
        /// is disabled.
        /// </summary>
        private void comboValue_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (comboValue.SelectedIndex != -1)
            {
                if (comboValue.SelectedItem is ResourceStringWrapper)
                {
                    EnableAdd(((ResourceStringWrapper)comboValue.SelectedItem).Value, false, true);
                }
            }
            else
            {
                add.Enabled = false;
            }
        }

        /// <summary>
        /// Decides whether ValueToCheck can be added and returns the answer. With CheckParmLabel it
        /// compares against each existing value's display string, otherwise against its stored
        /// Value. A null value is never addable. With UpdateUI the answer is applied to the current
        /// add button and the Enter key target is refreshed. Phone text is compared by label
        /// because HandleAdd stores the normalized number but labels it with the display number.
        /// </summary>
        public bool EnableAdd(string ValueToCheck, bool CheckParmLabel, bool UpdateUI)
        {
            bool enableAdd = true;
            if (null != ValueToCheck)
            {
				foreach (ParameterValue p in m_parameter.ParameterValueList)
				{
					if (CheckParmLabel)
					{
						if (p.ToString() == ValueToCheck)
						{
							enableAdd = false;
							break;
						}
					}
					else
					{
						if (p.Value == ValueToCheck)
						{
							enableAdd = false;
							break;
						}
					}
				}
            }
			else
			{
				enableAdd = false;
			}
			if (UpdateUI)
			{
				Button b = null;
				if (GetAddButton(ref b))
				{
					b.Enabled = enableAdd;
				}
				UpdateAcceptButton();
			}
            return enableAdd;
        }

        /// <summary>
        /// Gives the built-in add button in every mode except PlugIn. In PlugIn mode it asks the
        /// plug-in, and returns false when the plug-in returns null or throws.
        /// </summary>
        private bool GetAddButton(ref Button AddButton)
        {
            if (m_mode != EditorMode.PlugIn)
            {
                AddButton = add;
                return true;
            }
            try
            {
                AddButton = m_plugIn.AddButton();
                return AddButton != null;
            }
            catch (System.Exception e)
            {
                TraceTopics.PersonalRules.exception(e, "Exception thrown when getting the add button from the plug in.");
            }
            return false;
        }
        #region callbacks

        /// <summary>
        /// Timer callback for the delayed audio path check. The path check runs on the UI thread,
        /// marshalled there with BeginInvoke when needed. Stopping the timer makes each
        /// StartLocalAudioFileCheck produce at most one check.
        /// </summary>
        private void CheckAudioFile(object state, EventArgs e)
        {
            if (!IsDisposed && !Disposing)
            {
                if (InvokeRequired == true)
                {
                    EventHandler handler = new EventHandler(this.CheckAudioFile);
                    object[] args = new object[] { state, e };
                    this.BeginInvoke(handler, args);
                }
                else
                {
                    UpdateLocalAudioFilePath(stringValue.Text);
                }
                if (m_timer != null)
                {
                    m_timer.Stop();
                }
            }
        }

        /// <summary>
        /// Enter triggers Add while the current add button is enabled, and OK otherwise; the local
        /// add is the plug-in's button in plug-in mode.
        /// </summary>
        private void UpdateAcceptButton()
        {
            Button add = null;
            if (GetAddButton(ref add))
            {
                if (add.Enabled)
                {
                    this.AcceptButton = add;
                }
                else
                {
                    this.AcceptButton = ok;
                }
            }
        }

        /// <summary>
        /// Only multi-value mode checks; the picker value is formatted with the same localized
        /// format HandleAdd uses for labels, then compared against existing labels.
        /// </summary>
        private void dateTimeValue_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_bAllowMultipleValues)
            {
                if (m_mode == EditorMode.Date)
                {
                    EnableAdd(dateTimeValue.Value.ToString(Localization.LoadString("DEFAULT_DATE_FORMAT")), true, true);
                }
                else if (m_mode == EditorMode.Time)
                {
                    EnableAdd(dateTimeValue.Value.ToString(Localization.LoadString("DEFAULT_TIME_FORMAT")), true, true);
                }
            }
        }

        /// <summary>
        /// Opens a file picker that defaults to .wav, starts at the current path if that file
        /// exists, and hands the chosen path to UpdateLocalAudioFilePath; any exception is logged.
        /// </summary>
        private void browseLocalAudioFile_Click(object sender, System.EventArgs e)
        {
			using (TraceTopics.PersonalRules.scope("browseLocalAudioFile_Click"))
			{
				try
				{
					OpenFileDialog ofd = new OpenFileDialog();
					ofd.AddExtension = true;
					ofd.DefaultExt = ".wav";
					if (File.Exists(stringValue.Text))
					{
						ofd.FileName = stringValue.Text;
					}
					ofd.Multiselect = false;
					ofd.Filter = Localization.LoadString("SOUND_FILE_FILTER");
					if (ofd.ShowDialog(this) == DialogResult.OK)
					{
						if (ofd.CheckFileExists)
						{
							UpdateLocalAudioFilePath(ofd.FileName);
						}
						else
						{
							LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("ERROR_INVALID_FILE_PATH"), ofd.FileName), this.Text);
						}
					}
				}
				catch (System.Exception ex)
				{
					TraceTopics.PersonalRules.exception(ex, "Exception caught while browsing for audio files.");
				}
			}
		}

        /// <summary>
        /// Plays the path in the text box asynchronously through RuleHelpers.PlaySound; a false
        /// result or an exception is reported to the user.
        /// </summary>
        private void playLocalAudioFile_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (!RuleHelpers.PlaySound(stringValue.Text, IntPtr.Zero, RuleHelpers.SoundFlags.SND_ASYNC))
                {
                    LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("ERROR_UNABLE_TO_PLAY_SOUND_FILE"), this.stringValue.Text), this.Text);
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.PersonalRules.exception(ex, "Exception caught while attempting to play the audio file '{}'", stringValue.Text);
                LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("ERROR_EXCEPTION_CAUGHT_WHILE_PLAYING_SOUND_FILE"), stringValue.Text, ex.Message != null ? ex.Message : "?"), this.Text);
            }
        }

        /// <summary>
        /// Re-validates the typed path at once, without the one-second delay that
        /// stringValue_TextChanged uses.
        /// </summary>
        private void localAudioFilePath_TextChanged(object sender, System.EventArgs e)
        {
            UpdateLocalAudioFilePath(this.stringValue.Text);
        }

		/// <summary>
		/// User statuses are compared by status Id against stored values; with no selection Add is
		/// disabled.
		/// </summary>
		private void userStatusCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (userStatusCombo.SelectedIndex != -1)
			{
				if (userStatusCombo.SelectedItem is StatusCombo.StatusItem)
				{
					EnableAdd(((StatusCombo.StatusItem)userStatusCombo.SelectedItem).Status.Id, false, true);
				}
			}
			else
			{
				add.Enabled = false;
			}
		}
		#endregion
	}
}
