/*
 * Modal dialog that edits a rule parameter whose values are days of the week, shown as seven
 * checkable rows from Sunday to Saturday. The caller passes a parameter copy to Initialize, which
 * ticks the rows whose stored value matches a day code, and then calls Show. Pressing OK rebuilds
 * the copy's ParameterValueList from the ticked rows, and each value carries its display text as a
 * "ToString" extended property. When the parameter definition forbids multiple values, the preset
 * buttons are disabled and the ItemCheck handler keeps at most one row ticked; Cancel leaves the
 * copy unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Rules.DataHelpers;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Rules.UI
{
	/// <summary>
	/// Summary description for DayOfWeekEditor.
	/// </summary>
	internal class DayOfWeekEditor : Form, PELMEDEX.ThinClient.Rules.UI.Interfaces.IRulePartEditControl
	{
        private System.Windows.Forms.ToolTip toolTip1;
        private Panel panelButton;
        private Button ok;
        private Button cancel;
        private PELMEDEX.ThinClient.Rules.Controls.ResizingSingleColumnListView daysOfWeek;
        private System.Windows.Forms.Label daysOfWeekStatic;
        private System.Windows.Forms.ColumnHeader dName;
        /// <summary>
        /// Set by Initialize and rewritten by ok_Click, so Initialize has to succeed before the
        /// dialog is shown.
        /// </summary>
        protected Parameter m_parameter;
        private Button weekend;
        private Button weekday;
        private Button everyDay;
        private Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The row text is the wrapper's Label and the Tag keeps the wrapper itself, so Initialize,
        /// ok_Click and CheckDays can read the day code back through Value.
        /// </summary>
        private void AddDay(string DayResourceID, string DayData)
        {
            ResourceStringWrapper day = new ResourceStringWrapper(DayResourceID, DayData);
            ListViewItem item = daysOfWeek.Items.Add(day.Label);
            item.Tag = day;
        }

        /// <summary>
        /// Starts true, so multi-checking and the preset buttons work until Initialize copies the
        /// definition's AllowMultipleValues over it.
        /// </summary>
        private bool m_bAllowMultipleValues = true;

		public DayOfWeekEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			    
			// Mirrors the list layout when the form itself is right-to-left.
			daysOfWeek.RightToLeftLayout = this.RightToLeft == RightToLeft.Yes;
			//
			// Adds the personal rules icon
			//
			Icon = RulesMain.PersonalRulesIcon;
			daysOfWeek.FixColumnWidth();
            // The handler only restricts anything after Initialize has switched off multiple
            // values.
            daysOfWeek.ItemCheck += new ItemCheckEventHandler(daysOfWeek_ItemCheck);            

            // The second argument is the code stored in parameter values and compared by
            // Initialize and CheckDays; rows appear in this order, Sunday first.
            AddDay("DAY_SUN", "SUN");
            AddDay("DAY_MON", "MON");
            AddDay("DAY_TUE", "TUE");
            AddDay("DAY_WED", "WED");
            AddDay("DAY_THU", "THU");
            AddDay("DAY_FRI", "FRI");
            AddDay("DAY_SAT", "SAT");            
            
            if (daysOfWeek.Items.Count > 0)
            {
                // Gives the list a focused row on first display; Initialize repeats this after
                // ticking rows.
                daysOfWeek.Items[0].Selected = true;
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DayOfWeekEditor));
            this.daysOfWeekStatic = new System.Windows.Forms.Label();
            this.daysOfWeek = new PELMEDEX.ThinClient.Rules.Controls.ResizingSingleColumnListView();
            this.dName = new System.Windows.Forms.ColumnHeader();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelButton = new System.Windows.Forms.Panel();
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.weekend = new System.Windows.Forms.Button();
            this.weekday = new System.Windows.Forms.Button();
            this.everyDay = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.panelButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // daysOfWeekStatic
            // 
            resources.ApplyResources(this.daysOfWeekStatic, "daysOfWeekStatic");
            this.daysOfWeekStatic.Name = "daysOfWeekStatic";
            // 
            // daysOfWeek
            // 
            resources.ApplyResources(this.daysOfWeek, "daysOfWeek");
            this.daysOfWeek.CheckBoxes = true;
            this.daysOfWeek.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.dName});
            this.daysOfWeek.FullRowSelect = true;
            this.daysOfWeek.HideSelection = false;
            this.daysOfWeek.MultiSelect = false;
            this.daysOfWeek.Name = "daysOfWeek";
            this.daysOfWeek.UseCompatibleStateImageBehavior = false;
            this.daysOfWeek.View = System.Windows.Forms.View.Details;
            // 
            // dName
            // 
            resources.ApplyResources(this.dName, "dName");
            // 
            // panelButton
            // 
            this.panelButton.Controls.Add(this.ok);
            this.panelButton.Controls.Add(this.cancel);
            resources.ApplyResources(this.panelButton, "panelButton");
            this.panelButton.Name = "panelButton";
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
            // weekend
            // 
            resources.ApplyResources(this.weekend, "weekend");
            this.weekend.Name = "weekend";
            this.weekend.Click += new System.EventHandler(this.weekend_Click);
            // 
            // weekday
            // 
            resources.ApplyResources(this.weekday, "weekday");
            this.weekday.Name = "weekday";
            this.weekday.Click += new System.EventHandler(this.weekday_Click);
            // 
            // everyDay
            // 
            resources.ApplyResources(this.everyDay, "everyDay");
            this.everyDay.Name = "everyDay";
            this.everyDay.Click += new System.EventHandler(this.everyDay_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // DayOfWeekEditor
            // 
            this.AcceptButton = this.ok;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancel;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.everyDay);
            this.Controls.Add(this.weekday);
            this.Controls.Add(this.weekend);
            this.Controls.Add(this.panelButton);
            this.Controls.Add(this.daysOfWeek);
            this.Controls.Add(this.daysOfWeekStatic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DayOfWeekEditor";
            this.Load += new System.EventHandler(this.DayOfWeekEditor_Load_1);
            this.panelButton.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		private void DayOfWeekEditor_Load(object sender, System.EventArgs e)
		{
		}

        #region IRulePartEditControl Members

        public bool Initialize(Rule RuleToEdit, PELMEDEX.ThinClient.Rules.UI.Interfaces.EditPart PartToEdit, int ParameterIndex, Parameter ParameterClone, ref string ErrorString)
        {
            // Without a parameter there is nothing to read or write back, so the editor refuses to
            // open and reports a localized error.
            if (ParameterClone == null)
            {
                TraceTopics.PersonalRules.error("null parameter clone passed in.  Nothing to edit.");
                ErrorString = Localization.LoadString("NULL_PARAMETER_CLONE_PASSED_IN");
                return false;
            }
            TraceTopics.PersonalRules.verbose("editing parameter '{}'", ParameterClone.Def.Label);
            m_parameter = ParameterClone;
            m_bAllowMultipleValues = m_parameter.Def.AllowMultipleValues;

            // The presets tick several rows at once, so they are disabled when only one value is
            // allowed.
            weekday.Enabled = m_bAllowMultipleValues;
            weekend.Enabled = m_bAllowMultipleValues;
            everyDay.Enabled = m_bAllowMultipleValues;

            ResourceStringWrapper day;
            // A row is ticked when any existing value equals its day code. Values matching no row
            // are not shown, and OK drops them when it rebuilds the list.
            foreach (ListViewItem item in daysOfWeek.Items)
            {
                day = (ResourceStringWrapper)item.Tag;
                foreach (ParameterValue pv in m_parameter.AllParameterValues)
                {
                    if (pv.Value == day.Value)
                    {
                        item.Checked = true;
                        break;
                    }
                }
            }

            // Resets the selection to the first row, Sunday.
            if (daysOfWeek.Items.Count > 0)
            {
                daysOfWeek.Items[0].Selected = true;
            }


            return true;
        }

        /// <summary>
        /// Centers over Parent and shows modally. Any exception from ShowDialog is logged, reported
        /// in a message box and turned into Cancel, so the caller gets a result instead of an
        /// exception.
        /// </summary>
        public DialogResult Show(Control Parent)
        {
            DialogResult Result = DialogResult.None;
            using (ScopeTrace myScope = TraceTopics.PersonalRules.scope("Show DayOfWeekEditor"))
            {
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

                try
                {
                    Result = ShowDialog(Parent);
                }
                catch (Exception caught)
                {
                    TraceTopics.PersonalRules.exception(caught, "Exception caught while showing the dialog.  Returning Cancel.");
                    LocalizedMessageBox.Show(
                        this, 
                        Localization.LoadString("EXCEPTION_CAUGHT_DISPLAYING_EDITOR"),
                        RulesMain.MessageBoxTitle);
                    Result = DialogResult.Cancel;
                }
                TraceTopics.PersonalRules.note("Returning DialogResult of {}", Result);
            }
            return Result;
        }


        #endregion

        /// <summary>
        /// Runs before the form closes with OK, which comes from the button's DialogResult. The
        /// list is rebuilt in row order, so ticking Friday and then Monday stores MON before FRI.
        /// With nothing ticked, the list ends up empty.
        /// </summary>
        private void ok_Click(object sender, System.EventArgs e)
        {
            m_parameter.ParameterValueList.Clear();
            ParameterValue value = null;
            ResourceStringWrapper day;
            foreach (ListViewItem item in daysOfWeek.Items)
            {
                if (item.Checked)
                {
                    day = (ResourceStringWrapper)item.Tag;
                    value = new ParameterValue(
                        day.Value,
                        new ExtendedProperty[] { new ExtendedProperty("ToString", day.Label) });
                    m_parameter.ParameterValueList.Add(value);
                }
            }
        }

        /// <summary>
        /// Closes with Cancel without touching m_parameter.
        /// </summary>
        private void cancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void availableAudioFiles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// ItemCheck fires before the new state is applied. In single-value mode, ticking row 3
        /// unticks every other row. Each untick raises ItemCheck again with NewValue Unchecked,
        /// which skips this branch, so the handler goes no deeper than one level.
        /// </summary>
        private void daysOfWeek_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!m_bAllowMultipleValues && 
                e.NewValue == CheckState.Checked)
            {
                for (Int32 i = 0; i < daysOfWeek.Items.Count; i++)
                {
                    if (i != e.Index)
                    {
                        daysOfWeek.Items[i].Checked = false;
                    }
                }
            }
        }

        private void DayOfWeekEditor_Load_1(object sender, EventArgs e)
        {
        }

        private void weekday_Click(object sender, EventArgs e)
        {
            CheckDays(new string[] { "MON", "TUE", "WED", "THU", "FRI"});
        }

        private void weekend_Click(object sender, EventArgs e)
        {
            CheckDays(new string[] { "SAT", "SUN" });
        }

        /// <summary>
        /// Replaces rather than adds: every tagged row is unticked first, then ticked again only if
        /// its code is in the array. For example, with SAT ticked, Weekdays leaves MON to FRI
        /// ticked and SAT clear. A null array or null entries are skipped.
        /// </summary>
        private void CheckDays(string[] DaysToCheck)
        {
            if (DaysToCheck == null)
                return;

            ResourceStringWrapper day;
            foreach (ListViewItem item in daysOfWeek.Items)
            {
                if (item.Tag is ResourceStringWrapper)
                {
                    item.Checked = false;
                    day = (ResourceStringWrapper)item.Tag;
                    foreach (string d in DaysToCheck)
                    {
                        if ((d != null) && (day.Value == d))
                        {
                            item.Checked = true;
                            break;
                        }
                    }
                }
            }
        }

        private void everyDay_Click(object sender, EventArgs e)
        {
            // Lists all seven codes, so every row ends up ticked.
            CheckDays(new string[] { "SAT", "SUN", "MON", "TUE", "WED", "THU", "FRI"});
        }
	}
}
