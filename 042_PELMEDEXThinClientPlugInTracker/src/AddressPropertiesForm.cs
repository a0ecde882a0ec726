/*
 * Edits a postal address and its address type in a modal dialog. The constructors fill the type
 * combo from the supplied collection, and setting Address copies its fields into the text boxes
 * and selects the matching type. The Load event repeats that copy when the form is shown. OK
 * copies the text back into the same Address object, or into a new one if none was set, but only
 * if the entered values form a valid address. An invalid entry clears the form and closes it as
 * Cancel, as Escape also does.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    public partial class AddressPropertiesForm : Form
    {
        #region Constructor

        /// <summary>
        /// A null collection leaves the combo empty, and then no address type can ever be assigned
        /// on OK.
        /// </summary>
        public AddressPropertiesForm(Collection<AddressType> addressTypes)
        {
            InitializeComponent();

            _AddressTypes = addressTypes;

            if (_AddressTypes != null)
            {
                PopulateAddressTypeCombo();
            }
        }

        /// <summary>
        /// Chains to the first constructor so the combo is filled before the Address setter tries
        /// to select the address's type in it.
        /// </summary>
        public AddressPropertiesForm(Collection<AddressType> addressTypes, Address address)
            : this(addressTypes)
        {
            Address = address;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter returns the object OK edited in place, so a caller that passed an address
        /// sees its changes without reading this property back.
        /// </summary>
        public Address Address
        {
            get { return _Address; }
            set
            {
                _Address = value;
                LoadAddressData();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Drops the address reference and empties the text boxes but leaves the combo's current
        /// selection as it is.
        /// </summary>
        public void Reset()
        {
            using (TraceTopics.TrackerWizards.scope("Reset"))
            {
                ClearAddressData();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs from the Address setter and again on Load, so text typed between those two calls is
        /// overwritten by the address values. A null address leaves the boxes unchanged.
        /// </summary>
        private void LoadAddressData()
        {
            using (ScopeTrace scope = TraceTopics.TrackerWizards.scope("LoadAddressData"))
            {
                try
                {
                    if (_Address != null)
                    {
                        _StreetAddressTextBox.Text = _Address.StreetAddress;
                        _CityTextBox.Text = _Address.City;
                        _ZipTextBox.Text = _Address.Zip;
                        _StateTextBox.Text = _Address.State;
                        _CountryTextBox.Text = _Address.Country;

                        // Reads the property rather than the field; both return _Address here.
                        SelectAddressType(Address.AddressType);
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.TrackerWizards.exception(e, "Caught an exception while loading address data.");
                    LocalizedMessageBox.Show(Resources.ErrorLoadingAddressData, Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK,
                                             MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// A null type selects the first item. For a type not found among the items, selection
        /// stays where it was, which after population is the first item.
        /// </summary>
        private void SelectAddressType(AddressType addressType)
        {
            using (ScopeTrace scope = TraceTopics.TrackerWizards.scope("SelectAddressType"))
            {
                try
                {
                    if (addressType == null)
                    {
                        if (_AddressTypeComboBox.Items.Count > 0)
                        {
                            _AddressTypeComboBox.SelectedIndex = 0;
                        }

                        return;
                    }

                    foreach (AddressType tmpAddressType in _AddressTypeComboBox.Items)
                    {
                        // Matches by Id rather than by reference, so a separate AddressType
                        // instance with the same Id still selects the combo's entry.
                        if (tmpAddressType != null && tmpAddressType.Id == addressType.Id)
                        {
                            _AddressTypeComboBox.SelectedItem = tmpAddressType;
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.TrackerWizards.exception(e, "Caught an exception while selecting an address type.");
                    LocalizedMessageBox.Show(Resources.ErrorSelectingAddressType, Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK,
                                             MessageBoxIcon.Warning);
                }
            }
        }

        private void PopulateAddressTypeCombo()
        {
            using (ScopeTrace scope = TraceTopics.TrackerWizards.scope("PopulateAddressTypeCombo"))
            {
                try
                {
                    _AddressTypeComboBox.Items.Clear();

                    foreach (AddressType tmpAddressType in _AddressTypes)
                    {
                        _AddressTypeComboBox.Items.Add(tmpAddressType);
                    }

                    // Items are the AddressType objects themselves, so the combo shows each one's
                    // Name while SelectedItem can be cast straight back on OK.
                    _AddressTypeComboBox.DisplayMember = "Name";

                    if (_AddressTypeComboBox.Items.Count > 0)
                    {
                        _AddressTypeComboBox.SelectedItem = _AddressTypeComboBox.Items[0];
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.TrackerWizards.exception(e, "Caught an exception while populating the address type combo box.");
                    LocalizedMessageBox.Show(Resources.ErrorPopulatingAddressTypes, Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK,
                                             MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Failures here are only traced, with no message box, unlike the other private methods.
        /// </summary>
        private void ClearAddressData()
        {
            using (ScopeTrace scope = TraceTopics.TrackerWizards.scope("ClearAddressData"))
            {
                try
                {
                    _StreetAddressTextBox.Text = String.Empty;
                    _CityTextBox.Text = String.Empty;
                    _ZipTextBox.Text = String.Empty;
                    _StateTextBox.Text = String.Empty;
                    _CountryTextBox.Text = String.Empty;

                    _Address = null;
                }
                catch (Exception e)
                {
                    TraceTopics.TrackerWizards.exception(e, "Caught an exception while clearing the address data.");
                }
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The designer gives this button DialogResult OK, so unless this handler sets otherwise
        /// the form closes as OK after it returns, including when an exception is caught below.
        /// </summary>
        private void _OkButton_Click(object sender, EventArgs e)
        {
            using (ScopeTrace scope = TraceTopics.TrackerWizards.scope("_OkButton_Click"))
            {
                try
                {
                    // Values are first checked on a throwaway Address so that an invalid entry
                    // never changes the caller's object.
                    Address tmpAddress = new Address();
                    tmpAddress.StreetAddress = _StreetAddressTextBox.Text;
                    tmpAddress.City = _CityTextBox.Text;
                    tmpAddress.State = _StateTextBox.Text;
                    tmpAddress.Zip = _ZipTextBox.Text;
                    tmpAddress.Country = _CountryTextBox.Text;

                    if (tmpAddress.IsValidAddress)
                    {
                        // With no address supplied, a new one is made here and becomes what the
                        // Address property returns.
                        if (_Address == null)
                        {
                            _Address = new Address();
                        }

                        _Address.StreetAddress = tmpAddress.StreetAddress;
                        _Address.City = tmpAddress.City;
                        _Address.State = tmpAddress.State;
                        _Address.Zip = tmpAddress.Zip;
                        _Address.Country = tmpAddress.Country;

                        TraceTopics.TrackerWizards.status("Address ({}) is a valid address, so it will be saved.", _Address.ToString());

                        // An empty combo leaves any address type the object already had in place.
                        if (_AddressTypeComboBox.SelectedItem != null)
                        {
                            _Address.AddressType = (AddressType) _AddressTypeComboBox.SelectedItem;
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerWizards.status("Not saving address, since the street address, city and zip were all empty or whitespace.");
                        ClearAddressData();
                        // Replaces the OK result from the button so the caller can tell that
                        // nothing was saved. ClearAddressData has already set the address to null.
                        DialogResult = DialogResult.Cancel;
                        Close();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerWizards.exception(ex, "Caught an exception while saving the address data.");
                    LocalizedMessageBox.Show(Resources.ErrorSavingAddress, Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK,
                                             MessageBoxIcon.Warning);
                }
            }
        }

        private void AddressPropertiesForm_Load(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("AddressPropertiesForm_Load"))
            {
                LoadAddressData();
            }
        }

        /// <summary>
        /// Catches Escape before any focused control handles it, closing as Cancel; since edits are
        /// only copied on OK, the address is left untouched. Returning true marks the key as
        /// handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();

                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region Fields

        /// <summary>
        /// The object being edited; it is shared with the caller and mutated in place, not copied.
        /// </summary>
        private Address _Address;
        private Collection<AddressType> _AddressTypes;

        #endregion
    }
}
