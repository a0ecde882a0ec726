/*
 * Runs a multi-page wizard that collects a new contact: one Individual, one Organization, and
 * collections of addresses, interaction addresses and attributes, all reachable by the pages
 * through the form passed to their constructors. The constructor applies the designer resources
 * first. InitializeForm then builds the model objects and the eight pages, places the attribute
 * page between the interaction address and summary pages, subscribes to list-control events and
 * adds the pages in order. When a list control reports that a business address, phone, fax or
 * email was added, changed or removed, a handler copies that entry into its own field and pushes
 * it to the default info page. Reset rebuilds the model objects and clears the collections so the
 * same form instance can be shown again.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	/// <summary>
	/// Each event handler wraps its body in try/catch and logs through TraceTopics.TrackerWizards,
	/// so exceptions from the handler bodies are logged rather than rethrown into page navigation
	/// or the list controls.
	/// </summary>
	public class AddContactWizardForm : WizardSheet
	{
		#region Members

		/// <summary>
		/// These are the Win32 WM_KEYDOWN and WM_SYSKEYDOWN message ids. ProcessCmdKey acts only on
		/// these two, so Escape is handled whether it arrives as a normal or a system key press.
		/// </summary>
		private const int WmKeydown = 0x0100;
		private const int WmSyskeydown = 0x0104;

		private AddContactGeneralPage _GeneralInfoPage;
		private AddContactOrganizationPage _OrganizationPage;
		private AddContactDefaultInfoPage _DefaultInfoPage;
		private AddContactAddressPage _AddressPage;
		private AddContactInteractionAddressPage _InteractionAddressPage;
		private AddAttributePage _AttributePage;
		private AddContactSummaryPage _AddContactSummaryPage;
		private AddContactCompletePage _AddContactCompletePage;
		
		/// <summary>
		/// These are created once in InitializeForm and emptied in place by Reset. This class never
		/// adds to the address lists itself; other code reaches them through the public properties.
		/// </summary>
		private Collection<IndividualAddress> _Addresses;
		private Collection<IndividualInteractionAddress> _InteractionAddresses;
		private Collection<TrackerAttribute> _Attributes;

		/// <summary>
		/// This holds the contact being built, which Reset replaces with a fresh instance. Any
		/// reference a caller took earlier keeps pointing at the old object.
		/// </summary>
		private Individual _Individual;
		private Organization _Organization;
		/// <summary>
		/// These hold separate copies of whichever entries the list controls flag as the business
		/// address, phone, fax and email. Each is null when no such entry exists and is mirrored
		/// onto the default info page whenever it changes.
		/// </summary>
		private IndividualAddress _BusinessAddress;
		private IndividualInteractionAddress _BusinessPhone;
		private IndividualInteractionAddress _BusinessFax;
		private IndividualInteractionAddress _BusinessEmail;
		
		/// <summary>
		/// This is the title loaded from resources. It is the prefix for the per-contact title and
		/// is restored by Reset.
		/// </summary>
		private string _OriginalTitle;
		/// <summary>
		/// Nothing in this class reads or writes this flag except the property below, and Reset
		/// leaves it unchanged.
		/// </summary>
		private bool _ContactWasAdded;

		#endregion

		#region Constructor

		/// <summary>
		/// InitializeComponent must run first: it applies the resource title that InitializeForm
		/// captures as _OriginalTitle.
		/// </summary>
		public AddContactWizardForm()
		{
			this.InitializeComponent();
			this.InitializeForm();
		}

		#endregion

		#region Properties

		/// <summary>
		/// This returns whatever instance is current, so it changes identity after each Reset.
		/// </summary>
		public Individual Individual
		{
			get { return _Individual; }
		}
		public Organization Organization
		{
			get { return _Organization; }
		}
		public Collection<IndividualAddress> Addresses
		{ 
			get { return _Addresses; }
		}
		public Collection<IndividualInteractionAddress> InteractionAddresses
		{
			get { return _InteractionAddresses; }
		}
		/// <summary>
		/// The attribute page's Next handler replaces this collection, so read it after that step
		/// rather than holding an earlier reference.
		/// </summary>
		public Collection<TrackerAttribute> Attributes
		{
			get { return _Attributes; }
		}
		public IndividualAddress BusinessAddress
		{
			get { return _BusinessAddress; }
			// Unlike the phone, fax and email setters, this one also pushes the new value to the
			// default info page. It therefore needs InitializeForm to have created that page,
			// which the constructor guarantees.
			set { _BusinessAddress = value; _DefaultInfoPage.UpdateBusinessAddress(_BusinessAddress); }
		}
		public IndividualInteractionAddress BusinessPhone
		{
			get { return _BusinessPhone; }
			// This setter only stores the value; the default info page is updated by the
			// list-control handlers, not here.
			set { _BusinessPhone = value; }
		}
		public IndividualInteractionAddress BusinessFax
		{
			get { return _BusinessFax; }
			set { _BusinessFax = value; }
		}
		public IndividualInteractionAddress BusinessEmail
		{
			get { return _BusinessEmail; }
			set { _BusinessEmail = value; }
		}
		public bool ContactWasAdded
		{
			// Other code sets this flag; the form itself only stores it.
			get { return _ContactWasAdded; }
			set { _ContactWasAdded = value; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// This resets the form for reuse without recreating pages or event subscriptions. It
		/// rebuilds the contact, organization and business fields, then empties the collections and
		/// resets four of the pages.
		/// </summary>
		public void Reset()
		{			
			using (TraceTopics.TrackerWizards.scope("Reset"))
			{
				try
				{
					TraceTopics.TrackerWizards.status("Resetting the AddContactWizard.");

					// These defaults match the ones set in InitializeForm: owned by the connected
					// user, active and not private.
					_Individual = new Individual();
					_Individual.OwnerId = ConnManager.User;
					_Individual.IsActive = true;
					_Individual.IsPrivate = false;
					_Organization = new Organization();

					_BusinessAddress = null;
					_BusinessPhone = null;
					_BusinessFax = null;
					_BusinessEmail = null;

					// The collections are cleared rather than replaced, so the same collection
					// objects survive Reset. The exception is _Attributes, which may already refer
					// to the collection created on the attribute page's Next.
					_Addresses.Clear();
					_InteractionAddresses.Clear();
					_Attributes.Clear();

					_GeneralInfoPage.Reset();
					_OrganizationPage.Reset();
					_AddressPage.Reset();
					_InteractionAddressPage.Reset();

					// This drops the "title - first last" suffix added after the general page.
					this.Text = _OriginalTitle;
				}
				catch (Exception ex)
				{
					// An exception here leaves the form partly reset. It is only logged, so the
					// wizard stays usable.
					TraceTopics.TrackerWizards.exception(ex, "Caught an exception while resetting the AddContact wizard.  NOT shutting down wizard.");
				}
			}
		}

		#endregion

		#region Private Methods

		private void InitializeForm()
		{
			using (TraceTopics.TrackerWizards.scope("InitializeForm"))
			{
				TraceTopics.TrackerWizards.status("Initializing AddContactWizard form.");

				// This reads the title that InitializeComponent applied from resources.
				_OriginalTitle = this.Text;

				// Create new via parameters
				_Individual = new Individual();
				// The new contact is owned by the connected user, active and not private until the
				// pages change it.
				_Individual.OwnerId = ConnManager.User;
				_Individual.IsActive = true;
				_Individual.IsPrivate = false;
				_Organization = new Organization();
				_Addresses = new Collection<IndividualAddress>();
				_InteractionAddresses = new Collection<IndividualInteractionAddress>();
				_Attributes = new Collection<TrackerAttribute>();
				
				// Each of these pages receives the form itself, so it can read and update the
				// model objects and business fields through the public properties.
				_GeneralInfoPage = new AddContactGeneralPage(this);
				_DefaultInfoPage = new AddContactDefaultInfoPage(this);
				_OrganizationPage = new AddContactOrganizationPage(this);
				_AddressPage = new AddContactAddressPage(this);
				_InteractionAddressPage = new AddContactInteractionAddressPage(this);
				// The attribute page is built for individual-type attributes and is not given the
				// form. Its results are pulled in by _AttributePage_WizardNext instead.
				_AttributePage = new AddAttributePage(AppliesToTypes.Individual);

				// Since we are removing the "Add Contact Attribute Page", we need to send the interaction 
				//  address attribute page to the summary page now
				_AttributePage.WizardBackPageID = AddContactInteractionAddressPage.PageId;
				// Back from the attribute page leads to the interaction address page, and Next
				// leads to the summary page.
				_AttributePage.WizardNextPageID = AddContactSummaryPage.PageId;
				
				_AddContactSummaryPage = new AddContactSummaryPage(this);
				_AddContactCompletePage = new AddContactCompletePage(this);


				// Register for page events
				TraceTopics.TrackerWizards.status("Registering for page events.");
				// Only the general page and the attribute page have their Next step hooked: one
				// sets the title, the other captures the attributes.
				_GeneralInfoPage.WizardNext += new WizardPageEventHandler(_GeneralInfoPage_WizardNext);
				_AttributePage.WizardNext += new WizardPageEventHandler(_AttributePage_WizardNext);

				// Register for business address events
				TraceTopics.TrackerWizards.status("Registering for business address events.");
				// The address list control raises separate events when a business-type address is
				// added, changed or removed. Each event is routed to a handler that keeps
				// _BusinessAddress in step.
				_AddressPage.AddressListControl.BusinessAddressChanged += new EventHandler<AddressChangedEventArgs>(this.AddressListControl_OnBusinessAddressChanged);
				_AddressPage.AddressListControl.BusinessAddressAdded += new EventHandler<AddressChangedEventArgs>(this.AddressListControl_OnBusinessAddressAdded);
				_AddressPage.AddressListControl.BusinessAddressRemoved += new EventHandler<EventArgs>(this.AddressListControl_OnBusinessAddressRemoved);

				// Register for business phone events
				TraceTopics.TrackerWizards.status("Registering for business phone events.");
				// The same three-event pattern repeats for phone, fax and email on the interaction
				// address list control.
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessPhoneChanged += new EventHandler<InteractionAddressChangedEventArgs>(this.InteractionAddressListControl_OnBusinessPhoneChanged);
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessPhoneAdded += new EventHandler<InteractionAddressChangedEventArgs>(this.InteractionAddressListControl_OnBusinessPhoneAdded);
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessPhoneRemoved += new EventHandler<EventArgs>(this.InteractionAddressListControl_OnBusinessPhoneRemoved);

				// Register for business fax events
				TraceTopics.TrackerWizards.status("Registering for business fax events.");
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessFaxChanged += new EventHandler<InteractionAddressChangedEventArgs>(this.InteractionAddressListControl_OnBusinessFaxChanged);
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessFaxAdded += new EventHandler<InteractionAddressChangedEventArgs>(this.InteractionAddressListControl_OnBusinessFaxAdded);
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessFaxRemoved += new EventHandler<EventArgs>(this.InteractionAddressListControl_OnBusinessFaxRemoved);

				// Register for business email events
				TraceTopics.TrackerWizards.status("Registering for business email events.");
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessEmailChanged += new EventHandler<InteractionAddressChangedEventArgs>(this.InteractionAddressListControl_OnBusinessEmailChanged);
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessEmailAdded += new EventHandler<InteractionAddressChangedEventArgs>(this.InteractionAddressListControl_OnBusinessEmailAdded);
				_InteractionAddressPage.InteractionAddressListControl.OnBusinessEmailRemoved += new EventHandler<EventArgs>(this.InteractionAddressListControl_OnBusinessEmailRemoved);


				// Add pages
				TraceTopics.TrackerWizards.status("Adding AddContact wizard pages.");
				// Pages are added in wizard order: general, organization, default info, address,
				// interaction address, attribute, summary, complete.
				this.Pages.Add(_GeneralInfoPage);
				this.Pages.Add(_OrganizationPage);
				this.Pages.Add(_DefaultInfoPage);
				this.Pages.Add(_AddressPage);
				this.Pages.Add(_InteractionAddressPage);
				this.Pages.Add(_AttributePage);
				this.Pages.Add(_AddContactSummaryPage);
				this.Pages.Add(_AddContactCompletePage);
			}
		}

		/// <summary>
		/// Checks the address type id to see if it is the business address type id. 
		/// </summary>
		/// <param name="address">The address to check</param>
		/// <returns>True if the address is a business address</returns>
		private bool IsBusinessAddress(Address address)
		{
			// A null address or a null type counts as not business instead of throwing.
			if (address == null)
				return false;

			if (address.AddressType == null)
				return false;

			// The address counts as business only when its type id equals
			// TrackerPlugIn.BusinessAddressTypeId.
			if (address.AddressType.Id == TrackerPlugIn.BusinessAddressTypeId)
				return true;

			return false;
		}

		/// <summary>
		/// Checks the address subtype to see if it is a business address sub type and that the 
		/// interaction address type id is a phone type. 
		/// </summary>
		/// <param name="interactionAddress">The interaction address to check</param>
		/// <returns>True if the interaction address is a business phone</returns>
		private bool IsBusinessPhone(InteractionAddress interactionAddress)
		{
			if (interactionAddress == null)
				return false;

			if (interactionAddress.InteractionAddressType == null || interactionAddress.InteractionAddressSubtype == null)
				return false;

			// Both ids must match. For example, a business-subtype entry whose type is email fails
			// this phone check and passes IsBusinessEmail.
			if (interactionAddress.InteractionAddressSubtype.Id == TrackerPlugIn.BusinessInteractionAddressSubtypeId)
				if (interactionAddress.InteractionAddressType.Id == TrackerPlugIn.PhoneInteractionAddressTypeId)
					return true;

			return false;
		}

		/// <summary>
		/// Checks the address subtype to see if it is a business address sub type and that the 
		/// interaction address type id is a fax type. 
		/// </summary>
		/// <param name="interactionAddress">The interaction address to check</param>
		/// <returns>True if the interaction address is a business fax</returns>
		private bool IsBusinessFax(InteractionAddress interactionAddress)
		{
			if (interactionAddress == null)
				return false;

			if (interactionAddress.InteractionAddressType == null || interactionAddress.InteractionAddressSubtype == null)
				return false;

			// This uses the same business subtype as the phone check, but the type id must be the
			// fax type.
			if (interactionAddress.InteractionAddressSubtype.Id == TrackerPlugIn.BusinessInteractionAddressSubtypeId)
				if (interactionAddress.InteractionAddressType.Id == TrackerPlugIn.FaxInteractionAddressTypeId)
					return true;

			return false;
		}

		/// <summary>
		/// Checks the address subtype to see if it is a business address sub type and that the 
		/// interaction address type id is an email type. 
		/// </summary>
		/// <param name="interactionAddress">The interaction address to check</param>
		/// <returns>True if the interaction address is a business email</returns>
		private bool IsBusinessEmail(InteractionAddress interactionAddress)
		{
			if (interactionAddress == null)
				return false;

			if (interactionAddress.InteractionAddressType == null || interactionAddress.InteractionAddressSubtype == null)
				return false;

			// This uses the same business subtype as the phone check, but the type id must be the
			// email type.
			if (interactionAddress.InteractionAddressSubtype.Id == TrackerPlugIn.BusinessInteractionAddressSubtypeId)
				if (interactionAddress.InteractionAddressType.Id == TrackerPlugIn.EmailInteractionAddressTypeId)
					return true;

			return false;
		}


		#endregion

		#region Event Handlers
		/// <summary>
		/// Updates the form title to match the edited contact. 
		/// </summary>		
		private void _GeneralInfoPage_WizardNext(object sender, WizardPageEventArgs e)
		{
			try
			{
				TraceTopics.TrackerWizards.status("Setting AddContact form title to {} - {} {}", _OriginalTitle, _Individual.FirstName, _Individual.LastName);
				// This produces "<original title> - First Last". A null first or last name formats
				// as empty text, leaving only the spaces around it.
				this.Text = string.Format(@"{0} - {1} {2}", _OriginalTitle, _Individual.FirstName, _Individual.LastName);
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.exception(ex);
			}
		}

		/// <summary>
		/// Updates the list of attributes
		/// </summary>
		private void _AttributePage_WizardNext(object sender, WizardPageEventArgs e)
		{
			try
			{
				// Collection<T> built from an IList<T> wraps that list rather than copying it.
				// _Attributes therefore reflects the attribute control's list as of this Next step
				// and replaces the collection created in InitializeForm.
				_Attributes = new Collection<TrackerAttribute>(_AttributePage.AttributeListControl.Attributes);
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.exception(ex);
			}
		}

		/// <summary>
		/// Triggered when the business email is removed. 
		/// </summary>
		private void InteractionAddressListControl_OnBusinessEmailRemoved(object sender, EventArgs e)
		{
			try
			{
				// Remove business email
				_BusinessEmail = null;
				// Passing null tells the default info page that there is no business email any
				// more.
				_DefaultInfoPage.UpdateBusinessEmail(_BusinessEmail);
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.exception(ex);
			}
		}

		/// <summary>
		/// Triggered when the business email is added. 
		/// </summary>
		private void InteractionAddressListControl_OnBusinessEmailAdded(object sender, InteractionAddressChangedEventArgs e)
		{
			try
			{
				// Set business email to contact's selected email
				if (e.InteractionAddress != null)
				{
					// The added entry is copied into a new object without an IsBusinessEmail
					// check, because the control raised the event for a business email. A null
					// type or subtype throws after the field is already replaced; the exception is
					// logged and the default info page is not updated.
					_BusinessEmail = new IndividualInteractionAddress();

					_BusinessEmail.InteractionAddressSubtypeId = (long)e.InteractionAddress.InteractionAddressSubtype.Id;
					_BusinessEmail.InteractionAddressTypeId = (long)e.InteractionAddress.InteractionAddressType.Id;
					_BusinessEmail.IsDefault = e.InteractionAddress.IsDefault;
					_BusinessEmail.Value = e.InteractionAddress.Value;					
					
					_DefaultInfoPage.UpdateBusinessEmail(_BusinessEmail);
				}
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.exception(ex);
			}
		}

		/// <summary>
		/// Triggered when the business email is updated. 
		/// </summary>
		private void InteractionAddressListControl_OnBusinessEmailChanged(object sender, InteractionAddressChangedEventArgs e)
		{
			try
			{
				// An edit can turn the entry into something other than a business email, for
				// example a new subtype. In that case the business email is cleared instead of
				// copied.
				if (e.InteractionAddress == null || IsBusinessEmail(e.InteractionAddress) == false)
				{
					_BusinessEmail = null;
					_DefaultInfoPage.UpdateBusinessEmail(_BusinessEmail);
				}
				else
				{
					// The existing business email object is reused and overwritten field by field;
					// a new one is created only when none exists.
					if (_BusinessEmail == null) _BusinessEmail = new IndividualInteractionAddress();

					if (_BusinessEmail != null)
					{
						_BusinessEmail.InteractionAddressSubtypeId = (long)e.InteractionAddress.InteractionAddressSubtype.Id;
						_BusinessEmail.InteractionAddressTypeId = (long)e.InteractionAddress.InteractionAddressType.Id;
						_BusinessEmail.IsDefault = e.InteractionAddress.IsDefault;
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
		/// Triggered when the business fax is removed. 
		/// </summary>		
		private void InteractionAddressListControl_OnBusinessFaxRemoved(object sender, EventArgs e)
		{
			try
			{
				// Remove business fax
				_BusinessFax = null;
				// Passing null tells the default info page that there is no business fax any more.
				_DefaultInfoPage.UpdateBusinessFax(_BusinessFax);
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.exception(ex);
			}
		}

		/// <summary>
		/// Triggered when the business fax is added. 
		/// </summary>	
		private void InteractionAddressListControl_OnBusinessFaxAdded(object sender, InteractionAddressChangedEventArgs e)
		{
			try
			{
				// Set business fax to contact's selected fax
				if (e.InteractionAddress != null)
				{
					// The entry is copied as in the business email case; a null type or subtype is
					// logged and leaves the default info page unchanged.
					_BusinessFax = new IndividualInteractionAddress();

					_BusinessFax.InteractionAddressSubtypeId = (long)e.InteractionAddress.InteractionAddressSubtype.Id;
					_BusinessFax.InteractionAddressTypeId = (long)e.InteractionAddress.InteractionAddressType.Id;
					_BusinessFax.IsDefault = e.InteractionAddress.IsDefault;
					_BusinessFax.Value = e.InteractionAddress.Value;

					_DefaultInfoPage.UpdateBusinessFax(_BusinessFax);
				}
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.exception(ex);
			}
		}

		/// <summary>
		/// Triggered when the business fax is updated. 
		/// </summary>	
		private void InteractionAddressListControl_OnBusinessFaxChanged(object sender, InteractionAddressChangedEventArgs e)
		{
			try
			{
				// An edited entry that no longer passes IsBusinessFax clears the business fax.
				if (e.InteractionAddress == null || IsBusinessFax(e.InteractionAddress) == false)
				{
					_BusinessFax = null;
					_DefaultInfoPage.UpdateBusinessFax(_BusinessFax);
				}
				else
				{
					if (_BusinessFax == null) _BusinessFax = new IndividualInteractionAddress();

					if (_BusinessFax != null)
					{
						_BusinessFax.InteractionAddressSubtypeId = (long)e.InteractionAddress.InteractionAddressSubtype.Id;
						_BusinessFax.InteractionAddressTypeId = (long)e.InteractionAddress.InteractionAddressType.Id;
						_BusinessFax.IsDefault = e.InteractionAddress.IsDefault;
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
		/// Triggered when the business phone is removed. 
		/// </summary>
		private void InteractionAddressListControl_OnBusinessPhoneRemoved(object sender, EventArgs e)
		{
			try
			{
				// Remove business phone
				_BusinessPhone = null;
				// Passing null tells the default info page that there is no business phone any
				// more.
				_DefaultInfoPage.UpdateBusinessPhone(_BusinessPhone);
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.exception(ex);
			}
		}

		/// <summary>
		/// Triggered when the business phone is added. 
		/// </summary>
		private void InteractionAddressListControl_OnBusinessPhoneAdded(object sender, InteractionAddressChangedEventArgs e)
		{
			try
			{
				// Set business phone to contact's selected phone
				if (e.InteractionAddress != null)
				{
					// The entry is copied as in the business email case; a null type or subtype is
					// logged and leaves the default info page unchanged.
					_BusinessPhone = new IndividualInteractionAddress();

					_BusinessPhone.InteractionAddressSubtypeId = (long)e.InteractionAddress.InteractionAddressSubtype.Id;
					_BusinessPhone.InteractionAddressTypeId = (long)e.InteractionAddress.InteractionAddressType.Id;
					_BusinessPhone.IsDefault = e.InteractionAddress.IsDefault;
					_BusinessPhone.Value = e.InteractionAddress.Value;

					_DefaultInfoPage.UpdateBusinessPhone(_BusinessPhone);
				}
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.exception(ex);
			}
		}

		/// <summary>
		/// Triggered when the business phone is updated. 
		/// </summary>
		private void InteractionAddressListControl_OnBusinessPhoneChanged(object sender, InteractionAddressChangedEventArgs e)
		{
			try
			{
				// An edited entry that no longer passes IsBusinessPhone clears the business phone.
				if (e.InteractionAddress == null || IsBusinessPhone(e.InteractionAddress) == false)
				{
					_BusinessPhone = null;
					_DefaultInfoPage.UpdateBusinessPhone(_BusinessPhone);
				}
				else
				{
					if (_BusinessPhone == null) _BusinessPhone = new IndividualInteractionAddress();

					if (_BusinessPhone != null)
					{
						_BusinessPhone.InteractionAddressSubtypeId = (long)e.InteractionAddress.InteractionAddressSubtype.Id;
						_BusinessPhone.InteractionAddressTypeId = (long)e.InteractionAddress.InteractionAddressType.Id;
						_BusinessPhone.IsDefault = e.InteractionAddress.IsDefault;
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
		/// Triggered when the business address is added. 
		/// </summary>
		private void AddressListControl_OnBusinessAddressAdded(object sender, AddressChangedEventArgs e)
		{
			try
			{
				// Set business address to contact's selected address
				if (e.Address != null)
				{
					// The type, default flag and postal fields are copied into a fresh
					// IndividualAddress. A null AddressType throws here and is logged, leaving the
					// new object unfilled and the default info page unchanged.
					_BusinessAddress = new IndividualAddress();

					_BusinessAddress.AddressTypeId = (long)e.Address.AddressType.Id;
					_BusinessAddress.IsDefault = e.Address.IsDefault;
					_BusinessAddress.AddressTypeId = (long)e.Address.AddressType.Id;
					_BusinessAddress.StreetAddress = e.Address.StreetAddress;
					_BusinessAddress.City = e.Address.City;
					_BusinessAddress.State = e.Address.State;
					_BusinessAddress.Country = e.Address.Country;
					_BusinessAddress.Zip = e.Address.Zip;

					_DefaultInfoPage.UpdateBusinessAddress(_BusinessAddress);
				}
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.exception(ex);
			}
		}

		/// <summary>
		/// Triggered when the business address is removed. 
		/// </summary>
		private void AddressListControl_OnBusinessAddressRemoved(object sender, EventArgs e)
		{
			try
			{
				// Remove business address
				_BusinessAddress = null;
				_DefaultInfoPage.UpdateBusinessAddress(_BusinessAddress);
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.exception(ex);
			}
		}

		/// <summary>
		/// Triggered when the business address is changed. 
		/// </summary>
		private void AddressListControl_OnBusinessAddressChanged(object sender, AddressChangedEventArgs e)
		{
			try
			{
				// If the edit changed the type away from business, the business address is
				// cleared. Otherwise the existing object is overwritten or a new one is created.
				if (e.Address == null || this.IsBusinessAddress(e.Address) == false)
				{
					_BusinessAddress = null;
					_DefaultInfoPage.UpdateBusinessAddress(_BusinessAddress);
				}
				else
				{
					if (_BusinessAddress == null) _BusinessAddress = new IndividualAddress();

					if (_BusinessAddress != null)
					{
						_BusinessAddress.AddressTypeId = (long)e.Address.AddressType.Id;
						_BusinessAddress.IsDefault = e.Address.IsDefault;
						_BusinessAddress.AddressTypeId = (long)e.Address.AddressType.Id;
						_BusinessAddress.StreetAddress = e.Address.StreetAddress;
						_BusinessAddress.City = e.Address.City;
						_BusinessAddress.State = e.Address.State;
						_BusinessAddress.Country = e.Address.Country;
						_BusinessAddress.Zip = e.Address.Zip;
					}
					
					// The default info page receives the updated object on every business edit.
					_DefaultInfoPage.UpdateBusinessAddress(_BusinessAddress);
				}
			}
			catch (Exception ex)
			{
				TraceTopics.TrackerWizards.exception(ex);
			}
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="msg">The Windows Message to process.</param>
		/// <param name="keyData"></param>
		/// <returns>
		/// True if the message was processed, false if not.
		/// </returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Only key-down messages are examined; everything else goes straight to the base
			// handler.
			if ((msg.Msg == WmKeydown) || (msg.Msg == WmSyskeydown))
			{
				switch (keyData)
				{
					// keyData includes modifier flags, so only a bare Escape matches;
					// Shift+Escape, for example, falls through to the base class. The wizard
					// closes with DialogResult.Cancel, and returning true marks the key as
					// handled.
					case (Keys.Escape):
						TraceTopics.TrackerWizards.status("User hit the escape key.  Closing the AddContact wizard.");
						this.DialogResult = DialogResult.Cancel;
						this.Close();
						return true;
				}
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">if set to <c>true</c> [disposing].</param>
		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only during an explicit Dispose and only when
			// it was created.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// "$this" applies the form's localized resources, including its Text, which InitializeForm
		/// later reads as the original title.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AddContactWizardForm));
			this.SuspendLayout();
			// 
			// AddContactWizardForm
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "AddContactWizardForm";
			this.ResumeLayout(false);

		}

		#endregion
	}
}
