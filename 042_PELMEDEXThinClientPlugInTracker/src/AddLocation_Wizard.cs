using System;
using System.Configuration;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.ObjectModel;

using PELMEDEX.Common.UI.CustomControls;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Tracker;

// using PELMEDEX.ThinClient.ClientTypes;  // binds nothing in the tree
// using PELMEDEX.ThinClient.ClientLib.Config;  // binds nothing in the tree
using PELMEDEX.ThinClient.MainForm;
using PELMEDEX.ThinClient.Directory;

using PELMEDEX.Client.Common.UI;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	/// <summary>
	/// Wizard form to help create new Tracker Locations
	/// </summary>
	public class AddLocationWizardForm : WizardSheet
	{
		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public AddLocationWizardForm()
		{
			InitializeFormData();
		}
		
		/// <summary>
		/// Constructor requiring an Organization
		/// </summary>
		/// <param name="organization"></param>
		public AddLocationWizardForm(Organization organization)
		{
			// The Organization supplies the owner, organization and site ids for the Location, so
			// null is rejected before any initialisation.
			if(null == organization)
				throw new ArgumentNullException("organization", "organization cannot be null");
			
			_Organization = organization;
			InitializeFormData();
		}

        public AddLocationWizardForm(Organization organization, string locationName)
        {
            // Null is rejected here for the same reason as in the constructor that takes only an
            // Organization.
            if (null == organization)
                throw new ArgumentNullException("organization", "organization cannot be null");

            _Organization = organization;
            InitializeFormData();

            // The name is applied only after InitializeFormData has created the Location and
            // captured the original title, so the title shows as "original title - name" from the
            // start. An empty or null name leaves the designer title unchanged.
            if (null != _Location && !string.IsNullOrEmpty(locationName))
            {
                _Location.Name = locationName;
                UpdateTitleText();
            }
        }
		#endregion

		#region Properties

		/// <summary>
		/// Property to get or set the Organization to use in the wizard
		/// </summary>
		public Organization Organization
		{
			get { return _Organization; }
			set { _Organization = value; }
		}

		/// <summary>
		/// Property to get the Location built-up by the wizard
		/// </summary>
		public PELMEDEX.IceLib.Tracker.Location TheLocation
		{
			get { return _Location; }
		}

		/// <summary>
		/// Property to get the Collection of Location Addresses built-up by the wizard
		/// </summary>
		public Collection<LocationAddress> Addresses
		{
			get { return _Addresses; }
		}

		/// <summary>
		/// Property to get the Collection of Location Interaction Addresses built-up by the wizard
		/// </summary>
		public Collection<LocationInteractionAddress> InteractionAddresses
		{
			get { return _InteractionAddresses; }
		}

		/// <summary>
		/// Property to get an Attribute Collection from the AddAttributes Page of the wizard
		/// </summary>
		public Collection<TrackerAttribute> Attributes
		{
			// This reads the attribute page live, not the snapshot taken when Next is pressed, so
			// it reflects edits made after that.
			get { return _AttributePage.AttributeListControl.Attributes; }
		}

		/// <summary>
		/// Property to get/set the default Location Address created by the wizard
		/// </summary>
		public LocationAddress BusinessAddress
		{
			get { return _BusinessAddress; }
			set { _BusinessAddress = value; }
		}

		/// <summary>
		/// Property to get/set the default business phone Location Interaction Address created by the wizard
		/// </summary>
		public LocationInteractionAddress BusinessPhone
		{
			get { return _BusinessPhone; }
			set { _BusinessPhone = value; }
		}

		/// <summary>
		/// Property to get/set the default business fax Location Interaction Address created by the wizard
		/// </summary>
		public LocationInteractionAddress BusinessFax
		{
			get { return _BusinessFax; }
			set { _BusinessFax = value; }
		}

		/// <summary>
		/// Property to get/set the business email Location Interaction Address created by the wizard
		/// </summary>
		public LocationInteractionAddress BusinessEmail
		{
			get { return _BusinessEmail; }
			set { _BusinessEmail = value; }
		}

		/// <summary>
		/// Property to get/set whether a location was added from this wizard
		/// </summary>
		public bool LocationWasAdded
		{
			get { return _LocationWasAdded; }
			set { _LocationWasAdded = value; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Method to kick off a event to alert an interested listener that a new Location was added
		/// </summary>
		/// <param name="newId">The id of the location that was added</param>
		public void NewLocationAdded(string newId)
		{
			using ( TraceTopics.TrackerWizards.scope("NewLocationAdded") )
			{
				// The event is raised inside a trace scope. Listeners' exceptions are logged by
				// OnLocationAdded and never reach this caller.
				OnLocationAdded(newId);
			}
		}

		/// <summary>
		/// Method to reset the wizard
		/// </summary>
		public void Reset()
		{
			using(TraceTopics.TrackerWizards.scope("Reset"))
			{
				try
				{
					TraceTopics.TrackerWizards.status("Resetting the AddLocationWizard.");

					// A fresh Location replaces the old one, so a caller still holding the
					// previous TheLocation reference keeps the old data. The site id is copied
					// along with the owner and organization ids.
					this._Location = new PELMEDEX.IceLib.Tracker.Location();
					this._Location.IsActive = true;
					this._Location.IsPrivate = false;
                    if (_Organization != null)
                    {
                        _Location.OwnerId = _Organization.OwnerId;
                        _Location.OrganizationId = _Organization.OrganizationId;
                        _Location.SiteId = _Organization.SiteId;
                    }

					// The collections are cleared in place rather than replaced, so references
					// returned earlier by Addresses and InteractionAddresses see them empty.
					_Addresses.Clear();
					_InteractionAddresses.Clear();
					_Attributes.Clear();

					this._BusinessAddress = null;
					this._BusinessPhone = null;
					this._BusinessFax = null;
					this._BusinessEmail = null;

					this._GeneralInfoPage.Reset();
					this._DefaultInfoPage.Reset();
					this._AddressPage.Reset();
					this._InteractionAddressPage.Reset();
					this._AttributePage.Reset();
					this._GeneralInfoPage.Reset();
				
					// The title is put back to the one captured at start-up, which drops any
					// location name added by UpdateTitleText.
					Text = _OriginalTitle;
				}
				catch(Exception exception)
				{
					// A failure part-way through leaves the wizard partly reset, with the
					// remaining steps skipped. It is logged and the form stays open.
					TraceTopics.TrackerWizards.exception(exception, "Caught an exception while resetting the AddLocation wizard.  NOT shutting down wizard.");
				}
			}
		}

		#endregion

		
		#region Private data members

		/// <summary>
		/// Private data member for the General Info page in the wizard
		/// </summary>
		private AddLocationGeneralPage _GeneralInfoPage;

		/// <summary>
		/// Private data member for the Default Info page in the wizard
		/// </summary>
		private AddLocationDefaultInfoPage _DefaultInfoPage;

		/// <summary>
		/// Private data member for the Address page in the wizard
		/// </summary>
		private AddLocationAddressPage _AddressPage;
		
		/// <summary>
		/// Private data member for the InteractionAddress page in the wizard
		/// </summary>
		private AddLocationInteractionAddressPage _InteractionAddressPage;

		/// <summary>
		/// Private data member for the Attribute page in the wizard
		/// </summary>
		private AddAttributePage _AttributePage;

		/// <summary>
		/// Private data member for the Summary page in the wizard
		/// </summary>
		private AddLocationSummaryPage _AddLocationSummaryPage;

		/// <summary>
		/// Private data member for the Complete page in the wizard
		/// </summary>
		private AddLocationCompletePage _AddLocationCompletePage;

		/// <summary>
		/// Private data member for the Locations' Addresses
		/// </summary>
		private Collection<LocationAddress> _Addresses;

		/// <summary>
		/// Private data member for the Locations' Interaction Addresses
		/// </summary>
		private Collection<LocationInteractionAddress> _InteractionAddresses;

		/// <summary>
		/// Private data member for the Locations' Attributes
		/// </summary>
		private Collection<TrackerAttribute> _Attributes;

		/// <summary>
		/// Private data member for the Organization to which to add this Location to
		/// </summary>
        private Organization _Organization;

		/// <summary>
		/// Private data member for the Location to be built-up and added
		/// </summary>
		private PELMEDEX.IceLib.Tracker.Location _Location;

		/// <summary>
		/// Private data member for the Location's default Address
		/// </summary>
		private LocationAddress _BusinessAddress;

		/// <summary>
		/// Private data member for the Location's default Phone
		/// </summary>
		private LocationInteractionAddress _BusinessPhone;

		/// <summary>
		/// Private data member for the Location's default Fax
		/// </summary>
		private LocationInteractionAddress _BusinessFax;

		/// <summary>
		/// Private data member for the Location's Email
		/// </summary>
		private LocationInteractionAddress _BusinessEmail;

		/// <summary>
		/// The original title of the form that gets modified on the Title and Address page
		/// </summary>
		private string _OriginalTitle;

		/// <summary>
		/// If a Location was added, remember so that the MainForm can refresh
		/// </summary>
		private bool _LocationWasAdded;
		#endregion

		#region Events

		/// <summary>
		/// Fired when a new Location was added
		/// </summary>
		public event EventHandler<LocationAddedEventArgs> LocationAdded;
		#endregion

		#region Form Controls/Event Handlers

		/// <summary>
		/// Initializes the earlier defined form and related data
		/// </summary>
		/// <remarks>
		/// MUST be done after loading in the VS .NET compiled (.resx) resources
		/// </remarks>
		private void InitializeFormData()
		{
			using(TraceTopics.TrackerWizards.scope("InitializeForm"))
			{
				TraceTopics.TrackerWizards.status("Initializing AddLocationWizard form data.");

				//Required for Windows Form Designer support
				InitializeComponent();

				//Set the original wizard form title
				_OriginalTitle = Text;
			
				//Initialize collections
				_Addresses = new Collection<LocationAddress>();
				_InteractionAddresses = new Collection<LocationInteractionAddress>();
				_Attributes = new Collection<TrackerAttribute>();

				//Initialize wizard pages
				TraceTopics.TrackerWizards.status("Initializing the wizard pages.");
				_GeneralInfoPage = new AddLocationGeneralPage(this);
				_GeneralInfoPage.WizardNext += new WizardPageEventHandler(_GeneralInfoPage_WizardNext);
				_DefaultInfoPage = new AddLocationDefaultInfoPage(this);
				_AddressPage = new AddLocationAddressPage(this);
				_InteractionAddressPage = new AddLocationInteractionAddressPage(this);

				// The attribute page is shared and not tied to this wizard, so its back and next
				// targets are set here to keep it between the interaction address page and the
				// summary page.
				_AttributePage = new AddAttributePage(AppliesToTypes.Location);
				_AttributePage.WizardBackPageID = AddLocationInteractionAddressPage.PageId;
				_AttributePage.WizardNextPageID = AddLocationSummaryPage.PageId;

				_AddLocationSummaryPage = new AddLocationSummaryPage(this);
				_AddLocationCompletePage = new AddLocationCompletePage(this);

				_GeneralInfoPage.WizardNext += new WizardPageEventHandler(_GeneralInfoPage_WizardNext);
				_AttributePage.WizardNext += new WizardPageEventHandler(_AttributePage_WizardNext);

				//Register for default address events
				TraceTopics.TrackerWizards.status("Registering for business address events.");
				_AddressPage.AddressListControl.BusinessAddressChanged += new EventHandler<AddressChangedEventArgs>(AddressListControl_OnBusinessAddressChanged);
				_AddressPage.AddressListControl.BusinessAddressAdded += new EventHandler<AddressChangedEventArgs>(AddressListControl_OnBusinessAddressAdded);
				_AddressPage.AddressListControl.BusinessAddressRemoved += new EventHandler<EventArgs>(AddressListControl_OnBusinessAddressRemoved);

				//Register for phone events
				TraceTopics.TrackerWizards.status("Registering for business phone events.");
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessPhoneChanged += new EventHandler<InteractionAddressChangedEventArgs>(InteractionAddressListControl_OnBusinessPhoneChanged);
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessPhoneAdded += new EventHandler<InteractionAddressChangedEventArgs>(InteractionAddressListControl_OnBusinessPhoneAdded);
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessPhoneRemoved += new EventHandler<EventArgs>(InteractionAddressListControl_OnBusinessPhoneRemoved);

				//Register for fax events
				TraceTopics.TrackerWizards.status("Registering for business fax events.");
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessFaxChanged += new EventHandler<InteractionAddressChangedEventArgs>(InteractionAddressListControl_OnBusinessFaxChanged);
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessFaxAdded += new EventHandler<InteractionAddressChangedEventArgs>(InteractionAddressListControl_OnBusinessFaxAdded);
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessFaxRemoved += new EventHandler<EventArgs>(InteractionAddressListControl_OnBusinessFaxRemoved);

				//Register for email events
				TraceTopics.TrackerWizards.status("Registering for business email events.");
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessEmailChanged += new EventHandler<InteractionAddressChangedEventArgs>(InteractionAddressListControl_OnBusinessEmailChanged);
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessEmailAdded += new EventHandler<InteractionAddressChangedEventArgs>(InteractionAddressListControl_OnBusinessEmailAdded);
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessEmailRemoved += new EventHandler<EventArgs>(InteractionAddressListControl_OnBusinessEmailRemoved);

				//Add wizard pages to the wizard
				TraceTopics.TrackerWizards.status("Adding AddLocation wizard pages.");
				// Pages are added in the order the wizard shows them. The attribute page's
				// explicit back and next ids depend on the interaction address and summary pages
				// keeping their ids.
				Pages.Add(_GeneralInfoPage);
				Pages.Add(_DefaultInfoPage);
				Pages.Add(_AddressPage);
				Pages.Add(_InteractionAddressPage);
				Pages.Add(_AttributePage);
				Pages.Add(_AddLocationSummaryPage);
				Pages.Add(_AddLocationCompletePage);
			
				//Initialize the location
				TraceTopics.TrackerWizards.status("Initializing the Location member.");
				// The Location starts active and not private. With an Organization, it also takes
				// that Organization's owner, organization and site ids, because a location is tied
				// to its organization only through these references.
				_Location = new PELMEDEX.IceLib.Tracker.Location();
				_Location.IsActive = true;
				_Location.IsPrivate = false;
                // given the 'implicit' mapping of a location to an organization, we have to set the
                // organization reference and the owner id reference
				if(null != _Organization)
				{
					TraceTopics.TrackerWizards.status("Initializing the Organization-specific properties of the Location member.");
                    _Location.OwnerId = _Organization.OwnerId;
                    _Location.OrganizationId = _Organization.OrganizationId;
					_Location.SiteId = _Organization.SiteId;
				}
				else
				{
					TraceTopics.TrackerWizards.status("Organization is null, so NOT initializing the Organization-specific properties of the Location member.");
				}
			}
		}

		/// <summary>
		/// Updates the title of the wizard form
		/// </summary>
		private void UpdateTitleText()
		{
			try
			{
				TraceTopics.TrackerWizards.status("Setting AddLocation form title to {} - {}", _OriginalTitle, _Location.Name);
				// The title is built as "original - name". With the title "Add Location" and the
				// name "Dublin" it reads "Add Location - Dublin". A null name leaves a trailing "
				// - ".
				Text = string.Format("{0} - {1}", _OriginalTitle, _Location.Name);
			}
			catch(Exception exception)
			{
				// A failure only leaves the old title in place, so it is logged and not rethrown.
				TraceTopics.TrackerWizards.exception(exception);
				// do nothing, not a vital piece of infrastructure
			}
		}

		/// <summary>
		/// Determines if the given Address is a business address
		/// </summary>
		/// <param name="address">The Address to check</param>
		/// <returns>True if the Address is a business address</returns>
		private bool IsBusinessAddress(Address address)
		{
			if(null == address)
				return false;

			// An address with no type never counts as a business address, and this check keeps the
			// Id comparison from dereferencing null.
			if(null == address.AddressType)
				return false;

			return (address.AddressType.Id == TrackerPlugIn.BusinessAddressTypeId);
		}

		/// <summary>
		/// Determines if the given Interaction Address is a business phone
		/// </summary>
		/// <param name="interactionAddress">The Interaction Address to check</param>
		/// <returns>True if the Interaction Address is a business phone</returns>
		private bool IsBusinessPhone(InteractionAddress interactionAddress)
		{
			if(null == interactionAddress)
				return false;

			// Both type and subtype are needed. A phone entry must have the business subtype and
			// the phone type, so for example a business fax never matches here.
			if(null == interactionAddress.InteractionAddressType || null == interactionAddress.InteractionAddressSubtype)
				return false;

			return (interactionAddress.InteractionAddressSubtype.Id == TrackerPlugIn.BusinessInteractionAddressSubtypeId && 
				    interactionAddress.InteractionAddressType.Id == TrackerPlugIn.PhoneInteractionAddressTypeId);
		}

		/// <summary>
		/// Determines if the given Interaction Address is a business fax
		/// </summary>
		/// <param name="interactionAddress">The Interaction Address to check</param>
		/// <returns>True if the Interaction Address is a business fax</returns>
		private bool IsBusinessFax(InteractionAddress interactionAddress)
		{
			if(null == interactionAddress)
				return false;

			if(null == interactionAddress.InteractionAddressType || null == interactionAddress.InteractionAddressSubtype)
				return false;

			return (interactionAddress.InteractionAddressSubtype.Id == TrackerPlugIn.BusinessInteractionAddressSubtypeId && 
				    interactionAddress.InteractionAddressType.Id == TrackerPlugIn.FaxInteractionAddressTypeId);
		}

		/// <summary>
		/// Determines if the given Interaction Address is a business email
		/// </summary>
		/// <param name="interactionAddress">The Interaction Address to check</param>
		/// <returns>True if the Interaction Address is a business email</returns>
		private bool IsBusinessEmail(InteractionAddress interactionAddress)
		{
			if(null == interactionAddress)
				return false;

			if(null == interactionAddress.InteractionAddressType || null == interactionAddress.InteractionAddressSubtype)
				return false;

			return (interactionAddress.InteractionAddressSubtype.Id == TrackerPlugIn.BusinessInteractionAddressSubtypeId && 
				    interactionAddress.InteractionAddressType.Id == TrackerPlugIn.EmailInteractionAddressTypeId);
		}

		/// <summary>
		/// This event is fired just before the wizard form completes.  All controllers
		/// interested in the created Location are notified.
		/// </summary>
		/// <remarks>
		/// The EventArgs passed in to the handler is a class that contains the newly 
		/// created Location's ID.  This assumes that when the event is fired, one can
		/// query for the newly created Location in this way. 
		/// </remarks>
		/// <param name="locationId">The new Location's ID</param>
		private void OnLocationAdded(string locationId)
		{
			using ( TraceTopics.TrackerWizards.scope("OnLocationAdded") )
			{
				try
				{
					// The delegate is copied to a local first, so a listener that unsubscribes
					// between the null check and the call cannot cause a null reference. A
					// listener that throws is logged and does not reach the caller.
					EventHandler<LocationAddedEventArgs> locationAddedDelegate = LocationAdded;
					if(null != locationAddedDelegate)
						locationAddedDelegate(this, new LocationAddedEventArgs(locationId));
				}
				catch(Exception exception)
				{
					TraceTopics.TrackerWizards.exception(exception ,"Caught an exception while firing the OnLocationAdded event.");
				}
			}
		}

		/// <summary>
		/// Handler to update the title of the wizard form when the Title and 
		/// Address page is going to the next page in the wizard
		/// </summary>
		/// <param name="sender">The wizard manager</param>
		/// <param name="e">Event arguments associated with the event</param>
		private void _GeneralInfoPage_WizardNext(object sender, WizardPageEventArgs e)
		{
			UpdateTitleText();
		}

		/// <summary>
		/// Handler to add the Attributes entered on the Attribute page
		/// </summary>
		/// <param name="sender">The wizard manager</param>
		/// <param name="e">Event arguments associated with the event</param>
		private void _AttributePage_WizardNext(object sender, WizardPageEventArgs e)
		{
			try
			{
				// The attributes are copied into a new collection, so later edits on the attribute
				// page do not change this snapshot until Next is pressed again. If the copy fails,
				// the previous snapshot is kept.
				_Attributes = new Collection<TrackerAttribute>(_AttributePage.AttributeListControl.Attributes);
			}
			catch(Exception exception)
			{
				TraceTopics.TrackerWizards.exception(exception);
				// do nothing....if we can't update the location's attributes just continue on
			}
		}

		/// <summary>
		/// The handler to update the default business email when the default business email is removed
		/// </summary>
		/// <remarks>
		/// The handler simply clears the private business email data member
		/// </remarks>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The argument type that contains changed data</param>
		private void InteractionAddressListControl_OnBusinessEmailRemoved(object sender, EventArgs e)
		{
			try
			{
				// The field is cleared before the page is updated, so the page receives null and
				// shows no business email.
				_BusinessEmail = null;
				_DefaultInfoPage.UpdateBusinessEmail(_BusinessEmail);
			}
			catch(Exception exception)
			{
				TraceTopics.TrackerWizards.exception(exception);
				// do nothing
			}
		}

		/// <summary>
		/// The handler to update the default business email when the default business email is added
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The argument type that contains added data and indicates if the interaction is a business email</param>
		private void InteractionAddressListControl_OnBusinessEmailAdded(object sender, InteractionAddressChangedEventArgs e)
		{
			try
			{
				// is the added interaction address an business email?
				if(null != e.InteractionAddress)
				{
					_BusinessEmail = new LocationInteractionAddress();
					if(null != _BusinessEmail)
					{
						_BusinessEmail.InteractionAddressSubtypeId = e.InteractionAddress.InteractionAddressSubtype.Id.Value;
						_BusinessEmail.InteractionAddressTypeId = e.InteractionAddress.InteractionAddressType.Id.Value;
						_BusinessEmail.IsDefault = e.InteractionAddress.IsDefault;
						_BusinessEmail.IsDefaultAddressForIndividual = e.InteractionAddress.IsDefaultInteractionAddressForIndividual;
						_BusinessEmail.Value = e.InteractionAddress.Value;

						_DefaultInfoPage.UpdateBusinessEmail(_BusinessEmail);
					}
				}
			}
			catch(Exception exception)
			{
				TraceTopics.TrackerWizards.exception(exception);
				// do nothing
			}
		}

		/// <summary>
		/// The handler to update the default business email when the default business email is changed
		/// </summary>
		/// <remarks>
		/// If the changed interaction address is not a business email, we cannot see
		/// if it is the default business email that has changed, so we assume that it
		/// is and clear the business email data member, so that a check before the
		/// wizard finishes can determine if we need to use the default business email.
		/// </remarks>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The argument type that contains changed data and indicates if the interaction is a business email</param>
		private void InteractionAddressListControl_OnBusinessEmailChanged(object sender, InteractionAddressChangedEventArgs e)
		{
			try
			{
				// was the changed interaction address a business email?
				if(null == e.InteractionAddress || ! IsBusinessEmail(e.InteractionAddress))
				{
					_BusinessEmail = null;
					_DefaultInfoPage.UpdateBusinessEmail(_BusinessEmail);
				}
				else
				{
					// The existing object is reused when one is already tracked, so any holder of
					// the BusinessEmail reference sees the new values.
					if(null == _BusinessEmail)
						_BusinessEmail = new LocationInteractionAddress();

					if(null != _BusinessEmail)
					{
						_BusinessEmail.InteractionAddressSubtypeId = e.InteractionAddress.InteractionAddressSubtype.Id.Value;
						_BusinessEmail.InteractionAddressTypeId = e.InteractionAddress.InteractionAddressType.Id.Value;
						_BusinessEmail.IsDefault = e.InteractionAddress.IsDefault;
						_BusinessEmail.IsDefaultAddressForIndividual = e.InteractionAddress.IsDefaultInteractionAddressForIndividual;
						_BusinessEmail.Value = e.InteractionAddress.Value;

						_DefaultInfoPage.UpdateBusinessEmail(_BusinessEmail);
					}
				}
			}
			catch(Exception exception)
			{
				TraceTopics.TrackerWizards.exception(exception);
				// do nothing
			}
		}
		
		/// <summary>
		/// The handler to update the default business fax when the default business fax is removed
		/// </summary>
		/// <remarks>
		/// The handler simply clears the private business fax data member
		/// </remarks>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The argument type that contains changed data</param>
		private void InteractionAddressListControl_OnBusinessFaxRemoved(object sender, EventArgs e)
		{
			try
			{
				// The field is cleared before the page is updated, so the page receives null and
				// shows no business fax.
				_BusinessFax = null;
				_DefaultInfoPage.UpdateBusinessFax(_BusinessFax);
			}
			catch(Exception exception)
			{
				TraceTopics.TrackerWizards.exception(exception);
				// do nothing
			}
		}

		/// <summary>
		/// The handler to update the default business fax when the default business fax is added
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The argument type that contains added data and indicates if the interaction is a business fax</param>
		private void InteractionAddressListControl_OnBusinessFaxAdded(object sender, InteractionAddressChangedEventArgs e)
		{
			try
			{
				// is the added interaction address an business fax?
				if(null != e.InteractionAddress)
				{
					_BusinessFax = new LocationInteractionAddress();
					if(null != _BusinessFax)
					{
						_BusinessFax.InteractionAddressSubtypeId = e.InteractionAddress.InteractionAddressSubtype.Id.Value;
						_BusinessFax.InteractionAddressTypeId = e.InteractionAddress.InteractionAddressType.Id.Value;
						_BusinessFax.IsDefault = e.InteractionAddress.IsDefault;
						_BusinessFax.IsDefaultAddressForIndividual = e.InteractionAddress.IsDefaultInteractionAddressForIndividual;
						_BusinessFax.Value = e.InteractionAddress.Value;

						_DefaultInfoPage.UpdateBusinessFax(_BusinessFax);
					}
				}
			}
			catch(Exception exception)
			{
				TraceTopics.TrackerWizards.exception(exception);
				// do nothing
			}
		}

		/// <summary>
		/// The handler to update the default business fax when the default business fax is changed
		/// </summary>
		/// <remarks>
		/// If the changed interaction address is not a business fax, we cannot see
		/// if it is the default business fax that has changed, so we assume that it
		/// is and clear the business fax data member, so that a check before the
		/// wizard finishes can determine if we need to use the default business fax.
		/// </remarks>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The argument type that contains changed data and indicates if the interaction is a business fax</param>
		private void InteractionAddressListControl_OnBusinessFaxChanged(object sender, InteractionAddressChangedEventArgs e)
		{
			try
			{
				// was the changed interaction address a business fax?
				if(null == e.InteractionAddress || ! IsBusinessFax(e.InteractionAddress))
				{
					_BusinessFax = null;
					_DefaultInfoPage.UpdateBusinessFax(_BusinessFax);
				}
				else
				{
					if(null == _BusinessFax)
						_BusinessFax = new LocationInteractionAddress();

					if(null != _BusinessFax)
					{
						_BusinessFax.InteractionAddressSubtypeId = e.InteractionAddress.InteractionAddressSubtype.Id.Value;
						_BusinessFax.InteractionAddressTypeId = e.InteractionAddress.InteractionAddressType.Id.Value;
						_BusinessFax.IsDefault = e.InteractionAddress.IsDefault;
						_BusinessFax.IsDefaultAddressForIndividual = e.InteractionAddress.IsDefaultInteractionAddressForIndividual;
						_BusinessFax.Value = e.InteractionAddress.Value;

						_DefaultInfoPage.UpdateBusinessFax(_BusinessFax);
					}
				}
			}
			catch(Exception exception)
			{
				TraceTopics.TrackerWizards.exception(exception);
				// do nothing
			}
		}
		
		/// <summary>
		/// The handler to update the default business phone when the default business phone is removed
		/// </summary>
		/// <remarks>
		/// The handler simply clears the private business phone data member
		/// </remarks>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The argument type that contains changed data</param>
		private void InteractionAddressListControl_OnBusinessPhoneRemoved(object sender, EventArgs e)
		{
			try
			{
				// The field is cleared before the page is updated, so the page receives null and
				// shows no business phone.
				_BusinessPhone = null;
				_DefaultInfoPage.UpdateBusinessPhone(_BusinessPhone);
			}
			catch(Exception exception)
			{
				TraceTopics.TrackerWizards.exception(exception);
				// do nothing
			}
		}

		/// <summary>
		/// The handler to update the default business phone when the default business phone is added
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The argument type that contains added data and indicates if the interaction is a business phone</param>
		private void InteractionAddressListControl_OnBusinessPhoneAdded(object sender, InteractionAddressChangedEventArgs e)
		{
			try
			{
				// is the added interaction address an business phone?
				if(null != e.InteractionAddress)
				{
					_BusinessPhone = new LocationInteractionAddress();
					if(null != _BusinessPhone)
					{
						_BusinessPhone.InteractionAddressSubtypeId = e.InteractionAddress.InteractionAddressSubtype.Id.Value;
						_BusinessPhone.InteractionAddressTypeId = e.InteractionAddress.InteractionAddressType.Id.Value;
						_BusinessPhone.IsDefault = e.InteractionAddress.IsDefault;
						_BusinessPhone.IsDefaultAddressForIndividual = e.InteractionAddress.IsDefaultInteractionAddressForIndividual;
						_BusinessPhone.Value = e.InteractionAddress.Value;

						_DefaultInfoPage.UpdateBusinessPhone(_BusinessPhone);
					}
				}
			}
			catch(Exception exception)
			{
				TraceTopics.TrackerWizards.exception(exception);
				// do nothing
			}
		}

		/// <summary>
		/// The handler to update the default business phone when the default business phone is changed
		/// </summary>
		/// <remarks>
		/// If the changed interaction address is not a business phone, we cannot see
		/// if it is the default business phone that has changed, so we assume that it
		/// is and clear the business phone data member, so that a check before the
		/// wizard finishes can determine if we need to use the default business phone.
		/// </remarks>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The argument type that contains changed data and indicates if the interaction is a business phone</param>
		private void InteractionAddressListControl_OnBusinessPhoneChanged(object sender, InteractionAddressChangedEventArgs e)
		{
			try
			{
				// was the changed interaction address a business phone?
				if(null == e.InteractionAddress || ! IsBusinessPhone(e.InteractionAddress))
				{
					_BusinessPhone = null;
					_DefaultInfoPage.UpdateBusinessPhone(_BusinessPhone);
				}
				else
				{
					if(null == _BusinessPhone)
						_BusinessPhone = new LocationInteractionAddress();

					if(null != _BusinessPhone)
					{
						_BusinessPhone.InteractionAddressSubtypeId = e.InteractionAddress.InteractionAddressSubtype.Id.Value;
						_BusinessPhone.InteractionAddressTypeId = e.InteractionAddress.InteractionAddressType.Id.Value;
						_BusinessPhone.IsDefault = e.InteractionAddress.IsDefault;
						_BusinessPhone.IsDefaultAddressForIndividual = e.InteractionAddress.IsDefaultInteractionAddressForIndividual;
						_BusinessPhone.Value = e.InteractionAddress.Value;

						_DefaultInfoPage.UpdateBusinessPhone(_BusinessPhone);
					}
				}
			}
			catch(Exception exception)
			{
				TraceTopics.TrackerWizards.exception(exception);
				// do nothing
			}
		}
		
		/// <summary>
		/// The handler to update the default business address when the default business address is added
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The argument type that contains added data and indicates if the address is a business address</param>
		private void AddressListControl_OnBusinessAddressAdded(object sender, AddressChangedEventArgs e)
		{
			try
			{
				// is the added address an business address?
				if(null != e.Address)
				{
					_BusinessAddress = new LocationAddress();
					if(null != _BusinessAddress)
					{
						// AddressTypeId is assigned twice. The later, unconverted assignment is
						// the one that remains.
						_BusinessAddress.AddressTypeId = e.Address.AddressType.Id.Value;
						_BusinessAddress.IsDefault = e.Address.IsDefault;
						_BusinessAddress.IsDefaultAddressForIndividual = e.Address.IsDefaultForIndividual;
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
			catch(Exception exception)
			{
				TraceTopics.TrackerWizards.exception(exception);
				// do nothing
			}
		}

		/// <summary>
		/// The handler to update the default business address when the default business address is removed
		/// </summary>
		/// <remarks>
		/// The handler simply clears the private business address data member
		/// </remarks>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The argument type that contains changed data</param>
		private void AddressListControl_OnBusinessAddressRemoved(object sender, EventArgs e)
		{
			try
			{
				// The field is cleared before the page is updated, so the page receives null and
				// shows no business address.
				_BusinessAddress = null;
				_DefaultInfoPage.UpdateBusinessAddress(_BusinessAddress);
			}
			catch(Exception exception)
			{
				TraceTopics.TrackerWizards.exception(exception);
				// do nothing
			}
		}

		/// <summary>
		/// The handler to update the default business address when the default business address is changed
		/// </summary>
		/// <remarks>
		/// If the changed address is not a business address, we cannot see
		/// if it is the default business address that has changed, so we assume that it
		/// is and clear the business address data member, so that a check before the
		/// wizard finishes can determine if we need to use the default business address.
		/// </remarks>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The argument type that contains changed data and indicates if the address is a business address</param>
		private void AddressListControl_OnBusinessAddressChanged(object sender, AddressChangedEventArgs e)
		{
			try
			{
				// was the changed address a business address?
				if(null == e.Address || ! IsBusinessAddress(e.Address))
				{
					_BusinessAddress = null;
					_DefaultInfoPage.UpdateBusinessAddress(_BusinessAddress);
				}
				else
				{
					if(null == _BusinessAddress)
						_BusinessAddress = new LocationAddress();

					if(null != _BusinessAddress)
					{
						// AddressTypeId is assigned twice. The later, unconverted assignment is
						// the one that remains.
						_BusinessAddress.AddressTypeId = e.Address.AddressType.Id.Value;
						_BusinessAddress.IsDefault = e.Address.IsDefault;
						_BusinessAddress.IsDefaultAddressForIndividual = e.Address.IsDefaultForIndividual;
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
			catch(Exception exception)
			{
				TraceTopics.TrackerWizards.exception(exception);
				// do nothing
			}
		}
		#endregion

		#region Key Handlers

		/// <summary>
		/// Override --> Processes a command key.
		/// </summary>
		/// <param name="msg">A System.Windows.Forms.Message, passed by reference, that represents the Win32 message to process.</param>
		/// <param name="keyData">One of the System.Windows.Forms.Keys values that represents the key to process.</param>
		/// <returns>true if the keystroke was processed and consumed by the control; otherwise, false to allow further processing.</returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch(msg.Msg)
			{
				// Escape is handled only on key-down messages. Any other key or message falls
				// through to the base handling.
				case NativeMethods.WM_KEYDOWN:
				case NativeMethods.WM_SYSKEYDOWN:
					switch(keyData)
					{
							// intercept final escapes
						case Keys.Escape:
							TraceTopics.TrackerWizards.status("User hit the escape key.  Closing the AddLocation wizard.");
						
							// The dialog is closed as cancelled without going back through the
							// wizard pages, and returning true stops further handling of the key.
							DialogResult = DialogResult.Cancel;
							Close();
							return true;
					}
					break;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released on an explicit dispose. The base class is
			// always disposed.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AddLocationWizardForm));
			this.SuspendLayout();
			// 
			// AddLocationWizardForm
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "AddLocationWizardForm";
			this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// Class to hold Tracker Location added event data
	/// </summary>
	public class LocationAddedEventArgs : EventArgs
	{
		/// <summary>
		/// The parameterless constructor is private, so event data is always created with a
		/// location id.
		/// </summary>
		private LocationAddedEventArgs()
		{}

		/// <summary>
		/// Constructor to specify the id of the new location
		/// </summary>
		/// <param name="locationId">The id of the new location</param>
		public LocationAddedEventArgs(string locationId)
		{
			_LocationId = locationId;
		}

		/// <summary>
		/// Property accessor to the new location's id
		/// </summary>
		public string LocationId
		{
			get { return _LocationId; }
			set { _LocationId = value; }
		}

		private string _LocationId;
	}
}
