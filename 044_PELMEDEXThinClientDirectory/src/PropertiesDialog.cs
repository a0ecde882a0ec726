/*
 * Shows one directory contact in a tabbed dialog, lets the user edit it when the directory and the
 * connection allow, and sends the edits to the directory asynchronously. The constructor works out
 * read-only state and the visibility of the access-rights check boxes from the directory and from
 * ownership. It then asks each registered IContactProperties object to load the contact (these may
 * add tabs through AddUserControl), fills the fields, and sets editability and dial links. Every
 * field, PhoneNumberControl and added tab reports edits to OnFieldChanged, which marks the data as
 * changed. OK and Apply have the registered objects save before SaveData sends a create or update;
 * the registration list is static and shared by every dialog instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

// using PELMEDEX.Diagnostics; (absent namespace, nothing of it is used)
using PELMEDEX.Client.Common;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
// using PELMEDEX.ThinClient.Desktop.FavoriteGroups; (absent namespace, nothing of it is used)
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
// using PELMEDEX.IceLib.People.Configuration; (absent namespace, nothing of it is used)
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// Dialog that shows and edits the properties of a contact entry of a directory.
	/// Registered IContactProperties objects are asked to load, save and cancel
	/// together with the dialog, and may add their own tabs through AddUserControl.
	/// </summary>
	/// 
	public class PropertiesDialog : Form, IConnManagerCallback, IContactPropertiesManager
	{
		private System.Windows.Forms.TabControl _tabcontrol;
		private System.Windows.Forms.Button _btOk;
		private System.Windows.Forms.Button _btCancel;
		private System.Windows.Forms.Button _btApply;
		private System.Windows.Forms.TabPage _tabGeneral;
		private System.Windows.Forms.TabPage _tabHome;
		private System.Windows.Forms.TabPage _tabBusiness;
		private System.Windows.Forms.TabPage _tabNotes;
		private System.Windows.Forms.Label _lbMobilePhone;
		private System.Windows.Forms.Label _lbBusinessPhone;
		private System.Windows.Forms.TextBox _textLastName;
		private System.Windows.Forms.TextBox _textCompany;
		private System.Windows.Forms.TextBox _textFirstName;
		private System.Windows.Forms.TextBox _textDisplayName;
		private System.Windows.Forms.Label _lbHomePhone;
		private System.Windows.Forms.Label _lbCompany;
		private System.Windows.Forms.Label _lbLastName;
		private System.Windows.Forms.Label _lbFirstName;
		private System.Windows.Forms.Label _lbDisplayName;
		private PhoneNumberControl _pnHome;
		private System.Windows.Forms.Label _lbHomeAddress;
		private System.Windows.Forms.Label _lbHomeCountry;
		private System.Windows.Forms.Label _lbHomeCity;
		private System.Windows.Forms.Label _lbHomeNumber2;
		private PhoneNumberControl _pnBusiness;
		private PhoneNumberControl _pnMobile;
		private PhoneNumberControl _pnHome2;
		private System.Windows.Forms.TextBox _textHomeAddress;
		private System.Windows.Forms.TextBox _textHomeCountry;
		private System.Windows.Forms.Label _lbHomeState;
		private System.Windows.Forms.TextBox _textHomeCity;
		private System.Windows.Forms.TextBox _textHomeState;
		private System.Windows.Forms.TextBox _textHomeZip;
		private System.Windows.Forms.Label _lbHomeZip;
		private System.Windows.Forms.TextBox _textNotes;
		private System.Windows.Forms.TabPage _tabMoreBusiness;
		private System.Windows.Forms.TextBox _textHomeEmail;
		private System.Windows.Forms.Label _lbHomeEmail;
		private System.Windows.Forms.Label _lbBusinessEmail;
		private PhoneNumberControl _pnBusiness2;
		private System.Windows.Forms.TextBox _textBusinessEmail;
		private System.Windows.Forms.TextBox _textBusinessZip;
		private System.Windows.Forms.Label _lbBusinessZip;
		private System.Windows.Forms.TextBox _textBusinessState;
		private System.Windows.Forms.Label _lbBusinessState;
		private System.Windows.Forms.Label _lbBusinessCity;
		private System.Windows.Forms.TextBox _textBusinessCountry;
		private System.Windows.Forms.Label _lbBusinessCountry;
		private System.Windows.Forms.TextBox _textBusinessAddress;
		private System.Windows.Forms.Label _lbBusinessAddress;
		private System.Windows.Forms.Label _lbBusinessPhone2;
		private System.Windows.Forms.Label _lbAssistantPhone;
		private System.Windows.Forms.Label _lbAssistant;
		private System.Windows.Forms.TextBox _textAssistant;
		private System.Windows.Forms.Label _lbUrl;
		private System.Windows.Forms.Label _lbFax;
		private System.Windows.Forms.Label _lbPager;
		private System.Windows.Forms.TextBox _textDepartment;
		private System.Windows.Forms.Label _lbDepartment;
		private System.Windows.Forms.TextBox _textTitle;
		private System.Windows.Forms.Label _lbTitle;
		private PhoneNumberControl _pnAssistant;
		private System.Windows.Forms.TextBox _textUrl;
		private System.Windows.Forms.TextBox _textFax;
		private PhoneNumberControl _pnPager;
		private System.Windows.Forms.TextBox _textBusinessCity;
		private System.Windows.Forms.PictureBox _pbSeperator;
		private System.Windows.Forms.CheckBox _chkChange;
		private System.Windows.Forms.CheckBox _chkDelete;
		private System.Windows.Forms.Label _lbAllow;

		/// <summary>
		/// Register a IContactProperties implementation to allow this class
		/// to use the functions within IContactProperties
		/// </summary>
		/// <param name="contactProperties">The instancce of the object that contains the 
		/// implementation of the IContactProperties interface</param>
		public static void RegisterContactPropertiesCallback( IContactProperties contactProperties )
		{
			using( ScopeTrace scopeTrace = TraceTopics.Directory.scope( "RegisterContactPropertiesCallback" ) )  
			{
				if( contactProperties == null )
				{
					TraceTopics.Directory.error( "The value for contactProperties in RegisterContactPropertiesCallback was null.  Throwing ArgumentNullException" );
					throw new ArgumentNullException( "contactProperties" );
				}
				TraceTopics.Directory.status( "Request has been received to register a new IContactProperties object" );
				// The list is static, so an object registered here takes part in every
				// PropertiesDialog created afterwards. ArrayList accepts duplicates, so
				// registering the same object twice means it is asked to load, save and cancel
				// twice.
				_ContactPropertiesList.Add( contactProperties );
			}
		}
		/// <summary>
		/// Shared by all dialog instances and only ever added to in the code shown; OnOk, OnCancel,
		/// OnApply and the constructor walk it in registration order.
		/// </summary>
		private static ArrayList	_ContactPropertiesList = new ArrayList();

		/// <summary>
		/// Starts true and becomes false only when a directory is given and it allows creating or
		/// updating this entry. UpdateEditFields adds a connection check on top without changing
		/// this field, so a reconnect restores editability.
		/// </summary>
		private bool				_bReadOnly				= true;
		/// <summary>
		/// Set only for an entry with an empty EntryId in a directory that allows creation. It
		/// makes SaveData create rather than update, and it keeps the Apply button out of play.
		/// </summary>
		private bool				_bInsertingNewEntry		= false;
		/// <summary>
		/// Raised while FillDialog assigns control values, so the TextChanged and CheckedChanged
		/// events those assignments raise are not counted as user edits.
		/// </summary>
		private bool				_bFillingDialog			= false;
		/// <summary>
		/// The gate for SaveData. It starts true for a new entry, so pressing OK saves even if the
		/// user typed nothing.
		/// </summary>
		private bool				_bDataChanged			= false;
		private ContactEntry				_contact				= null;
		/// <summary>
		/// Used only in trace messages; it stays empty when no directory was given.
		/// </summary>
		private string				_strDirectoryName		= string.Empty;
		/// <summary>
		/// Stays null when no directory was given, and is passed to each LoadContact call as it is.
		/// </summary>
		private DirectoryMetadata			_directoryMetadata		= null;
		private ContactDirectory	_contactDirectory		= null;

		/// <summary>
		/// Default constructor. If a directory is selected that does not allow modification,
		/// the dialog is read only
		/// </summary>
		/// <param name="contact">The contact to be modified/added</param>
		/// <param name="contactDirectory">The Directory which the contact belongs</param>
		public PropertiesDialog( ContactEntry contact, ContactDirectory contactDirectory ) 
		{
			// The trace arguments dereference contact.EntryId, so contact must not be null here,
			// while a null contactDirectory is handled.
			using( ScopeTrace scopeTrace = TraceTopics.Directory.scope( I3Trace.TraceLevel_Note, "PropertiesDialog ctor dir:{} contact:{}", new object[] { 
									( contactDirectory != null ) ? contactDirectory.Metadata.Id : "<no directory specified>",
									contact.EntryId } ) )
			{
				// Must run first: it creates the controls, wires the change handlers, and gives
				// each PhoneNumberControl an empty number and ReadOnly=false, all of which the
				// later steps overwrite.
				InitializeComponent();

				Owner = PrimeForm.Form;
				
				_contact = contact;
				_contactDirectory = contactDirectory;

				// Both stay false when there is no directory, so AccessFields hides and disables
				// the Change and Delete check boxes.
				bool bAllowEditAccess = false;
				bool bAllowChangeAccess = false;
				
				// With no directory, nothing can be checked, so the dialog is shown read-only with
				// the VIEW_CONTACT title.
				if( contactDirectory == null )
				{
					TraceTopics.Directory.warning( "PropertiesDialog specified ContactDirectory is null -- not good." );

					Text = string.Format( Localization.LoadString( "VIEW_CONTACT" ) );
					_bReadOnly = true;
				}
				else
				{
					_directoryMetadata = _contactDirectory.Metadata;
					_strDirectoryName = _contactDirectory.Metadata.Id;
				
					// An empty EntryId means the contact is not yet stored. The title then shows
					// the directory's display name.
					if( _contact.EntryId == string.Empty )
					{
						Text = string.Format( Localization.LoadString( "NEW_ENTRY" ), _directoryMetadata.DisplayName );
					
						// A new entry is editable only when the directory allows creation.
						// _bDataChanged is preset because the new entry must be sent on OK even if
						// it was left untouched.
						if( _contactDirectory.CanCreateEntry() )
						{
							_bInsertingNewEntry	= true;
							_bDataChanged		= true;
							_bReadOnly			= false;

							TraceTopics.Directory.note( "PropertiesDialog this will be a new entry" );
						}
						else
						{
							_bReadOnly = true;

							TraceTopics.Directory.error( "PropertiesDialog no key is set and the user doesn't have permissions to add a new entry" );
						}
					}
					else
					{
						// For a stored entry, the title loaded from resources is used as a format
						// string, and the contact's displayable identifier fills its placeholder.
						Text = string.Format( Text, _contact.GetDisplayableIdentifier() );

						// Editability is decided per entry by the directory, not only per
						// directory.
						if( _contactDirectory.CanUpdateEntry( _contact ) )
						{
							_bReadOnly = false;

							TraceTopics.Directory.note( "PropertiesDialog CanUpdateEntry=true" );
						}
						else
						{
							_bReadOnly = true;

							TraceTopics.Directory.note( "PropertiesDialog CanUpdateEntry=false" );
						}
					}

					// Access-rights rules. For a new entry, or when the user owns the directory or
					// the entry, both flags equal !IsPrivate: a non-private directory gives
					// visible and enabled, a private one gives hidden. When someone else owns the
					// entry, the boxes are shown but locked. When the entry has no owner, they are
					// hidden.
					if( _bInsertingNewEntry
						|| _directoryMetadata.IsOwner( ConnManager.User ) 
						|| _contact.IsOwner( ConnManager.User ) )
					{
						// We are owner of this directory or entry
						bAllowEditAccess = bAllowChangeAccess = !_directoryMetadata.IsPrivate;
					}
					else if( _contact.OwnerId != null && _contact.OwnerId.Length > 0 )
					{
						// This entry has an owner
						bAllowEditAccess = true;
						bAllowChangeAccess = false;
					}
					else
					{
						// We got no owner
						bAllowEditAccess = false;
						bAllowChangeAccess = false;
					}
				}

				// Each registered object loads before FillDialog runs and receives this dialog as
				// its manager. Tabs it adds through AddUserControl are therefore in place before
				// the dialog is shown. _directoryMetadata may be null here.
				foreach( IContactProperties contactProperties in _ContactPropertiesList )
				{
					contactProperties.LoadContact( contact, _directoryMetadata, this );
				}

				// Set access depending on ownership
				AccessFields( bAllowEditAccess, bAllowChangeAccess );

				// The order matters: fill the fields under the _bFillingDialog guard, then apply
				// read-only state, then refresh the dial links against the current connection.
				FillDialog();
				UpdateEditFields();
				EnableDialButtons();

				// Paired with ConnManager.Unsubscribe in Dispose. Until then, the four
				// IConnManagerCallback methods below refresh the dialog.
				ConnManager.Subscribe( this );
			}
		}
		
		/// <summary>
		/// Builds the entry to send. It starts from a copy of _contact, so properties the dialog
		/// has no field for keep their stored values, and then overwrites each shown field with the
		/// control contents.
		/// </summary>
		private EditableContactEntry NewContactEntry()
		{
			EditableContactEntry newEntry = new EditableContactEntry( _contact);

			newEntry.Assistant				= _textAssistant.Text;
			newEntry.Department				= _textDepartment.Text;
			newEntry.BusinessEmail			= _textBusinessEmail.Text;
			newEntry.BusinessZipCode		= _textBusinessZip.Text;
			newEntry.BusinessState			= _textBusinessState.Text;
			newEntry.BusinessCity			= _textBusinessCity.Text;
			newEntry.BusinessCountry		= _textBusinessCountry.Text;
			newEntry.BusinessAddress		= _textBusinessAddress.Text;
			newEntry.Company				= _textCompany.Text;
			newEntry.DisplayName			= _textDisplayName.Text;
			// Only the fax number text is taken from the dialog; the fax extension and autodial
			// flag stay as copied from _contact.
			newEntry.Fax.PhoneNumber		= _textFax.Text;
			newEntry.FirstName				= _textFirstName.Text;
			newEntry.HomeAddress			= _textHomeAddress.Text;
			newEntry.HomeCountry			= _textHomeCountry.Text;
			newEntry.HomeCity				= _textHomeCity.Text;
			newEntry.HomeEmail				= _textHomeEmail.Text;
			newEntry.HomeState				= _textHomeState.Text;
			newEntry.HomeZipCode			= _textHomeZip.Text;
			newEntry.LastName				= _textLastName.Text;
			newEntry.Notes					= _textNotes.Text;
			newEntry.Title					= _textTitle.Text;
			newEntry.Webpage				= _textUrl.Text;
			
			// Phone numbers are copied part by part into the EditableDirectoryPhoneNumber objects
			// the new entry already holds. Each control's Number is the control's own editable
			// copy, kept current by its field handlers.
			EditableDirectoryPhoneNumber assistantNumber = newEntry.AssistantPhone;
				
			assistantNumber.PhoneNumber 		= _pnAssistant.Number.PhoneNumber;
			assistantNumber.Extension 			= _pnAssistant.Number.Extension;
			assistantNumber.AutodialExtension	= _pnAssistant.Number.AutodialExtension;
			
			
			EditableDirectoryPhoneNumber businessNumber		= newEntry.BusinessPhone;
			
			businessNumber.PhoneNumber 			= _pnBusiness.Number.PhoneNumber;
			businessNumber.Extension 			= _pnBusiness.Number.Extension;
			businessNumber.AutodialExtension	= _pnBusiness.Number.AutodialExtension;			
			
			
			EditableDirectoryPhoneNumber business2Number	= newEntry.BusinessPhone2;

			business2Number.PhoneNumber			= _pnBusiness2.Number.PhoneNumber;
			business2Number.Extension 			= _pnBusiness2.Number.Extension;
			business2Number.AutodialExtension	= _pnBusiness2.Number.AutodialExtension;
			
			
			EditableDirectoryPhoneNumber homeNumber	= newEntry.HomePhone;
			
			homeNumber.PhoneNumber				= _pnHome.Number.PhoneNumber;
			homeNumber.Extension 				= _pnHome.Number.Extension;
			homeNumber.AutodialExtension		= _pnHome.Number.AutodialExtension;
			
			
			EditableDirectoryPhoneNumber home2Number	= newEntry.HomePhone2;
			
			home2Number.PhoneNumber				= _pnHome2.Number.PhoneNumber;
			home2Number.Extension 				= _pnHome2.Number.Extension;
			home2Number.AutodialExtension		= _pnHome2.Number.AutodialExtension;
			
			
			EditableDirectoryPhoneNumber mobileNumber = newEntry.MobilePhone; 
			
			mobileNumber.PhoneNumber 			= _pnMobile.Number.PhoneNumber;				
			mobileNumber.Extension 				= _pnMobile.Number.Extension;
			mobileNumber.AutodialExtension		= _pnMobile.Number.AutodialExtension;
			
			EditableDirectoryPhoneNumber pagerNumber = newEntry.Pager;
				
			pagerNumber.PhoneNumber				= _pnPager.Number.PhoneNumber;
			pagerNumber.Extension 				= _pnPager.Number.Extension;
			pagerNumber.AutodialExtension		= _pnPager.Number.AutodialExtension;

			// Rights are written only when both boxes are enabled, which happens only in the owner
			// case of the constructor. Otherwise the copied rights are kept. For example, with
			// stored rights Update|Delete, Change unchecked and Delete checked, the result is
			// Delete alone.
			if( _chkChange.Enabled && _chkDelete.Enabled )
			{
				ContactAccessRights contactAccessRights = _contact.AccessRights;
			
				if( _chkChange.Checked )
				{
					contactAccessRights |= ContactAccessRights.Update;
				}
				else
				{
					contactAccessRights &= ~ContactAccessRights.Update;
				}

				if( _chkDelete.Checked )
				{
					contactAccessRights |= ContactAccessRights.Delete;
				}
				else
				{
					contactAccessRights &= ~ContactAccessRights.Delete;
				}

				newEntry.AccessRights = contactAccessRights;
			}

			return newEntry;
		}

		/// <summary>
		/// This method fills the dialog from the specified DirectoryEntry.  This
		/// method will set _bFillingDialog to true, and then to false before
		/// returning, so that catching events will not think the user has made changes.
		/// </summary>
		private void FillDialog()
		{
			// Raised before the first assignment and lowered after the last, so none of the change
			// events fired in between reaches OnFieldChanged's tracking.
			_bFillingDialog = true;

			_textAssistant.Text			= _contact.Assistant;
			_textDepartment.Text		= _contact.Department;
			_textBusinessEmail.Text		= _contact.BusinessEmail;
			_textBusinessZip.Text		= _contact.BusinessZipCode;
			_textBusinessState.Text		= _contact.BusinessState;
			_textBusinessCity.Text		= _contact.BusinessCity;
			_textBusinessCountry.Text	= _contact.BusinessCountry;
			_textBusinessAddress.Text	= _contact.BusinessAddress;
			_textCompany.Text			= _contact.Company;
			_textDisplayName.Text		= _contact.DisplayName;
			// Fax is shown and saved back as the raw phone number.
			_textFax.Text				= _contact.Fax.PhoneNumber;
			_textFirstName.Text			= _contact.FirstName;
			_textHomeAddress.Text		= _contact.HomeAddress;
			_textHomeCountry.Text		= _contact.HomeCountry;
			_textHomeCity.Text			= _contact.HomeCity;
			_textHomeEmail.Text			= _contact.HomeEmail;
			_textHomeState.Text			= _contact.HomeState;
			_textHomeZip.Text			= _contact.HomeZipCode;
			_textLastName.Text			= _contact.LastName;
			_textNotes.Text				= _contact.Notes;
			_textTitle.Text				= _contact.Title;
			_textUrl.Text				= _contact.Webpage;
			
			// The PhoneNumberControl.Number setter throws on null, so every phone property of the
			// contact must be non-null. The setter stores its own editable copy of the value.
			_pnAssistant.Number			= _contact.AssistantPhone;
			_pnBusiness.Number			= _contact.BusinessPhone;
			_pnBusiness2.Number			= _contact.BusinessPhone2;
			_pnHome.Number				= _contact.HomePhone;
			_pnHome2.Number				= _contact.HomePhone2;
			_pnMobile.Number			= _contact.MobilePhone;
			_pnPager.Number				= _contact.Pager;

			// Each box reflects one flag bit. For example, AccessRights with Update set and Delete
			// clear checks Change and unchecks Delete.
			_chkChange.Checked			= ( _contact.AccessRights & ContactAccessRights.Update ) != 0;
			_chkDelete.Checked			= ( _contact.AccessRights & ContactAccessRights.Delete ) != 0;

			_bFillingDialog				= false;
        }

		/// <summary>
		/// The first argument is the constructor's bAllowEditAccess and controls visibility; the
		/// second is bAllowChangeAccess and controls whether the boxes can be used. Visible but
		/// disabled shows the current rights without letting the user change them.
		/// </summary>
		private void AccessFields( bool bVisible, bool bEnabled )
		{
			_chkChange.Enabled = _chkDelete.Enabled = bEnabled;
			_lbAllow.Visible = _chkChange.Visible = _chkDelete.Visible = bVisible;
		}

		/// <summary>
		/// This method will disable and re-enable all of the controls on the dialog depending
		/// on whether or not the currently selected entry is a part of a read-only directory or 
		/// not.  If the connection is down, it also disables them.
		/// </summary>
		private void UpdateEditFields()
		{
			// When called off the UI thread, as the connection callbacks may be, the method
			// re-posts itself with BeginInvoke and returns at once. The controls are then updated
			// later on the UI thread.
			if( InvokeRequired )
			{
				BeginInvoke( new MethodInvoker( UpdateEditFields ) );
				return;
			}

			// Effective read-only is _bReadOnly OR connection down. For example, an editable
			// dialog becomes read-only while ConnManager.Up is false and editable again on
			// reconnect. The access check boxes are not touched here.
			bool bReadOnly = _bReadOnly;
			
			if( !ConnManager.Up )
			{
				bReadOnly = true;
			}

			_textAssistant.ReadOnly
				= _textDepartment.ReadOnly
				= _textBusinessEmail.ReadOnly
				= _textBusinessZip.ReadOnly
				= _textBusinessState.ReadOnly
				= _textBusinessCity.ReadOnly
				= _textBusinessCountry.ReadOnly
				= _textBusinessAddress.ReadOnly
				= _textCompany.ReadOnly
				= _textDisplayName.ReadOnly
				= _textFax.ReadOnly
				= _textFirstName.ReadOnly
				= _textHomeAddress.ReadOnly
				= _textHomeCountry.ReadOnly
				= _textHomeCity.ReadOnly
				= _textHomeEmail.ReadOnly
				= _textHomeState.ReadOnly
				= _textHomeZip.ReadOnly
				= _textLastName.ReadOnly
				= _textNotes.ReadOnly
				= _textTitle.ReadOnly
				= _textUrl.ReadOnly = bReadOnly;
			
			// Setting PhoneNumberControl.ReadOnly also disables its autodial check box and
			// switches its background colour.
			_pnAssistant.ReadOnly
				= _pnBusiness.ReadOnly
				= _pnBusiness2.ReadOnly
				= _pnHome.ReadOnly
				= _pnHome2.ReadOnly
				= _pnMobile.ReadOnly
				= _pnPager.ReadOnly	= bReadOnly;
			
		}
		/// <summary>
		/// Update the state of all of the dialbuttons to reflect current connection state
		/// </summary>
		private void EnableDialButtons()
		{
			// Re-posted to the UI thread for the same reason as UpdateEditFields.
			if( InvokeRequired )
			{
				BeginInvoke( new MethodInvoker( EnableDialButtons ) );
				return;
			}

			// Each control re-evaluates its dial link from its own number text and the current
			// connection and service state.
			_pnAssistant.UpdateDialButton();
			_pnBusiness.UpdateDialButton();
			_pnBusiness2.UpdateDialButton();
			_pnHome.UpdateDialButton();
			_pnHome2.UpdateDialButton();
			_pnMobile.UpdateDialButton();
			_pnPager.UpdateDialButton();
		}
		
		/// <summary>
		/// This method attempts to save the data in the selected entry if (bDataChanged == true && bReadOnly == false && ConnManager.Up == true )
		/// </summary>
		private void SaveData()
		{

			// All three conditions must hold. If any fails, nothing is sent and _bDataChanged
			// stays set, so a later OK or Apply tries again.
			if( _bDataChanged && !_bReadOnly && ConnManager.Up )
			{
					using( new PELMEDEX.ThinClient.Common.Hourglass( this ) )
					{
						// Built before the trace so that the logged EntryId is the copy's.
						EditableContactEntry newEntry = NewContactEntry();

						TraceTopics.Directory.note( "PropertiesDialog.SaveData dir:{} contact:{}", _strDirectoryName, newEntry.EntryId );
						
						if( _contactDirectory != null )
						{
							if( _bInsertingNewEntry )
							{

								TraceTopics.Directory.note( "Creating new contact entry" );
								// The call returns before the directory answers. The outcome
								// reaches only UpdateOrCreateContactEntryAsyncCompleted, which
								// traces it, so the dialog does not learn whether the request
								// succeeded.
								_contactDirectory.CreateContactEntryAsync( newEntry, new AsyncCompletedEventHandler( UpdateOrCreateContactEntryAsyncCompleted ), null );
							}
							else
							{
								TraceTopics.Directory.note( "Updating existing contact entry" );
								_contactDirectory.UpdateContactEntryAsync( newEntry, new AsyncCompletedEventHandler( UpdateOrCreateContactEntryAsyncCompleted ), null );
							}
						}

						// Cleared once the request is sent, not when it completes, so pressing OK
						// or Apply again without new edits sends nothing.
						_bDataChanged = false;

						// Apply is left alone for new entries because OnFieldChanged never enables
						// it for them. The IsDisposed check avoids touching a button of a disposed
						// form.
						if( !_bInsertingNewEntry && !this.IsDisposed )
						{
							_btApply.Enabled = false;
						}
				}
			}
		}

		/// <summary>
		/// Only traces the result, either e.Error's message or a success note; no dialog state
		/// changes either way.
		/// </summary>
		private void UpdateOrCreateContactEntryAsyncCompleted( object sender, AsyncCompletedEventArgs e )
		{
			if( e.Error != null )
			{
				TraceTopics.Directory.error( "PropertiesDialog.UpdateOrCreateContactEntryAsyncCompleted error:{}", e.Error.Message );
			}
			else
			{
				TraceTopics.Directory.note( "PropertiesDialog contact updated/created" );

				return;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Undoes the constructor's ConnManager.Subscribe, so a disposed dialog is no
				// longer called back; this runs only on the disposing path.
				ConnManager.Unsubscribe( this );
			}
			
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesDialog));
            PELMEDEX.IceLib.Directories.EditableDirectoryPhoneNumber assistantPhoneNumber1 = new PELMEDEX.IceLib.Directories.EditableDirectoryPhoneNumber();
            PELMEDEX.IceLib.Directories.EditableDirectoryPhoneNumber businessPhoneNumber1 = new PELMEDEX.IceLib.Directories.EditableDirectoryPhoneNumber();
            PELMEDEX.IceLib.Directories.EditableDirectoryPhoneNumber businessPhone2Number1 = new PELMEDEX.IceLib.Directories.EditableDirectoryPhoneNumber();
            PELMEDEX.IceLib.Directories.EditableDirectoryPhoneNumber homePhoneNumber1 = new PELMEDEX.IceLib.Directories.EditableDirectoryPhoneNumber();
            PELMEDEX.IceLib.Directories.EditableDirectoryPhoneNumber homePhone2Number1 = new PELMEDEX.IceLib.Directories.EditableDirectoryPhoneNumber();
            PELMEDEX.IceLib.Directories.EditableDirectoryPhoneNumber mobilePhoneNumber1 = new PELMEDEX.IceLib.Directories.EditableDirectoryPhoneNumber();
            PELMEDEX.IceLib.Directories.EditableDirectoryPhoneNumber pagerNumber1 = new PELMEDEX.IceLib.Directories.EditableDirectoryPhoneNumber();
            this._tabcontrol = new System.Windows.Forms.TabControl();
            this._tabGeneral = new System.Windows.Forms.TabPage();
            this._pnMobile = new PELMEDEX.ThinClient.Directory.PhoneNumberControl();
            this._pnBusiness = new PELMEDEX.ThinClient.Directory.PhoneNumberControl();
            this._pnHome = new PELMEDEX.ThinClient.Directory.PhoneNumberControl();
            this._lbMobilePhone = new System.Windows.Forms.Label();
            this._lbBusinessPhone = new System.Windows.Forms.Label();
            this._textLastName = new System.Windows.Forms.TextBox();
            this._textCompany = new System.Windows.Forms.TextBox();
            this._textFirstName = new System.Windows.Forms.TextBox();
            this._textDisplayName = new System.Windows.Forms.TextBox();
            this._lbHomePhone = new System.Windows.Forms.Label();
            this._lbCompany = new System.Windows.Forms.Label();
            this._lbLastName = new System.Windows.Forms.Label();
            this._lbFirstName = new System.Windows.Forms.Label();
            this._lbDisplayName = new System.Windows.Forms.Label();
            this._tabBusiness = new System.Windows.Forms.TabPage();
            this._lbBusinessEmail = new System.Windows.Forms.Label();
            this._pnBusiness2 = new PELMEDEX.ThinClient.Directory.PhoneNumberControl();
            this._textBusinessEmail = new System.Windows.Forms.TextBox();
            this._textBusinessZip = new System.Windows.Forms.TextBox();
            this._lbBusinessZip = new System.Windows.Forms.Label();
            this._textBusinessState = new System.Windows.Forms.TextBox();
            this._lbBusinessState = new System.Windows.Forms.Label();
            this._textBusinessCity = new System.Windows.Forms.TextBox();
            this._lbBusinessCity = new System.Windows.Forms.Label();
            this._textBusinessCountry = new System.Windows.Forms.TextBox();
            this._lbBusinessCountry = new System.Windows.Forms.Label();
            this._textBusinessAddress = new System.Windows.Forms.TextBox();
            this._lbBusinessAddress = new System.Windows.Forms.Label();
            this._lbBusinessPhone2 = new System.Windows.Forms.Label();
            this._tabMoreBusiness = new System.Windows.Forms.TabPage();
            this._pbSeperator = new System.Windows.Forms.PictureBox();
            this._lbAssistantPhone = new System.Windows.Forms.Label();
            this._lbAssistant = new System.Windows.Forms.Label();
            this._textAssistant = new System.Windows.Forms.TextBox();
            this._lbUrl = new System.Windows.Forms.Label();
            this._lbFax = new System.Windows.Forms.Label();
            this._lbPager = new System.Windows.Forms.Label();
            this._textDepartment = new System.Windows.Forms.TextBox();
            this._lbDepartment = new System.Windows.Forms.Label();
            this._textTitle = new System.Windows.Forms.TextBox();
            this._lbTitle = new System.Windows.Forms.Label();
            this._pnAssistant = new PELMEDEX.ThinClient.Directory.PhoneNumberControl();
            this._textUrl = new System.Windows.Forms.TextBox();
            this._textFax = new System.Windows.Forms.TextBox();
            this._pnPager = new PELMEDEX.ThinClient.Directory.PhoneNumberControl();
            this._tabHome = new System.Windows.Forms.TabPage();
            this._textHomeEmail = new System.Windows.Forms.TextBox();
            this._lbHomeEmail = new System.Windows.Forms.Label();
            this._textHomeZip = new System.Windows.Forms.TextBox();
            this._lbHomeZip = new System.Windows.Forms.Label();
            this._textHomeState = new System.Windows.Forms.TextBox();
            this._lbHomeState = new System.Windows.Forms.Label();
            this._pnHome2 = new PELMEDEX.ThinClient.Directory.PhoneNumberControl();
            this._lbHomeNumber2 = new System.Windows.Forms.Label();
            this._textHomeCity = new System.Windows.Forms.TextBox();
            this._lbHomeCity = new System.Windows.Forms.Label();
            this._textHomeCountry = new System.Windows.Forms.TextBox();
            this._lbHomeCountry = new System.Windows.Forms.Label();
            this._textHomeAddress = new System.Windows.Forms.TextBox();
            this._lbHomeAddress = new System.Windows.Forms.Label();
            this._tabNotes = new System.Windows.Forms.TabPage();
            this._textNotes = new System.Windows.Forms.TextBox();
            this._btOk = new System.Windows.Forms.Button();
            this._btCancel = new System.Windows.Forms.Button();
            this._btApply = new System.Windows.Forms.Button();
            this._chkChange = new System.Windows.Forms.CheckBox();
            this._chkDelete = new System.Windows.Forms.CheckBox();
            this._lbAllow = new System.Windows.Forms.Label();
            this._tabcontrol.SuspendLayout();
            this._tabGeneral.SuspendLayout();
            this._tabBusiness.SuspendLayout();
            this._tabMoreBusiness.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pbSeperator)).BeginInit();
            this._tabHome.SuspendLayout();
            this._tabNotes.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabcontrol
            // 
            resources.ApplyResources(this._tabcontrol, "_tabcontrol");
            this._tabcontrol.Controls.Add(this._tabGeneral);
            this._tabcontrol.Controls.Add(this._tabBusiness);
            this._tabcontrol.Controls.Add(this._tabMoreBusiness);
            this._tabcontrol.Controls.Add(this._tabHome);
            this._tabcontrol.Controls.Add(this._tabNotes);
            this._tabcontrol.Name = "_tabcontrol";
            this._tabcontrol.SelectedIndex = 0;
            // 
            // _tabGeneral
            // 
            this._tabGeneral.Controls.Add(this._pnMobile);
            this._tabGeneral.Controls.Add(this._pnBusiness);
            this._tabGeneral.Controls.Add(this._pnHome);
            this._tabGeneral.Controls.Add(this._lbMobilePhone);
            this._tabGeneral.Controls.Add(this._lbBusinessPhone);
            this._tabGeneral.Controls.Add(this._textLastName);
            this._tabGeneral.Controls.Add(this._textCompany);
            this._tabGeneral.Controls.Add(this._textFirstName);
            this._tabGeneral.Controls.Add(this._textDisplayName);
            this._tabGeneral.Controls.Add(this._lbHomePhone);
            this._tabGeneral.Controls.Add(this._lbCompany);
            this._tabGeneral.Controls.Add(this._lbLastName);
            this._tabGeneral.Controls.Add(this._lbFirstName);
            this._tabGeneral.Controls.Add(this._lbDisplayName);
            resources.ApplyResources(this._tabGeneral, "_tabGeneral");
            this._tabGeneral.Name = "_tabGeneral";
            this._tabGeneral.UseVisualStyleBackColor = true;
            // 
            // _pnMobile
            // 
            resources.ApplyResources(this._pnMobile, "_pnMobile");
            this._pnMobile.Name = "_pnMobile";
            mobilePhoneNumber1.AutodialExtension = false;
            mobilePhoneNumber1.Extension = "";
            mobilePhoneNumber1.PhoneNumber = "";
            this._pnMobile.Number = mobilePhoneNumber1;
            this._pnMobile.ReadOnly = false;
            this._pnMobile.NumberChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _pnBusiness
            // 
            resources.ApplyResources(this._pnBusiness, "_pnBusiness");
            this._pnBusiness.Name = "_pnBusiness";
            businessPhoneNumber1.AutodialExtension = false;
            businessPhoneNumber1.Extension = "";
            businessPhoneNumber1.PhoneNumber = "";
            this._pnBusiness.Number = businessPhoneNumber1;
            this._pnBusiness.ReadOnly = false;
            this._pnBusiness.NumberChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _pnHome
            // 
            resources.ApplyResources(this._pnHome, "_pnHome");
            this._pnHome.Name = "_pnHome";
            homePhoneNumber1.AutodialExtension = false;
            homePhoneNumber1.Extension = "";
            homePhoneNumber1.PhoneNumber = "";
            this._pnHome.Number = homePhoneNumber1;
            this._pnHome.ReadOnly = false;
            this._pnHome.NumberChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbMobilePhone
            // 
            resources.ApplyResources(this._lbMobilePhone, "_lbMobilePhone");
            this._lbMobilePhone.Name = "_lbMobilePhone";
            // 
            // _lbBusinessPhone
            // 
            resources.ApplyResources(this._lbBusinessPhone, "_lbBusinessPhone");
            this._lbBusinessPhone.Name = "_lbBusinessPhone";
            // 
            // _textLastName
            // 
            resources.ApplyResources(this._textLastName, "_textLastName");
            this._textLastName.Name = "_textLastName";
            this._textLastName.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _textCompany
            // 
            resources.ApplyResources(this._textCompany, "_textCompany");
            this._textCompany.Name = "_textCompany";
            this._textCompany.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _textFirstName
            // 
            resources.ApplyResources(this._textFirstName, "_textFirstName");
            this._textFirstName.Name = "_textFirstName";
            this._textFirstName.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _textDisplayName
            // 
            resources.ApplyResources(this._textDisplayName, "_textDisplayName");
            this._textDisplayName.Name = "_textDisplayName";
            this._textDisplayName.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbHomePhone
            // 
            resources.ApplyResources(this._lbHomePhone, "_lbHomePhone");
            this._lbHomePhone.Name = "_lbHomePhone";
            // 
            // _lbCompany
            // 
            resources.ApplyResources(this._lbCompany, "_lbCompany");
            this._lbCompany.Name = "_lbCompany";
            // 
            // _lbLastName
            // 
            resources.ApplyResources(this._lbLastName, "_lbLastName");
            this._lbLastName.Name = "_lbLastName";
            // 
            // _lbFirstName
            // 
            resources.ApplyResources(this._lbFirstName, "_lbFirstName");
            this._lbFirstName.Name = "_lbFirstName";
            // 
            // _lbDisplayName
            // 
            resources.ApplyResources(this._lbDisplayName, "_lbDisplayName");
            this._lbDisplayName.Name = "_lbDisplayName";
            // 
            // _tabBusiness
            // 
            this._tabBusiness.Controls.Add(this._lbBusinessEmail);
            this._tabBusiness.Controls.Add(this._pnBusiness2);
            this._tabBusiness.Controls.Add(this._textBusinessEmail);
            this._tabBusiness.Controls.Add(this._textBusinessZip);
            this._tabBusiness.Controls.Add(this._lbBusinessZip);
            this._tabBusiness.Controls.Add(this._textBusinessState);
            this._tabBusiness.Controls.Add(this._lbBusinessState);
            this._tabBusiness.Controls.Add(this._textBusinessCity);
            this._tabBusiness.Controls.Add(this._lbBusinessCity);
            this._tabBusiness.Controls.Add(this._textBusinessCountry);
            this._tabBusiness.Controls.Add(this._lbBusinessCountry);
            this._tabBusiness.Controls.Add(this._textBusinessAddress);
            this._tabBusiness.Controls.Add(this._lbBusinessAddress);
            this._tabBusiness.Controls.Add(this._lbBusinessPhone2);
            resources.ApplyResources(this._tabBusiness, "_tabBusiness");
            this._tabBusiness.Name = "_tabBusiness";
            this._tabBusiness.UseVisualStyleBackColor = true;
            // 
            // _lbBusinessEmail
            // 
            resources.ApplyResources(this._lbBusinessEmail, "_lbBusinessEmail");
            this._lbBusinessEmail.Name = "_lbBusinessEmail";
            // 
            // _pnBusiness2
            // 
            resources.ApplyResources(this._pnBusiness2, "_pnBusiness2");
            this._pnBusiness2.Name = "_pnBusiness2";
            businessPhone2Number1.AutodialExtension = false;
            businessPhone2Number1.Extension = "";
            businessPhone2Number1.PhoneNumber = "";
            this._pnBusiness2.Number = businessPhone2Number1;
            this._pnBusiness2.ReadOnly = false;
            this._pnBusiness2.NumberChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _textBusinessEmail
            // 
            resources.ApplyResources(this._textBusinessEmail, "_textBusinessEmail");
            this._textBusinessEmail.Name = "_textBusinessEmail";
            this._textBusinessEmail.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _textBusinessZip
            // 
            resources.ApplyResources(this._textBusinessZip, "_textBusinessZip");
            this._textBusinessZip.Name = "_textBusinessZip";
            this._textBusinessZip.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbBusinessZip
            // 
            resources.ApplyResources(this._lbBusinessZip, "_lbBusinessZip");
            this._lbBusinessZip.Name = "_lbBusinessZip";
            // 
            // _textBusinessState
            // 
            resources.ApplyResources(this._textBusinessState, "_textBusinessState");
            this._textBusinessState.Name = "_textBusinessState";
            this._textBusinessState.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbBusinessState
            // 
            resources.ApplyResources(this._lbBusinessState, "_lbBusinessState");
            this._lbBusinessState.Name = "_lbBusinessState";
            // 
            // _textBusinessCity
            // 
            resources.ApplyResources(this._textBusinessCity, "_textBusinessCity");
            this._textBusinessCity.Name = "_textBusinessCity";
            this._textBusinessCity.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbBusinessCity
            // 
            resources.ApplyResources(this._lbBusinessCity, "_lbBusinessCity");
            this._lbBusinessCity.Name = "_lbBusinessCity";
            // 
            // _textBusinessCountry
            // 
            resources.ApplyResources(this._textBusinessCountry, "_textBusinessCountry");
            this._textBusinessCountry.Name = "_textBusinessCountry";
            this._textBusinessCountry.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbBusinessCountry
            // 
            resources.ApplyResources(this._lbBusinessCountry, "_lbBusinessCountry");
            this._lbBusinessCountry.Name = "_lbBusinessCountry";
            // 
            // _textBusinessAddress
            // 
            this._textBusinessAddress.AcceptsReturn = true;
            resources.ApplyResources(this._textBusinessAddress, "_textBusinessAddress");
            this._textBusinessAddress.Name = "_textBusinessAddress";
            this._textBusinessAddress.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbBusinessAddress
            // 
            resources.ApplyResources(this._lbBusinessAddress, "_lbBusinessAddress");
            this._lbBusinessAddress.Name = "_lbBusinessAddress";
            // 
            // _lbBusinessPhone2
            // 
            resources.ApplyResources(this._lbBusinessPhone2, "_lbBusinessPhone2");
            this._lbBusinessPhone2.Name = "_lbBusinessPhone2";
            // 
            // _tabMoreBusiness
            // 
            this._tabMoreBusiness.Controls.Add(this._pbSeperator);
            this._tabMoreBusiness.Controls.Add(this._lbAssistantPhone);
            this._tabMoreBusiness.Controls.Add(this._lbAssistant);
            this._tabMoreBusiness.Controls.Add(this._textAssistant);
            this._tabMoreBusiness.Controls.Add(this._lbUrl);
            this._tabMoreBusiness.Controls.Add(this._lbFax);
            this._tabMoreBusiness.Controls.Add(this._lbPager);
            this._tabMoreBusiness.Controls.Add(this._textDepartment);
            this._tabMoreBusiness.Controls.Add(this._lbDepartment);
            this._tabMoreBusiness.Controls.Add(this._textTitle);
            this._tabMoreBusiness.Controls.Add(this._lbTitle);
            this._tabMoreBusiness.Controls.Add(this._pnAssistant);
            this._tabMoreBusiness.Controls.Add(this._textUrl);
            this._tabMoreBusiness.Controls.Add(this._textFax);
            this._tabMoreBusiness.Controls.Add(this._pnPager);
            resources.ApplyResources(this._tabMoreBusiness, "_tabMoreBusiness");
            this._tabMoreBusiness.Name = "_tabMoreBusiness";
            this._tabMoreBusiness.UseVisualStyleBackColor = true;
            // 
            // _pbSeperator
            // 
            this._pbSeperator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this._pbSeperator, "_pbSeperator");
            this._pbSeperator.Name = "_pbSeperator";
            this._pbSeperator.TabStop = false;
            // 
            // _lbAssistantPhone
            // 
            resources.ApplyResources(this._lbAssistantPhone, "_lbAssistantPhone");
            this._lbAssistantPhone.Name = "_lbAssistantPhone";
            // 
            // _lbAssistant
            // 
            resources.ApplyResources(this._lbAssistant, "_lbAssistant");
            this._lbAssistant.Name = "_lbAssistant";
            // 
            // _textAssistant
            // 
            resources.ApplyResources(this._textAssistant, "_textAssistant");
            this._textAssistant.Name = "_textAssistant";
            this._textAssistant.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbUrl
            // 
            resources.ApplyResources(this._lbUrl, "_lbUrl");
            this._lbUrl.Name = "_lbUrl";
            // 
            // _lbFax
            // 
            resources.ApplyResources(this._lbFax, "_lbFax");
            this._lbFax.Name = "_lbFax";
            // 
            // _lbPager
            // 
            resources.ApplyResources(this._lbPager, "_lbPager");
            this._lbPager.Name = "_lbPager";
            // 
            // _textDepartment
            // 
            resources.ApplyResources(this._textDepartment, "_textDepartment");
            this._textDepartment.Name = "_textDepartment";
            this._textDepartment.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbDepartment
            // 
            resources.ApplyResources(this._lbDepartment, "_lbDepartment");
            this._lbDepartment.Name = "_lbDepartment";
            // 
            // _textTitle
            // 
            resources.ApplyResources(this._textTitle, "_textTitle");
            this._textTitle.Name = "_textTitle";
            this._textTitle.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbTitle
            // 
            resources.ApplyResources(this._lbTitle, "_lbTitle");
            this._lbTitle.Name = "_lbTitle";
            // 
            // _pnAssistant
            // 
            resources.ApplyResources(this._pnAssistant, "_pnAssistant");
            this._pnAssistant.Name = "_pnAssistant";
            assistantPhoneNumber1.AutodialExtension = false;
            assistantPhoneNumber1.Extension = "";
            assistantPhoneNumber1.PhoneNumber = "";
            this._pnAssistant.Number = assistantPhoneNumber1;
            this._pnAssistant.ReadOnly = false;
            this._pnAssistant.NumberChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _textUrl
            // 
            resources.ApplyResources(this._textUrl, "_textUrl");
            this._textUrl.Name = "_textUrl";
            this._textUrl.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _textFax
            // 
            resources.ApplyResources(this._textFax, "_textFax");
            this._textFax.Name = "_textFax";
            this._textFax.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _pnPager
            // 
            resources.ApplyResources(this._pnPager, "_pnPager");
            this._pnPager.Name = "_pnPager";
            pagerNumber1.AutodialExtension = false;
            pagerNumber1.Extension = "";
            pagerNumber1.PhoneNumber = "";
            this._pnPager.Number = pagerNumber1;
            this._pnPager.ReadOnly = false;
            this._pnPager.NumberChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _tabHome
            // 
            this._tabHome.Controls.Add(this._textHomeEmail);
            this._tabHome.Controls.Add(this._lbHomeEmail);
            this._tabHome.Controls.Add(this._textHomeZip);
            this._tabHome.Controls.Add(this._lbHomeZip);
            this._tabHome.Controls.Add(this._textHomeState);
            this._tabHome.Controls.Add(this._lbHomeState);
            this._tabHome.Controls.Add(this._pnHome2);
            this._tabHome.Controls.Add(this._lbHomeNumber2);
            this._tabHome.Controls.Add(this._textHomeCity);
            this._tabHome.Controls.Add(this._lbHomeCity);
            this._tabHome.Controls.Add(this._textHomeCountry);
            this._tabHome.Controls.Add(this._lbHomeCountry);
            this._tabHome.Controls.Add(this._textHomeAddress);
            this._tabHome.Controls.Add(this._lbHomeAddress);
            resources.ApplyResources(this._tabHome, "_tabHome");
            this._tabHome.Name = "_tabHome";
            this._tabHome.UseVisualStyleBackColor = true;
            // 
            // _textHomeEmail
            // 
            resources.ApplyResources(this._textHomeEmail, "_textHomeEmail");
            this._textHomeEmail.Name = "_textHomeEmail";
            this._textHomeEmail.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbHomeEmail
            // 
            resources.ApplyResources(this._lbHomeEmail, "_lbHomeEmail");
            this._lbHomeEmail.Name = "_lbHomeEmail";
            // 
            // _textHomeZip
            // 
            resources.ApplyResources(this._textHomeZip, "_textHomeZip");
            this._textHomeZip.Name = "_textHomeZip";
            this._textHomeZip.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbHomeZip
            // 
            resources.ApplyResources(this._lbHomeZip, "_lbHomeZip");
            this._lbHomeZip.Name = "_lbHomeZip";
            // 
            // _textHomeState
            // 
            resources.ApplyResources(this._textHomeState, "_textHomeState");
            this._textHomeState.Name = "_textHomeState";
            this._textHomeState.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbHomeState
            // 
            resources.ApplyResources(this._lbHomeState, "_lbHomeState");
            this._lbHomeState.Name = "_lbHomeState";
            // 
            // _pnHome2
            // 
            resources.ApplyResources(this._pnHome2, "_pnHome2");
            this._pnHome2.Name = "_pnHome2";
            homePhone2Number1.AutodialExtension = false;
            homePhone2Number1.Extension = "";
            homePhone2Number1.PhoneNumber = "";
            this._pnHome2.Number = homePhone2Number1;
            this._pnHome2.ReadOnly = false;
            this._pnHome2.NumberChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbHomeNumber2
            // 
            resources.ApplyResources(this._lbHomeNumber2, "_lbHomeNumber2");
            this._lbHomeNumber2.Name = "_lbHomeNumber2";
            // 
            // _textHomeCity
            // 
            resources.ApplyResources(this._textHomeCity, "_textHomeCity");
            this._textHomeCity.Name = "_textHomeCity";
            this._textHomeCity.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbHomeCity
            // 
            resources.ApplyResources(this._lbHomeCity, "_lbHomeCity");
            this._lbHomeCity.Name = "_lbHomeCity";
            // 
            // _textHomeCountry
            // 
            resources.ApplyResources(this._textHomeCountry, "_textHomeCountry");
            this._textHomeCountry.Name = "_textHomeCountry";
            this._textHomeCountry.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbHomeCountry
            // 
            resources.ApplyResources(this._lbHomeCountry, "_lbHomeCountry");
            this._lbHomeCountry.Name = "_lbHomeCountry";
            // 
            // _textHomeAddress
            // 
            this._textHomeAddress.AcceptsReturn = true;
            resources.ApplyResources(this._textHomeAddress, "_textHomeAddress");
            this._textHomeAddress.Name = "_textHomeAddress";
            this._textHomeAddress.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbHomeAddress
            // 
            resources.ApplyResources(this._lbHomeAddress, "_lbHomeAddress");
            this._lbHomeAddress.Name = "_lbHomeAddress";
            // 
            // _tabNotes
            // 
            this._tabNotes.Controls.Add(this._textNotes);
            resources.ApplyResources(this._tabNotes, "_tabNotes");
            this._tabNotes.Name = "_tabNotes";
            this._tabNotes.UseVisualStyleBackColor = true;
            // 
            // _textNotes
            // 
            this._textNotes.AcceptsReturn = true;
            resources.ApplyResources(this._textNotes, "_textNotes");
            this._textNotes.Name = "_textNotes";
            this._textNotes.TextChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _btOk
            // 
            resources.ApplyResources(this._btOk, "_btOk");
            this._btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btOk.Name = "_btOk";
            this._btOk.Click += new System.EventHandler(this.OnOk);
            // 
            // _btCancel
            // 
            resources.ApplyResources(this._btCancel, "_btCancel");
            this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btCancel.Name = "_btCancel";
            this._btCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // _btApply
            // 
            resources.ApplyResources(this._btApply, "_btApply");
            this._btApply.Name = "_btApply";
            this._btApply.Click += new System.EventHandler(this.OnApply);
            // 
            // _chkChange
            // 
            resources.ApplyResources(this._chkChange, "_chkChange");
            this._chkChange.Name = "_chkChange";
            this._chkChange.CheckedChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _chkDelete
            // 
            resources.ApplyResources(this._chkDelete, "_chkDelete");
            this._chkDelete.Name = "_chkDelete";
            this._chkDelete.CheckedChanged += new System.EventHandler(this.OnFieldChanged);
            // 
            // _lbAllow
            // 
            resources.ApplyResources(this._lbAllow, "_lbAllow");
            this._lbAllow.Name = "_lbAllow";
            // 
            // PropertiesDialog
            // 
            this.AcceptButton = this._btOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this._btCancel;
            this.Controls.Add(this._lbAllow);
            this.Controls.Add(this._chkDelete);
            this.Controls.Add(this._chkChange);
            this.Controls.Add(this._btApply);
            this.Controls.Add(this._btCancel);
            this.Controls.Add(this._btOk);
            this.Controls.Add(this._tabcontrol);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "PropertiesDialog";
            this._tabcontrol.ResumeLayout(false);
            this._tabGeneral.ResumeLayout(false);
            this._tabGeneral.PerformLayout();
            this._tabBusiness.ResumeLayout(false);
            this._tabBusiness.PerformLayout();
            this._tabMoreBusiness.ResumeLayout(false);
            this._tabMoreBusiness.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pbSeperator)).EndInit();
            this._tabHome.ResumeLayout(false);
            this._tabHome.PerformLayout();
            this._tabNotes.ResumeLayout(false);
            this._tabNotes.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion


		/// <summary>
		/// Registered objects save first, then the dialog's own data, then the dialog closes. If
		/// anything throws, the exception is traced and Close is skipped, because it comes after
		/// the saves.
		/// </summary>
		private void OnOk(object sender, EventArgs e)
		{
			try 
			{
				TraceTopics.Directory.note( "PropertiesDialog.OnOk dir:{} contact:{}", _strDirectoryName, _contact.EntryId );
				
				foreach( IContactProperties contactProperties in _ContactPropertiesList )
				{
					contactProperties.Save();
				}
				
				SaveData();
				Close();
			}
			catch( Exception ex )
			{
				TraceTopics.Directory.exception( ex );
			}
		}
		/// <summary>
		/// The dialog's own edits are dropped simply because SaveData is not called; only the
		/// registered objects are told to cancel.
		/// </summary>
		private void OnCancel(object sender, EventArgs e)
		{
			try 
			{
				TraceTopics.Directory.note( "PropertiesDialog.OnCancel dir:{} contact:{}", _strDirectoryName, _contact.EntryId );

				foreach( IContactProperties contactProperties in _ContactPropertiesList )
				{
					contactProperties.Cancel();
				}
				
				Close();
			}
			catch( Exception ex )
			{
				TraceTopics.Directory.exception( ex );
			}
		}
		/// <summary>
		/// Same steps as OnOk without Close, so the dialog stays open and Apply is disabled again
		/// by SaveData for stored entries.
		/// </summary>
		private void OnApply(object sender, EventArgs e)
		{
			try 
			{
				TraceTopics.Directory.note( "PropertiesDialog.OnApply dir:{} contact:{}", _strDirectoryName, _contact.EntryId );

				foreach( IContactProperties contactProperties in _ContactPropertiesList )
				{
					contactProperties.Save();
				}
				
				SaveData();
			}
			catch( Exception ex )
			{
				TraceTopics.Directory.exception( ex );
			}
		}

		/// <summary>
		/// This method flags the data as changed to indicate that the user has changed data
		/// on the dialog.  This method uses _bFillingDialog to determine if the 
		/// change should be considered at all.
		/// </summary>
		private void OnFieldChanged( object sender, EventArgs e)
		{
			// Changes made by FillDialog itself are ignored.
			if( _bFillingDialog ) 
			{
				return;
			}

			// A read-only dialog never marks data as changed, so SaveData has nothing to send.
			if( !_bReadOnly )
			{
				_bDataChanged = true;

				// For a new entry Apply stays disabled, so only OK saves it.
				if( !_bInsertingNewEntry )
				{
					_btApply.Enabled = true;
				}
			}
		}

		#region IConnManagerCallback Members

		/// <summary>
		/// Implementation of the new connection established callback from the IConnManagerCallback interface
		/// </summary>
		public void NewConn()
		{
			// All four callbacks do the same refresh. UpdateEditFields reads ConnManager.Up and
			// each dial button reads connection and service state, so any change in connection
			// state is picked up.
			UpdateEditFields();
			EnableDialButtons();
		}

		/// <summary>
		/// Implementation of the connection killed callback from the IConnManagerCallback interface.
		/// Updates the edit fields and dialbuttons to reflect how state has changed
		/// </summary>
		public void ConnKilled()
		{
			UpdateEditFields();
			EnableDialButtons();
		}

		/// <summary>
		/// Implementation of the connection lost callback from the IConnManagerCallback interface.
		/// Updates the edit fields and dialbuttons to reflect how state has changed
		/// </summary>
		public void ConnDown()
		{
			UpdateEditFields();
			EnableDialButtons();
		}

		/// <summary>
		/// Implementation of the connection established callback from the IConnManagerCallback interface.
		/// Updates the edit fields and dialbuttons to reflect how state has changed
		/// </summary>
		public void ConnUp()
		{
			
			UpdateEditFields();
			EnableDialButtons();
		}

		#endregion

		#region IContactPropertiesManager interface
		/// <summary>
		/// This method is implemented by the IContactPropertiesManager interface.  After calling this method,
		/// this class will forward the following indications: UserControl_DataModified when the user control data has been modified
		/// </summary>
		public void AddUserControl( string title, ContactPropertiesControl control )
		{
			try 
			{
				// Each call appends a new tab after those already in the tab control, with the
				// control filling the page.
				TabPage page = new TabPage( title );
				control.Dock = DockStyle.Fill;
				page.Controls.Add( control );
				_tabcontrol.TabPages.Add( page );
				// Edits in the added control reach OnFieldChanged through
				// UserControl_DataModified, so they mark the dialog as changed like its own fields
				// do.
				control.DataModified += new EventHandler( UserControl_DataModified );
			}
			catch( Exception ex )
			{
				TraceTopics.Directory.exception( ex );
			}
		}
		
		/// <summary>
		/// This method indicates to the Properties Dialog that this user control has indicated that
		/// it has modified data.
		/// </summary>
		/// <param name="sender">The sender of the indication, i.e. the ContactPropertiesControl that was added</param>
		/// <param name="e"></param>
		public void UserControl_DataModified( object sender, EventArgs e )
		{
			try 
			{
				// DataModified may be raised on another thread, and OnFieldChanged touches
				// _btApply, so the call is re-posted to the UI thread with the same sender and
				// arguments.
				if( InvokeRequired )
				{
					TraceTopics.Directory.note( "PropertiesDialog.InvokeRequired for UserControl_DataModified, calling BeginInvoke" );
					BeginInvoke( new System.EventHandler( UserControl_DataModified ), new object[] { sender, e } );
				}
				else
				{
					// Handled like an edit in the dialog's own fields: it is ignored while filling
					// or when read-only.
					OnFieldChanged( sender, e );    
				}				
			}
			catch( Exception ex )
			{
				TraceTopics.Directory.exception( ex );
			}
		}

		#endregion

	}
}
