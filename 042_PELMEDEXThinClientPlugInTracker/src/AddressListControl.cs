using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	/// <summary>
	/// Use this control to add/edit/delete addresses.
	/// </summary>
	public partial class AddressListControl : UserControl
	{
		#region Private Fields

		private Address _SelectedAddress;
		private Collection<Address> _Addresses;
		private Collection<PELMEDEX.IceLib.Tracker.AddressType> _AddressTypes;
		private ListViewItem _LastCheckedItem;
		private bool _ChangingItemCheckState;
		private bool _LoadingData;
		private bool _IsDirty;
		private long _OrigDefAddrInstanceId = -1;

		#endregion

		#region Public Events

		/// <summary>
		/// Fires when the business address has been updated (doesn't fire if the business address is added or removed.)
		/// </summary>
		public event EventHandler<AddressChangedEventArgs> BusinessAddressChanged;

		/// <summary>
		/// Fires when the business address has been added.
		/// </summary>
		public event EventHandler<AddressChangedEventArgs> BusinessAddressAdded;

		/// <summary>
		/// Fires when the business address has been removed.
		/// </summary>
		public event EventHandler<EventArgs> BusinessAddressRemoved;

		#endregion

		#region Public Constructor

		public AddressListControl()
		{
			InitializeComponent();

			// Retrieve a copy of the address types
			_AddressTypes = TrackerPlugIn.AddressTypes;

			// Set up our private data structures
			_Addresses = new Collection<Address>();

			// Hook our event handlers
			_AddressesListView.KeyDown += new KeyEventHandler(_AddressesListView_KeyDown);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets a read-only collection of addresses that the user has added/edited/deleted.
		/// </summary>
		public ReadOnlyCollection<Address> Addresses
		{
			get { return new ReadOnlyCollection<Address>(_Addresses); }
		}

		/// <summary>
		/// Gets whether or not the list of addresses has been dirtied by the user.
		/// </summary>
		public bool IsDirty
		{
			// The user changing which address is checked counts as dirty even when _IsDirty is
			// false, by comparing against the default id recorded in AddAddresses; -1 is used when
			// no loaded address was the default.
			get
			{
				if (_LastCheckedItem != null)
				{
					Address address = _LastCheckedItem.Tag as Address;

					if (address != null)
					{
						if (_OrigDefAddrInstanceId != address.InstanceId)
						{
							return true;
						}

						return _IsDirty;
					}

					return _IsDirty;
				}
				else
				{
					return _IsDirty;
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Sets the default flags of each address according to whether its item is checked
		/// in the listview.
		/// </summary>
		public void VerifyDefaultAddress()
		{
			foreach (ListViewItem item in this._AddressesListView.Items)
			{
				Address addr = item.Tag as Address;

				if (addr != null)
				{
					if (item.Checked)
					{
						// All three default flags follow the checkbox, so a host should call this
						// before reading Addresses for saving.
						addr.IsDefault = true;
						addr.IsDefaultForIndividual = true;
						addr.IsDefaultForLocation = true;
					}
					else
					{
						addr.IsDefault = false;
						addr.IsDefaultForIndividual = false;
						addr.IsDefaultForLocation = false;
					}
				}
			}
		}

		public void AddAddresses( Collection<Address> addresses )
		{
			using( TraceTopics.TrackerWizards.scope( "AddAddresses" ) )
			{
				try
				{
					foreach( Address address in addresses )
					{
						// Each address goes into _Addresses before its list item so both
						// collections keep the same order.
						TraceTopics.TrackerPlugin.note( "Adding address {} to AddressListControl", address.ToString() );
						_Addresses.Add( address );
						AddAddressItem( address );

						if( address.IsDefault )
						{
							// The last loaded address flagged default becomes the baseline IsDirty
							// compares against.
							_OrigDefAddrInstanceId = address.InstanceId;
						}
					}
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught an exception while adding addresses to the address list control." );
					LocalizedMessageBox.Show( Resources.ErrorLoadingAddressData, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				}
			}
		}

		/// <summary>
		/// Use this to add a business address to the user addresses.  It first checks to see if there is
		/// one that already exists and updates it.
		/// </summary>
		public void AddBusinessAddress( Address businessAddress )
		{
			using( TraceTopics.TrackerWizards.scope( "AddBusinessAddress" ) )
			{
				try
				{
					bool foundBusinessAddress = false;

					// See if we have a business address already
					TraceTopics.TrackerWizards.note( "Searching for the business address in the ListView." );
					foreach( ListViewItem item in _AddressesListView.Items )
					{
						Address address = item.Tag as Address;

						if( address != null && IsBusinessAddress( address ) )
						{
							TraceTopics.TrackerWizards.status("Found the business address in the ListView.  Updating the information for this address.");

							// Update the existing business address
							foundBusinessAddress = true;
							address.IsDefault = businessAddress.IsDefault;
							address.IsDefaultForIndividual = businessAddress.IsDefaultForIndividual;
							address.IsDefaultForLocation = businessAddress.IsDefaultForLocation;
							address.StreetAddress = businessAddress.StreetAddress;
							address.City = businessAddress.City;
							address.State = businessAddress.State;
							address.Zip = businessAddress.Zip;
							address.Country = businessAddress.Country;

							item.Text = address.ToString();

							break;
						}
					}

					// If not, add it
					if( !foundBusinessAddress )
					{
						TraceTopics.TrackerWizards.status("Did not find the business address in the ListView.  Adding it now.");

						// Use the supplied business address as a template and make a copy of it.
						Address address = new Address();
						address.AddressType = TrackerPlugIn.GetAddressType( businessAddress.AddressType.Id.Value );
						address.IsDefault = businessAddress.IsDefault;
						address.IsDefaultForIndividual = businessAddress.IsDefaultForIndividual;
						address.IsDefaultForLocation = businessAddress.IsDefaultForLocation;
						address.StreetAddress = businessAddress.StreetAddress;
						address.City = businessAddress.City;
						address.State = businessAddress.State;
						address.Zip = businessAddress.Zip;
						address.Country = businessAddress.Country;

						// If there are address items in the collection, make sure that we don't make the new business address the default.

						if( _LastCheckedItem != null )
						{
							Address defaultAddress = _LastCheckedItem.Tag as Address;

							if( defaultAddress != null )
							{
								TraceTopics.TrackerWizards.status("NOT making the new business address the default address.");

								// Because we're adding the business address, it doesn't set change the default address.
								address.IsDefault = false;
								address.IsDefaultForIndividual = false;
								address.IsDefaultForLocation = false;

								if( IsBusinessAddress( businessAddress ) )
								{
									OnBusinessAddressChanged( address );
								}
							}
							else
							{
								TraceTopics.TrackerWizards.status("Making the new business address the default address.");

								address.IsDefault = true;
								address.IsDefaultForIndividual = true;
								address.IsDefaultForLocation = true;
							}
						}

						// Create a ListView item for it
						ListViewItem addressListViewItem = new ListViewItem( address.ToString() );
						addressListViewItem.Tag = address;

						// Set the SubItems
						if( address.AddressType.Id.HasValue )
						{
							ListViewItem.ListViewSubItem addressTypeSubItem = new ListViewItem.ListViewSubItem( addressListViewItem, address.AddressType.Name );
							addressListViewItem.SubItems.Add( addressTypeSubItem );
						}

						// Add it to the list view
						TraceTopics.TrackerWizards.note("Adding the new business address ListViewItem to the ListView.");
						_AddressesListView.Items.Add( addressListViewItem );

						// Add the address to the collection of addresses
						TraceTopics.TrackerWizards.note("Adding the new business address to the Addresses collection.");
						_Addresses.Add( address );

						// This path builds the list item itself rather than calling
						// AddAddressItem, so BusinessAddressAdded is not raised here.
						_LoadingData = false;

						// Recheck the default address
						if( _Addresses.Count == 1 )
						{
							address.IsDefault = true;
						}

						CheckDefaultAddress();
					}
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught exception while adding or updating the business address.");
					LocalizedMessageBox.Show( Resources.ErrorAddingBusinessAddress, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				}
			}
		}

		/// <summary>
		/// Use this to remove the business address, if it exists.
		/// </summary>
		public void RemoveBusinessAddress()
		{
			using( TraceTopics.TrackerWizards.scope( "RemoveBusinessAddress" ) )
			{
				try
				{
					bool businessAddressFound = false;
					bool businessAddressDefault = false;
					ListViewItem itemToRemove = null;

					// Find the business address, if it exists
					TraceTopics.TrackerWizards.note("Searching for the business address in the ListView.");
					foreach( ListViewItem item in _AddressesListView.Items )
					{
						Address address = item.Tag as Address;

						if( address != null && IsBusinessAddress( address ) )
						{
							businessAddressFound = true;
							itemToRemove = item;
							// The default is handed on only when another address remains; with one
							// item the list becomes empty and there is nothing to pass it to.
							if( address.IsDefault && _AddressesListView.Items.Count > 1 )
							{
								businessAddressDefault = true;
							}
							break;
						}
					}

					if( businessAddressFound )
					{
						TraceTopics.TrackerWizards.status("Found the business address in the ListView.  Removing it from the ListView now.");

						_AddressesListView.Items.Remove( itemToRemove );
					}

					// Remove it from the collection, as well
					int itemIndex = 0;
					bool addressFound = false;
					foreach( Address address in _Addresses )
					{
						if( IsBusinessAddress( address ) )
						{
							addressFound = true;
							break;
						}
						itemIndex++;
					}

					if( addressFound )
					{
						TraceTopics.TrackerWizards.status("Found the business address in the collection of addresses.  Removing it from the collection now.");

						_Addresses.RemoveAt( itemIndex );
					}

					if( businessAddressDefault )
					{
						// Indexing _Addresses[0] throws if the collection is now empty; the catch
						// below then reports a removal error to the user.
						if( this._Addresses[0] != null )
						{
							this._Addresses[0].IsDefault = true;
						}

						if( this._AddressesListView.Items.Count > 0 )
						{
							Address address = this._AddressesListView.Items[0].Tag as Address;

							if( address != null )
							{
								address.IsDefault = true;
							}
						}
					}

					// Recheck the default address
					CheckDefaultAddress();
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught exception while removing the business address." );
					LocalizedMessageBox.Show( Resources.ErrorRemovingBusinessAddress, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				}
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Use this to add a new address using the address properties form.
		/// </summary>
		private void DoInsert()
		{
			using( TraceTopics.TrackerWizards.scope( "DoInsert" ) )
			{
				try
				{
					// Make sure that there are address types available to be edited.
					Collection<PELMEDEX.IceLib.Tracker.AddressType> allowableAddressTypes = GetAllowableAddressTypes( _AddressTypes );
					if( allowableAddressTypes.Count == 0 )
					{
						TraceTopics.TrackerWizards.status("There are no AddressTypes available, so we can't add a new address.  Alerting user, then aborting the address insert.");
						LocalizedMessageBox.Show( Localization.LoadString( "NO_ADDRESSES_TO_ADD_MESSAGE" ),
							Localization.LoadString( "NO_ADDRESSES_TO_ADD_CAPTION" ) );
						return;
					}

					// Go!
					AddressPropertiesForm addressPropertiesForm = new AddressPropertiesForm( allowableAddressTypes );

					// Show the form
					TraceTopics.TrackerWizards.note("Showing the AddressPropertiesForm so the user can enter the information for the address.");
					if( addressPropertiesForm.ShowDialog() == DialogResult.OK )
					{
						// Add the new address
						this._Addresses.Add( addressPropertiesForm.Address );

						// The first address is marked default only after it is added, but before
						// AddAddressItem calls CheckDefaultAddress, so its item gets checked.
						if( _Addresses.Count == 1 )
						{
							addressPropertiesForm.Address.IsDefault = true;
						}

						AddAddressItem( addressPropertiesForm.Address );

						// Set only when the dialog returns OK; cancelling the form leaves the
						// dirty state unchanged.
						this._IsDirty = true;
					}
				}
				catch( System.ComponentModel.Win32Exception w32exc )
				{
					TraceTopics.TrackerPlugin.exception( w32exc );
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerPlugin.exception( exc );
					LocalizedMessageBox.Show( Localization.LoadString( "ERROR_ADDING_ADDRESS" ),
						Localization.LoadString( "ERROR" ), MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			}
		}


		/// <summary>
		/// Use this to edit the selected address using the address properties form.
		/// </summary>
		private void DoEdit()
		{
			using( TraceTopics.TrackerWizards.scope( "DoEdit" ) )
			{
				try
				{
					if( _AddressesListView.SelectedItems.Count <= 0 )
					{
						TraceTopics.TrackerWizards.status("No address was selected.  There is nothing to edit.");
						return;
					}

					if( _SelectedAddress != null )
					{
						// Make sure that there are address types available to be edited.
						Collection<PELMEDEX.IceLib.Tracker.AddressType> allowableAddressTypes = GetAllowableAddressTypes( _AddressTypes, _SelectedAddress );
						if( allowableAddressTypes.Count == 0 )
						{
							TraceTopics.TrackerWizards.status("There are no AddressTypes available, so we can't edit this address.  Alerting user, then aborting the address edit.");
							LocalizedMessageBox.Show( Resources.ErrorNoAddressTypeAvailable, Resources.ErrorCaptionTrackerAlert );
							return;
						}

						// Remember whether the address was a business address prior to editing it.
						bool addressWasBusinessAddressPreEdit = IsBusinessAddress( _SelectedAddress );

						// Determine whether the address is a business address after the edit.
						bool addressIsBusinessAddressPostEdit = false;

						AddressPropertiesForm addressPropertiesForm = new AddressPropertiesForm(
														allowableAddressTypes, _SelectedAddress );

						// Show the form
						TraceTopics.TrackerWizards.note("Showing the AddressPropertiesForm so the user can update the information for the address.");
						if( addressPropertiesForm.ShowDialog() == DialogResult.OK )
						{
							this._IsDirty = true;

							// Update the ListViewItem
							UpdateSelectedAddressInListView();

							addressIsBusinessAddressPostEdit = IsBusinessAddress( _SelectedAddress );

							// The first clause is contained in the second, so
							// BusinessAddressChanged fires whenever the address is a business
							// address after the edit, whether it just became one or already was.
							if( ( !addressWasBusinessAddressPreEdit && addressIsBusinessAddressPostEdit != false ) || addressIsBusinessAddressPostEdit )
							{
								// The address has become the business address or an address has become the business address.
								OnBusinessAddressChanged( _SelectedAddress );
							}
							else if( addressWasBusinessAddressPreEdit && !addressIsBusinessAddressPostEdit )
							{
								// The business address is no longer the business address.
								OnBusinessAddressRemoved();
							}
						}
					}
					else
					{
						TraceTopics.TrackerWizards.status("The selected address was null, so we cannot edit it.");
					}
				}
				catch( System.ComponentModel.Win32Exception w32exc )
				{
					TraceTopics.TrackerPlugin.exception( w32exc );
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerPlugin.exception( exc );
					LocalizedMessageBox.Show( Localization.LoadString( "ERROR_EDITING_ADDRESS" ),
						Localization.LoadString( "ERROR" ), MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			}
		}


		/// <summary>
		/// Use this to delete the selected address.
		/// </summary>
		private void DoDelete()
		{
			using( TraceTopics.TrackerWizards.scope( "DoDelete" ) )
			{
				try
				{
					// Make sure something is selected.
					if( _AddressesListView.SelectedItems.Count <= 0 )
					{
						TraceTopics.TrackerWizards.status("No address was selected.  There is nothing to delete.");
						return;
					}

					// Let the user cancel the delete if this is the last one.
					if( _AddressesListView.Items.Count == 1 )
					{
						DialogResult doDelete = LocalizedMessageBox.Show( Localization.LoadString( "ADDRESS_CONFIRM_DELETE_MESSAGE" ),
							Localization.LoadString( "ADDRESS_CONFIRM_DELETE_CAPTION" ), MessageBoxButtons.YesNoCancel );
						if( doDelete == DialogResult.Cancel || doDelete == DialogResult.No )
						{
							return;
						}
					}

					Address selectedAddress = _AddressesListView.SelectedItems[0].Tag as Address;

					if( selectedAddress != null )
					{
						Address newDefaultAddress = null;

						// Determine if we're deleting the default address
						if( selectedAddress.IsDefault && _AddressesListView.Items.Count > 1 )
						{
							// We're deleting the default address, so let's just grab another one and make it
							// the default.  We have to do it at this spot because when we remove the actual
							// listView item, it changes the checkmark anyway.
							
							// Before making an extra default, make sure we don't pick the one that we're deleting
							if( _AddressesListView.SelectedItems[0].Index == 0 )
							{
								newDefaultAddress = _AddressesListView.Items[1].Tag as Address;
							}
							else
							{
								newDefaultAddress = _AddressesListView.Items[0].Tag as Address;
							}

							if( newDefaultAddress != null )
							{
								newDefaultAddress.IsDefault = true;

								// If the new default is the business address its default flag
								// changed; otherwise, if the deleted one was the business address,
								// hosts get BusinessAddressChanged before the
								// BusinessAddressRemoved below.
								if( newDefaultAddress.AddressType.Id != null && newDefaultAddress.AddressType.Id == TrackerPlugIn.BusinessAddressTypeId )
								{
									OnBusinessAddressChanged( newDefaultAddress );
								}
								else if( selectedAddress.AddressType.Id != null && selectedAddress.AddressType.Id == TrackerPlugIn.BusinessAddressTypeId )
								{
									OnBusinessAddressChanged( selectedAddress );
								}
							}
						}

						// Determine if we are deleting the business address.
						if( selectedAddress.AddressType.Id != null && selectedAddress.AddressType.Id == TrackerPlugIn.BusinessAddressTypeId )
						{
							OnBusinessAddressRemoved();
						}
					}
					
					// Delete the item
					this._Addresses.Remove( _AddressesListView.SelectedItems[0].Tag as Address );

					_AddressesListView.Items.Remove( _AddressesListView.SelectedItems[0] );

					this._IsDirty = true;

					// Make sure that the default address is checked
					if( _AddressesListView.Items.Count == 1 )
					{
						Address address = _AddressesListView.Items[0].Tag as Address;

						if( address != null )
						{
							address.IsDefault = true;
						}
					}

					CheckDefaultAddress();

					// Fix the selected item
					foreach( ListViewItem item in _AddressesListView.Items )
					{
						Address address = item.Tag as Address;

						if( address != null && address.IsDefault )
						{
							item.Selected = true;
							break;
						}
					}
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerPlugin.exception( exc );
					LocalizedMessageBox.Show( Localization.LoadString( "ERROR_DELETING_ADDRESS" ),
						Localization.LoadString( "ERROR" ), MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			}
		}


		/// <summary>
		/// Use this to get a collection of address types that can be used to add a new address.  Some address
		/// types aren't appropriate (can't have two home addresses).
		/// </summary>
		private Collection<PELMEDEX.IceLib.Tracker.AddressType> GetAllowableAddressTypes( Collection<PELMEDEX.IceLib.Tracker.AddressType> addressTypes )
		{
			using( TraceTopics.TrackerWizards.scope( "GetAllowableAddressTypes" ) )
			{
				try
				{
					Collection<PELMEDEX.IceLib.Tracker.AddressType> addressTypesCollection = new Collection<PELMEDEX.IceLib.Tracker.AddressType>();
					bool addressTypeFound;
					Address address;

					// Collect the address types that are not used by any listed address
					foreach( PELMEDEX.IceLib.Tracker.AddressType oldAddressType in addressTypes )
					{
						addressTypeFound = false;
						foreach( ListViewItem item in this._AddressesListView.Items )
						{
							address = item.Tag as Address;

							if( address != null )
							{
								if( address.AddressType.Id == oldAddressType.Id )
								{
									addressTypeFound = true;
									break;
								}
							}
						}

						// Only add it if we didn't find it
						if( !addressTypeFound )
						{
							addressTypesCollection.Add( oldAddressType );
						}
					}

					return addressTypesCollection;
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught an exception while trying to determine the available address types.  Returning an empty collection." );
					return new Collection<PELMEDEX.IceLib.Tracker.AddressType>();
				}
			}
		}


		/// <summary>
		/// Use this to get a collection of address types that can be used to edit an existing address.  The fact that
		/// the user is editing an address type should mean that we will have one available.
		/// </summary>
		private Collection<PELMEDEX.IceLib.Tracker.AddressType> GetAllowableAddressTypes( Collection<PELMEDEX.IceLib.Tracker.AddressType> addressTypes, Address allowableaddress )
		{
			using( TraceTopics.TrackerWizards.scope( "GetAllowableAddressTypes" ) )
			{
				try
				{
					Collection<PELMEDEX.IceLib.Tracker.AddressType> addressTypesCollection = new Collection<PELMEDEX.IceLib.Tracker.AddressType>();
					bool addressTypeFound;
					Address address;

					// Start with the edited address's own type, then add the types that are not used by any listed address
					addressTypesCollection.Add( allowableaddress.AddressType );
					foreach( PELMEDEX.IceLib.Tracker.AddressType oldAddressType in addressTypes )
					{
						addressTypeFound = false;
						foreach( ListViewItem item in this._AddressesListView.Items )
						{
							address = item.Tag as Address;

							if( address != null )
							{
								if( address.AddressType.Id == oldAddressType.Id )
								{
									addressTypeFound = true;
									break;
								}
							}
						}

						// Only add it if we didn't find it
						if( !addressTypeFound )
						{
							addressTypesCollection.Add( oldAddressType );
						}
					}

					return addressTypesCollection;
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught an exception while trying to determine the available address types.  Returning an empty collection." );
					return new Collection<PELMEDEX.IceLib.Tracker.AddressType>();
				}
			}
		}


		/// <summary>
		/// Use this to add a single address item to the address list view.
		/// </summary>
		private void AddAddressItem( Address address )
		{
			using( TraceTopics.TrackerWizards.scope( "AddAddressItem" ) )
			{
				if( address == null )
				{
					TraceTopics.TrackerPlugin.warning( "Not adding address, because it was null." );
					return;
				}

				try
				{
					// _LoadingData suppresses ItemChecked while the new item is added, so the
					// handler does not treat the insertion as a user choice of default.
					this._LoadingData = true;

					// Create a ListView item for it
					ListViewItem addressListViewItem = new ListViewItem( address.ToString() );
					addressListViewItem.Tag = address;

					// Set the SubItems
					if( address.AddressType.Id != null )
					{
						ListViewItem.ListViewSubItem addressTypeSubItem = new ListViewItem.ListViewSubItem( addressListViewItem, address.AddressType.Name );
						addressListViewItem.SubItems.Add( addressTypeSubItem );
					}

					// Add it to the list view
					TraceTopics.TrackerWizards.status("Adding new address to the ListView.  {}", address.ToString());
					this._AddressesListView.Items.Add( addressListViewItem );

					if( IsBusinessAddress( address ) )
					{
						OnBusinessAddressAdded( address );
					}

					// Cleared before CheckDefaultAddress so that checking the default item goes
					// through ItemChecked and updates _LastCheckedItem.
					this._LoadingData = false;

					// Recheck the default address
					CheckDefaultAddress();
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught an exception while adding an address item." );
				}
			}
		}


		/// <summary>
		/// Use this to update the details of the selected address in the ListView
		/// </summary>
		private void UpdateSelectedAddressInListView()
		{
			using( TraceTopics.TrackerWizards.scope( "UpdateSelectedAddressInListView" ) )
			{
				try
				{
					if( _AddressesListView.SelectedItems.Count > 0 )
					{
						ListViewItem selectedItem = _AddressesListView.SelectedItems[0];

						if( selectedItem != null )
						{
							Address selectedAddress = selectedItem.Tag as Address;

							if( selectedAddress != null )
							{
								selectedItem.Text = selectedAddress.ToString();

								// Address type is the second item
								ListViewItem.ListViewSubItem selectedTypeSubItem = selectedItem.SubItems[1];
								if( selectedTypeSubItem != null )
								{
									selectedTypeSubItem.Text = selectedAddress.AddressType.Name;
								}
							}
						}
					}
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught an exception while updating the selected address." );
				}
			}
		}


		private void CheckDefaultAddress()
		{
			using( TraceTopics.TrackerWizards.scope( "CheckDefaultAddress" ) )
			{
				try
				{
					// Check the first default address.
					foreach( ListViewItem item in this._AddressesListView.Items )
					{
						Address address = item.Tag as Address;

						if( address != null )
						{
							if( address.IsDefault )
							{
								item.Checked = true;
								return;
							}
						}
					}
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught an exception while trying to place a checkmark next to the default address.");
				}
			}
		}

		private bool IsBusinessAddress( Address address )
		{
			using( TraceTopics.TrackerWizards.scope( "IsBusinessAddress" ) )
			{
				try
				{
					if( address == null )
					{
						return false;
					}

					if( address.AddressType != null )
					{
						long? addressTypeId = address.AddressType.Id;

						// An address type without an Id is never treated as the business address.
						return( addressTypeId.HasValue && addressTypeId.Value == TrackerPlugIn.BusinessAddressTypeId );
					}

					return false;
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught an exception while checking to see if the address is the business address." );
					return false;
				}
			}
		}

		private void OnBusinessAddressChanged( Address address )
		{
			using( TraceTopics.TrackerWizards.scope( "OnBusinessAddressChanged" ) )
			{
				try
				{
					// The delegate is copied to a local so a handler unsubscribing between the
					// null test and the call cannot cause a null call.
					EventHandler<AddressChangedEventArgs> handler = BusinessAddressChanged;

					if( handler != null )
					{
						handler( this, new AddressChangedEventArgs( address ) );
					}
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught an exception while firing the BusinessAddressChanged event." );
				}
			}
		}

		private void OnBusinessAddressAdded( Address address )
		{
			using( TraceTopics.TrackerWizards.scope( "OnBusinessAddressAdded" ) )
			{
				try
				{
					EventHandler<AddressChangedEventArgs> handler = BusinessAddressAdded;

					if( handler != null )
					{
						handler( this, new AddressChangedEventArgs( address ) );
					}
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught an exception while firing the BusinessAddressAdded event." );
				}
			}
		}

		private void OnBusinessAddressRemoved()
		{
			using( TraceTopics.TrackerWizards.scope( "OnBusinessAddressRemoved" ) )
			{
				try
				{
					EventHandler<EventArgs> handler = BusinessAddressRemoved;

					if( handler != null )
					{
						handler( this, EventArgs.Empty );
					}
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught an exception while firing the BusinessAddressRemoved event." );
				}
			}
		}

		#endregion

		#region Internal Methods

		internal void Reset()
		{
			using( TraceTopics.TrackerWizards.scope( "Reset" ) )
			{
				try
				{
					_AddressesListView.Items.Clear();
					_Addresses.Clear();
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught an exception while resetting the AddressListControl.");
				}
				finally
				{
					// These reset in finally so a failed clear still leaves the check state ready
					// for the next load; _IsDirty and the recorded default id are not reset here.
					_LastCheckedItem = null;
					_ChangingItemCheckState = false;
					_LoadingData = false;
				}
			}
		}
		#endregion

		#region Event Handlers

		// Hit the ENTER key to edit the address...
		private void _AddressesListView_KeyDown( object sender, KeyEventArgs e )
		{
			using( TraceTopics.TrackerWizards.scope( "_AddressesListView_KeyDown" ) )
			{
				// Enter edits, Insert adds and Delete removes, giving keyboard access to the same
				// actions as the buttons.
				switch( e.KeyCode )
				{
					// Don't use a button given that there is a tab order
					case Keys.Delete:
					{
						DoDelete();
						break;
					}
					case Keys.Insert:
					{
						DoInsert();
						break;
					}
					case Keys.Return:
					{
						DoEdit();
						break;
					}
				}
			}
		}

		private void _AddButton_Click( object sender, EventArgs e )
		{
			DoInsert();
		}


		private void _EditButton_Click( object sender, EventArgs e )
		{
			DoEdit();
		}


		private void _DeleteButton_Click( object sender, EventArgs e )
		{
			DoDelete();
		}

		private void _AddressesListView_ItemChecked( object sender, ItemCheckedEventArgs e )
		{
			using( TraceTopics.TrackerWizards.scope( "_AddressesListView_ItemChecked" ) )
			{
				// Both guards stop re-entry: setting Checked on an item inside this handler, or
				// adding items in AddAddressItem, raises ItemChecked again, and without the early
				// return the default flags would flip back and forth.
				if( _ChangingItemCheckState || _LoadingData )
				{
					return;
				}

				try
				{
					// Disable the event handler
					this._ChangingItemCheckState = true;

					// Prevent the handler from being fired numerous times...
					if( _LastCheckedItem == e.Item )
					{
						e.Item.Checked = true;

						Address address = e.Item.Tag as Address;

						if( address != null )
						{
							address.IsDefault = true;

							if( address.AddressType.Id != null && address.AddressType.Id == TrackerPlugIn.BusinessAddressTypeId )
							{
								OnBusinessAddressChanged( address );
							}
						}

						this._ChangingItemCheckState = false;
						
						return;
					}

					// Check off the new default address
					Address defaultAddress = e.Item.Tag as Address;

					if( defaultAddress != null )
					{
						// Save the defaultAddress's current value
						bool IsDefaultOrig = false;
						// IsDefaultOrig is true when the flag is about to change, not the old
						// value; it limits BusinessAddressChanged to real transitions of the
						// default flag.
						if( defaultAddress.IsDefault != e.Item.Checked )
						{
							IsDefaultOrig = true;
						}

						// Set the defaultAddress's current value
						defaultAddress.IsDefault = (e.Item.Checked ? true : false);

						// Only report that the value has changed if it changed
						if( IsDefaultOrig )
						{
							if( defaultAddress.AddressType.Id != null && defaultAddress.AddressType.Id == TrackerPlugIn.BusinessAddressTypeId )
							{
								OnBusinessAddressChanged( defaultAddress );
							}
						}
					}

					// Uncheck the previous default address (setting the new one as the last one checked)
					if( _LastCheckedItem != null && _LastCheckedItem != e.Item )
					{
						Address oldDefaultAddress = _LastCheckedItem.Tag as Address;

						if( oldDefaultAddress != null )
						{
							// Set the old default address's value
							if( defaultAddress != null && defaultAddress.IsDefault )
							{
								oldDefaultAddress.IsDefault = false;
							}
							else
							{
								oldDefaultAddress.IsDefault = true;
							}
						}

						// Unchecking the old item raises ItemChecked again, but
						// _ChangingItemCheckState is still true here, so that nested event returns
						// at once.
						_LastCheckedItem.Checked = false;

						if( oldDefaultAddress.AddressType.Id != null && oldDefaultAddress.AddressType.Id == TrackerPlugIn.BusinessAddressTypeId )
						{
							OnBusinessAddressChanged( oldDefaultAddress );
						}
					}

					// The flag is cleared only on the normal path; if an exception escapes before
					// this point, _ChangingItemCheckState stays true and later check changes are
					// ignored until Reset clears it.
					_LastCheckedItem = e.Item;
					_ChangingItemCheckState = false;
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught an exception while updating the checked item (default address)." );
				}
			}
		}


		private void _AddressesListView_SelectedIndexChanged( object sender, EventArgs e )
		{
			using( TraceTopics.TrackerWizards.scope( "_AddressesListView_SelectedIndexChanged" ) )
			{
				try
				{
					// With no selection _SelectedAddress keeps its last value; DoEdit checks
					// SelectedItems first so the stale value is not edited.
					if( _AddressesListView.SelectedItems.Count > 0 )
					{
						ListViewItem item = _AddressesListView.SelectedItems[0];
						_SelectedAddress = item.Tag as Address;
						_EditButton.Enabled = true;
						_DeleteButton.Enabled = true;
					}
					else
					{
						_EditButton.Enabled = false;
						_DeleteButton.Enabled = false;
					}
				}
				catch( Exception exc )
				{
					TraceTopics.TrackerWizards.exception( exc, "Caught an exception while processing a selected index change event.");
				}
			}
		}

		#endregion
	}
}
