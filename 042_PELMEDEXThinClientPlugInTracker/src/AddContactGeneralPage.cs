/*
 * Collects the general details of a new contact (first, middle and last name, title, individual
 * type and a public/private choice) as one page of the add-contact wizard, storing them on the
 * wizard's Individual object. The constructor fills the title and type dropdowns from
 * TrackerPlugIn and chains Next to the organization page. Next is enabled only while both first
 * and last name hold non-blank text. The privacy choice is shown only to users with
 * private-individual or administration rights. OnWizardNext copies every field onto the Individual
 * before advancing; failures while loading lists, activating or advancing warn the user and close
 * the wizard with Cancel.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.Windows.Forms;

using Resources = PELMEDEX.ThinClient.PlugIn.Tracker.Resources;

using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    public class AddContactGeneralPage
        : PELMEDEX.Common.UI.CustomControls.WizardTemplate.InternalWizardPage
    {
        /// <summary>
        /// Used as this page's own id and as its back id; other pages point here through it.
        /// </summary>
        public static readonly string PageId = "GeneralPage";
        /// <summary>
        /// Owning wizard: its Individual receives the entered data, and it is cancelled and closed
        /// when a fatal error is caught.
        /// </summary>
        AddContactWizardForm _Wizard;


        #region Constructors

        /// <summary>
        /// InitializeComponent must run before the Load calls, because they fill combo boxes it
        /// creates, and _Wizard must be set first because a load failure closes it.
        /// </summary>
        public AddContactGeneralPage(AddContactWizardForm wizard)
        {
            TraceTopics.TrackerWizards.status("Initializing the AddContactGeneralPage page.");

            InitializeComponent();

            _Wizard = wizard;

            LoadTitles();
            LoadIndividualTypes();

            WizardPageID = PageId;
            // Back points at this same page.
            WizardBackPageID = PageId;
            WizardNextPageID = AddContactOrganizationPage.PageId;

            // The handler re-checks the Next state and the rights-based visibility each time the
            // page becomes active.
            SetActive += new CancelEventHandler(AddContactGeneralPage_SetActive);
        }

        #endregion


        #region Public methods (besides ctor)

        /// <summary>
        /// Clears the name boxes, selects the public option and re-applies rights-based visibility;
        /// the title and type selections are left as they were.
        /// </summary>
        public void Reset()
        {
            using (TraceTopics.TrackerWizards.scope("Reset"))
            {
                TraceTopics.TrackerWizards.status("Resetting form data on AddContactGeneralPage.");

                // Each assignment raises TextChanged, and with empty names that handler sets the
                // wizard buttons to None.
                _FirstNameTextBox.Text = String.Empty;
                _MiddleNameTextBox.Text = String.Empty;
                _LastNameTextBox.Text = String.Empty;

                // If No was checked, this raises CheckedChanged, which sets Individual.IsPrivate
                // back to false.
                _YesRadioButton.Checked = true;

                try
                {
                    // Either right is enough to show the choice: for example, no
                    // private-individual right but the administration right still shows it.
                    if (!(TrackerPlugIn.TrackerRights.CanAddPrivateIndividuals)
                        && !(TrackerPlugIn.TrackerRights.CanPerformTrackerAdministration))
                    {
                        _YesRadioButton.Visible = false;
                        _NoRadioButton.Visible = false;
                        _PrivateLabel.Visible = false;
                    }
                    else
                    {
                        _YesRadioButton.Visible = true;
                        _NoRadioButton.Visible = true;
                        _PrivateLabel.Visible = true;
                    }
                }
                catch (Exception exc)
                {
                    // If the rights cannot be read, the choice is hidden, so the contact stays
                    // public through the Yes default set above.
                    TraceTopics.TrackerWizards.exception(exc);

                    _YesRadioButton.Visible = false;
                    _NoRadioButton.Visible = false;
                    _PrivateLabel.Visible = false;
                }
            }
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Adds every IndividualType from TrackerPlugIn to the dropdown and selects the first one,
        /// if any, so a type is chosen by default.
        /// </summary>
        private void LoadIndividualTypes()
        {
            using (TraceTopics.TrackerWizards.scope("LoadIndividualTypes"))
            {
                try
                {
                    Collection<IndividualType> types = TrackerPlugIn.IndividualTypes;

                    foreach (IndividualType type in types)
                    {
                        _IndividualTypesComboBox.Items.Add(type);
                        // The list shows each item's Name property while the item itself stays the
                        // IndividualType object.
                        _IndividualTypesComboBox.DisplayMember = "Name";
                    }

                    if (_IndividualTypesComboBox.Items.Count > 0)
                    {
                        // Raises SelectedIndexChanged, which copies the first type's Id onto the
                        // Individual; with an empty list nothing is selected and OnWizardNext
                        // leaves IndividualTypeId unset.
                        _IndividualTypesComboBox.SelectedIndex = 0;
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc,
                        "Closing AddContact wizard because an exception was caught while loading" +
                        " the IndividualTypes into the dropdown.");

                    LocalizedMessageBox.Show(this, Resources.ErrorCouldNotLoadIndividualTypes,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }

        /// <summary>
        /// Titles get no default selection, so SelectedIndex stays -1 until the user picks one and
        /// OnWizardNext skips TitleId in that case.
        /// </summary>
        private void LoadTitles()
        {
            using (TraceTopics.TrackerWizards.scope("LoadTitles"))
            {
                try
                {
                    Collection<Title> titles = TrackerPlugIn.Titles;

                    foreach (Title title in titles)
                    {
                        _TitleComboBox.Items.Add(title);
                        _TitleComboBox.DisplayMember = "Name";
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc,
                        "Closing AddContact wizard because an exception was caught while loading" +
                        " the titles into the dropdown.");

                    LocalizedMessageBox.Show(this, Resources.ErrorCouldNotLoadTitles,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }

        #endregion


        #region Private event handlers

        /// <summary>
        /// Applies the same both-names rule as the TextChanged handler, so returning to the page
        /// with names already filled keeps Next enabled.
        /// </summary>
        void AddContactGeneralPage_SetActive(object sender, CancelEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("AddContactGeneralPage_SetActive"))
            {
                try
                {
                    if (!String.IsNullOrEmpty(_FirstNameTextBox.Text.Trim())
                        && !String.IsNullOrEmpty(_LastNameTextBox.Text.Trim()))
                    {
                        this.SetWizardButtons(
                            PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardButtons.Next);
                    }
                    else
                    {
                        this.SetWizardButtons(
                            PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardButtons.None);
                    }

                    // Repeats the visibility rule from Reset so it holds each time the page is
                    // shown, not only after a reset.
                    if (!(TrackerPlugIn.TrackerRights.CanAddPrivateIndividuals)
                        && !(TrackerPlugIn.TrackerRights.CanPerformTrackerAdministration))
                    {
                        _YesRadioButton.Visible = false;
                        _NoRadioButton.Visible = false;
                        _PrivateLabel.Visible = false;
                    }
                    else
                    {
                        _YesRadioButton.Visible = true;
                        _NoRadioButton.Visible = true;
                        _PrivateLabel.Visible = true;
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc);

                    LocalizedMessageBox.Show(this, Resources.ErrorAddContactWizardGeneral,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    TraceTopics.TrackerWizards.error(
                        "Closing AddContact wizard because an exception was caught while" +
                        " initializing the AddContactGeneralPage.");

                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }

        /// <summary>
        /// Shared by the first and last name boxes. Whitespace-only text counts as empty: "  "
        /// trims to "" and disables Next.
        /// </summary>
        private void _NameTextBox_TextChanged(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("_NameTextBox_TextChanged"))
            {
                try
                {
                    if (!String.IsNullOrEmpty(_FirstNameTextBox.Text.Trim())
                        && !String.IsNullOrEmpty(_LastNameTextBox.Text.Trim()))
                    {
                        // Names are copied only when both are present; OnWizardNext copies them
                        // again anyway, so this copy is not the only one.
                        _Wizard.Individual.FirstName = _FirstNameTextBox.Text.Trim();
                        _Wizard.Individual.LastName = _LastNameTextBox.Text.Trim();

                        this.SetWizardButtons(
                            PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardButtons.Next);
                    }
                    else
                    {
                        this.SetWizardButtons(
                            PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardButtons.None);
                    }
                }
                catch (Exception exc)
                {
                    // Only logged; the wizard stays open here.
                    TraceTopics.TrackerWizards.exception(exc,
                        "Caught an exception while processing a TextChanged message" +
                        " from the FirstName or LastName TextBox.");
                }
            }
        }

        private void _IndividualTypesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("_IndividualTypesComboBox_SelectedIndexChanged"))
            {
                try
                {
                    // A cast with "as" yields null for a non-IndividualType item, in which case
                    // the existing IndividualTypeId is kept.
                    IndividualType selectedType =
                        _IndividualTypesComboBox.Items[_IndividualTypesComboBox.SelectedIndex]
                        as IndividualType;

                    if (selectedType != null)
                    {
                        _Wizard.Individual.IndividualTypeId = selectedType.Id;
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc,
                        "An exception was caught while processing a selected index change event" +
                        " for the individual types ComboBox.  NOT closing wizard.");

                    LocalizedMessageBox.Show(this, Resources.ErrorAddContactWizardIndividualTypeChange,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Only Yes has a handler: checking No unchecks Yes in the same container, which fires this
        /// handler too. Yes means public, so IsPrivate is false.
        /// </summary>
        private void _YesRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("_YesRadioButton_CheckedChanged"))
            {
                if (_YesRadioButton.Checked)
                {
                    TraceTopics.TrackerWizards.status("Making this contact a public contact.");
                    _Wizard.Individual.IsPrivate = false;
                }
                else
                {
                    TraceTopics.TrackerWizards.status("Making this contact a private contact.");
                    _Wizard.Individual.IsPrivate = true;
                }
            }
        }

        /// <summary>
        /// Copies every field again because middle name and title have no change handlers, and the
        /// other handlers may not have run for the current values.
        /// </summary>
        public override void OnWizardNext(PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardPageEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("OnWizardNext"))
            {
                try
                {
                    // SelectedIndex is -1 when nothing is selected; indexing Items with it would
                    // throw.
                    if (_IndividualTypesComboBox.SelectedIndex >= 0)
                    {
                        IndividualType selectedType =
                            _IndividualTypesComboBox.Items[_IndividualTypesComboBox.SelectedIndex]
                            as IndividualType;

                        if (selectedType != null)
                        {
                            _Wizard.Individual.IndividualTypeId = selectedType.Id;
                        }
                    }

                    if (_TitleComboBox.SelectedIndex >= 0)
                    {
                        Title selectedTitle =
                            _TitleComboBox.Items[_TitleComboBox.SelectedIndex]
                            as Title;

                        if (selectedTitle != null)
                        {
                            _Wizard.Individual.TitleId = selectedTitle.Id;
                        }
                    }

                    // When the privacy controls are hidden, Yes keeps its checked default, so the
                    // contact is saved as public.
                    _Wizard.Individual.IsPrivate = _YesRadioButton.Checked ? false : true;

                    // Contacts created through this page always start active.
                    _Wizard.Individual.IsActive = true;
                    _Wizard.Individual.FirstName = _FirstNameTextBox.Text.Trim();
                    _Wizard.Individual.LastName = _LastNameTextBox.Text.Trim();
                    _Wizard.Individual.MiddleName = _MiddleNameTextBox.Text.Trim();

                    // Called only after all assignments succeed, so the next page sees a filled
                    // Individual; if an assignment throws, the page does not advance and the
                    // wizard closes.
                    base.OnWizardNext(e);
                }
                catch (Exception exc)
                {
                    TraceTopics.TrackerWizards.exception(exc,
                        "Closing AddContact wizard because an exception was caught while" +
                        " storing the individual data before advancing to the next page.");

                    LocalizedMessageBox.Show(this, Resources.ErrorAddContactWizardGeneral,
                        Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    _Wizard.DialogResult = DialogResult.Cancel;
                    _Wizard.Close();
                }
            }
        }
        #endregion


        #region Auto generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so in practice only the base disposal
            // runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and applies localized text and layout from the resource file. Both
        /// name boxes share one TextChanged handler. Yes starts checked, and the two dropdowns are
        /// DropDownList so only listed items can be chosen.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources =
                new ComponentResourceManager(typeof(AddContactGeneralPage));

            this._NameLabel = new System.Windows.Forms.Label();
            this._FirstNameTextBox = new System.Windows.Forms.TextBox();
            this._TypeLabel = new System.Windows.Forms.Label();
            this._IndividualTypesComboBox = new System.Windows.Forms.ComboBox();
            this._PrivateLabel = new System.Windows.Forms.Label();
            this._YesRadioButton = new System.Windows.Forms.RadioButton();
            this._NoRadioButton = new System.Windows.Forms.RadioButton();
            this._MiddleNameLabel = new System.Windows.Forms.Label();
            this._LastNameLabel = new System.Windows.Forms.Label();
            this._MiddleNameTextBox = new System.Windows.Forms.TextBox();
            this._LastNameTextBox = new System.Windows.Forms.TextBox();
            this._TitleLabel = new System.Windows.Forms.Label();
            this._TitleComboBox = new System.Windows.Forms.ComboBox();
            this._RequiredLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Banner
            // 
            resources.ApplyResources(this.Banner, "Banner");
            // 
            // _NameLabel
            // 
            resources.ApplyResources(this._NameLabel, "_NameLabel");
            this._NameLabel.Name = "_NameLabel";
            // 
            // _FirstNameTextBox
            // 
            resources.ApplyResources(this._FirstNameTextBox, "_FirstNameTextBox");
            this._FirstNameTextBox.Name = "_FirstNameTextBox";
            this._FirstNameTextBox.TextChanged += new System.EventHandler(this._NameTextBox_TextChanged);
            // 
            // _TypeLabel
            // 
            resources.ApplyResources(this._TypeLabel, "_TypeLabel");
            this._TypeLabel.Name = "_TypeLabel";
            // 
            // _IndividualTypesComboBox
            // 
            this._IndividualTypesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._IndividualTypesComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._IndividualTypesComboBox, "_IndividualTypesComboBox");
            this._IndividualTypesComboBox.Name = "_IndividualTypesComboBox";
            // 
            // _PrivateLabel
            // 
            resources.ApplyResources(this._PrivateLabel, "_PrivateLabel");
            this._PrivateLabel.Name = "_PrivateLabel";
            // 
            // _YesRadioButton
            // 
            resources.ApplyResources(this._YesRadioButton, "_YesRadioButton");
            this._YesRadioButton.Checked = true;
            this._YesRadioButton.Name = "_YesRadioButton";
            this._YesRadioButton.TabStop = true;
            this._YesRadioButton.UseVisualStyleBackColor = true;
            this._YesRadioButton.CheckedChanged += new System.EventHandler(this._YesRadioButton_CheckedChanged);
            // 
            // _NoRadioButton
            // 
            resources.ApplyResources(this._NoRadioButton, "_NoRadioButton");
            this._NoRadioButton.Name = "_NoRadioButton";
            this._NoRadioButton.UseVisualStyleBackColor = true;
            // 
            // _MiddleNameLabel
            // 
            resources.ApplyResources(this._MiddleNameLabel, "_MiddleNameLabel");
            this._MiddleNameLabel.Name = "_MiddleNameLabel";
            // 
            // _LastNameLabel
            // 
            resources.ApplyResources(this._LastNameLabel, "_LastNameLabel");
            this._LastNameLabel.Name = "_LastNameLabel";
            // 
            // _MiddleNameTextBox
            // 
            resources.ApplyResources(this._MiddleNameTextBox, "_MiddleNameTextBox");
            this._MiddleNameTextBox.Name = "_MiddleNameTextBox";
            // 
            // _LastNameTextBox
            // 
            resources.ApplyResources(this._LastNameTextBox, "_LastNameTextBox");
            this._LastNameTextBox.Name = "_LastNameTextBox";
            this._LastNameTextBox.TextChanged += new System.EventHandler(this._NameTextBox_TextChanged);
            // 
            // _TitleLabel
            // 
            resources.ApplyResources(this._TitleLabel, "_TitleLabel");
            this._TitleLabel.Name = "_TitleLabel";
            // 
            // _TitleComboBox
            // 
            this._TitleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._TitleComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._TitleComboBox, "_TitleComboBox");
            this._TitleComboBox.Name = "_TitleComboBox";
            // 
            // _RequiredLabel
            // 
            resources.ApplyResources(this._RequiredLabel, "_RequiredLabel");
            this._RequiredLabel.Name = "_RequiredLabel";
            // 
            // AddContactGeneralPage
            // 
            this.Controls.Add(this._RequiredLabel);
            this.Controls.Add(this._TitleComboBox);
            this.Controls.Add(this._LastNameTextBox);
            this.Controls.Add(this._MiddleNameTextBox);
            this.Controls.Add(this._IndividualTypesComboBox);
            this.Controls.Add(this._LastNameLabel);
            this.Controls.Add(this._TitleLabel);
            this.Controls.Add(this._PrivateLabel);
            this.Controls.Add(this._NoRadioButton);
            this.Controls.Add(this._FirstNameTextBox);
            this.Controls.Add(this._MiddleNameLabel);
            this.Controls.Add(this._YesRadioButton);
            this.Controls.Add(this._NameLabel);
            this.Controls.Add(this._TypeLabel);
            this.Name = "AddContactGeneralPage";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this._TypeLabel, 0);
            this.Controls.SetChildIndex(this._NameLabel, 0);
            this.Controls.SetChildIndex(this._YesRadioButton, 0);
            this.Controls.SetChildIndex(this._MiddleNameLabel, 0);
            this.Controls.SetChildIndex(this._FirstNameTextBox, 0);
            this.Controls.SetChildIndex(this._NoRadioButton, 0);
            this.Controls.SetChildIndex(this._PrivateLabel, 0);
            this.Controls.SetChildIndex(this._TitleLabel, 0);
            this.Controls.SetChildIndex(this._LastNameLabel, 0);
            this.Controls.SetChildIndex(this._IndividualTypesComboBox, 0);
            this.Controls.SetChildIndex(this._MiddleNameTextBox, 0);
            this.Controls.SetChildIndex(this._LastNameTextBox, 0);
            this.Controls.SetChildIndex(this._TitleComboBox, 0);
            this.Controls.SetChildIndex(this._RequiredLabel, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Remains null here, so Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label _NameLabel;
        private System.Windows.Forms.TextBox _FirstNameTextBox;
        private System.Windows.Forms.Label _TypeLabel;
        private System.Windows.Forms.ComboBox _IndividualTypesComboBox;
        private System.Windows.Forms.Label _PrivateLabel;
        private System.Windows.Forms.RadioButton _YesRadioButton;
        private System.Windows.Forms.RadioButton _NoRadioButton;
        private Label _MiddleNameLabel;
        private Label _LastNameLabel;
        private TextBox _MiddleNameTextBox;
        private TextBox _LastNameTextBox;
        private Label _TitleLabel;
        private ComboBox _TitleComboBox;
        private Label _RequiredLabel;
        #endregion
    }
}
