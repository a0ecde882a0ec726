using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using PELMEDEX.Windows.Forms;
using PELMEDEX.IceLib;
// using PELMEDEX.IceLib.DialingAndEndpoints;  // binds nothing in the tree
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Tracker;
// using PELMEDEX.IceLib.Data.Clients;  // binds nothing in the tree
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	/// <summary>
	/// Summary description for SummaryPage.
	/// </summary>
	public class AddLocationSummaryPage : InternalWizardPage
	{
		// Page UUID
		public static readonly string PageId = "SummaryPage";

		/// <summary>
		/// Both values are recomputed on each SetActive, so they always reflect the wizard state at
		/// the time the page was last shown.
		/// </summary>
		private LocationAddress _DefaultAddress;
		private LocationInteractionAddress _DefaultInteractionAddress;
		
		// The wizard this page belongs to
		private AddLocationWizardForm _Wizard;

        #region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox _SummaryTextBox;

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public AddLocationSummaryPage(AddLocationWizardForm wizard)
		{
			TraceTopics.TrackerWizards.status("Initializing the AddLocationSummaryPage page.");

			//
			// Required for Windows Form Designer support.
			//
			InitializeComponent();

			// Set our wizard member variable so we have a reference to the overall wizard form.
			_Wizard = wizard;

			// Set page UUID for wizard reference
			this.WizardPageID = PageId;

			// Set what page we go back to from this page.
			this.WizardBackPageID = AddAttributePage.PageId;
			this.WizardNextPageID = AddLocationCompletePage.PageId;

			this.SetActive += new CancelEventHandler(AddLocationSummaryPage_SetActive);
		}
		#endregion // Constructor

		#region Private methods

		#region Events
		/// <summary>
		/// Callback method for the SetActive event of this page.  Determine the default address and default interaction address.
		/// Generate the display text of select information from the wizard for this page.
		/// </summary>
		private void AddLocationSummaryPage_SetActive(object sender, System.ComponentModel.CancelEventArgs e)
		{
			using(TraceTopics.TrackerWizards.scope("AddLocationSummaryPage_SetActive"))
			{
				try
				{
					base.SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
					
					TraceTopics.TrackerWizards.status("Attempting to find the default address.");
					// The defaults must be found before GenerateDisplayText, which reads these
					// fields.
					_DefaultAddress = GetDefaultAddress();

					TraceTopics.TrackerWizards.status("Attempting to find the default interaction address.");
					_DefaultInteractionAddress = GetDefaultInteractionAddress();
					
					GenerateDisplayText();
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex, "Closing AddLocation wizard because an exception was caught while activating the AddLocationSummaryPage page.");
					PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(Resources.ErrorAddLocationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					_Wizard.DialogResult = DialogResult.Cancel;
					_Wizard.Close();
				}	
			}
		}
		#endregion
		/// <summary>
		/// Generate and output the text of all information gleaned from the wizard in the format the
		/// user will want to confirm their actions.
		/// </summary>
		private void GenerateDisplayText()
		{
			using(TraceTopics.TrackerWizards.scope("GenerateDisplayText"))
			{
				try
				{
					// If we were unable to get the location and organization objects, we have to close the wizard first.
					// If we don't, _Wizard.FinishWizard() will throw an exception when it tries to glean the information
					// from the widgets that are incomplete due to missing objects.
					if(_Wizard.Organization != null && _Wizard.Location != null)
					{
						// Do nothing.
					}
					else
					{
						TraceTopics.TrackerWizards.error("Closing AddLocation wizard because one or both of_Wizard.Organization and _Wizard.Location were null.");
						PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(Resources.ErrorAddLocationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						_Wizard.DialogResult = DialogResult.Cancel;
						_Wizard.Close();
						// Returns without touching the text box, since the wizard is already
						// closing.
						return;
					}

					StringBuilder sb = new StringBuilder();

					// Location name
					// Organization name
					TraceTopics.TrackerWizards.status("Appending general location information.  Location Name: {} Organization Name: {}", _Wizard.TheLocation.Name, _Wizard.Organization.Name);
					sb.Append(Resources.LocationName);
					sb.Append(_Wizard.TheLocation.Name);
					sb.Append(Environment.NewLine);
					sb.Append(Resources.OrganizationName);
					sb.Append(_Wizard.Organization.Name);
					sb.Append(Environment.NewLine);

					// Default Address                     
					// Default Address Type
					TraceTopics.TrackerWizards.status("Appending the default address.");
					sb.Append(Resources.DefaultAddress);
					if(_DefaultAddress != null)
					{
						sb.Append(GetDefaultAddressFormatted());
						sb.Append(Environment.NewLine);
						sb.Append(Resources.DefaultAddressType);
						sb.Append(TrackerPlugIn.AddressTypeAsString((int)_DefaultAddress.AddressTypeId));
						sb.Append(Environment.NewLine);
					}
					else
					{
						sb.Append(Resources.None);
						sb.Append(Environment.NewLine);
					}
							
					// Default interaction address                    
					// Default interaction address type
					// Default interaction subtype 
					TraceTopics.TrackerWizards.status("Appending the default interaction address.");
					sb.Append(Resources.DefaultInteractionAddress);
					if(_DefaultInteractionAddress != null)
					{
						sb.Append(_DefaultInteractionAddress.Value);
						sb.Append(Environment.NewLine);
						sb.Append(Resources.DefaultInteractionAddressType);
						sb.Append(TrackerPlugIn.InteractionAddressTypeAsString((int)_DefaultInteractionAddress.InteractionAddressTypeId));
						sb.Append(Environment.NewLine);
						sb.Append(Resources.DefaultInteractionAddressSubtype);
						sb.Append(TrackerPlugIn.InteractionAddressSubtypeAsString((int)_DefaultInteractionAddress.InteractionAddressSubtypeId));
						sb.Append(Environment.NewLine);
					}
					else
					{
						sb.Append(Resources.None);
						sb.Append(Environment.NewLine);
					}
							
					// Additional addresses
					//   Street address, city, state, zip, country [name of address type]
					sb.Append(Resources.AdditionalAddresses);
					sb.Append(Environment.NewLine);
					// Count > 1 assumes exactly one entry is the default shown above. For example,
					// with two addresses and none marked default, both are listed; with one
					// non-default address, it shows as None here and also as None under the
					// default address.
					if(_Wizard.Addresses.Count > 1 )
					{
						TraceTopics.TrackerWizards.status("Appending additional addresses.");

						foreach(LocationAddress theAddress in _Wizard.Addresses)
						{
							// Skip over the default address, we already displayed that
							if(theAddress.IsDefault != null)
							{
								if(theAddress.IsDefault == true)
								{
									continue;
								}
							}

							// Try to add it to our text
							try
							{
								sb.Append(theAddress.StreetAddress);
								sb.Append(" ");
								sb.Append(theAddress.City);
								sb.Append(" ");
								sb.Append(theAddress.State);
								sb.Append(" ");
								sb.Append(theAddress.Zip);
								sb.Append(" ");
								sb.Append(theAddress.Country);
								sb.Append(" ");
								sb.Append("  [");
								sb.Append(TrackerPlugIn.GetAddressType((int)theAddress.AddressTypeId).Name);
								sb.Append("]");
								sb.Append(Environment.NewLine);
							}
							catch(Exception ex)
							{
								TraceTopics.TrackerPlugin.exception(ex);
							}
						}
					}
					else
					{
						sb.Append(Resources.None);
						sb.Append(Environment.NewLine);	
					}

					// Additional interaction addresses
					//   Interaction address [name of interaction address type, name of interaction address subtype]
					sb.Append(Resources.AdditionalInteractionAddresses);
					sb.Append(Environment.NewLine);
					// The same Count > 1 rule as for addresses. Every entry marked default is
					// skipped here, so if several are flagged, the extras appear in neither
					// section.
					if(_Wizard.InteractionAddresses.Count > 1 )
					{
						TraceTopics.TrackerWizards.status("Appending additional interaction addresses.");

						foreach(LocationInteractionAddress theInteractionAddress in _Wizard.InteractionAddresses)
						{
							// Skip over the default addresses, we already displayed that
							if(theInteractionAddress.IsDefault != null)
							{
								if(theInteractionAddress.IsDefault == true)
								{
									continue;
								}
							}

							// Try to get the string for the ids
							try
							{
								sb.Append(theInteractionAddress.Value);
								sb.Append("  [");
								// The subtype name comes before the type name inside the brackets.
								sb.Append(TrackerPlugIn.GetInteractionAddressSubtype((int)theInteractionAddress.InteractionAddressSubtypeId).Name); 
								sb.Append(" ");
								sb.Append(TrackerPlugIn.GetInteractionAddressType((int)theInteractionAddress.InteractionAddressTypeId).Name);
								sb.Append("]");
								sb.Append(Environment.NewLine);
							}
							catch(Exception ex)
							{
								TraceTopics.TrackerPlugin.exception(ex);
							}
						}
					}
					else
					{
						sb.Append(Resources.None);
						sb.Append(Environment.NewLine);	
					}
					
					// Tracker attributes
					// Attribute type, attribute value
					if(_Wizard.Attributes.Count > 0 )
					{
						TraceTopics.TrackerWizards.status("Appending Tracker attributes.");
						sb.Append(Resources.TrackerAttributes);
						sb.Append(Environment.NewLine);

						foreach(TrackerAttribute theAttribute in _Wizard.Attributes)
						{
							// Attributes with no type id are silently left out of the summary.
							if(theAttribute.TrackerAttributeTypeId != null)
							{
								string attributeName = TrackerPlugIn.AttributeTypeNameFromId((int)theAttribute.TrackerAttributeTypeId);
								string value = theAttribute.Value;
								sb.Append(string.Format(Resources.AttributeNameSummary, attributeName, value));
								sb.Append(Environment.NewLine);
							}
						}
					}
					else
					{
                        sb.Append(Resources.None);
                        sb.Append(Environment.NewLine);
                    }
					
					string s = sb.ToString();
                    TraceTopics.TrackerWizards.status("Setting text of Summary TextBox to: {}", s);
                    _SummaryTextBox.Text = s;
				}
				catch(Exception ex)
				{
					// Unlike the activation handler, a failure while building the text leaves the
					// wizard open and shows an error message in the text box.
					TraceTopics.TrackerWizards.exception(ex, "An exception was caught while generating the summary page output text.  NOT shutting down AddLocation wizard.");
					_SummaryTextBox.Text = Resources.ErrorAddLocationWizardSummaryPage;
				}
			}
		}
		/// <summary>
		/// Determine the default address.
		/// This is based on the IsDefault property contained in each address.
		/// If multiple addresses have their IsDefault property set to true, then the first one found will be returned.
		/// </summary>
		private LocationAddress GetDefaultAddress() 
		{
			// Any exception is logged and treated as if no default address exists; the summary
			// then shows None.
			using(TraceTopics.TrackerWizards.scope("GetDefaultAddress"))
			{
				try
				{
					//First check business address
					if(_Wizard.BusinessAddress != null)
					{
						if(_Wizard.BusinessAddress.IsDefault != null)
						{
							if(_Wizard.BusinessAddress.IsDefault == true)
							{
								
								// BusinessAddress takes precedence over any flagged entry in the
								// Addresses list.
								return _Wizard.BusinessAddress;
							}
						}
					}

					//Check other addresses.
					foreach(LocationAddress theAddress in _Wizard.Addresses)
					{
						if(theAddress.IsDefault != null)
						{
							if(theAddress.IsDefault == true)
							{
								return theAddress;
							}
						}
					}
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex, "An exception was caught while trying to determine the default address.  NOT closing wizard.");
				}

				// If we couldn't find the default address, return null and let the
				// GenerateDisplayText method handle the rest.
				return null;
			}
		}

		/// <summary>
		/// Determine the default interaction address.  
		/// Order - business phone, business fax, business email, rest of the list
		/// This is based on the IsDefault property contained in each address.
		/// If multiple addresses have their IsDefault property set to true, then the first one found will be returned.
		/// </summary>
		private LocationInteractionAddress GetDefaultInteractionAddress() 
		{
			// Search order is phone, fax, e-mail, then the general list. The list can also hold
			// these same business entries, copied in by the interaction address page, so they may
			// be checked twice; the first flagged match wins either way.
			using(TraceTopics.TrackerWizards.scope("GetDefaultInteractionAddress"))
			{
				try
				{
					//First check business phone
					if(_Wizard.BusinessPhone != null)
					{
						if(_Wizard.BusinessPhone.IsDefault != null)
						{
							if(_Wizard.BusinessPhone.IsDefault == true)
							{
								return _Wizard.BusinessPhone;
							}
						}
					}

					//Then check business fax
					if(_Wizard.BusinessFax != null)
					{
						if(_Wizard.BusinessFax.IsDefault != null)
						{
							if(_Wizard.BusinessFax.IsDefault == true)
							{
								return _Wizard.BusinessFax;
							}
						}
					}
					
					//Then check business email
					if(_Wizard.BusinessEmail != null)
					{
						if(_Wizard.BusinessEmail.IsDefault != null)
						{
							if(_Wizard.BusinessEmail.IsDefault == true)
							{
								return _Wizard.BusinessEmail;
							}
						}
					}

					//Check other addresses.
					foreach(LocationInteractionAddress theInteractionAddress in _Wizard.InteractionAddresses)
					{
						if(theInteractionAddress.IsDefault != null)
						{
							if(theInteractionAddress.IsDefault == true)
							{
								return theInteractionAddress;
							}
						}
					}
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex, "An exception was caught while trying to determine the default interaction address.  NOT closing wizard.");
				}

				// If we couldn't find the default address, return null and let the
				// GenerateDisplayText method handle the rest.
				return null;
			}
		}
		/// <summary>
		/// Generate the display name of the default address.
		/// </summary>
		private string GetDefaultAddressFormatted()
		{
			// Format the default address with address first then city, state, zip, country.
			if(_DefaultAddress != null)
			{
				// Fields are joined with single spaces and no commas, so empty parts leave doubled
				// spaces, for example "12 Main St  Springfield".
				StringBuilder sb = new StringBuilder();
				sb.Append(_DefaultAddress.StreetAddress);
				sb.Append(" ");
				sb.Append(_DefaultAddress.City);
				sb.Append(" ");
				sb.Append(_DefaultAddress.State);
				sb.Append(" ");
				sb.Append(_DefaultAddress.Zip);
				sb.Append(" ");
				sb.Append(_DefaultAddress.Country);

				return sb.ToString();
			}
			
			// Only reached when no default address was found; the caller never takes this path
			// because it checks for null first.
			return string.Empty;
		}
		#endregion // Private methods

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddLocationSummaryPage));
			this._SummaryTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// Banner
			// 
			resources.ApplyResources(this.Banner, "Banner");
			// 
			// _SummaryTextBox
			// 
			resources.ApplyResources(this._SummaryTextBox, "_SummaryTextBox");
			this._SummaryTextBox.Name = "_SummaryTextBox";
			this._SummaryTextBox.ReadOnly = true;
			// 
			// AddLocationSummaryPage
			// 
			this.Controls.Add(this._SummaryTextBox);
			this.Name = "AddLocationSummaryPage";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this._SummaryTextBox, 0);
			this.Controls.SetChildIndex(this.Banner, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
