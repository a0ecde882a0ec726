/*
 * Modal dialog that lets the user tick entries from a list built at run time from system
 * information, then stores the ticked entries into a rule parameter copy. The caller sets
 * EditorDataType, EditorDataSource and optionally EditorDataSourceFallback, then calls Initialize,
 * then Show. Initialize queries the current session, fills the list from the returned strings,
 * which are either "value|label" or a bare value, and ticks rows matching the parameter's existing
 * values. OK rebuilds the parameter's value list from the ticked rows. In single-value mode, the
 * ItemCheck handler keeps at most one row ticked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Rules.DataHelpers;
using PELMEDEX.ThinClient.Rules.UI.Interfaces;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Rules.UI
{
	/// <summary>
	/// Summary description for GenericChoiceList.
	/// </summary>
    internal class GenericChoiceList : Form, IRulePartEditControl
    {
        private ToolTip toolTip1;
        private Panel panelButton;
        private Button ok;
        private Button cancel;
        
        private System.Windows.Forms.Label choiceListStatic;
        private PELMEDEX.ThinClient.Rules.Controls.ResizingSingleColumnListView choiceList;
        private System.Windows.Forms.ColumnHeader colChoiceName;
        protected Parameter m_parameter;

        /// <summary>
        /// Copied from the parameter definition in Initialize; while it stays true, any number of
        /// rows may be ticked.
        /// </summary>
        private bool m_bAllowMultipleValues = true;
        /// <summary>
        /// These three start empty, and their setters turn null into empty, so Initialize can call
        /// ToLower and compare against String.Empty without null checks.
        /// </summary>
        private string m_dataType = string.Empty;
        private string m_dataSource = string.Empty;
        private string m_dataSourceFallback = string.Empty;

        /// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label singleValueLabel;

        /// <summary>
        /// the title of the form.
        /// </summary>
        public String EditorTitle
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// the label that displays "choose one".
        /// </summary>
        public String EditorSingleValueLabel
        {
            get { return this.singleValueLabel.Text; }
            set { this.singleValueLabel.Text = value; }
        }

        /// <summary>
        /// the comumn header for the information chooser.
        /// </summary>
        public String EditorChoicListColumnHeader
        {
            // InitializeComponent gives the list exactly one column, so index 0 is present.
            get { return this.choiceList.Columns[0].Text; }
            set { this.choiceList.Columns[0].Text = value; }
        }

        /// <summary>
        /// The "data source".  This is the system information
        /// that the system uses to generate the list of items to pick from.
        /// </summary>
        public String EditorDataSource
        {
            get { return this.m_dataSource; }
            set 
            {
                // A null value is stored as the empty string, which Initialize treats as an
                // unsupported data type.
                if (value == null)
                {
                    this.m_dataSource = string.Empty;
                    return;
                }
                this.m_dataSource = value;
            }
        }

        /// <summary>
        /// The data source fall back value.  If the data source does not
        /// return any information, then instead use information obtained from
        /// this fallback.
        /// </summary>
        public String EditorDataSourceFallback
        {
            get { return this.m_dataSourceFallback; }
            set 
            {
                // Storing empty here turns off the retry in Initialize, which only queries the
                // fallback when this value is not String.Empty.
                if (value == null)
                {
                    this.m_dataSourceFallback = string.Empty;
                    return;
                }
                this.m_dataSourceFallback = value;
            }
        }

        /// <summary>
        /// the data type of the source information to use to generate the list
        /// of items to pick from.
        /// </summary>
        public String EditorDataType
        {
            get { return this.m_dataType; }
            set 
            {
                // Null becomes empty, which reaches the default case of the switch in Initialize
                // and makes it fail.
                if (value == null)
                {
                    this.m_dataType = string.Empty;
                    return;
                }
                this.m_dataType = value;
            }
        }

        private void AddStringResourceChoice(string ItemRsrcID, string UnderlyingValue)
        {
            DualValueWrapper choice = new DualValueWrapper(ItemRsrcID, UnderlyingValue);
            ListViewItem item = choiceList.Items.Add(choice.Label);
            item.Tag = choice;
        }

        /// <summary>
        /// The row shows DisplayString, and the Tag keeps the wrapper so Initialize and ok_Click
        /// can read UnderlyingValue back.
        /// </summary>
        private void AddStringChoice(string DisplayString, string UnderlyingValue)
        {
            DualValueWrapper choice = new DualValueWrapper(DisplayString, UnderlyingValue);
            ListViewItem item = choiceList.Items.Add(choice.Label);
            item.Tag = choice;
        }

        public GenericChoiceList()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			    
			// Mirrors the list layout when the form itself is right-to-left.
			choiceList.RightToLeftLayout = this.RightToLeft == RightToLeft.Yes;
			//
			// Adds the personal rules icon
			//
			Icon = RulesMain.PersonalRulesIcon;
			choiceList.FixColumnWidth();
            // The handler only restricts anything once Initialize has copied a false
            // AllowMultipleValues.
            choiceList.ItemCheck += new ItemCheckEventHandler(choiceList_ItemCheck);            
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericChoiceList));
            this.choiceListStatic = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelButton = new System.Windows.Forms.Panel();
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.choiceList = new PELMEDEX.ThinClient.Rules.Controls.ResizingSingleColumnListView();
            this.colChoiceName = new System.Windows.Forms.ColumnHeader();
            this.singleValueLabel = new System.Windows.Forms.Label();
            this.panelButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // choiceListStatic
            // 
            resources.ApplyResources(this.choiceListStatic, "choiceListStatic");
            this.choiceListStatic.Name = "choiceListStatic";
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
            // choiceList
            // 
            resources.ApplyResources(this.choiceList, "choiceList");
            this.choiceList.CheckBoxes = true;
            this.choiceList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colChoiceName});
            this.choiceList.FullRowSelect = true;
            this.choiceList.HideSelection = false;
            this.choiceList.MultiSelect = false;
            this.choiceList.Name = "choiceList";
            this.choiceList.UseCompatibleStateImageBehavior = false;
            this.choiceList.View = System.Windows.Forms.View.Details;
            // 
            // colChoiceName
            // 
            resources.ApplyResources(this.colChoiceName, "colChoiceName");
            // 
            // singleValueLabel
            // 
            resources.ApplyResources(this.singleValueLabel, "singleValueLabel");
            this.singleValueLabel.Name = "singleValueLabel";
            // 
            // GenericChoiceList
            // 
            this.AcceptButton = this.ok;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancel;
            this.Controls.Add(this.singleValueLabel);
            this.Controls.Add(this.choiceList);
            this.Controls.Add(this.panelButton);
            this.Controls.Add(this.choiceListStatic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GenericChoiceList";
            this.panelButton.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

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

            // An EditorDataType left unset is the empty string. It reaches the default case below,
            // so Initialize fails with the unsupported-type message.
            if (this.m_dataType != null)
            {
                TraceTopics.PersonalRules.note("Building choice list.  DataType={}, DataSource={}", this.m_dataType, this.m_dataSource);
                // When the connection is null, no query runs, the list stays empty, and Initialize
                // still goes on to succeed.
                Session mySession = (Session)ConnManager.Connection;
                // Matching is case-insensitive, so "QuerySystemInfo" also selects the query
                // branch.
                switch (this.m_dataType.ToLower())
                {
                    case "querysysteminfo":
                    {
                        if (mySession != null)
                        {
                            SystemInfo[] allInfo = null;
                            String source = m_dataSource;
                            // Only one source is requested, and only allInfo[0] is read
                            // afterwards.
                            Boolean validSource = mySession.QuerySystemInfo(new String[] { source }, out allInfo);
                            if (validSource)
                            {
                                // The fallback is tried only when the first query succeeded but
                                // returned no values; a failed first query goes straight to the
                                // error below. source is reassigned so that a later error names
                                // the fallback.
                                if ((allInfo == null) ||
                                    (allInfo.Length < 1) ||
                                    (allInfo[0].Values == null) ||
                                    (allInfo[0].Values.Length < 1))
                                {
                                    if (m_dataSourceFallback != String.Empty)
                                    {
                                        TraceTopics.PersonalRules.note("Query system info returned an empty set for DataSource {}, accessing fallback DataSource {}", m_dataSource, m_dataSourceFallback);
                                        source = m_dataSourceFallback;
                                        validSource = mySession.QuerySystemInfo(new String[] { source }, out allInfo);
                                    }
                                }
                            }
                            // validSource reflects the last query made, including the fallback.
                            // The error text is built from the data type, that source and the
                            // session's last error.
                            if (!validSource)
                            {
                                TraceTopics.PersonalRules.error("Unable to query system info!  DataType='{}', DataSource='{}'", this.m_dataType, source);
                                ErrorString = string.Format(Localization.LoadString("QUERY_SYSTEM_INFO_FAILED"), this.m_dataType, source, mySession.GetLastErrorText());
                                return false;
                            }
                            else if ((allInfo != null)
                                && (allInfo.Length >= 1)
                                && (allInfo[0].Values != null))
                            {
                                // Null entries are skipped. Each call appends rows without
                                // clearing the list first.
                                foreach (string val in allInfo[0].Values)
                                {
                                    if (val != null)
                                    {
                                        char[] delim = { '|' };
                                        // A limit of 2 splits only at the first '|'. For example,
                                        // "100|Front Desk" gives the value "100" and the label
                                        // "Front Desk", "1|a|b" gives "1" and "a|b", and "Lobby"
                                        // uses "Lobby" for both.
                                        String[] leftRight = val.Split(delim, 2);
                                        if (leftRight.Length > 1)
                                        {
                                            // the strings is in the right|left format - usually an extension|name format
                                            this.AddStringChoice(leftRight[1], leftRight[0]);
                                        }
                                        else
                                        {
                                            // the string is just a one-side format.
                                            this.AddStringChoice(leftRight[0], leftRight[0]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                    default:
                    {
                        TraceTopics.PersonalRules.error("Unknown data type of '{}' specified to choice list.", this.m_dataType);
                        ErrorString = string.Format(Localization.LoadString("UNSUPPORTED_DATA_TYPE_FOR_CHOICE_LIST"), this.m_dataType);
                        return false;
                    }
                }
            }

            TraceTopics.PersonalRules.verbose("editing parameter '{}'", ParameterClone.Def.Label);
            m_parameter = ParameterClone;
            // Read only after the list is filled. Rows added above are never ticked through
            // ItemCheck, so this order does not matter for them.
            m_bAllowMultipleValues = m_parameter.Def.AllowMultipleValues;

            DualValueWrapper day;
            // A row is ticked when any existing value equals its underlying value. Values matching
            // no row are not shown, and OK drops them when it rebuilds the list.
            foreach (ListViewItem item in choiceList.Items)
            {
                day = (DualValueWrapper)item.Tag;
                foreach (ParameterValue pv in m_parameter.AllParameterValues)
                {
                    if (pv.Value == day.Value)
                    {
                        item.Checked = true;
                        break;
                    }
                }
            }

            if (choiceList.Items.Count > 0)
            {
                // Gives the list a focused row when it has any entries; an empty result leaves
                // nothing selected.
                choiceList.Items[0].Selected = true;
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
            using (ScopeTrace myScope = TraceTopics.PersonalRules.scope("Show GenericChoiceList"))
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
        /// list is cleared and rebuilt in row order. Each value keeps the row's display text under
        /// the extended property "ToString".
        /// </summary>
        private void ok_Click(object sender, System.EventArgs e)
        {
            m_parameter.ParameterValueList.Clear();
            ParameterValue value = null;
            DualValueWrapper day;
            foreach (ListViewItem item in choiceList.Items)
            {
                if (item.Checked)
                {
                    day = (DualValueWrapper)item.Tag;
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

        /// <summary>
        /// ItemCheck fires before the new state is applied. In single-value mode, ticking one row
        /// unticks all others. Those unticks raise ItemCheck again with NewValue Unchecked, which
        /// skips this branch.
        /// </summary>
        private void choiceList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!m_bAllowMultipleValues &&
                e.NewValue == CheckState.Checked)
            {
                for (Int32 i = 0; i < choiceList.Items.Count; i++)
                {
                    if (i != e.Index)
                    {
                        choiceList.Items[i].Checked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces rather than adds: each row tagged with a DualValueWrapper is unticked, then
        /// ticked again if its underlying value is in ItemsToCheck. A null array or null entries
        /// are skipped.
        /// </summary>
        private void CheckItems(string[] ItemsToCheck)
        {
            if (ItemsToCheck == null)
                return;

            DualValueWrapper tag;
            foreach (ListViewItem item in choiceList.Items)
            {
                if (item.Tag is DualValueWrapper)
                {
                    item.Checked = false;
                    tag = (DualValueWrapper)item.Tag;
                    foreach (String d in ItemsToCheck)
                    {
                        if ((d != null) && (tag.Value == d))
                        {
                            item.Checked = true;
                            break;
                        }
                    }
                }
            }
        }
    }
}
