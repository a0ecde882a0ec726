/*
 * Builds the read-only text summary of the contact being added from the data the wizard form
 * holds. Each time the page is shown, the SetActive handler enables Back and Next, picks a default
 * postal address and a default interaction address into two fields, and then GenerateDisplayText
 * writes the summary into the text box. GenerateDisplayText and GetDefaultAddressFormatted both
 * read those fields, so the default lookups must run first. An exception during activation cancels
 * and closes the wizard. An exception while building the text only replaces the summary with an
 * error message, and an exception in a default lookup only makes it return null.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using PELMEDEX.Windows.Forms;
// using PELMEDEX.ThinClient.PluginSocket;  // binds nothing in the tree
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	/// <summary>
	/// The AddContactSummaryPage class derives from the WizardPage base class.
	/// </summary>
	public partial class AddContactSummaryPage : PELMEDEX.Common.UI.CustomControls.WizardTemplate.InternalWizardPage
	{
		#region Static Members

		/// <summary>
		/// Gets the PageId.
		/// </summary>
		public static readonly string PageId = "SummaryPage";

		#endregion

		#region Instance members

		/// <summary>
		/// The shared wizard form: every value in the summary (individual, organization, business
		/// entries, address lists, attributes) is read from it, and it is closed on a fatal error.
		/// </summary>
		private AddContactWizardForm _Wizard;
		/// <summary>
		/// Recomputed on every activation; null means no address is flagged as default. Read by
		/// GenerateDisplayText and GetDefaultAddressFormatted.
		/// </summary>
		private IndividualAddress _DefaultAddress = null;
		/// <summary>
		/// Recomputed on every activation; null means no interaction address is flagged as default.
		/// </summary>
		private IndividualInteractionAddress _DefaultInteractionAddress = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddContactSummaryPage"/> class.
		/// </summary>
		/// <param name="wizard">The System.Windows.Forms.Form object representing the AddContact wizard form.</param>
		public AddContactSummaryPage(AddContactWizardForm wizard)
		{
			TraceTopics.TrackerWizards.status("Initializing the AddContactSummaryPage page.");

			this.InitializeComponent();
            
			this._Wizard = wizard;

			// Places the summary between the attribute page and the completion page in the
			// wizard's page chain.
			base.WizardPageID = PageId;
			base.WizardBackPageID = AddAttributePage.PageId;
			base.WizardNextPageID = AddContactCompletePage.PageId;

			// The summary is rebuilt on every activation rather than once, so going Back, editing
			// an earlier page and returning shows the current data.
			base.SetActive += new CancelEventHandler(this.AddContactSummaryPage_SetActive);

			return;
		}

		/// <summary>
		/// Handles the SetActive event of the AddContactSummaryPage instance.
		/// </summary>
		/// <param name="sender">The Object that contains the object invoking this method.</param>
		/// <param name="e">The CancelEventArgs object that contains parameter information.</param>
		private void AddContactSummaryPage_SetActive(object sender, CancelEventArgs e)
		{
			using (TraceTopics.TrackerWizards.scope("AddContactSummaryPage_SetActive"))
			{
				try
				{
					//// Always enable the buttons.
					base.SetWizardButtons(WizardButtons.Back | WizardButtons.Next);

					//// Attempt to determine the defaults.
					TraceTopics.TrackerWizards.status("Attempting to find the default address.");
					// These two lookups must come before GenerateDisplayText, which chooses
					// between the formatted default and None from these fields.
					_DefaultAddress = this.GetDefaultAddress();
					TraceTopics.TrackerWizards.status("Attempting to find the default interaction address.");
					_DefaultInteractionAddress = this.GetDefaultInteractionAddress();

					//// Finally generate the display output text.
					this.GenerateDisplayText();
				}
				catch (Exception exception)
				{
					// Any exception that reaches here ends the wizard with DialogResult.Cancel
					// after a warning box.
					TraceTopics.TrackerWizards.exception(exception, "Closing AddContact wizard because an exception was caught while activating the AddContactSummaryPage page.");
					LocalizedMessageBox.Show(this, Resources.ErrorAddContactWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this._Wizard.DialogResult = DialogResult.Cancel;
					this._Wizard.Close();
				}
			}

			return;
		}

		/// <summary>
		/// Generates the display text.
		/// </summary>
		private void GenerateDisplayText()
		{
			using (TraceTopics.TrackerWizards.scope("GenerateDisplayText"))
			{
				try
				{
					// The summary is assembled line by line as one string. Each section is a
					// resource label followed by its value or Resources.None, ended with
					// Environment.NewLine.
					StringBuilder summaryBuilder = new StringBuilder();

					//// Append the contact name.
					TraceTopics.TrackerWizards.status("Appending general contact information.  Name:  {} {}", _Wizard.Individual.FirstName, _Wizard.Individual.LastName);
					summaryBuilder.Append(Resources.ContactName);
					summaryBuilder.Append(this._Wizard.Individual.FirstName);
					// The last name is added with its separating space only when it has text. For
					// example, first name "Ann" with an empty last name gives "Ann" with no
					// trailing space.
					if (false == String.IsNullOrEmpty(_Wizard.Individual.LastName))
					{
						summaryBuilder.Append(" ");
						summaryBuilder.Append(this._Wizard.Individual.LastName);
					}
					summaryBuilder.Append(Environment.NewLine);

					//// Append the organization name.
					summaryBuilder.Append(Resources.OrganizationName);
					summaryBuilder.Append(this._Wizard.Organization.Name);
					summaryBuilder.Append(Environment.NewLine);

					//// The the individual type.
					summaryBuilder.Append(Resources.IndividualType);

					// IndividualTypeId is nullable; when it has no value the type line reads
					// Resources.Unknown instead of a looked-up name.
					if (_Wizard.Individual.IndividualTypeId != null)
					{
						summaryBuilder.Append(TrackerPlugIn.IndividualTypeAsString(_Wizard.Individual.IndividualTypeId.Value));
						summaryBuilder.Append(Environment.NewLine);
					}
					else
					{
						summaryBuilder.Append(Resources.Unknown);
						summaryBuilder.Append(Environment.NewLine);
					}

					//// If there is a department, display it.
					if (false == String.IsNullOrEmpty(_Wizard.Individual.Department))
					{
						summaryBuilder.Append(Resources.Department);
						summaryBuilder.Append(_Wizard.Individual.Department);
						summaryBuilder.Append(Environment.NewLine);
					}

					//// If there is a job title, display it.
					if (false == String.IsNullOrEmpty(_Wizard.Individual.JobTitle))
					{
						summaryBuilder.Append(Resources.JobTitle);
						summaryBuilder.Append(_Wizard.Individual.JobTitle);
						summaryBuilder.Append(Environment.NewLine); 
					}

					//// If there is an assistant's name, display it.
					if (false == String.IsNullOrEmpty(_Wizard.Individual.AssistantName))
					{
						summaryBuilder.Append(Resources.Assistant);
						summaryBuilder.Append(_Wizard.Individual.AssistantName);
						summaryBuilder.Append(Environment.NewLine); 
					}

					TraceTopics.TrackerWizards.status("Appending the default address.");
					summaryBuilder.Append(Resources.DefaultAddress);

					//// Determine the default address.
					if (null != _DefaultAddress)
					{
						//// Append the default address information.
						summaryBuilder.Append(this.GetDefaultAddressFormatted());
						summaryBuilder.Append(Environment.NewLine);
						summaryBuilder.Append(Resources.DefaultAddressType);
						// This reads AddressTypeId.Value directly. A missing type id throws, and
						// the outer catch then replaces the whole summary with the error text.
						summaryBuilder.Append(TrackerPlugIn.AddressTypeAsString(this._DefaultAddress.AddressTypeId.Value));
						summaryBuilder.Append(Environment.NewLine);
					}
					else
					{
						summaryBuilder.Append(Resources.None);
						summaryBuilder.Append(Environment.NewLine);
					}

					TraceTopics.TrackerWizards.status("Appending the default interaction address.");
					summaryBuilder.Append(Resources.DefaultInteractionAddress);

					//// Determine the default interaction address.
					if (null != _DefaultInteractionAddress)
					{
						summaryBuilder.Append(_DefaultInteractionAddress.Value);
						summaryBuilder.Append(Environment.NewLine);
						
						summaryBuilder.Append(Resources.DefaultInteractionAddressType);
						// The type and subtype ids are read with .Value, so a missing id here also
						// falls to the outer catch.
						summaryBuilder.Append(TrackerPlugIn.InteractionAddressTypeAsString(this._DefaultInteractionAddress.InteractionAddressTypeId.Value));
						summaryBuilder.Append(Environment.NewLine);
						
						summaryBuilder.Append(Resources.DefaultInteractionAddressSubtype);
						summaryBuilder.Append(TrackerPlugIn.InteractionAddressSubtypeAsString(this._DefaultInteractionAddress.InteractionAddressSubtypeId.Value));
						summaryBuilder.Append(Environment.NewLine); 
					}
					else
					{
						summaryBuilder.Append(Resources.None);
						summaryBuilder.Append(Environment.NewLine);
					}

					// Additional addresses are listed only when the wizard holds more than one
					// address. With zero or one, the section reads None.
					summaryBuilder.Append(Resources.AdditionalAddresses);
					summaryBuilder.Append(Environment.NewLine);

					//// Add all of the other addresses.
					if (this._Wizard.Addresses.Count > 1)
					{
						TraceTopics.TrackerWizards.status("Appending additional addresses.");

						foreach (IndividualAddress addr in this._Wizard.Addresses)
						{
							//// Add non-default addresses here.
							if (addr.IsDefault != null)
							{
								if (addr.IsDefault.Value == true)
								{
									// Entries flagged as default are skipped because the default
									// section above already shows them. A null IsDefault counts as
									// not default.
									continue;
								}
							}

							// A per-entry try keeps one bad address from spoiling the summary. On
							// failure the error goes to the TrackerPlugin topic, and the loop
							// moves to the next entry. Any parts of that entry appended before the
							// failure stay in the text.
							try
							{
								//// Address information.
								summaryBuilder.Append(addr.StreetAddress);
								summaryBuilder.Append(" ");
								summaryBuilder.Append(addr.City);
								summaryBuilder.Append(" ");
								summaryBuilder.Append(addr.State);
								summaryBuilder.Append(" ");
								summaryBuilder.Append(addr.Zip);
								summaryBuilder.Append(" ");
								summaryBuilder.Append(addr.Country);

								//// Address type information.
								summaryBuilder.Append(" ");
								// Together with the preceding space this gives three spaces before
								// the bracket. For example, "1 Main St Springfield IL 62701 USA
								// [TypeName]".
								summaryBuilder.Append("  [");
								summaryBuilder.Append(TrackerPlugIn.GetAddressType(addr.AddressTypeId.Value).Name);
								summaryBuilder.Append("]");

								summaryBuilder.Append(Environment.NewLine);
							}
							catch (Exception ex)
							{
								TraceTopics.TrackerPlugin.exception(ex);
								continue;
							}
						}
					}
					else
					{
						summaryBuilder.Append(Resources.None);
						summaryBuilder.Append(Environment.NewLine);
					}

					summaryBuilder.Append(Resources.AdditionalInteractionAddresses);
					summaryBuilder.Append(Environment.NewLine);

					//// Add all of the other addresses.
					if (this._Wizard.InteractionAddresses.Count > 1)
					{
						TraceTopics.TrackerWizards.status("Appending additional interaction addresses.");
						
						// Same rules as the postal list: listed only when there are more than one,
						// and entries flagged default are skipped.
						foreach (IndividualInteractionAddress interactAddr in this._Wizard.InteractionAddresses)
						{
							//// Add non-default addresses here.
							if (interactAddr.IsDefault != null)
							{
								if (interactAddr.IsDefault.Value == true)
								{
									continue;
								}
							}

							try
							{
								//// Address information.
								summaryBuilder.Append(interactAddr.Value);

								//// Address type information.
								summaryBuilder.Append("  [");
								// Each line reads "value  [SubtypeName TypeName]", with the
								// subtype first.
								summaryBuilder.Append(TrackerPlugIn.GetInteractionAddressSubtype(interactAddr.InteractionAddressSubtypeId.Value).Name);
								summaryBuilder.Append(" ");
								summaryBuilder.Append(TrackerPlugIn.GetInteractionAddressType(interactAddr.InteractionAddressTypeId.Value).Name);
								summaryBuilder.Append("]");

								summaryBuilder.Append(Environment.NewLine);
							}
							catch (Exception ex)
							{
								TraceTopics.TrackerPlugin.exception(ex);
								// A failing interaction entry is logged and skipped, and the
								// remaining entries are still listed.
								continue;
							}
						}
					}
					else
					{
						summaryBuilder.Append(Resources.None);
						summaryBuilder.Append(Environment.NewLine);
					}

					//// Add the summary for the custom attributes.
					if (this._Wizard.Attributes.Count > 0)
					{
						TraceTopics.TrackerWizards.status("Appending Tracker attributes.");

						summaryBuilder.Append(Resources.TrackerAttributes);
						summaryBuilder.Append(Environment.NewLine);

						// Attributes whose TrackerAttributeTypeId is null are skipped without any
						// trace.
						foreach (TrackerAttribute attr in this._Wizard.Attributes)
						{
							if (attr.TrackerAttributeTypeId != null)
							{
								string attrName = TrackerPlugIn.AttributeTypeNameFromId(attr.TrackerAttributeTypeId.Value);
								string attrValue = attr.Value;

								// Resources.AttributeNameSummary is used as a format string, with
								// the type name as {0} and the value as {1}.
								summaryBuilder.Append(String.Format(Resources.AttributeNameSummary, attrName, attrValue));
								summaryBuilder.Append(Environment.NewLine);
							}
						}
					}
					else
					{
						summaryBuilder.Append(Resources.None);
						summaryBuilder.Append(Environment.NewLine);
					}

					string summaryOutput = summaryBuilder.ToString();
					// The text box is set only after the whole string is built, so a failure part
					// way through never leaves a half summary in it.
					TraceTopics.TrackerWizards.status("Setting text of Summary TextBox to: {}", summaryOutput);
					this._SummaryTextBox.Text = summaryOutput; 
				}
				catch (Exception exception)
				{
					TraceTopics.TrackerWizards.exception(exception, "An exception was caught while generating the summary page output text.");

					//// Something wrong has happened, so just show the "General error" message.
					this._SummaryTextBox.Text = Resources.ErrorAddContactWizardSummaryPage;
				}
			}

			return;
		}

		/// <summary>
		/// Gets the default address.
		/// </summary>
		/// <returns></returns>
		private IndividualAddress GetDefaultAddress()
		{
			// Looks first at the wizard's separate business address and returns it if IsDefault is
			// true. Otherwise it returns the first address in Addresses whose IsDefault is true. A
			// null IsDefault is treated as false. It returns null when nothing qualifies or an
			// exception is caught.
			using (TraceTopics.TrackerWizards.scope("GetDefaultAddress"))
			{
				try
				{
					//// check the business address first.
					if (this._Wizard.BusinessAddress != null)
					{
						if (this._Wizard.BusinessAddress.IsDefault != null)
						{
							if (this._Wizard.BusinessAddress.IsDefault.Value == true)
							{
								return this._Wizard.BusinessAddress;
							}
						}
					}

					//// Check for a "normal" address as default.
					foreach (IndividualAddress addr in this._Wizard.Addresses)
					{
						if (addr.IsDefault != null)
						{
							if (addr.IsDefault.Value == true)
							{
								return addr;
							}
						}
					}
				}
				catch (Exception exception)
				{
					TraceTopics.TrackerWizards.exception(exception, "An exception was caught while trying to determine the default address.  NOT closing wizard.");
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the default interaction address.
		/// </summary>
		/// <returns></returns>
		private IndividualInteractionAddress GetDefaultInteractionAddress()
		{
			// Checks in fixed order: business phone, then business fax, then business email, then
			// the first entry in InteractionAddresses flagged default. The first match wins, so if
			// several are flagged, the earlier one is shown as the default.
			using (TraceTopics.TrackerWizards.scope("GetDefaultInteractionAddress"))
			{
				try
				{
					//// check the business phone first.
					if (this._Wizard.BusinessPhone != null)
					{
						if (this._Wizard.BusinessPhone.IsDefault != null)
						{
							if (this._Wizard.BusinessPhone.IsDefault.Value == true)
							{
								return this._Wizard.BusinessPhone;
							}
						}
					}

					//// then check the fax.
					if (this._Wizard.BusinessFax != null)
					{
						if (this._Wizard.BusinessFax.IsDefault != null)
						{
							if (this._Wizard.BusinessFax.IsDefault.Value == true)
							{
								return this._Wizard.BusinessFax;
							}
						}
					}

					//// then check the email.
					if (this._Wizard.BusinessEmail != null)
					{
						if (this._Wizard.BusinessEmail.IsDefault != null)
						{
							if (this._Wizard.BusinessEmail.IsDefault.Value == true)
							{
								return this._Wizard.BusinessEmail;
							}
						}
					}

					//// Check for a "normal" address as default.
					foreach (IndividualInteractionAddress ia in this._Wizard.InteractionAddresses)
					{
						if (ia.IsDefault != null)
						{
							if (ia.IsDefault.Value == true)
							{
								return ia;
							}
						}
					}
				}
				catch (Exception exception)
				{
					// The exception is logged and the method falls through to return null, so the
					// summary shows None for this section.
					TraceTopics.TrackerWizards.exception(exception, "An exception was caught while trying to determine the default interaction address.  NOT closing wizard.");
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the default address formatted.
		/// </summary>
		/// <returns></returns>
		private string GetDefaultAddressFormatted()
		{
			// Joins street, city, state, zip and country with single spaces, in that order. It
			// returns an empty string when no default address was found, and its result depends on
			// _DefaultAddress having been set by the SetActive handler first.
			if (this._DefaultAddress != null)
			{
				StringBuilder defaultAddress = new StringBuilder();
				defaultAddress.Append(_DefaultAddress.StreetAddress);
				defaultAddress.Append(" ");
				defaultAddress.Append(_DefaultAddress.City);
				defaultAddress.Append(" ");
				defaultAddress.Append(_DefaultAddress.State);
				defaultAddress.Append(" ");
				defaultAddress.Append(_DefaultAddress.Zip);
				defaultAddress.Append(" ");
				defaultAddress.Append(_DefaultAddress.Country);

				return defaultAddress.ToString();
			}

			return String.Empty;
		}

		#endregion
	}
}
