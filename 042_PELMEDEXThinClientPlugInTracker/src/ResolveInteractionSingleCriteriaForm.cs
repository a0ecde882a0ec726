using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Interactions;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// A form to prompt the user for a single piece of criteria to use to resolve an interaction to a contact.
    /// </summary>
    public class ResolveInteractionSingleCriteriaForm : Form
    {
        /// <summary>
        /// The width of the value text box when it is positioned with less
        /// width available to it.  A short text box is displayed when the
        /// criteria type is set to be an <see cref="TrackerAttributeName"/>.
        /// It needs room for the combo containing the attribute names.
        /// </summary>
        private static readonly int TEXTBOX_SHORT_WIDTH = 210;

        /// <summary>
        /// The X positon of the value text box when the width of the window
        /// is limited due to its being used for the criteria type of
        /// <see cref="TrackerAttributeName"/> (needs room for combo box of
        /// available attribute names).
        /// </summary>
        private static readonly int TEXTBOX_SHORT_XPOS = 172;

        /// <summary>
        /// The width of the value text box when it is positioned with maximum
        /// width available to it.  A long text box is displayed when the
        /// criteria type is set to be an <see cref="ResolveApplicationId"/>
        /// or <see cref="ResolveExternalId"/>.
        /// </summary>
        private static readonly int TEXTBOX_LONG_WIDTH = 370;

        /// <summary>
        /// The X positon of the value text box when it is positioned with maximum
        /// width available to it.  A long text box is displayed when the
        /// criteria type is set to be an <see cref="ResolveApplicationId"/>
        /// or <see cref="ResolveExternalId"/>.
        /// </summary>
        private static readonly int TEXTBOX_LONG_XPOS = 12;

        /// <summary>
        /// Windows message sent when a nonsystem key is pressed.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;

        /// <summary>
        /// Windows message sent when a system key is pressed.
        /// </summary>
        private const int WM_SYSKEYDOWN = 0x0104;

        /// <summary>
        /// Used to synchronize creation of the singleton instance of the class.
        /// </summary>
        private static readonly object _SyncRoot = new object();

        /// <summary>
        /// Id of the interaction being resolved. The form only stores it, so callers read it back
        /// after OK.
        /// </summary>
        private long _InteractionId;
        /// <summary>
        /// Always one of the three accepted criteria, because the ResolveCriteria setter rejects
        /// anything else.
        /// </summary>
        private TrackerResolveByCriteria _ResolveCriteria;
        /// <summary>
        /// One shared form per process. Hiding it instead of closing it keeps this instance usable
        /// for every later request.
        /// </summary>
        private static ResolveInteractionSingleCriteriaForm _Instance;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox _CriteriaValueTextBox;
        private System.Windows.Forms.Label _HeaderLabel;
        private System.Windows.Forms.Button _OKButton;
        private System.Windows.Forms.Button _CancelButton;
        private System.Windows.Forms.ComboBox _AttributeNameComboBox;
        private System.Windows.Forms.ComboBox _LegalValuesComboBox;


        /// <summary>
        /// Raised when the user clicks the OkButton.
        /// </summary>
        public event EventHandler<EventArgs> OkButtonClicked;
        
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="ResolveInteractionSingleCriteriaForm"/> class.
        /// </summary>
        private ResolveInteractionSingleCriteriaForm()
            : base()
        {
            // Required call for designer support.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the id for the interaction being resolved.
        /// </summary>
        public Int64 InteractionId
        {
            get { return _InteractionId; }
            set { _InteractionId = value; }
        }

        /// <summary>
        /// Gets or sets the type of criteria to use for resolution.
        /// </summary>
        /// <value>
        /// One of ResolveApplicationId, ResolveExternalId, or
        /// ResolveTrackerAttribute.
        /// </value>
        public TrackerResolveByCriteria ResolveCriteria
        {
            get { return _ResolveCriteria; }
            set
            {
                // Only these three criteria have a layout in UpdateUI. Any other value throws
                // here, before the field changes, so the form never holds a criteria it cannot
                // show.
                if (value != TrackerResolveByCriteria.ApplicationId &&
                    value != TrackerResolveByCriteria.ExternalId &&
                    value != TrackerResolveByCriteria.TrackerAttribute)
                    throw new ArgumentException(
                        "resolveCriteria must be either ApplicationId or ExternalId.", "value");

                _ResolveCriteria = value;
                // Changing the criteria also clears the entered value and rebuilds the layout, so
                // set it before showing the form.
                UpdateUI();
            }
        }

        /// <summary>
        /// Gets the criteria value that was entered by the user.
        /// </summary>
        public String CriteriaValue
        {
            // Leading and trailing blanks are dropped. A value of only spaces comes back as an
            // empty string, and callers get no other check for it.
            get { return _CriteriaValueTextBox.Text.Trim(); }
        }

        /// <summary>
        /// Gets the name of the selected attribute
        /// </summary>
        /// <value>
        /// Returns the attribute name of the value selected in
        /// <see cref="_AttributeNameComboBox"/> if the combo box has values.
        /// Otherwise returns an empty string.
        /// </value>
        public String TrackerAttributeName
        {
            get
            {
                // With no attribute types loaded there is nothing to select, so the name falls
                // through to an empty string.
                if (_AttributeNameComboBox.Items.Count > 0)
                {
                    // The combo holds attribute type objects rather than strings, which is why the
                    // item is cast back to read its Name.
                    TrackerAttributeType trackerAttrib = _AttributeNameComboBox.SelectedItem as TrackerAttributeType;
                    if (trackerAttrib != null)
                        return trackerAttrib.Name;
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Gets an instance of the ResolveInteractionForm.  The instance is a
        /// singleton.
        /// </summary>
        /// <returns>An instance of the ResolveInteractionForm.</returns>
        public static ResolveInteractionSingleCriteriaForm GetInstance()
        {
            // The first check skips the lock once the instance exists. The second check inside the
            // lock stops two threads that both saw null from building two forms.
            if (_Instance == null)
            {
                lock (_SyncRoot)
                {
                    if (_Instance == null)
                    {
                        // The constructor is private, so this is the only place the form is
                        // created.
                        _Instance = new ResolveInteractionSingleCriteriaForm();
                    }
                }
            }

            return _Instance;
        }

        /// <summary>
        /// Raises the OkButtonClicked event for interested listeners.
        /// </summary>
        private void OnOkButtonClicked()
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // Raised after the form is hidden, so listeners can read CriteriaValue and
                // TrackerAttributeName while the form is no longer on screen.
                OkButtonClicked.Raise(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Updates the UI based on the current value of the ResolveCriteria
        /// property.
        /// </summary>
        private void UpdateUI()
        {
            // Make sure the form is ready to process invokes before trying
            // to update the UI.  If not, hand off to the UI thread using
            // BeginInvoke.
            if (InvokeRequired)
            {
                // The update is queued on the UI thread and the current call returns at once. A
                // caller off the UI thread therefore cannot rely on the layout or the cleared text
                // being in place when the setter returns.
                BeginInvoke((MethodInvoker)UpdateUI);
                return;
            }

            // Clearing first keeps a value typed under the previous criteria from being submitted
            // under the new one.
            _CriteriaValueTextBox.Text = String.Empty;
            switch (_ResolveCriteria)
            {
                case TrackerResolveByCriteria.ApplicationId:
                    _CriteriaValueTextBox.Width = TEXTBOX_LONG_WIDTH;
                    _CriteriaValueTextBox.Location = new Point(TEXTBOX_LONG_XPOS, _CriteriaValueTextBox.Location.Y);
                    _CriteriaValueTextBox.Visible = true;
                    _AttributeNameComboBox.Visible = false;
                    _LegalValuesComboBox.Visible = false;

                    _HeaderLabel.Text = Resources.ResolveByApplicationIdHeaderLabelText;

                    break;
                case TrackerResolveByCriteria.ExternalId:
                    _CriteriaValueTextBox.Width = TEXTBOX_LONG_WIDTH;
                    _CriteriaValueTextBox.Location = new Point(TEXTBOX_LONG_XPOS, _CriteriaValueTextBox.Location.Y);
                    _CriteriaValueTextBox.Visible = true;
                    _AttributeNameComboBox.Visible = false;
                    _LegalValuesComboBox.Visible = false;

                    _HeaderLabel.Text = Resources.ResolveByExternalIdHeaderLabelText;

                    break;
                // Attribute mode narrows the text box and moves it right, to leave room for the
                // attribute name combo on the left. For example, the short box starts at x 172 and
                // is 210 wide, where the long box starts at x 12 and is 370 wide.
                case TrackerResolveByCriteria.TrackerAttribute:
                    _CriteriaValueTextBox.Width = TEXTBOX_SHORT_WIDTH;
                    _CriteriaValueTextBox.Location = new Point(TEXTBOX_SHORT_XPOS, _CriteriaValueTextBox.Location.Y);
                    // The text box starts hidden. The attribute selection handler decides whether
                    // it or the legal values combo is shown.
                    _CriteriaValueTextBox.Visible = false;
                    _AttributeNameComboBox.Visible = true;
                    // Reloading the attributes selects the first one. That raises
                    // SelectedIndexChanged, which sets up the value control for that attribute.
                    LoadTrackerAttributes();

                    _HeaderLabel.Text = Resources.ResolveByTrackerAttributeHeaderLabelText;

                    break;
            }
        }

        /// <summary>
        /// Load the combo containing the tracker attributes.
        /// </summary>
        private void LoadTrackerAttributes()
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // Make sure the form is ready to process invokes before trying
                // to update the UI.  If not, hand off to the UI thread using
                // BeginInvoke.
                if (InvokeRequired)
                {
                    TraceTopics.TrackerPlugin.status("Invoke is required in LoadTrackerAttributes.  Invoking now.");
                    BeginInvoke((MethodInvoker)LoadTrackerAttributes);
                }
                else
                {
                    try
                    {
                        // The list is rebuilt each time attribute mode is entered, so the
                        // attribute list is never duplicated.
                        _AttributeNameComboBox.Items.Clear();

                        foreach (TrackerAttributeType attributeType in TrackerPlugIn.IndividualAttributeTypes)
                        {
                            _AttributeNameComboBox.Items.Add(attributeType);
                        }

                        // Shows each attribute type by its Name while the item itself stays the
                        // type object.
                        _AttributeNameComboBox.DisplayMember = "Name";

                        // With no attribute types, nothing is selected and the value controls keep
                        // whatever visibility they had before.
                        if (_AttributeNameComboBox.Items.Count > 0)
                            _AttributeNameComboBox.SelectedIndex = 0;
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while loading the attribute types.");
                    }
                }

                // Focus moves even when the load was only queued or failed. In attribute mode the
                // text box may be hidden at this point.
                _CriteriaValueTextBox.Focus();
            }
        }

        /// <summary>
        /// Load the legal values for the passed attribute type.
        /// </summary>
        /// <param name="attrib">
        /// The attribute type for which legal values should be loaded based.
        /// </param>
        private void LoadTrackerAttributeLegalValues(TrackerAttributeType attrib)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // Make sure the form is ready to process invokes before trying
                // to update the UI.  If not, hand off to the UI thread using
                // BeginInvoke.
                if (InvokeRequired)
                {
                    TraceTopics.TrackerPlugin.status("Invoke is required in LoadTrackerAttributeLegalValues.  Invoking now.");
                    // The attribute is passed along with the queued call so the UI thread loads
                    // the same attribute.
                    BeginInvoke((Action<TrackerAttributeType>)LoadTrackerAttributeLegalValues, new object[] { attrib });
                }
                else
                {
                    TraceTopics.TrackerPlugin.status("Invoke is NOT required in LoadTrackerAttributeLegalValues.");

                    // This method does not clear the combo. The selection handler clears it before
                    // calling, so entries are added only to an empty list.
                    if (attrib != null)
                    {
                        try
                        {
                            TraceTopics.TrackerPlugin.status("Loading legal values for attribute with id {}.", attrib.Id);

                            foreach (String legalValue in attrib.LegalValues)
                            {
                                _LegalValuesComboBox.Items.Add(legalValue);
                            }

                            // Selecting the first legal value fires the legal values handler,
                            // which copies that value into the hidden text box. That way
                            // CriteriaValue is filled without any typing.
                            if (_LegalValuesComboBox.Items.Count > 0)
                                _LegalValuesComboBox.SelectedIndex = 0;
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while loading the attribute legal values.");
                        }
                    }
                    else
                        TraceTopics.TrackerPlugin.status("NOT Loading legal values because attrib was null.");
                }
            }
        }

        /// <summary>
        /// SelectedIndexChanged event handler for the
        /// <see cref="_AttributeNameComboBox"/> combo box.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event data.</param>
        /// <remarks>
        /// Updates the legal values combo box and determines whether it or the
        /// criteria textbox should be displayed.
        /// </remarks>
        private void _AttributeNameComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    TrackerAttributeType attrib = _AttributeNameComboBox.SelectedItem as TrackerAttributeType;

                    if (attrib != null)
                    { 
                        // An attribute with a fixed set of values is picked from a list. Any other
                        // attribute is typed as free text.
                        if (attrib.LegalValues.Count > 0)
                        {
                            // The old legal values are cleared before the new ones are loaded, so
                            // values from the previously chosen attribute never remain.
                            _LegalValuesComboBox.Items.Clear();
                            _LegalValuesComboBox.Visible = true;
                            _CriteriaValueTextBox.Visible = false;
                            LoadTrackerAttributeLegalValues(attrib);
                        }
                        else
                        {
                            // The legal values combo keeps its old items here. Only its visibility
                            // changes, and the text box is emptied so a value left from the list
                            // is not submitted.
                            _LegalValuesComboBox.Visible = false;
                            _CriteriaValueTextBox.Text = String.Empty;
                            _CriteriaValueTextBox.Visible = true;
                        }
                    }
                    else
                    {
                        // With no attribute selected, no legal values apply.
                        _LegalValuesComboBox.Items.Clear();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while processing a SelectedIndexChanged of the AttributeNameComboBox");
                }
            }
        }

        private void _LegalValuesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // The hidden text box carries the chosen legal value, so CriteriaValue reads the
                // same way in every mode.
                if (_LegalValuesComboBox.SelectedItem != null)
                    _CriteriaValueTextBox.Text = _LegalValuesComboBox.SelectedItem.ToString();
                else
                    _CriteriaValueTextBox.Text = String.Empty;
            }
        }

        /// <summary>
        /// Method that handles the Click event of the _OKButton button.
        /// </summary>
        /// <param name="sender">A reference to the object firing the event.</param>
        /// <param name="e">The event arguments.</param>
        private void _OKButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // The result is set before the event is raised, so listeners see OK.
                DialogResult = DialogResult.OK;
                // The form is hidden rather than closed so the singleton can be shown again.
                Hide();

                OnOkButtonClicked();
            }
        }

        /// <summary>
        /// Method that handles the Click event of the _CancelButton button.
        /// </summary>
        /// <param name="sender">A reference to the object firing the event.</param>
        /// <param name="e">The event arguments.</param>
        private void _CancelButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // Cancel raises no event. Callers that need to know about it must check
                // DialogResult.
                DialogResult = DialogResult.Cancel;
                Hide();
            }
        }

        /// <summary>
        /// Prevents the user from closing the window by hiding the form.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        /// If the form were closed, it could not be reopened. It is closed by
        /// the program only.
        /// </remarks>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // Only closes started by the user are turned into a hide. Closes with other
                // reasons, such as shutdown, go ahead and end the form.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    // Cancelling keeps the form alive for later use. Without this, the next
                    // GetInstance would return a disposed form.
                    e.Cancel = true;
                    Hide();
                }
            }
        }

        /// <summary>
        /// Overrides the ProcessCmdKey method to see if the user hit the
        /// Escape key.
        /// </summary>
        /// <param name="msg">A reference, passed by value, to a
        /// <see cref="Message"/> that represents the Windows message to process.
        /// </param>
        /// <param name="keyData">One of the <see cref="Keys"/> values that
        /// represents the key to process.
        /// </param>
        /// <returns>
        /// true if the keystroke was processed and consumed by the control;
        /// otherwise, false to allow further processing.
        /// </returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Check for condition msgbox
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                Keys key = keyData;
                switch (key)
                {
                    case Keys.Escape:
                        TraceTopics.TrackerWizards.status("User hit the escape key.  Closing the QuickAddContact form.");

                        // The result is set before Close so that OnFormClosing has a cancelled
                        // result to keep when it turns the close into a hide.
                        DialogResult = DialogResult.Cancel;
                        Close();

                        // Returning true consumes the Escape key so no other handler acts on it.
                        return true;

                    default:
                        // Flow thru to base class
                        break;
                }
            }

            // Every other key, and every non key-down message, goes through normal handling,
            // including AcceptButton handling of Enter.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed;
        /// otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components exist only when disposing managed resources, and components may
            // be null when no designer components were added.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResolveInteractionSingleCriteriaForm));
            this._CriteriaValueTextBox = new System.Windows.Forms.TextBox();
            this._HeaderLabel = new System.Windows.Forms.Label();
            this._OKButton = new System.Windows.Forms.Button();
            this._CancelButton = new System.Windows.Forms.Button();
            this._AttributeNameComboBox = new System.Windows.Forms.ComboBox();
            this._LegalValuesComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _CriteriaValueTextBox
            // 
            resources.ApplyResources(this._CriteriaValueTextBox, "_CriteriaValueTextBox");
            this._CriteriaValueTextBox.Name = "_CriteriaValueTextBox";
            // 
            // _HeaderLabel
            // 
            this._HeaderLabel.BackColor = System.Drawing.SystemColors.Window;
            this._HeaderLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this._HeaderLabel, "_HeaderLabel");
            this._HeaderLabel.Name = "_HeaderLabel";
            // 
            // _OKButton
            // 
            resources.ApplyResources(this._OKButton, "_OKButton");
            this._OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._OKButton.Name = "_OKButton";
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
            // 
            // _CancelButton
            // 
            resources.ApplyResources(this._CancelButton, "_CancelButton");
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.UseVisualStyleBackColor = true;
            this._CancelButton.Click += new System.EventHandler(this._CancelButton_Click);
            // 
            // _AttributeNameComboBox
            // 
            this._AttributeNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._AttributeNameComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._AttributeNameComboBox, "_AttributeNameComboBox");
            this._AttributeNameComboBox.Name = "_AttributeNameComboBox";
            this._AttributeNameComboBox.SelectedIndexChanged += new System.EventHandler(this._AttributeNameComboBox_SelectedIndexChanged);
            // 
            // _LegalValuesComboBox
            // 
            this._LegalValuesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._LegalValuesComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._LegalValuesComboBox, "_LegalValuesComboBox");
            this._LegalValuesComboBox.Name = "_LegalValuesComboBox";
            this._LegalValuesComboBox.SelectedIndexChanged += new System.EventHandler(this._LegalValuesComboBox_SelectedIndexChanged);
            // 
            // ResolveInteractionSingleCriteriaForm
            // 
            this.AcceptButton = this._OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._CancelButton);
            this.Controls.Add(this._OKButton);
            this.Controls.Add(this._HeaderLabel);
            this.Controls.Add(this._CriteriaValueTextBox);
            this.Controls.Add(this._AttributeNameComboBox);
            this.Controls.Add(this._LegalValuesComboBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ResolveInteractionSingleCriteriaForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
