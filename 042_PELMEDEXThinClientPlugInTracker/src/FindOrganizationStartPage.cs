/*
 * Builds the first page of a find-organization wizard, which collects search criteria from text
 * boxes and combo boxes and copies them into one SearchOrganizationsFilter that other code reads
 * through SearchFilter. The constructor creates the controls, sets the page IDs so that Next leads
 * to the results page, creates the filter, and fills the type, attribute and active-state combo
 * boxes. Every TextChanged and SelectionChangeCommitted event runs UpdateSearchFilter and then
 * UpdateButtons. UpdateButtons enables Next only while IsValidDataInControls finds at least one
 * criterion. The organization-type and attribute-name lists gain a "cancel selection" entry at
 * index 0 once a real item is picked, and lose it again when that entry is chosen.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// The start page of the FindOrganization wizard.
    /// </summary>
    public class FindOrganizationStartPage : InternalWizardPage
    {
        /// <summary>
        /// The <see cref="FindOrganizationWizardForm"/> that owns this object.
        /// </summary>
        private FindOrganizationWizardForm _Wizard;
        /// <summary>
        /// Created once in the constructor and then changed in place, so any reference obtained
        /// from SearchFilter reflects later edits on this page.
        /// </summary>
        private SearchOrganizationsFilter _SearchFilter;
        /// <summary>
        /// Page ID for the FindOrganizationStartPage.
        /// </summary>
        public static readonly string PageId = "StartPage";

        /// <summary>
        /// contains all of the textboxes that are being searched on.
        /// </summary>
        private Collection<TextBox> _TextBoxes;

        private IContainer components;
        private Label _NameLabel;
        private TextBox _NameTextBox;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBox _StateTextBox;
        private TextBox _CityTextBox;
        private TextBox _CountryTextBox;
        private TextBox _ZipTextBox;
        private Label label1;
        private TextBox _StreetAddressTextBox;
        private TextBox _InteractionAddressTextBox;
        private Label label10;
        private GroupBox _InteractionAddressGroupBox;
        private GroupBox _AddressGroupBox;
        private TextBox _ApplicationIdTextBox;
        private Label _TypeLabel;
        private ComboBox _OrganizationTypeComboBox;
        private Label label9;
        private GroupBox groupBox1;
        private Label label7;
        private ComboBox _AttributeNameComboBox;
        private Label label8;
        private ComboBox _AttributeValueComboBox;
        private GroupBox _GeneralGroupBox;
        private Label label6;
        private ComboBox _ActiveComboBox;
        private TextBox _AttributeValueTextBox;
        private Label label11;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="wizard">The <see cref="FindOrganizationWizardForm"/>
        /// that this page belongs to.</param>
        public FindOrganizationStartPage(FindOrganizationWizardForm wizard)
        {
            using (TraceTopics.TrackerWizards.scope("FindOrganizationStartPage"))
            {
                TraceTopics.TrackerWizards.status(
                    "Initializing UI components on FindOrganizationStartPage");
                // This call must come first, because InitTextBoxCollection stores references to
                // the controls it creates and LoadComboBoxes adds items to them.
                InitializeComponent();
                this._Wizard = wizard;
                this.WizardPageID = PageId;
                // The back target points at this page itself, so Back from here stays on the start
                // page.
                this.WizardBackPageID = PageId;
                this.WizardNextPageID = FindOrganizationResultsPage.PageId;                                
                // The filter must exist before LoadComboBoxes runs, because the failure path in
                // LoadActiveTypes writes _SearchFilter.Active.
                this._SearchFilter = new SearchOrganizationsFilter();
                this.SetActive += new CancelEventHandler(this.FindOrganizationStartPage_SetActive);                
                this._TextBoxes = new Collection<TextBox>();
                this.InitTextBoxCollection();
                // Programmatic item inserts and setting SelectedIndex do not raise
                // SelectionChangeCommitted, which WinForms raises only on user action. The filter
                // therefore keeps its defaults until the first user edit.
                this.LoadComboBoxes();
            }
        }

        /// <summary>
        /// Gets the current <see cref="SearchOrganizationsFilter"/>.
        /// </summary>
        public SearchOrganizationsFilter SearchFilter { 
            get
            {
                return this._SearchFilter;
            }
        }

        /// <summary>
        /// Setting this property changes the name box's Text, which raises TextChanged when the
        /// value differs. The filter and the Next button are then refreshed through
        /// _Control_TextChanged.
        /// </summary>
        public string OrganizationName { 
            get        
            { 
                return _NameTextBox.Text;
            }
            set 
            { 
                _NameTextBox.Text = value;
            }
        }

        /// <summary>
        /// Re-checks the criteria each time the wizard activates this page, for example on
        /// returning from the results page. Unlike UpdateButtons, it does not check GetWizard
        /// first.
        /// </summary>
        private void FindOrganizationStartPage_SetActive(object sender,
           CancelEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("FindOrganizationStartPage_SetActive"))
            {
                if (this.IsValidDataInControls())
                {
                    this.SetWizardButtons(WizardButtons.Next);
                }
                else
                {
                    this.SetWizardButtons(WizardButtons.None);
                }
            }
        }

        /// <summary>
        /// Updates the <see cref="SearchOrganizationsFilter"/> whenever a change
        /// is made in one of the <see cref="TextBox"/>
        /// controls containing search strings.
        /// </summary>
        /// <param name="sender">The <see cref="TextBox"/>
        /// control that sent the event.</param>
        /// <param name="e">Object containing event data.</param>
        private void _Control_TextChanged(object sender,
            EventArgs e)
        {
            // IsValidDataInControls reads the controls rather than the filter, so the button state
            // does not depend on the filter having been updated first.
            this.UpdateSearchFilter();
            this.UpdateButtons();
        }

        /// <summary>
        /// All four combo boxes feed this handler. Only the organization-type and attribute-name
        /// boxes get special handling here; changes in the attribute-value and active boxes reach
        /// the filter through the UpdateSearchFilter call at the end.
        /// </summary>
        private void comboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("comboBox_SelectionChangeCommitted"))
            {
                //we want to update our searchfilter depending on what the user selects.
                if (sender == _OrganizationTypeComboBox)
                {
                    // The "cancel selection" entry is an OrganizationType whose Id is null, which
                    // is how it is told apart from real types.
                    OrganizationType orgType = _OrganizationTypeComboBox.SelectedItem as OrganizationType;
                    if (orgType != null)
                    {
                        // A null Id means the user picked the "cancel selection" entry at index 0.
                        // The type criterion is cleared and that entry is removed.
                        if (!orgType.Id.HasValue)
                        {
                            //Just null out the type if the user is un-selecting.
                            _SearchFilter.OrganizationTypeId = null;
                            //get rid of the cancel selection.
                            _OrganizationTypeComboBox.Items.RemoveAt(0);
                        }
                        else
                        {
                            _SearchFilter.OrganizationTypeId = orgType.Id;
                            //insert our "cancel selection" box to allow the user to de-select..
                            OrganizationType tempOrgType = _OrganizationTypeComboBox.Items[0] as OrganizationType;
                            // Items[0] holds a real type only when no placeholder exists yet, so
                            // at most one placeholder is inserted. For example, picking type A
                            // inserts it; picking type B then finds a null Id at index 0 and
                            // inserts nothing.
                            if (tempOrgType != null && tempOrgType.Id != null)
                            {
                                tempOrgType = new OrganizationType();
                                tempOrgType.Id = null;
                                tempOrgType.Name = Localization.LoadString("CANCEL_SELECTION");
                                // Inserting at index 0 moves every real type, including the
                                // selected one, down by one position.
                                _OrganizationTypeComboBox.Items.Insert(0, tempOrgType);
                            }
                        }
                    }
                }
                else if (sender == _AttributeNameComboBox)
                {
                    TrackerAttributeType tempAttrType = _AttributeNameComboBox.SelectedItem as TrackerAttributeType;
                    if (tempAttrType != null)
                    {
                        // The placeholder was chosen. The name criterion and its placeholder are
                        // removed, and the value input goes back to an empty, disabled text box
                        // with the value list hidden and emptied.
                        if (!tempAttrType.Id.HasValue)
                        {
                            //get rid of the cancel selection.
                            _SearchFilter.TrackerAttributeName = null;
                            _AttributeNameComboBox.Items.RemoveAt(0);
                            _AttributeValueComboBox.Items.Clear();
                            _AttributeValueComboBox.Visible = false;
                            _AttributeValueTextBox.Text = string.Empty;
                            _AttributeValueTextBox.Visible = true;
                            _AttributeValueTextBox.Enabled = false;
                        }
                        else
                        {
                            // The filter receives the displayed Text, which shows the Name member,
                            // rather than the attribute type object or its Id.
                            _SearchFilter.TrackerAttributeName = _AttributeNameComboBox.Text;
                            // An attribute with legal values is edited through the drop-down list,
                            // with its first value preselected so that a value is present at once.
                            // Otherwise the free-text box is enabled and emptied.
                            if (tempAttrType.LegalValues != null
                                && tempAttrType.LegalValues.Count > 0)
                            {
                                _AttributeValueComboBox.Items.Clear();
                                foreach (string value in tempAttrType.LegalValues)
                                {
                                    _AttributeValueComboBox.Items.Add(value);
                                }

                                if (_AttributeValueComboBox.Items.Count > 0)
                                {
                                    _AttributeValueComboBox.SelectedIndex = 0;
                                }                                

                                _AttributeValueComboBox.Visible = true;
                                _AttributeValueTextBox.Text = string.Empty;
                                _AttributeValueTextBox.Visible = false;
                                
                            }
                            else
                            {
                                _AttributeValueTextBox.Enabled = true;
                                _AttributeValueTextBox.Visible = true;
                                _AttributeValueTextBox.Text = string.Empty;
                                _AttributeValueComboBox.Visible = false;
                            }

                            //insert our "cancel selection" box to allow the user to de-select..
                            TrackerAttributeType tempType = _AttributeNameComboBox.Items[0] as TrackerAttributeType;
                            if (tempType != null
                                && tempType.Id != null)
                            {
                                tempType = new TrackerAttributeType();
                                tempType.Id = null;
                                tempType.Name = Localization.LoadString("CANCEL_SELECTION");
                                _AttributeNameComboBox.Items.Insert(0, tempType);
                            }
                        }
                    }

                }                
                // Runs for every sender, so selections in the active-state and attribute-value
                // boxes reach the filter only through this call.
                this.UpdateSearchFilter();
                this.UpdateButtons();
            }//using
        }

        /// <summary>
        /// Update the wizard buttons IF we actually have a wizard to update..
        /// </summary>
        private void UpdateButtons()
        {
            // When the page is not attached to a wizard, the button update is skipped and nothing
            // else happens.
            if (this.GetWizard() != null)
            {
                if (this.IsValidDataInControls())
                {
                    this.SetWizardButtons(WizardButtons.Next);
                }
                else
                {
                    this.SetWizardButtons(WizardButtons.None);
                }
            }
        }

        /// <summary>
        /// Is the data typed into out <see cref="TextBox"/>es valid?.
        /// </summary>
        /// <returns>True if the data is valid, false otherwise.</returns>
        private bool IsValidDataInControls()
        {
            // Returns true at the first criterion found, checking in order: any search text box,
            // any organization-type selection, an attribute name with a value, and finally an
            // attribute name alone.
            using (TraceTopics.TrackerWizards.scope("IsValidDataInControls"))
            {
                foreach (TextBox tBox in this._TextBoxes)
                {
                    if (tBox != null)
                    {                        
                        // Trimming means that whitespace-only input such as "   " does not count
                        // as a criterion.
                        if (!string.IsNullOrEmpty(tBox.Text.Trim()))
                        {
                            return true;
                        }                         
                    }
                }

                // Any index from 0 up counts here, whatever entry sits at that position.
                if (_OrganizationTypeComboBox.SelectedIndex >= 0)
                {
                    return true;
                }

                if (!string.IsNullOrEmpty(_AttributeNameComboBox.Text.Trim())
                    && !string.IsNullOrEmpty(_AttributeValueComboBox.Text.Trim()))
                {
                    return true;
                }

                // A selected attribute type counts even with no value, so Next can be enabled by
                // choosing an attribute name alone.
                if (_AttributeNameComboBox.SelectedItem is TrackerAttributeType)
                {
                    return true;
                }
                
                return false;
            }
        }

        /// <summary>
        /// Updates the <see cref="SearchOrganizationsFilter"/> with all of the
        /// form information.
        /// </summary>
        private void UpdateSearchFilter()
        {
            using (TraceTopics.TrackerWizards.scope("UpdateSearchFilter"))
            {
                // Raw, untrimmed Text is copied, so an empty box yields an empty string in the
                // filter rather than null.
                this._SearchFilter.Name = this._NameTextBox.Text;
                this._SearchFilter.Address = this._StreetAddressTextBox.Text;
                this._SearchFilter.City = _CityTextBox.Text;
                this._SearchFilter.StateOrProvince = _StateTextBox.Text;
                this._SearchFilter.PostalCode = this._ZipTextBox.Text;
                this._SearchFilter.Country = this._CountryTextBox.Text;
                this._SearchFilter.ApplicationId = this._ApplicationIdTextBox.Text;
                this._SearchFilter.InteractionAddress = this._InteractionAddressTextBox.Text;
                // When the attribute name box shows no text, this block is skipped and the
                // existing attribute name and value stay in the filter. Clear and the placeholder
                // branch null them explicitly.
                if (!string.IsNullOrEmpty(_AttributeNameComboBox.Text.Trim()))
                {
                    TrackerAttributeType tempTType = _AttributeNameComboBox.SelectedItem as TrackerAttributeType;
                    if (tempTType != null)
                    {
                        this._SearchFilter.TrackerAttributeName = _AttributeNameComboBox.Text;
                        // Uses the same LegalValues test as comboBox_SelectionChangeCommitted, so
                        // the value is read from whichever of the two value controls that handler
                        // made visible.
                        if (tempTType.LegalValues != null
                            && tempTType.LegalValues.Count > 0)
                        {
                            this._SearchFilter.TrackerAttributeValue = _AttributeValueComboBox.Text;
                        }
                        else
                        {
                            this._SearchFilter.TrackerAttributeValue = _AttributeValueTextBox.Text;
                        }
                    }
                    else
                    {
                        // Text is present but the selected item is not an attribute type, so both
                        // attribute criteria are dropped.
                        this._SearchFilter.TrackerAttributeName = null;
                        this._SearchFilter.TrackerAttributeValue = null;
                    }
                }

                // With no selection, OrganizationTypeId keeps its previous value; only the
                // placeholder path and Clear set it to null.
                if (_OrganizationTypeComboBox.SelectedIndex >= 0)
                {
                    OrganizationType temporg = _OrganizationTypeComboBox.SelectedItem as OrganizationType;
                    if (temporg != null)
                    {
                        this._SearchFilter.OrganizationTypeId = temporg.Id;
                    }
                }

                if (this._ActiveComboBox.SelectedIndex >= 0)
                {
                    // The Tag holds the ActiveType stored by LoadActiveTypes. With nothing
                    // selected, the filter falls back to Active.
                    this._SearchFilter.Active = (ActiveType)
                        (((ComboBoxItem)this._ActiveComboBox.SelectedItem).Tag);
                }
                else
                {
                    this._SearchFilter.Active = ActiveType.Active;
                }

                TraceTopics.TrackerWizards.status(
                    "Updated search filter to:  {}", this._SearchFilter.ToString());
            }
        }


        /// <summary>
        /// Load the comboboxes.
        /// </summary>
        private void LoadComboBoxes()
        {
            using (TraceTopics.TrackerWizards.scope("LoadComboBoxes"))
            {
                // Each loader catches its own exceptions, so a failure in one does not stop the
                // next one from running.
                this.LoadActiveTypes();
                this.LoadOrganizationTypes();
                this.LoadTrackerAttributeTypes();
                
            }
        }

        /// <summary>
        /// Load the <see cref="ActiveType"/>s into our controls.
        /// </summary>
        private void LoadActiveTypes()
        {
            try
            {
                // The values are what matter here, not the variable names. Index 0 is Active, 1 is
                // Inactive and 2 is Both, each carried as the item's tag.
                ComboBoxItem nonActiveItem = new ComboBoxItem(
                     Localization.LoadString("ACTIVE_TYPE_ACTIVE"),
                     ActiveType.Active);

                ComboBoxItem activeItem = new ComboBoxItem(
                     Localization.LoadString("ACTIVE_TYPE_INACTIVE"),
                    ActiveType.Inactive);

                ComboBoxItem bothItem = new ComboBoxItem(
                     Localization.LoadString("ACTIVE_TYPE_BOTH"),
                    ActiveType.Both);
                     
                     
                // The positions are relied on elsewhere: Clear selects index 0 to return to
                // searching active organizations only.
                _ActiveComboBox.Items.Insert(0, nonActiveItem);
                _ActiveComboBox.Items.Insert(1, activeItem);
                _ActiveComboBox.Items.Insert(2, bothItem);

                //set it to active
                _ActiveComboBox.SelectedIndex = 0;

            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.error(
                    "Could not load active types.  Defaulting to searching active contacts only");
                TraceTopics.TrackerWizards.exception(ex);
                // If loading fails, the box is disabled and the filter is forced to Active.
                // UpdateSearchFilter also writes Active whenever nothing is selected.
                this._ActiveComboBox.Enabled = false;
                this._SearchFilter.Active = ActiveType.Active;
                
            }
        }

        /// <summary>
        /// Load all of the <see cref="OrganizationType"/>s into our
        /// 'OrganizationTypeComboBox'.
        /// </summary>
        private void LoadOrganizationTypes()
        {
            using (TraceTopics.TrackerWizards.scope("LoadOrganizationTypes"))
            {
                TraceTopics.TrackerWizards.status(
                    "Loading OrganizationTypes into the OrganizationType ComboBox.");
                try
                {
                    // The type objects themselves are stored as items. DisplayMember then shows
                    // their Name, and the selection handler can read each type's Id.
                    foreach (OrganizationType orgT in TrackerPlugIn.OrganizationTypes)
                    {
                        _OrganizationTypeComboBox.Items.Add(orgT);
                        TraceTopics.TrackerWizards.status(
                            "Loaded OrganizationType \"{}\".", orgT.Name);
                    }

                    _OrganizationTypeComboBox.DisplayMember = "Name";
                }
                catch (IceLib.IceLibException ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                    TraceTopics.TrackerWizards.warning("Could not load OrganizationTypes.  They will " +
                        "not be available for use as a search parameter");
                    // The disabled box keeps whatever was added before the failure, so a type can
                    // still be selected only if some items were loaded.
                    _OrganizationTypeComboBox.Enabled = false;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                    TraceTopics.TrackerWizards.warning("Could not load OrganizationTypes.  They will " +
                        "not be available for use as a search parameter");
                    _OrganizationTypeComboBox.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Load all of the <see cref="TrackerAttributeType"/>s into the
        /// 'TrackerAttributeComboBox'.
        /// </summary>
        private void LoadTrackerAttributeTypes()
        {
            using (TraceTopics.TrackerWizards.scope("LoadTrackerAttributeTypes"))
            {
                try
                {
                    TraceTopics.TrackerWizards.status(
                        "Loading TrackerAttributeTypes into the TrackerAttribute ComboBox.");
                    // Attribute types come from the plug-in's organization attribute list and are
                    // stored as objects, just like organization types.
                    foreach (TrackerAttributeType ttype in TrackerPlugIn.OrganizationAttributeTypes)
                    {
                        this._AttributeNameComboBox.Items.Add(ttype);
                        TraceTopics.TrackerWizards.verbose(
                            "Loaded TrackerAttributeType \"{}\".", ttype.Name);
                    }

                    _AttributeNameComboBox.DisplayMember = "Name";
                    // An empty attribute list leaves the box disabled, so attribute criteria
                    // cannot be entered.
                    if (_AttributeNameComboBox.Items.Count > 0)
                    {
                        _AttributeNameComboBox.Enabled = true;
                    }
                    else
                    {
                        _AttributeNameComboBox.Enabled = false;
                    }
                }
                catch (IceLib.IceLibException ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                    TraceTopics.TrackerWizards.warning("Could not load TrackerAttributesTypes.  They will not be available for " +
                        "use as a search parameter");
                    _AttributeNameComboBox.Enabled = false;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex);
                    TraceTopics.TrackerWizards.warning("Could not load TrackerAttributeTypes.  They will not be available for " +
                        "use as a search parameter");
                    _AttributeNameComboBox.Enabled = false;
                }
            }
        }


        /// <summary>
        /// Set up our collection of textboxes that we will be watching for
        /// for the text being typed into them.
        /// </summary>
        private void InitTextBoxCollection()
        {
            // _AttributeValueTextBox is not registered here, so an attribute value typed without a
            // name never enables Next on its own.
            this._TextBoxes.Add(this._NameTextBox);
            this._TextBoxes.Add(this._StateTextBox);
            this._TextBoxes.Add(this._CityTextBox);
            this._TextBoxes.Add(this._CountryTextBox);
            this._TextBoxes.Add(this._ZipTextBox);
            this._TextBoxes.Add(this._StreetAddressTextBox);
            this._TextBoxes.Add(this._InteractionAddressTextBox);
            this._TextBoxes.Add(this._ApplicationIdTextBox);            
        }


        /// <summary>
        /// clear all fields.
        /// </summary>
        public void Clear()
        {            
            // Each Text assignment that changes a box raises TextChanged, which refreshes the
            // filter and the buttons. Setting SelectedIndex does not raise
            // SelectionChangeCommitted, so the type and attribute criteria are reset in the filter
            // directly. Placeholder entries already in the lists are left in place.
            _NameTextBox.Text = string.Empty;
            _OrganizationTypeComboBox.SelectedIndex = -1;
            _SearchFilter.OrganizationTypeId = null;
            // Index 0 is the Active entry inserted by LoadActiveTypes.
            _ActiveComboBox.SelectedIndex = 0;
            _StreetAddressTextBox.Text = string.Empty;
            _CityTextBox.Text = string.Empty;
            _StateTextBox.Text = string.Empty;
            _ZipTextBox.Text = string.Empty;
            _CountryTextBox.Text = string.Empty;            
            _ApplicationIdTextBox.Text = string.Empty;
            _InteractionAddressTextBox.Text = string.Empty;
            _AttributeNameComboBox.Text = string.Empty;
            _SearchFilter.TrackerAttributeName = null;
            _SearchFilter.TrackerAttributeValue = null;
            _AttributeValueComboBox.Items.Clear();            
            _AttributeValueTextBox.Text = string.Empty;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container only on an explicit dispose, then lets
            // the base page release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Creates the controls and applies their layout and text from the page's resources. It
        /// wires TextChanged on the eight registered search boxes and on _AttributeValueTextBox,
        /// and SelectionChangeCommitted on all four combo boxes. Three of those combo boxes are
        /// DropDownList, so users can only choose loaded items.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FindOrganizationStartPage));
            this._NameLabel = new Label();
            this._NameTextBox = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this._CountryTextBox = new TextBox();
            this._ZipTextBox = new TextBox();
            this._StateTextBox = new TextBox();
            this._CityTextBox = new TextBox();
            this._InteractionAddressGroupBox = new GroupBox();
            this.label11 = new Label();
            this.label10 = new Label();
            this._InteractionAddressTextBox = new TextBox();
            this.label1 = new Label();
            this._StreetAddressTextBox = new TextBox();
            this._AddressGroupBox = new GroupBox();
            this.groupBox1 = new GroupBox();
            this._AttributeValueTextBox = new TextBox();
            this.label7 = new Label();
            this._AttributeNameComboBox = new ComboBox();
            this.label8 = new Label();
            this._AttributeValueComboBox = new ComboBox();
            this._ApplicationIdTextBox = new TextBox();
            this._TypeLabel = new Label();
            this._OrganizationTypeComboBox = new ComboBox();
            this.label9 = new Label();
            this._GeneralGroupBox = new GroupBox();
            this._ActiveComboBox = new ComboBox();
            this.label6 = new Label();
            this._InteractionAddressGroupBox.SuspendLayout();
            this._AddressGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this._GeneralGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // Banner
            // 
            resources.ApplyResources(this.Banner, "Banner");
            this.Banner.TabStop = false;
            // 
            // _NameLabel
            // 
            resources.ApplyResources(this._NameLabel, "_NameLabel");
            this._NameLabel.Name = "_NameLabel";
            // 
            // _NameTextBox
            // 
            resources.ApplyResources(this._NameTextBox, "_NameTextBox");
            this._NameTextBox.Name = "_NameTextBox";
            this._NameTextBox.TextChanged += new EventHandler(this._Control_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // _CountryTextBox
            // 
            resources.ApplyResources(this._CountryTextBox, "_CountryTextBox");
            this._CountryTextBox.Name = "_CountryTextBox";
            this._CountryTextBox.TextChanged += new EventHandler(this._Control_TextChanged);
            // 
            // _ZipTextBox
            // 
            resources.ApplyResources(this._ZipTextBox, "_ZipTextBox");
            this._ZipTextBox.Name = "_ZipTextBox";
            this._ZipTextBox.TextChanged += new EventHandler(this._Control_TextChanged);
            // 
            // _StateTextBox
            // 
            resources.ApplyResources(this._StateTextBox, "_StateTextBox");
            this._StateTextBox.Name = "_StateTextBox";
            this._StateTextBox.TextChanged += new EventHandler(this._Control_TextChanged);
            // 
            // _CityTextBox
            // 
            resources.ApplyResources(this._CityTextBox, "_CityTextBox");
            this._CityTextBox.Name = "_CityTextBox";
            this._CityTextBox.TextChanged += new EventHandler(this._Control_TextChanged);
            // 
            // _InteractionAddressGroupBox
            // 
            this._InteractionAddressGroupBox.Controls.Add(this.label11);
            this._InteractionAddressGroupBox.Controls.Add(this.label10);
            this._InteractionAddressGroupBox.Controls.Add(this._InteractionAddressTextBox);
            resources.ApplyResources(this._InteractionAddressGroupBox, "_InteractionAddressGroupBox");
            this._InteractionAddressGroupBox.Name = "_InteractionAddressGroupBox";
            this._InteractionAddressGroupBox.TabStop = false;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.BackColor = System.Drawing.SystemColors.Control;
            this.label11.FlatStyle = FlatStyle.System;
            this.label11.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // _InteractionAddressTextBox
            // 
            resources.ApplyResources(this._InteractionAddressTextBox, "_InteractionAddressTextBox");
            this._InteractionAddressTextBox.Name = "_InteractionAddressTextBox";
            this._InteractionAddressTextBox.TextChanged += new EventHandler(this._Control_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _StreetAddressTextBox
            // 
            resources.ApplyResources(this._StreetAddressTextBox, "_StreetAddressTextBox");
            this._StreetAddressTextBox.Name = "_StreetAddressTextBox";
            this._StreetAddressTextBox.TextChanged += new EventHandler(this._Control_TextChanged);
            // 
            // _AddressGroupBox
            // 
            this._AddressGroupBox.Controls.Add(this.label1);
            this._AddressGroupBox.Controls.Add(this.label2);
            this._AddressGroupBox.Controls.Add(this._CountryTextBox);
            this._AddressGroupBox.Controls.Add(this._StateTextBox);
            this._AddressGroupBox.Controls.Add(this.label3);
            this._AddressGroupBox.Controls.Add(this._StreetAddressTextBox);
            this._AddressGroupBox.Controls.Add(this._ZipTextBox);
            this._AddressGroupBox.Controls.Add(this._CityTextBox);
            this._AddressGroupBox.Controls.Add(this.label4);
            this._AddressGroupBox.Controls.Add(this.label5);
            resources.ApplyResources(this._AddressGroupBox, "_AddressGroupBox");
            this._AddressGroupBox.Name = "_AddressGroupBox";
            this._AddressGroupBox.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._AttributeValueTextBox);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this._AttributeNameComboBox);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this._AttributeValueComboBox);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // _AttributeValueTextBox
            // 
            resources.ApplyResources(this._AttributeValueTextBox, "_AttributeValueTextBox");
            this._AttributeValueTextBox.Name = "_AttributeValueTextBox";
            this._AttributeValueTextBox.TextChanged += new EventHandler(this._Control_TextChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // _AttributeNameComboBox
            // 
            this._AttributeNameComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._AttributeNameComboBox, "_AttributeNameComboBox");
            this._AttributeNameComboBox.FormattingEnabled = true;
            this._AttributeNameComboBox.Name = "_AttributeNameComboBox";
            this._AttributeNameComboBox.SelectionChangeCommitted += new EventHandler(this.comboBox_SelectionChangeCommitted);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // _AttributeValueComboBox
            // 
            this._AttributeValueComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._AttributeValueComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._AttributeValueComboBox, "_AttributeValueComboBox");
            this._AttributeValueComboBox.Name = "_AttributeValueComboBox";
            this._AttributeValueComboBox.SelectionChangeCommitted += new EventHandler(this.comboBox_SelectionChangeCommitted);
            // 
            // _ApplicationIdTextBox
            // 
            resources.ApplyResources(this._ApplicationIdTextBox, "_ApplicationIdTextBox");
            this._ApplicationIdTextBox.Name = "_ApplicationIdTextBox";
            this._ApplicationIdTextBox.TextChanged += new EventHandler(this._Control_TextChanged);
            // 
            // _TypeLabel
            // 
            resources.ApplyResources(this._TypeLabel, "_TypeLabel");
            this._TypeLabel.Name = "_TypeLabel";
            // 
            // _OrganizationTypeComboBox
            // 
            resources.ApplyResources(this._OrganizationTypeComboBox, "_OrganizationTypeComboBox");
            this._OrganizationTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._OrganizationTypeComboBox.FormattingEnabled = true;
            this._OrganizationTypeComboBox.Name = "_OrganizationTypeComboBox";
            this._OrganizationTypeComboBox.SelectionChangeCommitted += new EventHandler(this.comboBox_SelectionChangeCommitted);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // _GeneralGroupBox
            // 
            this._GeneralGroupBox.Controls.Add(this._ActiveComboBox);
            this._GeneralGroupBox.Controls.Add(this.label6);
            this._GeneralGroupBox.Controls.Add(this._NameLabel);
            this._GeneralGroupBox.Controls.Add(this._TypeLabel);
            this._GeneralGroupBox.Controls.Add(this._ApplicationIdTextBox);
            this._GeneralGroupBox.Controls.Add(this._NameTextBox);
            this._GeneralGroupBox.Controls.Add(this.label9);
            this._GeneralGroupBox.Controls.Add(this._OrganizationTypeComboBox);
            resources.ApplyResources(this._GeneralGroupBox, "_GeneralGroupBox");
            this._GeneralGroupBox.Name = "_GeneralGroupBox";
            this._GeneralGroupBox.TabStop = false;
            // 
            // _ActiveComboBox
            // 
            this._ActiveComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._ActiveComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._ActiveComboBox, "_ActiveComboBox");
            this._ActiveComboBox.Name = "_ActiveComboBox";
            this._ActiveComboBox.SelectionChangeCommitted += new EventHandler(this.comboBox_SelectionChangeCommitted);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // FindOrganizationStartPage
            // 
            this.Controls.Add(this._GeneralGroupBox);
            this.Controls.Add(this._AddressGroupBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this._InteractionAddressGroupBox);
            this.Name = "FindOrganizationStartPage";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this._InteractionAddressGroupBox, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this._AddressGroupBox, 0);
            this.Controls.SetChildIndex(this._GeneralGroupBox, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            this._InteractionAddressGroupBox.ResumeLayout(false);
            this._InteractionAddressGroupBox.PerformLayout();
            this._AddressGroupBox.ResumeLayout(false);
            this._AddressGroupBox.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this._GeneralGroupBox.ResumeLayout(false);
            this._GeneralGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
