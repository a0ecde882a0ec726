/*
 * Search-filter form that gathers a scheduling unit, workgroup, shift, agent, exception type,
 * state, reviewed flag, activities before and after, and a start and end time. The fixed lists are
 * filled once in the constructor. SetDynamicSearchOptions must then supply the scheduling units,
 * the activity types and two tables mapping each unit to its workgroups and shifts, before the
 * dialog is shown or reset. The Closing handler copies five combo selections into fields, so those
 * properties report the state at the last close and the next SetDynamicSearchOptions call restores
 * them. The other properties read the controls live.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// Summary description for SearchDialog.
    /// </summary>
    public class SearchDialog : Form
    {
        /// <summary>
        /// First item of every filter list except the scheduling unit list, so index 0 in those
        /// lists always holds this value.
        /// </summary>
        private static string ALL = AdherenceManagementStrings.AdherenceValue_Everything;
        /// <summary>
        /// Composite format filled with the current culture's short date pattern and long time
        /// pattern to build both pickers' custom format.
        /// </summary>
        private static string sm_DateTimeFormatString = OptimizerStrings.DateFormat_DateAndTime;

        private System.Windows.Forms.Label shiftLabel;
        private System.Windows.Forms.ComboBox schedulingUnitChoice;
        private System.Windows.Forms.Label schedulingUnitLabel;
        private System.Windows.Forms.Label workgroupLabel;
        private System.Windows.Forms.ComboBox workgroupChoice;
        private System.Windows.Forms.Label exceptionTypeLabel;
        private System.Windows.Forms.Label agentLabel;
        private System.Windows.Forms.Label startTimeLabel;
        private System.Windows.Forms.Label endTimeLabel;
        private System.Windows.Forms.Label activityBeforeLabel;
        private System.Windows.Forms.Label activityAfterLabel;
        private System.Windows.Forms.DateTimePicker startTimePicker;
        private System.Windows.Forms.DateTimePicker endTimePicker;
        private System.Windows.Forms.TextBox agentName;
        private System.Windows.Forms.ComboBox exceptionTypeChoice;
        private System.Windows.Forms.Button search;
        private System.Windows.Forms.Button cancel;
        /// <summary>
        /// Map a scheduling unit name to a string array; a missing key or a value of another type
        /// leaves only ALL in the workgroup or shift list.
        /// </summary>
        private System.Collections.Hashtable schedulingUnit2Workgroups;
        private System.Collections.Hashtable schedulingUnit2Shifts;
        /// <summary>
        /// Selections remembered from the last close; all are null until the dialog has been closed
        /// once.
        /// </summary>
        private string schedulingUnit;
        private string workgroup;
        private string activityBefore;
        private string activityAfter;
        private string shift;
        private System.Windows.Forms.ComboBox activityAfterChoice;
        private System.Windows.Forms.ComboBox activityBeforeChoice;
        private System.Windows.Forms.ErrorProvider searchErrorProvider;
        private System.Windows.Forms.ComboBox shiftChoice;
        private System.Windows.Forms.Label reviewedLabel;
        private System.Windows.Forms.Label excusedLabel;
        private System.Windows.Forms.ComboBox reviewedChoice;
        private System.Windows.Forms.ComboBox exceptionStateChoice;
        private System.Windows.Forms.Button resetToDefault;
        
        private System.ComponentModel.IContainer components;

        public SearchDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Must follow InitializeComponent, which creates the combo boxes and pickers this
            // fills.
            InitFixedSearchOptions();

            searchErrorProvider.SetIconAlignment(startTimePicker, ErrorIconAlignment.MiddleLeft);
            searchErrorProvider.SetIconAlignment(endTimePicker, ErrorIconAlignment.MiddleLeft);

            // Runs on every close, whether by Search, Cancel or the title bar, so even cancelled
            // choices are remembered.
            Closing += new CancelEventHandler(this.form_Closing);

            startTimePicker.Validating += new CancelEventHandler(this.startTimePicker_Validating);
            endTimePicker.Validating += new CancelEventHandler(this.endTimePicker_Validating);
            schedulingUnitChoice.Select();

            // Any selection change after this needs SetDynamicSearchOptions to have stored the two
            // tables first, because the handler indexes them directly.
            schedulingUnitChoice.SelectedIndexChanged += new System.EventHandler(this.schedulingUnitChoice_SelectedIndexChanged);

            // For example, under en-US the arguments are "M/d/yyyy" and "h:mm:ss tt", so both
            // pickers show date and time in the user's own culture.
            DateTimeFormatInfo dat = CultureInfo.CurrentCulture.DateTimeFormat;
            String customCultureString = String.Format(sm_DateTimeFormatString, dat.ShortDatePattern, dat.LongTimePattern);
            startTimePicker.CustomFormat = customCultureString;
            endTimePicker.CustomFormat = customCultureString;
        }

        /// <summary>
        /// Refills every list whose contents depend on data, then reselects the remembered choices.
        /// A null or empty unit list raises ArgumentNullException. Both tables must be non-null
        /// because they are indexed directly.
        /// </summary>
        public void SetDynamicSearchOptions(string[] schedUnitChoices, string[] activityTypeChoices, Hashtable schedUnit2Workgroups, Hashtable schedUnit2Shifts)
        {
            if (schedUnitChoices == null || schedUnitChoices.Length == 0)
            {
                throw new ArgumentNullException("schedUnitChoices must have some values");
            }

            // Stored before the scheduling unit list is touched, so the SelectedIndexChanged
            // handler finds the tables if clearing or reselecting fires it.
            schedulingUnit2Workgroups = schedUnit2Workgroups;
            schedulingUnit2Shifts = schedUnit2Shifts;

            schedulingUnitChoice.Items.Clear();
            activityBeforeChoice.Items.Clear();
            activityAfterChoice.Items.Clear();
            workgroupChoice.Items.Clear();
            shiftChoice.Items.Clear();

            schedulingUnitChoice.Items.AddRange(schedUnitChoices);

            activityBeforeChoice.Items.Add(ALL);
            activityBeforeChoice.Items.AddRange(activityTypeChoices);
            activityAfterChoice.Items.Add(ALL);
            activityAfterChoice.Items.AddRange(activityTypeChoices);

            workgroupChoice.Items.Add(ALL);

            // On the first call this picks the first unit; on later calls the unit remembered at
            // the last close is kept.
            if (schedulingUnit == null || schedulingUnit.Length == 0)
            {
                schedulingUnit = schedUnitChoices[0];
            }

            // Built here for the remembered unit. If setting SelectedItem below changes the
            // selection, the handler rebuilds both lists again for that unit.
            string[] wkgrpChoices = schedUnit2Workgroups[schedulingUnit] as string[];
            if (wkgrpChoices != null)
            {
                workgroupChoice.Items.AddRange(wkgrpChoices);
            }

            shiftChoice.Items.Add(ALL);
            string[] shiftChoices = schedUnit2Shifts[schedulingUnit] as string[];
            if (shiftChoices != null)
            {
                shiftChoice.Items.AddRange(shiftChoices);
            }

            schedulingUnitChoice.SelectedItem = schedulingUnit;

            // Each remembered choice is restored only if the new list still offers it; otherwise
            // index 0, which is ALL, is selected. For example, a remembered workgroup missing from
            // the new unit's array falls back to ALL.
            if (activityBefore != null && activityBeforeChoice.Items.Contains(activityBefore))
            {
                activityBeforeChoice.SelectedItem = activityBefore;
            }
            else
            {
                activityBeforeChoice.SelectedIndex = 0;
            }
            if (activityAfter != null && activityAfterChoice.Items.Contains(activityAfter))
            {
                activityAfterChoice.SelectedItem = activityAfter;
            }
            else
            {
                activityAfterChoice.SelectedIndex = 0;
            }
            if (workgroup != null && workgroupChoice.Items.Contains(workgroup))
            {
                workgroupChoice.SelectedItem = workgroup;
            }
            else
            {
                workgroupChoice.SelectedIndex = 0;
            }
            if (shift != null && shiftChoice.Items.Contains(shift))
            {
                shiftChoice.SelectedItem = shift;
            }
            else
            {
                shiftChoice.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// ALL is added and selected before the named values, so it sits at index 0, which
        /// resetToDefault_Click relies on.
        /// </summary>
        private void InitFixedSearchOptions()
        {
            exceptionTypeChoice.Items.Add(ALL);
            exceptionTypeChoice.SelectedIndex = 0;
            exceptionTypeChoice.Items.AddRange(AdherenceManagementStrings.GetAllRTAExceptionTypeNames());

            exceptionStateChoice.Items.Add(ALL);
            exceptionStateChoice.SelectedIndex = 0;
            exceptionStateChoice.Items.AddRange(AdherenceManagementStrings.GetAllRTAExcusedNames());

            reviewedChoice.Items.Add(ALL);
            reviewedChoice.SelectedIndex = 0;
            reviewedChoice.Items.AddRange(AdherenceManagementStrings.GetAllRTAReviewedNames());

            // Start is midnight today. The four-argument TimeSpan reads as days, hours, minutes,
            // seconds, so it is 14 days: opened at 09:30, the end is 09:30 fourteen days later.
            startTimePicker.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            endTimePicker.Value = DateTime.Now.Add(new TimeSpan(14, 0, 0, 00));
        }

        /// <summary>
        /// Returns the value copied at the last close, not the live selection, and null before any
        /// close.
        /// </summary>
        public string SchedulingUnit
        {
            get
            {
                return schedulingUnit;
            }
        }

        public string Workgroup
        {
            get
            {
                return workgroup;
            }
        }

        /// <summary>
        /// Read live from the text box, unlike the remembered scheduling unit, workgroup, shift and
        /// activity fields.
        /// </summary>
        public string Agent
        {
            get
            {
                return agentName.Text;
            }
        }

        public string Shift
        {
            get
            {
                return shift;
            }
        }

        public string ExceptionType
        {
            get
            {
                return exceptionTypeChoice.Text;
            }
        }

        public string ExceptionState
        {
            get
            {
                return exceptionStateChoice.Text;
            }
        }

        public string Reviewed
        {
            get
            {
                return reviewedChoice.Text;
            }
        }

        public string ActivityBefore
        {
            get
            {
                return activityBefore;
            }
        }

        public string ActivityAfter
        {
            get
            {
                return activityAfter;
            }
        }

        /// <summary>
        /// The Validating handlers only show an error icon and never set e.Cancel, so StartTime may
        /// still be later than EndTime when the dialog returns.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return startTimePicker.Value;
            }
        }

        public DateTime EndTime
        {
            get
            {
                return endTimePicker.Value;
            }
        }

        /// <summary>
        /// Copies the displayed text of the five combos whose lists change with the data, so the
        /// next SetDynamicSearchOptions call or unit change can reselect them.
        /// </summary>
        private void form_Closing(object sender, CancelEventArgs e)
        {
            schedulingUnit = schedulingUnitChoice.Text;
            workgroup = workgroupChoice.Text;

            activityBefore = activityBeforeChoice.Text;
            activityAfter = activityAfterChoice.Text;
            shift = shiftChoice.Text;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchDialog));
            this.shiftLabel = new System.Windows.Forms.Label();
            this.schedulingUnitChoice = new System.Windows.Forms.ComboBox();
            this.schedulingUnitLabel = new System.Windows.Forms.Label();
            this.workgroupLabel = new System.Windows.Forms.Label();
            this.workgroupChoice = new System.Windows.Forms.ComboBox();
            this.activityAfterChoice = new System.Windows.Forms.ComboBox();
            this.exceptionTypeLabel = new System.Windows.Forms.Label();
            this.agentLabel = new System.Windows.Forms.Label();
            this.startTimeLabel = new System.Windows.Forms.Label();
            this.endTimeLabel = new System.Windows.Forms.Label();
            this.activityBeforeLabel = new System.Windows.Forms.Label();
            this.activityAfterLabel = new System.Windows.Forms.Label();
            this.startTimePicker = new System.Windows.Forms.DateTimePicker();
            this.endTimePicker = new System.Windows.Forms.DateTimePicker();
            this.agentName = new System.Windows.Forms.TextBox();
            this.exceptionTypeChoice = new System.Windows.Forms.ComboBox();
            this.activityBeforeChoice = new System.Windows.Forms.ComboBox();
            this.search = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.searchErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.shiftChoice = new System.Windows.Forms.ComboBox();
            this.reviewedLabel = new System.Windows.Forms.Label();
            this.reviewedChoice = new System.Windows.Forms.ComboBox();
            this.excusedLabel = new System.Windows.Forms.Label();
            this.exceptionStateChoice = new System.Windows.Forms.ComboBox();
            this.resetToDefault = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.searchErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // shiftLabel
            // 
            this.shiftLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.shiftLabel, "shiftLabel");
            this.shiftLabel.Name = "shiftLabel";
            // 
            // schedulingUnitChoice
            // 
            this.schedulingUnitChoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.schedulingUnitChoice, "schedulingUnitChoice");
            this.schedulingUnitChoice.Name = "schedulingUnitChoice";
            // 
            // schedulingUnitLabel
            // 
            this.schedulingUnitLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.schedulingUnitLabel, "schedulingUnitLabel");
            this.schedulingUnitLabel.Name = "schedulingUnitLabel";
            // 
            // workgroupLabel
            // 
            this.workgroupLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.workgroupLabel, "workgroupLabel");
            this.workgroupLabel.Name = "workgroupLabel";
            // 
            // workgroupChoice
            // 
            this.workgroupChoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.workgroupChoice, "workgroupChoice");
            this.workgroupChoice.Name = "workgroupChoice";
            // 
            // activityAfterChoice
            // 
            this.activityAfterChoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.activityAfterChoice, "activityAfterChoice");
            this.activityAfterChoice.Name = "activityAfterChoice";
            // 
            // exceptionTypeLabel
            // 
            this.exceptionTypeLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.exceptionTypeLabel, "exceptionTypeLabel");
            this.exceptionTypeLabel.Name = "exceptionTypeLabel";
            // 
            // agentLabel
            // 
            this.agentLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.agentLabel, "agentLabel");
            this.agentLabel.Name = "agentLabel";
            // 
            // startTimeLabel
            // 
            this.startTimeLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.startTimeLabel, "startTimeLabel");
            this.startTimeLabel.Name = "startTimeLabel";
            // 
            // endTimeLabel
            // 
            this.endTimeLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.endTimeLabel, "endTimeLabel");
            this.endTimeLabel.Name = "endTimeLabel";
            // 
            // activityBeforeLabel
            // 
            this.activityBeforeLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.activityBeforeLabel, "activityBeforeLabel");
            this.activityBeforeLabel.Name = "activityBeforeLabel";
            // 
            // activityAfterLabel
            // 
            this.activityAfterLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.activityAfterLabel, "activityAfterLabel");
            this.activityAfterLabel.Name = "activityAfterLabel";
            // 
            // startTimePicker
            // 
            resources.ApplyResources(this.startTimePicker, "startTimePicker");
            this.startTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.startTimePicker.Name = "startTimePicker";
            // 
            // endTimePicker
            // 
            resources.ApplyResources(this.endTimePicker, "endTimePicker");
            this.endTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.endTimePicker.Name = "endTimePicker";
            // 
            // agentName
            // 
            resources.ApplyResources(this.agentName, "agentName");
            this.agentName.Name = "agentName";
            // 
            // exceptionTypeChoice
            // 
            this.exceptionTypeChoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.exceptionTypeChoice, "exceptionTypeChoice");
            this.exceptionTypeChoice.Name = "exceptionTypeChoice";
            // 
            // activityBeforeChoice
            // 
            this.activityBeforeChoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.activityBeforeChoice, "activityBeforeChoice");
            this.activityBeforeChoice.Name = "activityBeforeChoice";
            // 
            // search
            // 
            this.search.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.search, "search");
            this.search.Name = "search";
            // 
            // cancel
            // 
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancel, "cancel");
            this.cancel.Name = "cancel";
            // 
            // searchErrorProvider
            // 
            this.searchErrorProvider.BlinkRate = 500;
            this.searchErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.searchErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.searchErrorProvider, "searchErrorProvider");
            // 
            // shiftChoice
            // 
            this.shiftChoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.shiftChoice, "shiftChoice");
            this.shiftChoice.Name = "shiftChoice";
            // 
            // reviewedLabel
            // 
            this.reviewedLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.reviewedLabel, "reviewedLabel");
            this.reviewedLabel.Name = "reviewedLabel";
            // 
            // reviewedChoice
            // 
            this.reviewedChoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.reviewedChoice, "reviewedChoice");
            this.reviewedChoice.Name = "reviewedChoice";
            // 
            // excusedLabel
            // 
            this.excusedLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.excusedLabel, "excusedLabel");
            this.excusedLabel.Name = "excusedLabel";
            // 
            // exceptionStateChoice
            // 
            this.exceptionStateChoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.exceptionStateChoice, "exceptionStateChoice");
            this.exceptionStateChoice.Name = "exceptionStateChoice";
            // 
            // resetToDefault
            // 
            resources.ApplyResources(this.resetToDefault, "resetToDefault");
            this.resetToDefault.Name = "resetToDefault";
            this.resetToDefault.Click += new System.EventHandler(this.resetToDefault_Click);
            // 
            // SearchDialog
            // 
            this.AcceptButton = this.search;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancel;
            this.Controls.Add(this.resetToDefault);
            this.Controls.Add(this.excusedLabel);
            this.Controls.Add(this.exceptionStateChoice);
            this.Controls.Add(this.reviewedLabel);
            this.Controls.Add(this.reviewedChoice);
            this.Controls.Add(this.shiftChoice);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.search);
            this.Controls.Add(this.shiftLabel);
            this.Controls.Add(this.schedulingUnitChoice);
            this.Controls.Add(this.schedulingUnitLabel);
            this.Controls.Add(this.workgroupLabel);
            this.Controls.Add(this.workgroupChoice);
            this.Controls.Add(this.activityAfterChoice);
            this.Controls.Add(this.exceptionTypeLabel);
            this.Controls.Add(this.agentLabel);
            this.Controls.Add(this.startTimeLabel);
            this.Controls.Add(this.endTimeLabel);
            this.Controls.Add(this.activityBeforeLabel);
            this.Controls.Add(this.activityAfterLabel);
            this.Controls.Add(this.startTimePicker);
            this.Controls.Add(this.endTimePicker);
            this.Controls.Add(this.agentName);
            this.Controls.Add(this.exceptionTypeChoice);
            this.Controls.Add(this.activityBeforeChoice);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchDialog";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.searchErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Marks only the start picker when start is after end. When the order is fine it clears
        /// both, so an icon left on the end picker by its own check also disappears.
        /// </summary>
        private void startTimePicker_Validating(object sender, CancelEventArgs e)
        {
            if (startTimePicker.Value.CompareTo(endTimePicker.Value) > 0)
            {
                searchErrorProvider.SetError(startTimePicker, AdherenceManagementStrings.SearchStartAfterEndWarning);
            }
            else
            {
                searchErrorProvider.SetError(startTimePicker, "");
                searchErrorProvider.SetError(endTimePicker, "");
            }
        }

        /// <summary>
        /// Mirror of the start check, marking the end picker instead.
        /// </summary>
        private void endTimePicker_Validating(object sender, CancelEventArgs e)
        {
            if (startTimePicker.Value.CompareTo(endTimePicker.Value) > 0)
            {
                searchErrorProvider.SetError(endTimePicker, AdherenceManagementStrings.SearchStartAfterEndWarning);
            }
            else
            {
                searchErrorProvider.SetError(startTimePicker, "");
                searchErrorProvider.SetError(endTimePicker, "");
            }
        }

        /// <summary>
        /// Rebuilds the workgroup and shift lists for the unit now shown. It reselects the
        /// workgroup and shift remembered at the last close, not whatever was picked in this
        /// session, and falls back to ALL at index 0.
        /// </summary>
        private void schedulingUnitChoice_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            workgroupChoice.Items.Clear();
            workgroupChoice.Items.Add(ALL);
            string[] wkgrpChoices = schedulingUnit2Workgroups[schedulingUnitChoice.Text] as string[];
            if (wkgrpChoices != null)
            {
                workgroupChoice.Items.AddRange(wkgrpChoices);
            }

            if (workgroup != null && workgroupChoice.Items.Contains(workgroup))
            {
                workgroupChoice.SelectedItem = workgroup;
            }
            else
            {
                workgroupChoice.SelectedIndex = 0;
            }

            shiftChoice.Items.Clear();
            shiftChoice.Items.Add(ALL);
            string[] shiftChoices = schedulingUnit2Shifts[schedulingUnitChoice.Text] as string[];
            if (shiftChoices != null)
            {
                shiftChoice.Items.AddRange(shiftChoices);
            }

            if (shift != null && shiftChoice.Items.Contains(shift))
            {
                shiftChoice.SelectedItem = shift;
            }
            else
            {
                shiftChoice.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Needs SetDynamicSearchOptions to have filled the unit list. Selecting unit 0 first can
        /// fire the change handler, which may reselect remembered items, so workgroup and shift are
        /// forced to index 0 after it.
        /// </summary>
        private void resetToDefault_Click(object sender, System.EventArgs e)
        {
            schedulingUnitChoice.SelectedIndex = 0;
            workgroupChoice.SelectedIndex = 0;
            exceptionTypeChoice.SelectedIndex = 0;
            activityBeforeChoice.SelectedIndex = 0;
            activityAfterChoice.SelectedIndex = 0;
            exceptionStateChoice.SelectedIndex = 0;
            shiftChoice.SelectedIndex = 0;
            reviewedChoice.SelectedIndex = 0;

            agentName.Text = "";

            // Times return to the same defaults as in InitFixedSearchOptions: midnight today
            // through now plus 14 days.
            startTimePicker.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            endTimePicker.Value = DateTime.Now.Add(new TimeSpan(14, 0, 0, 00));
        }
    }
}
