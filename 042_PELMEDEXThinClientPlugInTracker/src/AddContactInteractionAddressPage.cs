using System;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.Windows.Forms;
// using PELMEDEX.ThinClient.PluginSocket;  // binds nothing in the tree
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	/// <summary>
	/// The AddContactInteractionAddressPage class derives from the WizardPage base class.
	/// </summary>
	public partial class AddContactInteractionAddressPage : InternalWizardPage
	{
		#region Static Members

		/// <summary>
		/// Gets the PageId.
		/// </summary>
		public static readonly string PageId = "InteractionAddressPage";

		#endregion

		#region Instance Members

		/// <summary>
		/// Shared wizard form, which holds the business phone, fax and e-mail and receives the
		/// collected interaction addresses.
		/// </summary>
		private AddContactWizardForm _Wizard;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddContactInteractionAddressPage"/> class.
		/// </summary>
		/// <param name="wizard">The System.Windows.Forms.Form object representing the AddContact wizard form.</param>
		public AddContactInteractionAddressPage(AddContactWizardForm wizard)
		{
			TraceTopics.TrackerWizards.status("Initializing the AddContactInteractionAddressPage page.");

			this.InitializeComponent();
            
			this._Wizard = wizard;

			base.WizardPageID = PageId;
			base.WizardBackPageID = AddContactAddressPage.PageId;
			base.WizardNextPageID = AddAttributePage.PageId;

			base.SetActive += new CancelEventHandler(this.AddContactInteractionAddressPage_SetActive);

			return;
		}

		/// <summary>
		/// Gets the interaction address list control from the Add interaction contact address page.
		/// </summary>
		public InteractionAddressListControl InteractionAddressListControl
		{
			get
			{
				return this._InteractionAddressListControl;
			}
		}
		/// <summary>
		/// Resets all of the controls on the page.
		/// </summary>
		public void Reset()
		{
			using (TraceTopics.TrackerWizards.scope("Reset"))
			{
				TraceTopics.TrackerWizards.status("Resetting the interaction address list control from AddContactInteractionAddressPage.");

				this._InteractionAddressListControl.Reset();
			}

			return;
		}

		/// <summary>
		/// Handles the SetActive event of the AddContactInteractionAddressPage instance.
		/// </summary>
		/// <param name="sender">The Object that contains the object invoking this method.</param>
		/// <param name="e">The CancelEventArgs object that contains parameter information.</param>
		private void AddContactInteractionAddressPage_SetActive(object sender, CancelEventArgs e)
		{
			using (TraceTopics.TrackerWizards.scope("AddContactInteractionAddressPage_SetActive"))
			{
				try
				{
					//// First, make sure the address page ID is set correctly.
					base.WizardBackPageID = AddContactAddressPage.PageId;

					//// Finally, make sure the buttons are enabled.
					base.SetWizardButtons(WizardButtons.Back | WizardButtons.Next);

					//// Then initialize the list control with the business address info obtained
					//// from the wizard form.  This needs to be done after the settings have been updated.
					this.InitializeListControl();
				}
				catch (Exception exception)
				{
					TraceTopics.TrackerWizards.exception(exception);
					LocalizedMessageBox.Show(this, Resources.ErrorAddContactWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					TraceTopics.TrackerWizards.error("Closing AddContact wizard because an exception was caught while activating the AddContactInteractionAddressPage page.");
					this._Wizard.DialogResult = DialogResult.Cancel;
					this._Wizard.Close();
				}
			}

			return;
		}

		/// <summary>
		/// Initializes list control.
		/// </summary>
		private void InitializeListControl()
		{
			using (TraceTopics.TrackerWizards.scope("InitializeListControl."))
			{
				try
				{
					//// Add the business phone.
					if (this._Wizard.BusinessPhone != null)
					{
						InteractionAddress newAddress = AddressHelpers.IndividualInteractionAddressToInteractionAddress(this._Wizard.BusinessPhone);

						// The conversion may return null, and then nothing is added for that item.
						if (newAddress != null)
						{
							this._InteractionAddressListControl.AddBusinessInteractionAddress(newAddress);
						}
					}
					else
					{
						this._InteractionAddressListControl.RemoveBusinessPhone();
					}

					//// Add the business fax.
					if (this._Wizard.BusinessFax != null)
					{
						InteractionAddress newAddress = AddressHelpers.IndividualInteractionAddressToInteractionAddress(this._Wizard.BusinessFax);

						if (newAddress != null)
						{
							this._InteractionAddressListControl.AddBusinessInteractionAddress(newAddress);
						}
					}
					else
					{
						this._InteractionAddressListControl.RemoveBusinessFax();
					}

					//// Add the business email.
					if (this._Wizard.BusinessEmail != null)
					{
						InteractionAddress newAddress = AddressHelpers.IndividualInteractionAddressToInteractionAddress(this._Wizard.BusinessEmail);

						if (newAddress != null)
						{
							this._InteractionAddressListControl.AddBusinessInteractionAddress(newAddress);
						}
					}
					else
					{
						this._InteractionAddressListControl.RemoveBusinessEmail();
					}
				}
				catch (Exception exception)
				{
					TraceTopics.TrackerWizards.exception(exception, "An error occurred while attempting to update the business interaction address information in the interaction address list control with the business interaction address information stored in the wizard form.");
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
				//// Clear the interaction addresses list before adding items.
				this._Wizard.InteractionAddresses.Clear();

				try
				{
					////// First enumerate through the addresses and add them to the collection.
					foreach (InteractionAddress addr in this._InteractionAddressListControl.InteractionAddresses)
					{
						IndividualInteractionAddress newInteractionAddress = new IndividualInteractionAddress();
						newInteractionAddress.InteractionAddressTypeId = addr.InteractionAddressType.Id;
						// Both type and subtype are read from the list item, so each entry in the
						// list control must have both set or the wizard closes.
						newInteractionAddress.InteractionAddressSubtypeId = addr.InteractionAddressSubtype.Id;
						newInteractionAddress.Value = addr.Value;
						newInteractionAddress.IsDefault = addr.IsDefault;

						this._Wizard.InteractionAddresses.Add(newInteractionAddress);
					}

					// The page advances only after every interaction address has been copied to
					// the wizard.
					base.OnWizardNext(e);
				}
				catch (Exception exception)
				{
					TraceTopics.TrackerWizards.exception(exception, "Closing AddContact wizard because an exception was caught while storing the contact interaction address information before advancing to the next page.");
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
