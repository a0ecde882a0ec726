/*
 * Lets the user edit or create one interaction address, meaning its value, type and subtype, as a
 * modal dialog. The constructor stores the caller's type list, subtype list and table of forbidden
 * type/subtype pairs. Loading the form, or assigning the InteractionAddress property, fills the
 * value box and the type list. Selecting a type raises the type-change handler, which refills the
 * subtypes allowed for that type and chooses whether the phone number control is shown. OK writes
 * the entry back into the same address object, or sets the address to null and returns Cancel when
 * the result is not a valid address.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.Client.Common.UI;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

using PELMEDEX.IceLib.Directories;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// The caller reads InteractionAddress after the dialog closes. A null value there means
    /// nothing was saved.
    /// </summary>
    public class InteractionAddressPropertiesForm : Form
    {
        /// <summary>
        /// The address being edited. It is null when a new address is being created, and OK creates
        /// one. An invalid entry on OK sets it back to null.
        /// </summary>
        private InteractionAddress _InteractionAddress;
        private Collection<InteractionAddressType> _InteractionAddressTypes;
        private Collection<InteractionAddressSubtype> _InteractionAddressSubtypes;
        /// <summary>
        /// Maps a type to the subtypes that must not be offered with it. A type with no entry in
        /// this table allows every subtype.
        /// </summary>
        private Dictionary<InteractionAddressType, Collection<InteractionAddressSubtype>> _IllegalTypePairs;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button _CancelButton;
        private System.Windows.Forms.Button _OkButton;
        private System.Windows.Forms.TextBox _ValueTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox _SubTypeComboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox _TypeComboBox;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Collects the value for the fixed set of type ids 1, 2, 3 and 6. For those types, OK
        /// reads the value from its first resolved number instead of from the text box.
        /// </summary>
        private PELMEDEX.Client.Common.UI.PhoneNumberFormat _phoneNumberFormat;
        
        /// <summary>
        /// The collections are stored by reference, so later changes the caller makes to them show
        /// up the next time the lists are filled. The phone control gets the current session and
        /// stays hidden until a type that uses it is selected.
        /// </summary>
        public InteractionAddressPropertiesForm(Collection<InteractionAddressType> iAddressTypes, Collection<InteractionAddressSubtype> iAddressSubtypes, Dictionary<InteractionAddressType, Collection<InteractionAddressSubtype>> illegalTypePairs)
        {
            InitializeComponent();

            _InteractionAddressTypes = iAddressTypes;
            _InteractionAddressSubtypes = iAddressSubtypes;
            _IllegalTypePairs = illegalTypePairs;


            //prepare the phone number format
            _phoneNumberFormat.Session = ConnManager.IceLibSession;
            _phoneNumberFormat.Visible = false;

        }

        /// <summary>
        /// Assigns the field instead of the property, so the controls are filled only when the Load
        /// event runs.
        /// </summary>
        public InteractionAddressPropertiesForm(
            Collection<InteractionAddressType> iAddressTypes,
            Collection<InteractionAddressSubtype> iAddressSubtypes,
            Dictionary<InteractionAddressType, Collection<InteractionAddressSubtype>> illegalTypePairs,
            InteractionAddress iAddress)
            : this(iAddressTypes, iAddressSubtypes, illegalTypePairs)
        {

            _InteractionAddress = iAddress;

        }


        public InteractionAddress InteractionAddress
        {

            get { return _InteractionAddress; }

            // Refills the controls immediately. If this is set before the form is shown, the Load
            // event fills them a second time.
            set
            {
                _InteractionAddress = value;
                LoadInteractionAddressData();
            }
        }



        /// <summary>
        /// When no address is set only the type list is filled, so a new-address dialog starts with
        /// an empty value. Any failure is reported to the user and swallowed, which leaves the
        /// dialog open.
        /// </summary>
        private void LoadInteractionAddressData()
        {
            using (TraceTopics.TrackerWizards.scope("LoadInteractionAddressData"))
            {
                try
                {
                    if (_InteractionAddress != null)
                    {
                        _ValueTextBox.Text = _InteractionAddress.Value;

                    }
                    SetInteractionAddressTypeAndSubType();
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "Caught an exception while loading the interaction address data.");
                    LocalizedMessageBox.Show(Resources.ErrorLoadingInteractionAddressData, Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }


        /// <summary>
        /// Matching ids are compared both by their default value and by HasValue. For example, a
        /// type with a null Id and a type with Id 0 both default to 0, but their HasValue differs,
        /// so they do not match. Choosing a type sets SelectedIndex, which raises
        /// SelectedIndexChanged, and that handler is the one that loads the subtypes.
        /// </summary>
        private void SetInteractionAddressTypeAndSubType()
        {
            using (TraceTopics.TrackerWizards.scope("SetAddressTypeAndSubType"))
            {
                try
                {

                    // Stays -1 when nothing matches. If several types match, the last one added
                    // wins.
                    int typesIndex = -1;
                    _TypeComboBox.Items.Clear();
                    foreach (InteractionAddressType iAddressType in _InteractionAddressTypes)
                    {
                        int newIndex = _TypeComboBox.Items.Add(iAddressType);
                        if (_InteractionAddress != null)
                        {
                            long idInteractionAddress = 
                                _InteractionAddress.InteractionAddressType.Id.GetValueOrDefault();
                            long idAddressType = iAddressType.Id.GetValueOrDefault();

                            if (idInteractionAddress == idAddressType && _InteractionAddress.InteractionAddressType.Id.HasValue == iAddressType.Id.HasValue)
                            {
                                TraceTopics.TrackerWizards.note("Interaction address type with id {} will be selected.", iAddressType.Id);
                                typesIndex = newIndex;
                            }
                        }
                    }

                    _TypeComboBox.DisplayMember = "Name";
                    if (typesIndex >= 0)
                    {
                        _TypeComboBox.SelectedIndex = typesIndex;
                    }
                    // Falls back to the first type when nothing matched. If the type list is
                    // empty, nothing is selected, so the lookup below throws into the catch and
                    // the selection error is shown.
                    if (typesIndex < 0 && _TypeComboBox.Items.Count > 0)
                    {
                        _TypeComboBox.SelectedItem = _TypeComboBox.Items[0];
                    }

                    //Retrieve the address type corresponding to the index
                    InteractionAddressType addressType = _TypeComboBox.Items[_TypeComboBox.SelectedIndex] as InteractionAddressType;
                    // These type ids show the phone control. Every other type shows the plain text
                    // box. The text box is only ever made visible here, never hidden.
                    if (addressType.Id == 1 || addressType.Id == 2 || addressType.Id == 6 || addressType.Id == 3)
                    {
                        _phoneNumberFormat.Visible = true;
                    }
                    else
                    {
                        _ValueTextBox.Visible = true;
                        _phoneNumberFormat.Visible = false;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "Caught an exception while setting the interaction address type and subtype.");
                    LocalizedMessageBox.Show(Resources.ErrorSelectingInteractionAddressType, Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }


        /// <summary>
        /// Returns false if either argument is null. For a type listed in the forbidden-pairs
        /// table, each of its forbidden subtypes is compared with ==. A failure here also closes
        /// the dialog as Cancel.
        /// </summary>
        private bool IsSubTypeAllowedForType(InteractionAddressType iAddressType, InteractionAddressSubtype iAddressSubtype)
        {
            using (TraceTopics.TrackerWizards.scope("IsSubTypeAllowedForType"))
            {
                try
                {
                    if (iAddressType == null || iAddressSubtype == null)
                    {
                        return false;
                    }
                    else if (_IllegalTypePairs.ContainsKey(iAddressType))
                    {
                        // The dictionary lookup above finds the key by the type's Equals and
                        // GetHashCode, so a different instance with the same data may or may not
                        // be found.
                        foreach (InteractionAddressSubtype iAddr in _IllegalTypePairs[iAddressType])
                        {
                            if (iAddr == iAddressSubtype)
                            {
                                return false;
                            }
                        }

                        return true;
                    }
                    else
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "Caught an exception while checking the for the allowed subtypes for a type.");

                    LocalizedMessageBox.Show(Resources.ErrorInteractionAddressPropertiesGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    DialogResult = DialogResult.Cancel;
                    this.Close();

                    return false;
                }
            }
        }


        /// <summary>
        /// A null type returns early, before the subtype list is cleared, so the previous subtypes
        /// stay on screen. The address's own subtype is selected when it is allowed, using the same
        /// id rule as the types; otherwise the first subtype is selected. If no subtype is allowed,
        /// none is selected, and OK then leaves the address's subtype unchanged.
        /// </summary>
        private void LoadSubTypesForType(InteractionAddressType iAddressType)
        {
            using (TraceTopics.TrackerWizards.scope("LoadSubTypesForType"))
            {
                try
                {
                    int subTypesIndex = -1;
                    if (iAddressType == null)
                    {
                        return;
                    }

                    // Clearing the list first keeps subtypes of the previously selected type from
                    // staying in the list.
                    _SubTypeComboBox.Items.Clear();
                    foreach (InteractionAddressSubtype iAddressSubtype in _InteractionAddressSubtypes)
                    {
                        if (IsSubTypeAllowedForType(iAddressType, iAddressSubtype))
                        {
                            int newIndex = _SubTypeComboBox.Items.Add(iAddressSubtype);

                            if (this._InteractionAddress != null)
                            {
                                long idInteractionAddressSubType = this._InteractionAddress.InteractionAddressSubtype.Id.GetValueOrDefault();
                                long iAddressSubtypeId = iAddressSubtype.Id.GetValueOrDefault();

                                if (idInteractionAddressSubType == iAddressSubtypeId
                                    && this._InteractionAddress.InteractionAddressSubtype.Id.HasValue ==
                                       iAddressSubtype.Id.HasValue)
                                {
                                    TraceTopics.TrackerWizards.note("Interaction address subtype with id {} will be selected.", iAddressSubtype.Id);
                                    subTypesIndex = newIndex;
                                }
                            }

                        }

                    }

                    _SubTypeComboBox.DisplayMember = "Name";
                    if (subTypesIndex >= 0)
                    {
                        _SubTypeComboBox.SelectedIndex = subTypesIndex;
                    }
                    else if (_SubTypeComboBox.Items.Count > 0)
                    {
                        _SubTypeComboBox.SelectedIndex = 0;
                    }
                }
                catch (Exception ex)
                {

                    TraceTopics.TrackerWizards.exception(ex, "Caught an exception while loading the allowed subtypes for a type.");
                    LocalizedMessageBox.Show(Resources.ErrorInteractionAddressPropertiesGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Fills the controls the first time the form is shown.
        /// </summary>
        private void InteractionAddressPropertiesForm_Load(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("InteractionAddressPropertiesForm_Load"))
            {
                LoadInteractionAddressData();
            }
        }

        /// <summary>
        /// The OK button carries DialogResult.OK, so the form closes with OK unless this handler
        /// sets Cancel. If an exception is caught, the error is shown and the result stays OK.
        /// </summary>
        private void _OkButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("_OkButton_Click"))
            {
                try
                {
                    TraceTopics.TrackerWizards.status("Attempting to save the Interaction Address data.");

                    if (_InteractionAddress == null)
                    {
                        _InteractionAddress = new InteractionAddress();
                    }
                    // Kept so that an invalid entry can restore the old value on the same object,
                    // which the caller may still be holding.
                    string previousValue = _InteractionAddress.Value;

                    //Retrieve the address type corresponding to the index
                    InteractionAddressType addressType = _TypeComboBox.Items[_TypeComboBox.SelectedIndex] as InteractionAddressType;
                    if (addressType.Id == 1 || addressType.Id == 2 || addressType.Id == 6 || addressType.Id == 3)
                    {
                        // Only the first resolved number is used. If none resolved, Value keeps
                        // its previous contents, and validity is checked on those. For example,
                        // editing an existing address of one of these types with nothing resolved
                        // keeps the old value and still returns OK.
                        if (_phoneNumberFormat.ResolvedPhoneNumber.Count != 0 && _phoneNumberFormat.ResolvedPhoneNumber[0] != null)
                        {
                            _InteractionAddress.Value = _phoneNumberFormat.ResolvedPhoneNumber[0].DisplayText;
                        }

                    }
                    else
                    {
                        _InteractionAddress.Value = _ValueTextBox.Text;
                    }


                    // The type and subtype are written only after the value passes validation, so
                    // an invalid entry never changes them.
                    if (_InteractionAddress.IsValidInteractionAddress)
                    {
                        TraceTopics.TrackerWizards.status("The Interaction Address \"{}\" IS a valid, so it WILL be saved.", _InteractionAddress.Value);

                        if (_TypeComboBox.SelectedItem != null)
                        {
                            // This logs the type the address held before it is overwritten on the
                            // next line.
                            TraceTopics.TrackerWizards.note("Saving the interaction address type.  Id = {}", _InteractionAddress.InteractionAddressType);
                            _InteractionAddress.InteractionAddressType = (InteractionAddressType)_TypeComboBox.SelectedItem;
                        }

                        if (_SubTypeComboBox.SelectedItem != null)
                        {
                            TraceTopics.TrackerWizards.note("Saving the interaction address subtype.  Id = {}", _InteractionAddress.InteractionAddressSubtype);
                            _InteractionAddress.InteractionAddressSubtype = (InteractionAddressSubtype)_SubTypeComboBox.SelectedItem;
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerWizards.status("The Interaction Address \"{}\" is not valid, so it will not be saved.", _InteractionAddress.Value);

                        // The value box is cleared and the old value is restored on the object
                        // before the reference is dropped. Returning Cancel tells the caller to
                        // discard the entry.
                        this._ValueTextBox.Text = string.Empty;

                        _InteractionAddress.Value = previousValue;
                        _InteractionAddress = null;
                        this.DialogResult = DialogResult.Cancel;
                    }
                }
                catch (Exception ex)
                {

                    TraceTopics.TrackerWizards.exception(ex, "Caught an exception while saving the interaction address data.");
                    LocalizedMessageBox.Show(Resources.ErrorSavingInteractionAddress, Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Escape gives the same Cancel result as the Cancel button.
        /// </summary>
        private void InteractionAddressPropertiesForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                TraceTopics.TrackerWizards.status("Closing the Interaction Address Properties form because the escape key was pressed.");
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// Refills the subtypes for the new type. When the address being edited has a subtype that
        /// the new type also allows, that subtype stays selected. Any failure closes the dialog as
        /// Cancel.
        /// </summary>
        private void _TypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("_TypeComboBox_SelectedIndexChanged"))
            {
                try
                {
                    InteractionAddressType iAddressType =
                        this._TypeComboBox.Items[this._TypeComboBox.SelectedIndex] as InteractionAddressType;

                    if (this._TypeComboBox.SelectedIndex >= 0 && iAddressType != null)
                    {
                        LoadSubTypesForType((InteractionAddressType)iAddressType);
                    }


                    // The same fixed type ids as above decide whether the phone control is shown,
                    // so the controls stay consistent with what OK will read.
                    if (iAddressType.Id == 1 || iAddressType.Id == 2 || iAddressType.Id == 6 || iAddressType.Id == 3)
                    {
                        this._phoneNumberFormat.Visible = true;
                    }
                    else
                    {
                        this._ValueTextBox.Visible = true;
                        this._phoneNumberFormat.Visible = false;
                    }
                }
                catch (Exception ex)
                {

                    TraceTopics.TrackerWizards.exception(ex, "Caught an exception while updating the available subtypes for the newly selected type.");
                    LocalizedMessageBox.Show(Resources.ErrorInteractionAddressPropertiesGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout text comes from the form's resources. The OK and Cancel buttons carry their
        /// dialog results and are also the form's accept and cancel buttons, so Enter and Escape
        /// trigger them. This method also connects OK's Click, the type-change, Load and KeyDown
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InteractionAddressPropertiesForm));
            this._CancelButton = new System.Windows.Forms.Button();
            this._OkButton = new System.Windows.Forms.Button();
            this._ValueTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this._SubTypeComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this._TypeComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this._phoneNumberFormat = new PELMEDEX.Client.Common.UI.PhoneNumberFormat();
            this.SuspendLayout();
            // 
            // _CancelButton
            // 
            resources.ApplyResources(this._CancelButton, "_CancelButton");
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelButton.Name = "_CancelButton";
            // 
            // _OkButton
            // 
            resources.ApplyResources(this._OkButton, "_OkButton");
            this._OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._OkButton.Name = "_OkButton";
            this._OkButton.Click += new System.EventHandler(this._OkButton_Click);
            // 
            // _ValueTextBox
            // 
            resources.ApplyResources(this._ValueTextBox, "_ValueTextBox");
            this._ValueTextBox.Name = "_ValueTextBox";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // _SubTypeComboBox
            // 
            resources.ApplyResources(this._SubTypeComboBox, "_SubTypeComboBox");
            this._SubTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._SubTypeComboBox.Name = "_SubTypeComboBox";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _TypeComboBox
            // 
            resources.ApplyResources(this._TypeComboBox, "_TypeComboBox");
            this._TypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._TypeComboBox.Name = "_TypeComboBox";
            this._TypeComboBox.SelectedIndexChanged += new System.EventHandler(this._TypeComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _phoneNumberFormat
            // 
            this._phoneNumberFormat.ExtensionNumber = "";
            this._phoneNumberFormat.IsErrorProviderVisible = true;
            resources.ApplyResources(this._phoneNumberFormat, "_phoneNumberFormat");
            this._phoneNumberFormat.Name = "_phoneNumberFormat";
            this._phoneNumberFormat.PhoneNumberText = "";
            // 
            // InteractionAddressPropertiesForm
            // 
            this.AcceptButton = this._OkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._CancelButton;
            this.Controls.Add(this._phoneNumberFormat);
            this.Controls.Add(this._CancelButton);
            this.Controls.Add(this._OkButton);
            this.Controls.Add(this._ValueTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._SubTypeComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._TypeComboBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "InteractionAddressPropertiesForm";
            this.Load += new System.EventHandler(this.InteractionAddressPropertiesForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InteractionAddressPropertiesForm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
