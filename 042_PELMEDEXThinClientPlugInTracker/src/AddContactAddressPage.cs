using System;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.Windows.Forms;
// using PELMEDEX.ThinClient.PluginSocket;  // binds nothing in the tree
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	/// <summary>
	/// The AddContactAddressPage class derives from the WizardPage base class.
	/// </summary>
	public partial class AddContactAddressPage : InternalWizardPage
	{
		#region Static Members

		/// <summary>
		/// Gets the PageId.
		/// </summary>
		public static readonly string PageId = "AddressPage";

		#endregion

		#region Instance Members

		/// <summary>
		/// Shared with the other wizard pages; this page reads the business details from it and
		/// writes the collected addresses back into its Addresses list.
		/// </summary>
		private AddContactWizardForm _Wizard;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddContactAddressPage"/> class.
		/// </summary>
		/// <param name="wizard">The System.Windows.Forms.Form object representing the AddContact wizard form.</param>
		public AddContactAddressPage(AddContactWizardForm wizard)
		{
			TraceTopics.TrackerWizards.status("Initializing the AddContactAddressPage page.");

			this.InitializeComponent();
            
			this._Wizard = wizard;

			// These IDs tie the page into the wizard sequence: the default info page comes before
			// it and the interaction address page after it. Renaming a PageId breaks the links on
			// neighbouring pages.
			base.WizardPageID = PageId;
			base.WizardBackPageID = AddContactDefaultInfoPage.PageId;
			base.WizardNextPageID = AddContactInteractionAddressPage.PageId;

			// SetActive fires each time the page is shown, including on return with Back, so the
			// business address is rechecked against the wizard's current value every visit.
			base.SetActive += new CancelEventHandler(this.AddContactAddressPage_SetActive);

			return;
		}

		/// <summary>
		/// Gets the address list control from the Add contact address page.
		/// </summary>
		public AddressListControl AddressListControl
		{
			get
			{
				return this._AddressListControl;
			}
		}

		/// <summary>
		/// Resets all of the controls on the page.
		/// </summary>
		public void Reset()
		{
			using (TraceTopics.TrackerWizards.scope("Reset"))
			{
				TraceTopics.TrackerWizards.status("Resetting the address list control from AddContactAddressPage.");

				this._AddressListControl.Reset();
			}

			return;
		}

		/// <summary>
		/// Handles the SetActive event of the AddContactAddressPage instance.
		/// </summary>
		/// <param name="sender">The Object that contains the object invoking this method.</param>
		/// <param name="e">The CancelEventArgs object that contains parameter information.</param>
		private void AddContactAddressPage_SetActive(object sender, CancelEventArgs e)
		{
			using (TraceTopics.TrackerWizards.scope("AddContactAddressPage_SetActive"))
			{
				try
				{
					// A failure inside CheckBusinessAddress is logged and swallowed there, so it
					// never reaches this catch and never closes the wizard.
					this.CheckBusinessAddress();

					//// Finally, make sure the buttons are enabled.
					base.SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
				}
				catch (Exception exception)
				{
					TraceTopics.TrackerWizards.exception(exception, "Caught an exception while initializing the AddContactAddressPage.  Closing AddContact wizard now.");
					LocalizedMessageBox.Show(this, Resources.ErrorAddContactWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this._Wizard.DialogResult = DialogResult.Cancel;
					this._Wizard.Close();
				}
			}

			return;
		}

		/// <summary>
		/// Checks business address.
		/// </summary>
		private void CheckBusinessAddress()
		{
			using (TraceTopics.TrackerWizards.scope("CheckBusinessAddress."))
			{
				try
				{
					// When the business address is present it is added to the list control; when
					// it is null any earlier copy is removed, so clearing it on an earlier page
					// does not leave a stale entry.
					if (this._Wizard.BusinessAddress != null)
					{
						TraceTopics.TrackerWizards.status("The wizard's business address is not null.  Attempting to copy it.");

						Address address = AddressHelpers.IndividualAddressToAddress(this._Wizard.BusinessAddress);

						// The conversion may return null, and then the list control is left as it
						// was.
						if (address != null)
						{
							this._AddressListControl.AddBusinessAddress(address);
						}
					}
					else
					{
						TraceTopics.TrackerWizards.status("The wizard's business address is null.  Attempting to remove it from the address list control.");
						this._AddressListControl.RemoveBusinessAddress();
					}
				}
				catch (Exception exception)
				{
					TraceTopics.TrackerWizards.exception(exception, "An error occurred while attempting to update the business \r\n                                                               address in the address list control with the business\r\n                                                               address information stored in the wizard form.");
				}
			}

			return;
		}

		/// <summary>
		/// Called when [wizard next].
		/// </summary>
		/// <param name="e">
		/// The <see cref="PELMEDEX.Common.UI.CustomControls.WizardTemplate.WizardPageEventArgs"/> instance containing the event data.
		/// </param>
		public override void OnWizardNext(WizardPageEventArgs e)
		{
			using (TraceTopics.TrackerWizards.scope("OnWizardNext"))
			{
				try
				{
					//// Clear the addresses list.
					this._Wizard.Addresses.Clear();

					foreach (Address addr in this._AddressListControl.Addresses)
					{
						IndividualAddress newAddress = new IndividualAddress();
						newAddress.AddressTypeId = addr.AddressType.Id;
						newAddress.City = addr.City;
						newAddress.Country = addr.Country;
						newAddress.IsDefault = addr.IsDefault;
						// Every address is tied to the wizard's current individual. Individual
						// must be set before this point, or the exception path closes the wizard.
						newAddress.IndividualId = this._Wizard.Individual.IndividualId;
						newAddress.State = addr.State;
						newAddress.StreetAddress = addr.StreetAddress;
						newAddress.Zip = addr.Zip;

						this._Wizard.Addresses.Add(newAddress);
					}

					// The base class moves to the next page only after the addresses are stored.
					// An exception here cancels and closes the whole wizard instead of staying on
					// the page.
					base.OnWizardNext(e);
				}
				catch (Exception exception)
				{
					TraceTopics.TrackerWizards.exception(exception, "Closing AddContact wizard because an exception was caught while storing the contact address information before advancing to the next page.");
					LocalizedMessageBox.Show(this, Resources.ErrorAddContactWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this._Wizard.DialogResult = DialogResult.Cancel;
					this._Wizard.Close();
				}
			}

			return;
		}

		#endregion
	}
}
