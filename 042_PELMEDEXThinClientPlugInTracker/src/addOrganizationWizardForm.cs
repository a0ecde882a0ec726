/*
 * A multi-page wizard dialog that builds a new organization record: general details, default
 * contact info, postal addresses, interaction addresses (phone, fax, email), attributes, then a
 * summary and a completion page. The form owns the shared state (the Organization object, the
 * address and attribute collections and the four business contact fields) and passes itself to
 * every page except the attribute page, so those pages can read and write that state. Events from
 * the address and interaction-address list controls keep the business address, phone, fax and
 * email fields current and push each change to the default-info page. Constructors must call
 * InitializeComponent before InitializeForm so the captured title is the resource-applied one, and
 * Reset restores everything to a fresh state so the same wizard can add another organization.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
// using PELMEDEX.ThinClient.Common.Controls;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Data.TransactionBuilder;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    public partial class AddOrganizationWizardForm : WizardSheet
    {
        #region Private Members
        /// <summary>
        /// The page instances are created once in InitializeForm and kept for the form's lifetime;
        /// Reset reuses them rather than building new ones.
        /// </summary>
        private AddOrgGeneralPage _GeneralInfoPage;
        private AddOrgDefaultInfoPage _DefaultInfoPage;
        private AddOrgAddressPage _AddAddressPage;
        private AddOrgInteractionAddressPage _InteractionAddressPage;
        private AddAttributePage _AddAttributePage;
        private AddOrgSummaryPage _AddOrganizationSumaryPage;
        private AddOrgCompletePage _AddOrganizationCompletePage;
        /// <summary>
        /// Starts true; only the three-argument constructor changes it, and it must be set before
        /// InitializeForm because the completion page receives its value when it is constructed.
        /// </summary>
        private bool _AllowMultipleAdds = true;
        /// <summary>
        /// Created in InitializeForm and cleared in place by Reset, so a reference obtained through
        /// Addresses or InteractionAddresses stays the live collection across resets.
        /// </summary>
        private Collection<OrganizationAddress> _Addresses;
        private Collection<OrganizationInteractionAddress> _InteractionAddresses;
        /// <summary>
        /// Replaced in _AttributePage_WizardNext; the public Attributes property does not read this
        /// field at all.
        /// </summary>
        private Collection<TrackerAttribute> _Attributes;
        /// <summary>
        /// Reset replaces this object with a new instance, so a caller holding the earlier
        /// reference will not see later edits.
        /// </summary>
        private Organization _Organization;
        /// <summary>
        /// Set only by the three-argument constructor; the other constructors leave it null when it
        /// is handed to the general page.
        /// </summary>
        private Collection<OrganizationType> _OrganizationTypes;
        /// <summary>
        /// Kept apart from the collections and counted on top of them in AddressCount and
        /// InteractionAddressCount; the list-control event handlers create, update and null these.
        /// </summary>
        private OrganizationAddress _BusinessAddress;
        private OrganizationInteractionAddress _BusinessPhone;
        private OrganizationInteractionAddress _BusinessFax;
        private OrganizationInteractionAddress _BusinessEmail;
        /// <summary>
        /// Captured from Text after the designer resources are applied, and used as the prefix for
        /// "Title - Name" and as the title Reset restores.
        /// </summary>
        private string _OriginalTitle;
        /// <summary>
        /// This form never writes the flag itself; it changes only through the OrganizationAdded
        /// property.
        /// </summary>
        private bool _OrganizationAdded;
        #endregion

        #region Constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        public AddOrganizationWizardForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Initilize the form and its forms.
            //
            InitializeForm();
        }

        /// <summary>
        /// Constructor with params
        /// </summary>
        public AddOrganizationWizardForm(string organizationName, bool allowMultipleAdds, Collection<OrganizationType> organizationTypes)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Must be assigned before InitializeForm, because the general page is constructed with
            // this collection there.
            _OrganizationTypes = organizationTypes;

            //
            // Initilize the form and its forms.
            //
            _AllowMultipleAdds = allowMultipleAdds;
            // InitializeForm creates _Organization, so the name can only be set after this call.
            InitializeForm();

            // Set the organization name
            _Organization.Name = organizationName;
            // For example, a resource title of "Add Organization" and the name "North Clinic" give
            // "Add Organization - North Clinic".
            this.Text = string.Format("{0} - {1}", _OriginalTitle, _Organization.Name);
        }

        /// <summary>
        /// Constructor with params
        /// </summary>
        public AddOrganizationWizardForm(string organizationName)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Initilize the form and its forms.
            //
            InitializeForm();

            // Set the organization name
            _Organization.Name = organizationName;
            // This constructor leaves _AllowMultipleAdds at true and _OrganizationTypes null, so
            // the general page gets no organization types.
            this.Text = string.Format("{0} - {1}", _OriginalTitle, _Organization.Name);
        }

        #endregion

        #region Public Members
        /// <summary>
        /// Public property for accessing the Organization data member.
        /// </summary>
        public Organization Organization
        {
            // Returns whichever instance is current; after Reset this is a different object.
            get { return _Organization; }
        }

        /// <summary>
        /// Public property for accessing the Addresses data member.
        /// </summary>
        public Collection<OrganizationAddress> Addresses
        {
            // The live collection, not a copy; additions by pages through the form show up here.
            get { return _Addresses; }
        }

        /// <summary>
        /// Public property for accessing the InteractionAddresses data member.
        /// </summary>
        public Collection<OrganizationInteractionAddress> InteractionAddresses
        {
            // Also live; business phone, fax and email are held in separate fields and are not
            // part of this collection.
            get { return _InteractionAddresses; }
        }

        /// <summary>
        /// Public property for accessing the Attributes data member.
        /// </summary>
        public Collection<TrackerAttribute> Attributes
        {
            // Reads the attribute control's collection directly, so it reflects the page's current
            // list even before that page's next handler has run.
            get { return _AddAttributePage.AttributeListControl.Attributes; }
        }

        /// <summary>
        /// Public property to indicate to the caller if the Organization was added 
        /// to the directory and the AllowMultipleAdds flag is set to true.
        /// </summary>
        public bool OrganizationAdded
        {
            // Exposed read and write so that callers and pages holding the form can record whether
            // an add took place.
            get { return _OrganizationAdded; }
            set { _OrganizationAdded = value; }
        }

        /// <summary>
        /// Public property for accessing the BusinessAddress data member.
        /// </summary>
        public OrganizationAddress BusinessAddress
        {
            // Settable from outside, but the address list-control handlers below also overwrite or
            // null it whenever the control raises a business address event.
            get { return _BusinessAddress; }
            set { _BusinessAddress = value; }
        }

        /// <summary>
        /// Public property for accessing the BusinessPhone data member.
        /// </summary>
        public OrganizationInteractionAddress BusinessPhone
        {
            // Like BusinessAddress, this is overwritten by the phone handlers whenever the
            // interaction-address control raises a business phone event.
            get { return _BusinessPhone; }
            set { _BusinessPhone = value; }
        }

        /// <summary>
        /// Public property for accessing the BusinessFax data member.
        /// </summary>
        public OrganizationInteractionAddress BusinessFax
        {
            get { return _BusinessFax; }
            set { _BusinessFax = value; }
        }

        /// <summary>
        /// Public property for accessing the BusinessEmail data member.
        /// </summary>
        public OrganizationInteractionAddress BusinessEmail
        {
            get { return _BusinessEmail; }
            set { _BusinessEmail = value; }
        }

        /// <summary>
        /// Total interaction addresses the wizard will hold: the collection count plus one for each
        /// business field that is set.
        /// </summary>
        public int InteractionAddressCount
        {
            get
            {
                // For example, two entries in the collection, a business phone and a business
                // email but no fax give 2 + 1 + 1 = 4.
                int count = _InteractionAddresses.Count;
                if (this.BusinessPhone != null)
                    ++count;
                if (this.BusinessEmail != null)
                    ++count;
                if (this.BusinessFax != null)
                    ++count;

                return count;
            }
        }

        /// <summary>
        /// Total postal addresses: the collection count plus one if a business address is set.
        /// </summary>
        public int AddressCount
        {
            get
            {
                // For example, three collected addresses and a business address give 4; an empty
                // collection and no business address give 0.
                int count = _Addresses.Count;
                if (this.BusinessAddress != null)
                    ++count;

                return count;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the wizard to its just-constructed data state so another organization can be
        /// entered without recreating the form.
        /// </summary>
        public void Reset()
        {
            using (TraceTopics.TrackerWizards.scope("Reset"))
            {
                TraceTopics.TrackerWizards.status("Resetting the organization wizard to its default state.");

                // A new object rather than clearing fields, given the same defaults as
                // InitializeForm: owned by the connected user, not private, active; keep the two
                // places in step.
                _Organization = new Organization();
                _Organization.OwnerId = ConnManager.User;
                _Organization.IsPrivate = false;
                _Organization.IsActive = true;

                // Clearing in place keeps the references callers already hold pointing at the
                // now-empty collections.
                _Addresses.Clear();
                _InteractionAddresses.Clear();
                _Attributes.Clear();

                // The fields are nulled directly, without raising the list-control events; each
                // page's own Reset below handles its controls.
                _BusinessAddress = null;
                _BusinessPhone = null;
                _BusinessFax = null;
                _BusinessEmail = null;

                // Only the five data-entry pages are reset; the summary and completion pages are
                // left as they are.
                _GeneralInfoPage.Reset();
                _DefaultInfoPage.Reset();
                _AddAddressPage.Reset();
                _InteractionAddressPage.Reset();
                _AddAttributePage.Reset();

                // Drops the " - Name" suffix that the constructors and the general page's next
                // handler add.
                this.Text = _OriginalTitle;
            }
        }
        #endregion

        #region Form Initialization
        /// <summary>
        /// Builds the default data, creates and wires the pages, and adds them to the sheet; it
        /// must run after InitializeComponent and after any constructor field it reads
        /// (_OrganizationTypes, _AllowMultipleAdds) is set.
        /// </summary>
        private void InitializeForm()
        {
            using (TraceTopics.TrackerWizards.scope("InitializeForm"))
            {
                TraceTopics.TrackerWizards.status("Initializing AddOrganizationWizard form data.");

                // Set the title
                _OriginalTitle = this.Text;

                //
                // Create the default data members.
                //
                TraceTopics.TrackerWizards.status("Initializing the Organization data member.");
                // Default organization: owned by the connected user, not private and active,
                // matching Reset.
                _Organization = new Organization();
                _Organization.OwnerId = ConnManager.User;
                _Organization.IsPrivate = false;
                _Organization.IsActive = true;

                //
                // Create the collection data members.
                //
                TraceTopics.TrackerWizards.status("Initializing the data collections.");
                // These collections have to exist before the pages are created, since the pages
                // get the form and may reach them through its properties.
                _Addresses = new Collection<OrganizationAddress>();
                _InteractionAddresses = new Collection<OrganizationInteractionAddress>();
                _Attributes = new Collection<TrackerAttribute>();

                //
                // Create the pages
                //
                TraceTopics.TrackerWizards.status("Initializing the wizard pages.");
                // Receives _OrganizationTypes, which is null unless the three-argument constructor
                // was used.
                _GeneralInfoPage = new AddOrgGeneralPage(this, _OrganizationTypes);
                _DefaultInfoPage = new AddOrgDefaultInfoPage(this);
                _AddAddressPage = new AddOrgAddressPage(this);
                _InteractionAddressPage = new AddOrgInteractionAddressPage(this);
                // The attribute page does not get the form, so its back and next targets are set
                // here by page ID: back to the interaction-address page, next to the summary page.
                _AddAttributePage = new AddAttributePage(AppliesToTypes.Organization);
                _AddAttributePage.WizardBackPageID = AddOrgInteractionAddressPage.PageId;
                _AddAttributePage.WizardNextPageID = AddOrgSummaryPage.PageId;
                _AddOrganizationSumaryPage = new AddOrgSummaryPage(this);
                // Told whether multiple adds are allowed, which is why _AllowMultipleAdds must be
                // final before this point.
                _AddOrganizationCompletePage = new AddOrgCompletePage(this, _AllowMultipleAdds);

                //
                // Register for WizardPage events
                //
                TraceTopics.TrackerWizards.status("Registering for page events.");
                // Only two pages' next events are handled here: the general page to refresh the
                // title, the attribute page to capture attributes.
                _GeneralInfoPage.WizardNext += new WizardPageEventHandler(_GeneralInfoPage_WizardNext);
                _AddAttributePage.WizardNext += new WizardPageEventHandler(_AttributePage_WizardNext);

                //
                // Register for control events
                //
                TraceTopics.TrackerWizards.status("Registering for business address events.");
                // The address control reports business-address changes, additions and removals so
                // _BusinessAddress and the default-info page stay in step.
                _AddAddressPage.AddressListControl.BusinessAddressChanged += new EventHandler<AddressChangedEventArgs>(AddressListControl_OnBusinessAddressChanged);
                _AddAddressPage.AddressListControl.BusinessAddressAdded += new EventHandler<AddressChangedEventArgs>(AddressListControl_OnBusinessAddressAdded);
                _AddAddressPage.AddressListControl.BusinessAddressRemoved += new EventHandler<EventArgs>(AddressListControl_OnBusinessAddressRemoved);

                TraceTopics.TrackerWizards.status("Registering for business phone events.");
                // Each business interaction type (phone, fax, email) gets its own changed, added
                // and removed handlers, wired in the same way.
                _InteractionAddressPage.InteractionAddressListControl.OnBusinessPhoneChanged += new EventHandler<InteractionAddressChangedEventArgs>(InteractionAddressListControl_OnBusinessPhoneChanged);
                _InteractionAddressPage.InteractionAddressListControl.OnBusinessPhoneAdded += new EventHandler<InteractionAddressChangedEventArgs>(InteractionAddressListControl_OnBusinessPhoneAdded);
                _InteractionAddressPage.InteractionAddressListControl.OnBusinessPhoneRemoved += new EventHandler<EventArgs>(InteractionAddressListControl_OnBusinessPhoneRemoved);

                TraceTopics.TrackerWizards.status("Registering for business fax events.");
                _InteractionAddressPage.InteractionAddressListControl.OnBusinessFaxChanged += new EventHandler<InteractionAddressChangedEventArgs>(InteractionAddressListControl_OnBusinessFaxChanged);
                _InteractionAddressPage.InteractionAddressListControl.OnBusinessFaxAdded += new EventHandler<InteractionAddressChangedEventArgs>(InteractionAddressListControl_OnBusinessFaxAdded);
                _InteractionAddressPage.InteractionAddressListControl.OnBusinessFaxRemoved += new EventHandler<EventArgs>(InteractionAddressListControl_OnBusinessFaxRemoved);

                TraceTopics.TrackerWizards.status("Registering for business email events.");
                _InteractionAddressPage.InteractionAddressListControl.OnBusinessEmailChanged += new EventHandler<InteractionAddressChangedEventArgs>(InteractionAddressListControl_OnBusinessEmailChanged);
                _InteractionAddressPage.InteractionAddressListControl.OnBusinessEmailAdded += new EventHandler<InteractionAddressChangedEventArgs>(InteractionAddressListControl_OnBusinessEmailAdded);
                _InteractionAddressPage.InteractionAddressListControl.OnBusinessEmailRemoved += new EventHandler<EventArgs>(InteractionAddressListControl_OnBusinessEmailRemoved);

                //
                // Add the view to the wizard
                //
                TraceTopics.TrackerWizards.status("Adding the wizard pages.");
                // Pages are added as General, DefaultInfo, Address, InteractionAddress, Attribute,
                // Summary, Complete; the attribute page's explicit back and next IDs assume that
                // its neighbours stay on either side of it.
                TraceTopics.TrackerWizards.status("Adding the GeneralInfo page.");
                this.Pages.Add(_GeneralInfoPage);
                TraceTopics.TrackerWizards.status("Adding the DefaultInfo page.");
                this.Pages.Add(_DefaultInfoPage);
                TraceTopics.TrackerWizards.status("Adding the Address page.");
                this.Pages.Add(_AddAddressPage);
                TraceTopics.TrackerWizards.status("Adding the InteractionAddress page.");
                this.Pages.Add(_InteractionAddressPage);
                TraceTopics.TrackerWizards.status("Adding the Attribute page.");
                this.Pages.Add(_AddAttributePage);
                TraceTopics.TrackerWizards.status("Adding the Summary page.");
                this.Pages.Add(_AddOrganizationSumaryPage);
                TraceTopics.TrackerWizards.status("Adding the Complete page.");
                this.Pages.Add(_AddOrganizationCompletePage);
            }
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// True only when the address exists, has a type, and that type's Id equals
        /// TrackerPlugIn.BusinessAddressTypeId; a null address or a null type yields false.
        /// </summary>
        private bool IsBusinessAddress(Address address)
        {
            if (address == null)
                return false;
            if (address.AddressType == null)
                return false;
            if (address.AddressType.Id == TrackerPlugIn.BusinessAddressTypeId)
                return true;
            return false;
        }

        /// <summary>
        /// True only when both type and subtype are present, the subtype is the business subtype
        /// and the type is phone; a business fax or business email gives false here.
        /// </summary>
        private bool IsBusinessPhone(InteractionAddress interactionAddress)
        {
            if (interactionAddress == null)
                return false;
            if (interactionAddress.InteractionAddressType == null ||
                interactionAddress.InteractionAddressSubtype == null)
                return false;
            if (interactionAddress.InteractionAddressSubtype.Id == TrackerPlugIn.BusinessInteractionAddressSubtypeId &&
                interactionAddress.InteractionAddressType.Id == TrackerPlugIn.PhoneInteractionAddressTypeId)
                return true;
            return false;
        }

        /// <summary>
        /// Same test as IsBusinessPhone, except the type must be the fax type.
        /// </summary>
        private bool IsBusinessFax(InteractionAddress interactionAddress)
        {
            if (interactionAddress == null)
                return false;
            if (interactionAddress.InteractionAddressType == null ||
                interactionAddress.InteractionAddressSubtype == null)
                return false;
            if (interactionAddress.InteractionAddressSubtype.Id == TrackerPlugIn.BusinessInteractionAddressSubtypeId &&
                interactionAddress.InteractionAddressType.Id == TrackerPlugIn.FaxInteractionAddressTypeId)
                return true;
            return false;
        }

        /// <summary>
        /// Same test as IsBusinessPhone, except the type must be the email type.
        /// </summary>
        private bool IsBusinessEmail(InteractionAddress interactionAddress)
        {
            if (interactionAddress == null)
                return false;
            if (interactionAddress.InteractionAddressType == null ||
                interactionAddress.InteractionAddressSubtype == null)
                return false;
            if (interactionAddress.InteractionAddressSubtype.Id == TrackerPlugIn.BusinessInteractionAddressSubtypeId &&
                interactionAddress.InteractionAddressType.Id == TrackerPlugIn.EmailInteractionAddressTypeId)
                return true;
            return false;
        }
        #endregion

        #region Page Events
        /// <summary>
        /// Called when the GeneralInfoPage moves next to the next page.
        /// </summary>
        private void _GeneralInfoPage_WizardNext(object sender, WizardPageEventArgs e)
        {
            // The organization name may have been edited on the general page, so the title is
            // rebuilt from _Organization.Name when that page moves on.
            try
            {
                // Update the title
                TraceTopics.TrackerWizards.status("Setting form title to {} - {}", _OriginalTitle, _Organization.Name);
                this.Text = string.Format("{0} - {1}", _OriginalTitle, _Organization.Name);
            }
            catch (Exception ex)
            {
                // Exceptions are traced and swallowed, so this handler never throws back into the
                // wizard's event raising.
                TraceTopics.TrackerWizards.exception(ex);
            }
        }

        /// <summary>
        /// Called when the Attribute page moves next to the next page.
        /// </summary>
        private void _AttributePage_WizardNext(object sender, WizardPageEventArgs e)
        {
            // The Collection<T> constructor that takes a list wraps it rather than copying it, so
            // _Attributes then refers to the same underlying items as the control's Attributes.
            try
            {
                // Copy the attributes from the wizard into the Attributes collection.  
                _Attributes = new Collection<TrackerAttribute>(_AddAttributePage.AttributeListControl.Attributes);
            }
            catch (Exception ex)
            {
                // As with the other handlers, a failure is only traced.
                TraceTopics.TrackerWizards.exception(ex);
            }
        }
        #endregion

        #region Interaction Address Control Restricted Methods
        /// <summary>
        /// Clears the business email and passes null to the default-info page so it shows no
        /// business email.
        /// </summary>
        private void InteractionAddressListControl_OnBusinessEmailRemoved(object sender, EventArgs e)
        {
            try
            {
                _BusinessEmail = null;
                _DefaultInfoPage.UpdateBusinessEmail(_BusinessEmail);
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.exception(ex);
            }
        }

        /// <summary>
        /// Builds a fresh object on every add; unlike the changed handler it does not test
        /// IsBusinessEmail first, and it ignores a null address.
        /// </summary>
        private void InteractionAddressListControl_OnBusinessEmailAdded(object sender, InteractionAddressChangedEventArgs e)
        {
            try
            {
                if (e.InteractionAddress != null)
                {
                    _BusinessEmail = new OrganizationInteractionAddress();
                    if (_BusinessEmail != null)
                    {
                        // Type and subtype Ids are read with .Value, so an Id without a value
                        // throws and the catch below only traces it.
                        _BusinessEmail.InteractionAddressSubtypeId = e.InteractionAddress.InteractionAddressSubtype.Id.Value;
                        _BusinessEmail.InteractionAddressTypeId = e.InteractionAddress.InteractionAddressType.Id.Value;
                        _BusinessEmail.IsDefault = e.InteractionAddress.IsDefault;
                        _BusinessEmail.IsDefaultInteractionAddressForIndividual = e.InteractionAddress.IsDefaultInteractionAddressForIndividual;
                        _BusinessEmail.IsDefaultInteractionAddressForLocation = e.InteractionAddress.IsDefaultInteractionAddressForLocation;
                        _BusinessEmail.Value = e.InteractionAddress.Value;
                        // The default-info page is updated only after every field is copied, so it
                        // sees the complete values.
                        _DefaultInfoPage.UpdateBusinessEmail(_BusinessEmail);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.exception(ex);
            }
        }

        /// <summary>
        /// Keeps _BusinessEmail matching the edited entry: if the entry is null or no longer a
        /// business email it is cleared, otherwise the existing object is reused and overwritten.
        /// </summary>
        private void InteractionAddressListControl_OnBusinessEmailChanged(object sender, InteractionAddressChangedEventArgs e)
        {
            try
            {
                // For example, if the user changes the entry's subtype away from business,
                // IsBusinessEmail returns false, the field becomes null and the default page is
                // told null.
                if (e.InteractionAddress == null || !IsBusinessEmail(e.InteractionAddress))
                {
                    _BusinessEmail = null;
                    _DefaultInfoPage.UpdateBusinessEmail(_BusinessEmail);
                }
                else
                {
                    if (_BusinessEmail == null)
                        _BusinessEmail = new OrganizationInteractionAddress();
                    if (_BusinessEmail != null)
                    {
                        _BusinessEmail.InteractionAddressSubtypeId = e.InteractionAddress.InteractionAddressSubtype.Id.Value;
                        _BusinessEmail.InteractionAddressTypeId = e.InteractionAddress.InteractionAddressType.Id.Value;
                        _BusinessEmail.IsDefault = e.InteractionAddress.IsDefault;
                        _BusinessEmail.IsDefaultInteractionAddressForIndividual = e.InteractionAddress.IsDefaultInteractionAddressForIndividual;
                        _BusinessEmail.IsDefaultInteractionAddressForLocation = e.InteractionAddress.IsDefaultInteractionAddressForLocation;
                        _BusinessEmail.Value = e.InteractionAddress.Value;
                        _DefaultInfoPage.UpdateBusinessEmail(_BusinessEmail);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.exception(ex);
            }
        }

        /// <summary>
        /// Fax counterpart of the email removed handler: null the field, then tell the default-info
        /// page.
        /// </summary>
        private void InteractionAddressListControl_OnBusinessFaxRemoved(object sender, EventArgs e)
        {
            try
            {
                _BusinessFax = null;
                _DefaultInfoPage.UpdateBusinessFax(_BusinessFax);
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.exception(ex);
            }
        }

        /// <summary>
        /// Fax counterpart of the email added handler, with the same null check and field copying.
        /// </summary>
        private void InteractionAddressListControl_OnBusinessFaxAdded(object sender, InteractionAddressChangedEventArgs e)
        {
            try
            {
                if (e.InteractionAddress != null)
                {
                    _BusinessFax = new OrganizationInteractionAddress();
                    if (_BusinessFax != null)
                    {
                        _BusinessFax.InteractionAddressSubtypeId = e.InteractionAddress.InteractionAddressSubtype.Id.Value;
                        _BusinessFax.InteractionAddressTypeId = e.InteractionAddress.InteractionAddressType.Id.Value;
                        _BusinessFax.IsDefault = e.InteractionAddress.IsDefault;
                        _BusinessFax.IsDefaultInteractionAddressForIndividual = e.InteractionAddress.IsDefaultInteractionAddressForIndividual;
                        _BusinessFax.IsDefaultInteractionAddressForLocation = e.InteractionAddress.IsDefaultInteractionAddressForLocation;
                        _BusinessFax.Value = e.InteractionAddress.Value;
                        _DefaultInfoPage.UpdateBusinessFax(_BusinessFax);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.exception(ex);
            }
        }

        /// <summary>
        /// Fax counterpart of the email changed handler, using IsBusinessFax to decide whether to
        /// clear or update.
        /// </summary>
        private void InteractionAddressListControl_OnBusinessFaxChanged(object sender, InteractionAddressChangedEventArgs e)
        {
            try
            {
                if (e.InteractionAddress == null || !IsBusinessFax(e.InteractionAddress))
                {
                    _BusinessFax = null;
                    _DefaultInfoPage.UpdateBusinessFax(_BusinessFax);
                }
                else
                {
                    if (_BusinessFax == null)
                        _BusinessFax = new OrganizationInteractionAddress();
                    if (_BusinessFax != null)
                    {
                        _BusinessFax.InteractionAddressSubtypeId = e.InteractionAddress.InteractionAddressSubtype.Id.Value;
                        _BusinessFax.InteractionAddressTypeId = e.InteractionAddress.InteractionAddressType.Id.Value;
                        _BusinessFax.IsDefault = e.InteractionAddress.IsDefault;
                        _BusinessFax.IsDefaultInteractionAddressForIndividual = e.InteractionAddress.IsDefaultInteractionAddressForIndividual;
                        _BusinessFax.IsDefaultInteractionAddressForLocation = e.InteractionAddress.IsDefaultInteractionAddressForLocation;
                        _BusinessFax.Value = e.InteractionAddress.Value;
                        _DefaultInfoPage.UpdateBusinessFax(_BusinessFax);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.exception(ex);
            }
        }

        /// <summary>
        /// Phone counterpart of the removed handlers: null the field, then tell the default-info
        /// page.
        /// </summary>
        private void InteractionAddressListControl_OnBusinessPhoneRemoved(object sender, EventArgs e)
        {
            try
            {
                _BusinessPhone = null;
                _DefaultInfoPage.UpdateBusinessPhone(_BusinessPhone);
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.exception(ex);
            }
        }

        /// <summary>
        /// Phone counterpart of the added handlers, copying the same six fields.
        /// </summary>
        private void InteractionAddressListControl_OnBusinessPhoneAdded(object sender, InteractionAddressChangedEventArgs e)
        {
            try
            {
                if (e.InteractionAddress != null)
                {
                    _BusinessPhone = new OrganizationInteractionAddress();
                    if (_BusinessPhone != null)
                    {
                        _BusinessPhone.InteractionAddressSubtypeId = e.InteractionAddress.InteractionAddressSubtype.Id.Value;
                        _BusinessPhone.InteractionAddressTypeId = e.InteractionAddress.InteractionAddressType.Id.Value;
                        _BusinessPhone.IsDefault = e.InteractionAddress.IsDefault;
                        _BusinessPhone.IsDefaultInteractionAddressForIndividual = e.InteractionAddress.IsDefaultInteractionAddressForIndividual;
                        _BusinessPhone.IsDefaultInteractionAddressForLocation = e.InteractionAddress.IsDefaultInteractionAddressForLocation;
                        _BusinessPhone.Value = e.InteractionAddress.Value;
                        _DefaultInfoPage.UpdateBusinessPhone(_BusinessPhone);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.exception(ex);
            }
        }

        /// <summary>
        /// Phone counterpart of the changed handlers, using IsBusinessPhone to decide whether to
        /// clear or update.
        /// </summary>
        private void InteractionAddressListControl_OnBusinessPhoneChanged(object sender, InteractionAddressChangedEventArgs e)
        {
            try
            {
                if (e.InteractionAddress == null || !IsBusinessPhone(e.InteractionAddress))
                {
                    _BusinessPhone = null;
                    _DefaultInfoPage.UpdateBusinessPhone(_BusinessPhone);
                }
                else
                {
                    if (_BusinessPhone == null)
                        _BusinessPhone = new OrganizationInteractionAddress();
                    if (_BusinessPhone != null)
                    {
                        _BusinessPhone.InteractionAddressSubtypeId = e.InteractionAddress.InteractionAddressSubtype.Id.Value;
                        _BusinessPhone.InteractionAddressTypeId = e.InteractionAddress.InteractionAddressType.Id.Value;
                        _BusinessPhone.IsDefault = e.InteractionAddress.IsDefault;
                        _BusinessPhone.IsDefaultInteractionAddressForIndividual = e.InteractionAddress.IsDefaultInteractionAddressForIndividual;
                        _BusinessPhone.IsDefaultInteractionAddressForLocation = e.InteractionAddress.IsDefaultInteractionAddressForLocation;
                        _BusinessPhone.Value = e.InteractionAddress.Value;
                        _DefaultInfoPage.UpdateBusinessPhone(_BusinessPhone);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.exception(ex);
            }
        }
        #endregion

        #region Address Control Restricted Methods
        /// <summary>
        /// Ignores a null address; otherwise copies the control's address into a new
        /// OrganizationAddress, mapping IsDefaultForIndividual and IsDefaultForLocation to the
        /// organization-address property names.
        /// </summary>
        private void AddressListControl_OnBusinessAddressAdded(object sender, AddressChangedEventArgs e)
        {
            try
            {
                if (e.Address != null)
                {
                    _BusinessAddress = new OrganizationAddress();
                    if (_BusinessAddress != null)
                    {
                        _BusinessAddress.AddressTypeId = e.Address.AddressType.Id.Value;
                        _BusinessAddress.IsDefault = e.Address.IsDefault;
                        _BusinessAddress.IsDefaultAddressForIndividual = e.Address.IsDefaultForIndividual;
                        _BusinessAddress.IsDefaultAddressForLocation = e.Address.IsDefaultForLocation;
                        _BusinessAddress.AddressTypeId = e.Address.AddressType.Id;
                        _BusinessAddress.StreetAddress = e.Address.StreetAddress;
                        _BusinessAddress.City = e.Address.City;
                        _BusinessAddress.State = e.Address.State;
                        _BusinessAddress.Country = e.Address.Country;
                        _BusinessAddress.Zip = e.Address.Zip;
                        _DefaultInfoPage.UpdateBusinessAddress(_BusinessAddress);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.exception(ex);
            }
        }


        /// <summary>
        /// Clears the business address and sends null to the default-info page.
        /// </summary>
        private void AddressListControl_OnBusinessAddressRemoved(object sender, EventArgs e)
        {
            try
            {
                _BusinessAddress = null;
                _DefaultInfoPage.UpdateBusinessAddress(_BusinessAddress);
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.exception(ex);
            }
        }

        /// <summary>
        /// Clears _BusinessAddress when the edited address is null or no longer of the business
        /// type; otherwise reuses or creates the object, overwrites its fields and sends it to the
        /// default-info page.
        /// </summary>
        private void AddressListControl_OnBusinessAddressChanged(object sender, AddressChangedEventArgs e)
        {
            try
            {
                if (e.Address == null || !IsBusinessAddress(e.Address))
                {
                    _BusinessAddress = null;
                    _DefaultInfoPage.UpdateBusinessAddress(_BusinessAddress);
                }
                else
                {
                    if (_BusinessAddress == null)
                        _BusinessAddress = new OrganizationAddress();
                    if (_BusinessAddress != null)
                    {
                        _BusinessAddress.AddressTypeId = e.Address.AddressType.Id.Value;
                        _BusinessAddress.IsDefault = e.Address.IsDefault;
                        _BusinessAddress.IsDefaultAddressForIndividual = e.Address.IsDefaultForIndividual;
                        _BusinessAddress.IsDefaultAddressForLocation = e.Address.IsDefaultForLocation;
                        _BusinessAddress.AddressTypeId = e.Address.AddressType.Id;
                        _BusinessAddress.StreetAddress = e.Address.StreetAddress;
                        _BusinessAddress.City = e.Address.City;
                        _BusinessAddress.State = e.Address.State;
                        _BusinessAddress.Country = e.Address.Country;
                        _BusinessAddress.Zip = e.Address.Zip;
                    }
                    _DefaultInfoPage.UpdateBusinessAddress(_BusinessAddress);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerWizards.exception(ex);
            }

        }
        #endregion

        #region Base Class Overrides
        /// <summary>
        /// Intercepts key-down and system-key-down messages so that Escape closes the wizard with
        /// DialogResult.Cancel; returning true marks the key as handled, and every other key goes
        /// to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == NativeMethods.WM_KEYDOWN || msg.Msg == NativeMethods.WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        TraceTopics.TrackerWizards.status("User hit the escape key.  Closing the AddOrganization wizard.");
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        return true;

                    default:
                        break;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
    }
}
