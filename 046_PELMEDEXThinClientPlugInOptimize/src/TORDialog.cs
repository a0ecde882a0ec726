/*
 * Provides a form for entering or editing one time-off request, then validates it and writes it
 * through OptimizerPlugIn.OptimizerTrans. A caller sets IsEditing and calls one of the PopulateTOR
 * overloads to load a CTimeOffRequest into the controls. On OK, the dialog rebuilds local start
 * and stop times from separate date and time pickers, converts them to UTC, and either inserts or
 * updates the record. The request type combo drives the layout: its first item hides the time
 * pickers and pins the stop to the end of the stop day, while its second derives the stop from
 * start plus duration. Picker change events cascade into UpdateStopDateTime, so setting one value
 * from code can rewrite others.
 */
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    // using PELMEDEX.ThinClient.Interaction.Client.Scheduling;  // binds nothing in the tree

    public class TORDialog : Form
    {
        private IContainer components = null;
        private DateTimePicker requestDuration;
        private CheckBox requestPaidCheckBox;
        private Label descriptionText;
        private TextBox requestDescription;
        private ComboBox requestType;
        private Label activityLengthText;
        private Label requestTypeText;
        private Label stopPeriodText;
        private Label startPeriodText;
        private DateTimePicker requestStartTime;
        private DateTimePicker requestStopTime;
        private DateTimePicker requestStartDate;
        private DateTimePicker requestStopDate;
        private Button btnCancel;
        private Button btnOk;
        private ErrorProvider errorProvider1;

        /// <summary>
        /// Request being shown; replaced by PopulateTOR, filled in from the controls by
        /// UpdateTORData on OK and handed back by GetUpdatedTOR.
        /// </summary>
        private CTimeOffRequest m_TorData = new CTimeOffRequest();
        private Dictionary<int, string> m_RequestState = new Dictionary<int, string>();
        /// <summary>
        /// Used in both directions: code to text when loading and text back to code when saving, so
        /// the combo item text must equal these strings for the code to be written.
        /// </summary>
        private Dictionary<int, string> m_RequestType = new Dictionary<int, string>();

        private string m_torType = string.Empty;
        private DateTime m_torStart = DateTime.Now;
        private DateTime m_torStop = DateTime.Now;
        /// <summary>
        /// Defaults to true, so the single-argument PopulateTOR, which never sets it, leaves
        /// RequestChangeHandler active.
        /// </summary>
        private bool m_editAllowed = true;
        private readonly string torStatusDenied = TimeOffRequestStrings.TORDenied;
        private readonly string torStatusPending = TimeOffRequestStrings.TORPending;
        private readonly string torStatusApproved = TimeOffRequestStrings.TORApproved;
        private readonly string torStatusSubmitted = TimeOffRequestStrings.TORSubmitted;
        private readonly string torTypePartialDay = TimeOffRequestStrings.TORTypePartialDay;
        private readonly string torTypeFullDay = TimeOffRequestStrings.TORTypeFullDay;
        private readonly string invalidLengthValue = TimeOffRequestStrings.InvalidLength;
        private readonly string invalidStartStopTimeValue = TimeOffRequestStrings.InvalidStartStopTimes;
        private readonly string torWarningValue1 = TimeOffRequestStrings.TORStartTime_EarlierThanConstraint;
        private readonly string torWarningValue2 = TimeOffRequestStrings.TOR_Will_Be_ImproperlyScheduled;
        /// <summary>
        /// Read by the two-argument PopulateTOR; when false that method reapplies the type defaults
        /// after loading the record, so callers must set IsEditing before populating.
        /// </summary>
        private bool m_IsEdit;

        public TORDialog()
        {
            this.InitializeComponent();

            this.m_RequestState.Add(7, this.torStatusDenied);
            this.m_RequestState.Add(3, this.torStatusPending);
            this.m_RequestState.Add(5, this.torStatusApproved);
            this.m_RequestState.Add(11, this.torStatusSubmitted);

            this.m_RequestType.Add(3, this.torTypeFullDay);
            this.m_RequestType.Add(5, this.torTypePartialDay);

            // The time pickers were given Custom format in InitializeComponent; only the pattern
            // string comes from the plug-in's culture, which needs the pickers already created.
            this.requestStartTime.CustomFormat = OptimizerPlugIn.CultureInfo.ShortTimePattern;
            this.requestStopTime.CustomFormat = OptimizerPlugIn.CultureInfo.ShortTimePattern;

            // These handlers are attached here rather than in InitializeComponent; CloseUp fires
            // when the calendar drop-down closes, ValueChanged on any change including assignments
            // made by code.
            this.requestStartDate.CloseUp += requestStartDate_CloseUp;
            this.requestStartDate.ValueChanged += requestStartDate_ValueChanged;
        }


        protected override void Dispose(bool disposing)
        {
            // Disposing the container also releases errorProvider1, which was created inside it.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, sizes and positions come from the resource file via ApplyResources, and the two
        /// combo items are resource strings whose order decides which one the rest of the class
        /// treats as Items[0] and Items[1]. Each button's DialogResult makes a click close the form
        /// with that result unless a handler resets it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TORDialog));
            this.requestDuration = new DateTimePicker();
            this.requestPaidCheckBox = new CheckBox();
            this.descriptionText = new Label();
            this.requestDescription = new TextBox();
            this.requestType = new ComboBox();
            this.activityLengthText = new Label();
            this.requestTypeText = new Label();
            this.stopPeriodText = new Label();
            this.startPeriodText = new Label();
            this.requestStartTime = new DateTimePicker();
            this.requestStopTime = new DateTimePicker();
            this.requestStartDate = new DateTimePicker();
            this.requestStopDate = new DateTimePicker();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.errorProvider1 = new ErrorProvider(this.components);
            ((ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // requestDuration
            // 
            resources.ApplyResources(this.requestDuration, "requestDuration");
            this.requestDuration.Format = DateTimePickerFormat.Custom;
            this.requestDuration.Name = "requestDuration";
            this.requestDuration.ShowUpDown = true;
            this.requestDuration.Value = new DateTime(2008, 6, 20, 0, 30, 0, 0);
            this.requestDuration.ValueChanged += new EventHandler(this.requestDuration_ValueChanged);
            // 
            // requestPaidCheckBox
            // 
            resources.ApplyResources(this.requestPaidCheckBox, "requestPaidCheckBox");
            this.requestPaidCheckBox.Name = "requestPaidCheckBox";
            // 
            // descriptionText
            // 
            resources.ApplyResources(this.descriptionText, "descriptionText");
            this.descriptionText.Name = "descriptionText";
            // 
            // requestDescription
            // 
            resources.ApplyResources(this.requestDescription, "requestDescription");
            this.requestDescription.Name = "requestDescription";
            // 
            // requestType
            // 
            this.requestType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.requestType.DropDownWidth = 170;
            this.requestType.FormattingEnabled = true;
            this.requestType.Items.AddRange(new object[] { resources.GetString("requestType.Items"), resources.GetString("requestType.Items1") });
            resources.ApplyResources(this.requestType, "requestType");
            this.requestType.Name = "requestType";
            this.requestType.SelectedIndexChanged += new EventHandler(this.requestType_SelectedIndexChanged);
            // 
            // activityLengthText
            // 
            resources.ApplyResources(this.activityLengthText, "activityLengthText");
            this.activityLengthText.Name = "activityLengthText";
            // 
            // requestTypeText
            // 
            resources.ApplyResources(this.requestTypeText, "requestTypeText");
            this.requestTypeText.Name = "requestTypeText";
            // 
            // stopPeriodText
            // 
            resources.ApplyResources(this.stopPeriodText, "stopPeriodText");
            this.stopPeriodText.Name = "stopPeriodText";
            // 
            // startPeriodText
            // 
            resources.ApplyResources(this.startPeriodText, "startPeriodText");
            this.startPeriodText.Name = "startPeriodText";
            // 
            // requestStartTime
            // 
            resources.ApplyResources(this.requestStartTime, "requestStartTime");
            this.requestStartTime.Format = DateTimePickerFormat.Custom;
            this.requestStartTime.Name = "requestStartTime";
            this.requestStartTime.ShowUpDown = true;
            this.requestStartTime.Value = new DateTime(2008, 6, 20, 0, 30, 0, 0);
            this.requestStartTime.ValueChanged += new EventHandler(this.requestStartTime_ValueChanged);
            // 
            // requestStopTime
            // 
            resources.ApplyResources(this.requestStopTime, "requestStopTime");
            this.requestStopTime.Format = DateTimePickerFormat.Custom;
            this.requestStopTime.Name = "requestStopTime";
            this.requestStopTime.ShowUpDown = true;
            this.requestStopTime.Value = new DateTime(2008, 6, 20, 0, 30, 0, 0);
            // 
            // requestStartDate
            // 
            this.requestStartDate.Format = DateTimePickerFormat.Short;
            resources.ApplyResources(this.requestStartDate, "requestStartDate");
            this.requestStartDate.Name = "requestStartDate";
            // 
            // requestStopDate
            // 
            this.requestStopDate.Format = DateTimePickerFormat.Short;
            resources.ApplyResources(this.requestStopDate, "requestStopDate");
            this.requestStopDate.Name = "requestStopDate";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.requestStopDate);
            this.Controls.Add(this.requestStartDate);
            this.Controls.Add(this.requestStopTime);
            this.Controls.Add(this.requestStartTime);
            this.Controls.Add(this.stopPeriodText);
            this.Controls.Add(this.startPeriodText);
            this.Controls.Add(this.requestDuration);
            this.Controls.Add(this.requestPaidCheckBox);
            this.Controls.Add(this.descriptionText);
            this.Controls.Add(this.requestDescription);
            this.Controls.Add(this.requestType);
            this.Controls.Add(this.activityLengthText);
            this.Controls.Add(this.requestTypeText);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TORDialog";
            ((ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public void PopulateTOR(CTimeOffRequest torData, bool isEditAllowed)
        {
            using (ScopeTrace scope = TraceTopics.InteractionOptimizer.scope("TORDialog.PopulateTOR"))
            {
                try
                {
                    // Must be stored before SelectedItem is set below, because that selection
                    // fires requestType_SelectedIndexChanged, whose RequestChangeHandler call does
                    // nothing when editing is not allowed.
                    m_editAllowed = isEditAllowed;
                    if (!isEditAllowed)
                    {
                        btnOk.Enabled = false;
                        btnCancel.Enabled = false;
                        requestDuration.Enabled = false;
                        requestStartDate.Enabled = false;
                        requestStopDate.Enabled = false;
                        requestStartTime.Enabled = false;
                        requestStopTime.Enabled = false;
                        requestType.Enabled = false;
                        requestDescription.Enabled = false;
                    }
                    m_TorData = torData;
                    string tmpType = string.Empty;
                    // A code missing from m_RequestType leaves tmpType null, so the combo ends up
                    // with no selection.
                    m_RequestType.TryGetValue((int)m_TorData.nRequestType, out tmpType);
                    // Fires requestType_SelectedIndexChanged when the selection changes, which
                    // resets duration and start values; the assignments after this line then
                    // overwrite them with the stored record.
                    requestType.SelectedItem = tmpType;

                    // nLength is minutes split into the hour and minute of today, e.g. 90 becomes
                    // 1:30; 1440 or more gives an hour of 24 or above, DateTime throws, and the
                    // catch logs it, leaving the later fields unloaded.
                    requestDuration.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                (int)m_TorData.nLength / 60, (int)m_TorData.nLength % 60, 0);

                    // Stored times are UTC; each date picker and its time picker receive the same
                    // local value and each shows only its own part.
                    requestStartDate.Value = m_TorData.dtStartDateTimeUTC.ToLocalTime();
                    requestStartTime.Value = m_TorData.dtStartDateTimeUTC.ToLocalTime();
                    requestStopDate.Value = m_TorData.dtEndDateTimeUTC.ToLocalTime();
                    requestStopTime.Value = m_TorData.dtEndDateTimeUTC.ToLocalTime();

                    requestDescription.Text = m_TorData.strDescription;
                    requestPaidCheckBox.Checked = m_TorData.bPaidTime;

                    // For a request that is not being edited, the type defaults (shift start and
                    // stop recalculation) replace the loaded start and stop.
                    if (!IsEditing)
                        RequestChangeHandler();

                    // RequestChangeHandler skips its layout work when editing is not allowed, so
                    // the time pickers for the first type are hidden here instead.
                    if (!isEditAllowed && (requestType.SelectedItem == requestType.Items[0]))
                    {
                        requestStartTime.Visible = false;
                        requestStopTime.Visible = false;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "TORDialog.PopulateTOR: unexpected failure");
                }
            }
        }


        /// <summary>
        /// Loads a request without a caller-supplied lock flag: a zero length leaves only the type
        /// combo usable, while any other length fixes the type to the first item.
        /// </summary>
        public void PopulateTOR(CTimeOffRequest torData)
        {
            using (ScopeTrace scopetrace = TraceTopics.InteractionOptimizer.scope("TORDialog.PopulateTOR"))
            {
                try
                {
                    m_TorData = torData;
                    // Choosing a type then fires requestType_SelectedIndexChanged, whose
                    // RequestChangeHandler re-enables the other controls.
                    if (m_TorData.nLength == 0)
                    {
                        this.btnOk.Enabled = false;
                        this.btnCancel.Enabled = false;
                        this.requestDuration.Enabled = false;
                        this.requestStartDate.Enabled = false;
                        this.requestStopDate.Enabled = false;
                        this.requestStartTime.Enabled = false;
                        this.requestStopTime.Enabled = false;
                        this.requestDescription.Enabled = false;
                        this.requestPaidCheckBox.Enabled = false;
                        this.requestType.Enabled = true;
                    }
                    else
                    {
                        this.requestType.Enabled = false;
                        // A disabled combo still raises SelectedIndexChanged, so this can move the
                        // start date to the shift start; the date assignments below then replace
                        // it with the stored ones.
                        this.requestType.SelectedItem = this.requestType.Items[0];
                    }

                    // Only dates are loaded here; the time pickers keep whatever the type handler
                    // or the designer last set.
                    requestStartDate.Value = m_TorData.dtStartDateTimeUTC.ToLocalTime();
                    requestStopDate.Value = m_TorData.dtEndDateTimeUTC.ToLocalTime();

                    requestDuration.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                (int)m_TorData.nLength / 60, (int)m_TorData.nLength % 60, 0);  

                    requestDescription.Text = m_TorData.strDescription;
                    requestPaidCheckBox.Checked = m_TorData.bPaidTime;
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "TORDialog.PopulateTOR: unexpected failure");
                }

            }

        }


        private void requestType_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (ScopeTrace scopetrace = TraceTopics.InteractionOptimizer.scope("TORDialog.requestType_SelectedIndexChanged"))
            {
                try
                {
                    errorProvider1.SetError(requestDuration, "");
                    errorProvider1.SetError(requestStartDate, "");
                    errorProvider1.SetError(requestStartTime, "");

                    // SelectedItem returns the same object stored in Items, so == compares
                    // identity here. The first item defaults to the agent's minimum paid time,
                    // e.g. 450 minutes gives 7:30, the other to 30 minutes; the duration change
                    // raises requestDuration_ValueChanged, which recomputes the stop for the
                    // non-first type.
                    if (this.requestType.SelectedItem == this.requestType.Items[0])
                    {
                        requestDuration.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                        OptimizerPlugIn.AgentMinimumPaidTimeMinutes / 60, OptimizerPlugIn.AgentMinimumPaidTimeMinutes % 60, 0);
                    }
                    else
                    {
                        requestDuration.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 30, 0); 
                    }

                    RequestChangeHandler();
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "TORDialog.requestType_SelectedIndexChanged: unexpected failure");
                }

            }

        }

        /// <summary>
        /// Applies the layout and defaults for the selected type, but only while editing is
        /// allowed; otherwise nothing changes.
        /// </summary>
        private void RequestChangeHandler()
        {
            using (ScopeTrace scopetrace = TraceTopics.InteractionOptimizer.scope("TORDialog.RequestChangeHandler"))
            {
                try
                {
                    if (m_editAllowed)
                    {
                        // First item: times hidden, start placed at the shift start, stop pinned
                        // to 23:59:59 on whatever stop date is shown; the stop date stays
                        // user-editable.
                        if (this.requestType.SelectedItem == this.requestType.Items[0])
                        {
                            this.requestStartTime.Visible = false;
                            this.requestStopTime.Visible = false;
                            requestStartDate.Enabled = true;
                            requestStopDate.Enabled = true;
                            requestStartDate.Value = OptimizerPlugIn.ShiftStartTime;
                            requestStartTime.Value = OptimizerPlugIn.ShiftStartTime;
                            requestStopTime.Value = new DateTime(this.requestStopDate.Value.Year,
                                                        this.requestStopDate.Value.Month,
                                                          this.requestStopDate.Value.Day, 23, 59, 59);
                        }
                        else
                        {
                            // Second item: stop pickers are read-only and derived from start plus
                            // duration. Setting the start pickers raises handlers that call
                            // UpdateStopDateTime, but ValueChanged does not fire when the value is
                            // unchanged, so the explicit call below keeps the stop current.
                            this.requestStartDate.Value = OptimizerPlugIn.ShiftStartTime;
                            this.requestStartTime.Value = OptimizerPlugIn.ShiftStartTime;
                            this.requestStartTime.Visible = true;
                            this.requestStopTime.Visible = true;
                            this.requestStartDate.Enabled = true;
                            this.requestStartTime.Enabled = true;
                            this.requestStopDate.Enabled = false;
                            this.requestStopTime.Enabled = false;                       

                            UpdateStopDateTime();
                        }

                        // Re-enables the controls that the single-argument PopulateTOR disabled
                        // for a zero-length request.
                        this.btnOk.Enabled = true;
                        this.btnCancel.Enabled = true;
                        this.requestDuration.Enabled = true;
                        this.requestDescription.Enabled = true;
                        this.requestPaidCheckBox.Enabled = true;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "TORDialog.RequestChangeHandler: unexpected failure");
                }

            }

        }

        /// <summary>
        /// Stop equals the start picker's date combined with the start time picker's time of day,
        /// plus the duration picker's hours and minutes; seconds of the duration are ignored.
        /// </summary>
        private void UpdateStopDateTime()
        {
            DateTime newStartDate = this.requestStartDate.Value;
            DateTime newStartDateTime = new DateTime(newStartDate.Year,
                                                     this.requestStartDate.Value.Month,
                                                     this.requestStartDate.Value.Day,
                                                     this.requestStartTime.Value.Hour,
                                                     this.requestStartTime.Value.Minute,
                                                     this.requestStartTime.Value.Second);

            // E.g. start 23:00 with duration 2:00 gives a stop of 01:00 on the following day,
            // written to both stop pickers.
            DateTime stopDate = newStartDateTime.AddMinutes(this.requestDuration.Value.Hour * 60 + this.requestDuration.Value.Minute);
            this.requestStopDate.Value = stopDate;
            this.requestStopTime.Value = stopDate;
        }


        public string TORType
        {
            get
            {
                return this.m_torType;
            }
            set
            {
                this.m_torType = value;
            }
        }

        public DateTime TORStartDate
        {
            get
            {
                return this.m_torStart;
            }
            set
            {
                this.m_torStart = value;
            }
        }

        public DateTime TORStopDate
        {
            get
            {
                return this.m_torStop;
            }
            set
            {
                this.m_torStop = value;
            }
        }

        public bool IsEditing
        {
            get
            {
                return this.m_IsEdit;
            }
            set
            {
                this.m_IsEdit = value;
            }
        }

        /// <summary>
        /// Validates the pickers, writes them into m_TorData, then inserts or updates through
        /// OptimizerTrans; any failure returns false with an error icon or a trace entry, which
        /// keeps the dialog open.
        /// </summary>
        private bool UpdateTORData()
        {
            using (ScopeTrace scopetrace = TraceTopics.InteractionOptimizer.scope("TORDialog.UpdateTORData"))
            {
                try
                {
                    errorProvider1.SetError(requestDuration, "");
                    errorProvider1.SetError(requestStartDate, "");

                    // A 0:00 duration is rejected; durations top out at 23:59 since only the hour
                    // and minute are read.
                    if ((this.requestDuration.Value.Hour * 60 + requestDuration.Value.Minute) == 0)
                    {
                        errorProvider1.SetError(requestDuration, invalidLengthValue);
                        return false;
                    }

                    // Date part from the date picker, time of day from the time picker; the result
                    // has unspecified kind, so ToUniversalTime treats it as local time.
                    DateTime starttime_utc = new DateTime(this.requestStartDate.Value.Year, this.requestStartDate.Value.Month,
                                                        this.requestStartDate.Value.Day, this.requestStartTime.Value.Hour,
                                                        this.requestStartTime.Value.Minute,
                                                        this.requestStartTime.Value.Second).ToUniversalTime();

                    DateTime stoptime_utc = new DateTime(this.requestStopDate.Value.Year, this.requestStopDate.Value.Month,
                                                    this.requestStopDate.Value.Day, this.requestStopTime.Value.Hour,
                                                    this.requestStopTime.Value.Minute,
                                                    this.requestStopTime.Value.Second).ToUniversalTime();

                    // Equal start and stop are rejected too, so a request must cover at least one
                    // second.
                    if (starttime_utc >= stoptime_utc)
                    {
                        errorProvider1.SetError(requestStartDate, this.invalidStartStopTimeValue);
                        return false;
                    }

                    long durationMin = 0;
                    // Maps the selected text back to its code; the last match wins, and with no
                    // match nRequestType keeps its loaded value. A null selection throws here, and
                    // the outer catch returns false.
                    foreach (KeyValuePair<int, string> kvp in m_RequestType)
                    {
                        if(kvp.Value.ToString() == this.requestType.SelectedItem.ToString())
                            m_TorData.nRequestType = kvp.Key;
                    }

                    m_TorData.dtStartDateTimeUTC = starttime_utc;
                    m_TorData.dtEndDateTimeUTC = stoptime_utc;
                    m_TorData.strDescription = this.requestDescription.Text;
                    m_TorData.bPaidTime = this.requestPaidCheckBox.Checked;
                    m_TorData.nLength = (this.requestDuration.Value.Hour * 60) + requestDuration.Value.Minute;

                    // An empty ID marks a request not yet stored, so this branch inserts and the
                    // other updates.
                    if (m_TorData.strTimeOffRequestID == string.Empty)
                    {
                        // New requests get a fresh ID, the current UTC time for the submitted,
                        // modified and reviewed stamps, and this agent as submitter; reviewer and
                        // modifier are flagged as null.
                        m_TorData.strTimeOffRequestID = OptimizerPlugIn.CreateId();
                        this.m_TorData.dtSubmittedDateTimeUTC = DateTime.Now.ToUniversalTime();
                        this.m_TorData.dtModifyDateTimeUTC = DateTime.Now.ToUniversalTime();
                        this.m_TorData.dtReviewedDateTimeUTC = DateTime.Now.ToUniversalTime();
                        this.m_TorData.strSubmitterUserID = OptimizerPlugIn.OptimizerAgentName;
                        this.m_TorData.strReviewerUserID_NULL_ = true;
                        this.m_TorData.strModifierUserID_NULL_ = true;

                        TraceTopics.InteractionOptimizer.verbose("TORDialog.UpdateTORData: Inserting a new time off request.");

                        string logString = string.Intern(string.Format(
                                                    "TORDialog.UpdateTORData: " +
                                                    "Applying the added time off request " +
                                                    "Time off request ID =  {0}, " +
                                                    "Agent ID = {1}, " +
                                                    "SchedulingUnit ID = {2}, " +
                                                    "Request Type = {3}, " +
                                                    "Request State = {4}, " +
                                                    "Length = {5}, " +
                                                    "StartTimeUTC = {6}" +
                                                    "StopTimeUTC = {7}, " +
                                                    "PaidTime = {8}, " +
                                                    "Description = {9}",
                                                    m_TorData.strTimeOffRequestID, m_TorData.strAgentID, m_TorData.strSchedulingUnitID,
                                                    m_TorData.nRequestType, m_TorData.nRequestState, m_TorData.nLength,
                                                    m_TorData.dtStartDateTimeUTC, m_TorData.dtEndDateTimeUTC,
                                                    m_TorData.bPaidTime, m_TorData.strDescription));

                        TraceTopics.InteractionOptimizer.note(logString);

                        try
                        {
                            // durationMin is passed by reference but not read after the call.
                            OptimizerPlugIn.OptimizerTrans.InsertTimeOffRequest(this.m_TorData, ref durationMin);
                            OptimizerPlugIn.InsertTORintoCache(m_TorData);
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.InteractionOptimizer.exception(ex, "TORDialog.UpdateTORData: Exception thrown while executing InsertTimeOffRequest");
                            // Clearing the ID makes the next OK attempt take the insert branch
                            // again rather than updating by this ID.
                            m_TorData.strTimeOffRequestID = string.Empty;
                            return false;
                        }

                    }
                    else
                    {
                        TraceTopics.InteractionOptimizer.verbose("TORDialog.UpdateTORData: Updating an exsting time off request.");

                        // Updates touch only the modified stamp and modifier; submitter and review
                        // fields keep their loaded values.
                        this.m_TorData.dtModifyDateTimeUTC = DateTime.Now.ToUniversalTime();
                        this.m_TorData.strModifierUserID = OptimizerPlugIn.OptimizerAgentName;

                        string logString = string.Intern(string.Format(
                                                    "TORDialog.UpdateTORData: " +
                                                    "Updating the existing time off request " +
                                                    "Time off request ID =  {0}, " +
                                                    "Agent ID = {1}, " +
                                                    "SchedulingUnit ID = {2}, " +
                                                    "Request Type = {3}" +
                                                    "Request State = {4}, " +
                                                    "Length = {5}, " +
                                                    "StartTimeUTC = {6}" +
                                                    "StopTimeUTC = {7}, " +
                                                    "PaidTime = {8}, " +
                                                    "Description = {9}",
                                                    m_TorData.strTimeOffRequestID, m_TorData.strAgentID, m_TorData.strSchedulingUnitID,
                                                    m_TorData.nRequestType, m_TorData.nRequestState, m_TorData.nLength,
                                                    m_TorData.dtStartDateTimeUTC, m_TorData.dtEndDateTimeUTC,
                                                    m_TorData.bPaidTime, m_TorData.strDescription));

                        TraceTopics.InteractionOptimizer.note(logString);

                        try
                        {
                            OptimizerPlugIn.OptimizerTrans.UpdateTimeOffRequest(this.m_TorData, ref durationMin); 
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.InteractionOptimizer.exception(ex, "TORDialog.UpdateTORData: Exception thrown while executing UpdateTimeOffRequest");
                            return false;
                        }

                    }

                    return true;
                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "TORDialog.UpdateTORData: unexpected failure");
                    return false;
                }

            }

        }


        /// <summary>
        /// Returns m_TorData as last set by PopulateTOR or UpdateTORData, so callers read it after
        /// the dialog closes with OK.
        /// </summary>
        public CTimeOffRequest GetUpdatedTOR
        {
            get
            {
                return this.m_TorData;
            }
        }


        /// <summary>
        /// btnOk carries DialogResult OK, so the form would close after this handler; resetting to
        /// None on a failed validation or save keeps it open for correction.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (!UpdateTORData())
            {
                this.DialogResult = DialogResult.None;
            }
            else
            {
                // On success, if OptimizerMenu.CreateNewTORForm is false and a time-off list form
                // exists, that form reloads its requests so the saved change shows.
                if (!OptimizerMenu.CreateNewTORForm)
                {
                    if (OptimizerMenu.TORForm != null)
                        OptimizerMenu.TORForm.LoadTimeOffRequests();
                }

                Close();
            }

        }

        /// <summary>
        /// For the first type the stop is pinned to the end of the stop day, so duration changes
        /// move the stop only for other types; this also runs when PopulateTOR or the type handler
        /// set the duration from code.
        /// </summary>
        private void requestDuration_ValueChanged(object sender, EventArgs e)
        {
            if(requestType.SelectedItem != requestType.Items[0])
                UpdateStopDateTime();            
        }

        /// <summary>
        /// Runs when the calendar closes: fetches shift times for the picked day, passing midnight
        /// and the enum name of its weekday from DayOfWeek.ToString(), then moves the start time to
        /// OptimizerPlugIn.ShiftStartTime.
        /// </summary>
        private void requestStartDate_CloseUp(object sender, EventArgs e)
        {
            using (ScopeTrace scopetrace = TraceTopics.InteractionOptimizer.scope("TORDialog.requestStartDate_CloseUp"))
            {
                try
                {
                    DateTime date = new DateTime(requestStartDate.Value.Year, requestStartDate.Value.Month, requestStartDate.Value.Day, 0, 0, 0);
                    OptimizerPlugIn.FetchShiftStartStopTimes(date, date.DayOfWeek.ToString());
                    requestStartTime.Value = OptimizerPlugIn.ShiftStartTime;

                    // The first type also resets duration to the minimum paid time; the second
                    // recomputes the stop, covering the case where the start time assignment above
                    // left the value unchanged and so raised no event.
                    if(requestType.SelectedItem == requestType.Items[0])
                    {
                        requestDuration.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                OptimizerPlugIn.AgentMinimumPaidTimeMinutes / 60,
                                                OptimizerPlugIn.AgentMinimumPaidTimeMinutes % 60, 0);  
                    }

                    if(requestType.SelectedItem == requestType.Items[1])
                        UpdateStopDateTime();

                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "TORDialog.requestStartDate_CloseUp: unexpected failure");
                }
            }
            
        }

        /// <summary>
        /// Warns when the start time of day is earlier than the shift start on the picker's own
        /// date, e.g. 07:30 against a shift start of 08:00; UpdateTORData does not check this icon,
        /// so it does not block saving.
        /// </summary>
        private void requestStartTime_ValueChanged(object sender, EventArgs e)
        {
            using (ScopeTrace scopetrace = TraceTopics.InteractionOptimizer.scope("TORDialog.requestStartTime_ValueChanged"))
            {
                try
                {
                    errorProvider1.SetError(requestStartTime, "");

                    if (requestStartTime.Value <
                        new DateTime (requestStartTime.Value.Year,
                                                requestStartTime.Value.Month,
                                                requestStartTime.Value.Day,                                                            
                                                OptimizerPlugIn.ShiftStartTime.Hour,
                                                OptimizerPlugIn.ShiftStartTime.Minute,
                                                OptimizerPlugIn.ShiftStartTime.Second))
                    {
                        errorProvider1.SetError(requestStartTime, this.torWarningValue1 +
                                                                OptimizerPlugIn.ShiftStartTime.ToShortTimeString()
                                                                + "\n" + this.torWarningValue2);
                    }                    

                    if (this.requestType.SelectedItem == this.requestType.Items[1])
                        UpdateStopDateTime();

                }
                catch (Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "TORDialog.requestStartTime_ValueChanged: unexpected failure");
                }
            }

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Keeps the derived stop in step with start-date edits for the second type, including
        /// edits made from code by RequestChangeHandler and PopulateTOR.
        /// </summary>
        private void requestStartDate_ValueChanged(object sender, EventArgs e)
        {
            if (requestType.SelectedItem == requestType.Items[1])
                UpdateStopDateTime();
        }

    }
}
