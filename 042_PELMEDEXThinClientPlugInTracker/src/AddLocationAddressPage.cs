/*
 * Wizard page in the add-location wizard that shows an address list control, keeps it in step with
 * the wizard's business address, and hands the finished list back to the wizard. Each time the
 * page becomes active it copies the wizard's BusinessAddress into the list, or removes the
 * business entry when there is none. On Next it rebuilds the wizard's Addresses collection from
 * the list, tagging each entry with the current location's id. Any failure while activating or
 * advancing shows a warning and closes the wizard as cancelled.
 */
#region Using Directives

using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.IceLib.Tracker;
// using PELMEDEX.IceLib.Tracker.People;  // binds nothing in the tree
using PELMEDEX.Windows.Forms;

#endregion

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	public class AddLocationAddressPage : InternalWizardPage
	{
		/// <summary>
		/// Other pages use this value as their back or next target, and the constructor assigns it
		/// as this page's WizardPageID.
		/// </summary>
		public static readonly string PageId = "AddressPage";
		/// <summary>
		/// Owning wizard form: BusinessAddress and TheLocation are read from it, Addresses is
		/// written to it, and it is closed on failure.
		/// </summary>
		private AddLocationWizardForm _Wizard;
		private System.ComponentModel.IContainer components;
		private AddressListControl _AddressListControl;

		public AddLocationAddressPage(AddLocationWizardForm wizard)
		{
			TraceTopics.TrackerWizards.status("Initializing the AddLocationAddressPage page.");

			InitializeComponent();
			_Wizard = wizard;
			WizardPageID = PageId;

			WizardBackPageID = AddLocationDefaultInfoPage.PageId;
			WizardNextPageID = AddLocationInteractionAddressPage.PageId;

			// The handler runs on every activation, not just the first, so the list reflects
			// whatever BusinessAddress holds each time the page is shown.
			SetActive += new System.ComponentModel.CancelEventHandler(AddLocAddressPage_SetActive);
		}

		#region Public Methods and Properties


		public AddressListControl AddressListControl
		{
			get { return _AddressListControl; }
		}


		/// <summary>
		/// Only the list control's own Reset is invoked; the wizard's Addresses collection is left
		/// as it is.
		/// </summary>
		public void Reset()
		{
			using (TraceTopics.TrackerWizards.scope("Reset"))
			{
				TraceTopics.TrackerWizards.status("Resetting the address list control from " +
					"AddLocationAddressPage.");
				_AddressListControl.Reset();
			}
		}
		#endregion

		#region Event Handling Methods

		private void AddLocAddressPage_SetActive(object sender, System.ComponentModel.CancelEventArgs e)
		{
			using (TraceTopics.TrackerWizards.scope("AddLocAddressPage_SetActive"))
			{
				try
				{
					 // CheckBusinessAddress catches and logs its own exceptions, so a failed
					 // business address sync does not reach the catch below or close the wizard.
					 CheckBusinessAddress();

					// Next is enabled with no check on the list, so an empty address list can
					// still be advanced.
					SetWizardButtons(WizardButtons.Next | WizardButtons.Back);
				}
				catch (System.Exception exception)
				{
					TraceTopics.TrackerWizards.exception(exception);

					TraceTopics.TrackerWizards.exception(exception, "Caught an exception while " +
						"initializing the AddLocationAddressPage.  Closing AddLocation wizard now.");

					LocalizedMessageBox.Show(
						Resources.ErrorAddLocationWizardGeneral,
						Resources.ErrorCaptionTrackerError,
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Warning);

					// DialogResult is set to Cancel before Close so the wizard ends as cancelled
					// rather than completed.
					_Wizard.DialogResult = System.Windows.Forms.DialogResult.Cancel;
					_Wizard.Close();
				}
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// If the <see cref="_Wizard"/> <see cref="AddLocationWizardForm.BusinessAddress"/>
		/// contains location address information, it will create a new <see cref="Address"/>
		/// object and add that to the <see cref="AddressListControl"/>.  Otherwise, it will remove
		/// any business address information found within the <see cref="AddressListControl"/>.
		/// </summary>
		private void CheckBusinessAddress()
		{
			using (TraceTopics.TrackerWizards.scope("CheckBusinessAddress."))
			{
				try
				{
					Address address;

					if (_Wizard.BusinessAddress != null)
					{
						TraceTopics.TrackerWizards.status("The wizard's business address is not " +
							"null.  Attempting to copy it.");

						address = AddressHelpers.LocationAddressToAddress(
							_Wizard.BusinessAddress);

                        // A null result from the conversion leaves the list's existing business
                        // entry unchanged.
                        if (address != null)
                        {
                            _AddressListControl.AddBusinessAddress(address);
                        }
					}
					else
					{
						TraceTopics.TrackerWizards.status("The wizard's business address is not " +
                           "null.  Attempting to remove it from the address list control.");

						_AddressListControl.RemoveBusinessAddress();
					}
				}
				catch (System.Exception exception)
				{
					TraceTopics.TrackerWizards.exception(exception, "An error occurred while " +
						"attempting to update the business \r\n" +
						"                                                               address in the address list control with the business\r\n" +
                        "                                                               address information stored in the wizard form.");
				}
			}
		}

		#endregion

		public override void OnWizardNext(WizardPageEventArgs e)
		{
			using (TraceTopics.TrackerWizards.scope("OnWizardNext"))
			{
				try
				{
					LocationAddress locAddress;

					// Addresses is rebuilt from scratch each time, so going Next, Back, then Next
					// again with two listed addresses still leaves two entries, not four.
					_Wizard.Addresses.Clear();

					foreach (Address address in _AddressListControl.Addresses)
					{
						locAddress = new LocationAddress();

						locAddress.AddressTypeId = address.AddressType.Id;
						locAddress.City = address.City;
						locAddress.Country = address.Country;
						locAddress.IsDefault = address.IsDefault;
						locAddress.IsDefaultAddressForIndividual = address.IsDefaultForIndividual;
                        // Every copied address gets the same LocationId, read from the wizard's
                        // location at the moment Next is pressed.
                        locAddress.LocationId = _Wizard.TheLocation.LocationId;
						locAddress.State = address.State;
						locAddress.StreetAddress = address.StreetAddress;
						locAddress.Zip = address.Zip;

						_Wizard.Addresses.Add(locAddress);
					}

					// The base call runs only after all addresses have been copied; if any copy
					// throws, the page does not advance and the wizard closes.
					base.OnWizardNext(e);
				}
				catch (System.Exception exception)
				{
					TraceTopics.TrackerWizards.exception(exception, "Closing AddLocation wizard " +
						"because an exception was caught while storing the location address " +
						"information before advancing to the next page.");

					LocalizedMessageBox.Show(
						Resources.ErrorAddLocationWizardGeneral,
						Resources.ErrorCaptionTrackerError,
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Warning);

					_Wizard.DialogResult = System.Windows.Forms.DialogResult.Cancel;
					_Wizard.Close();
				}
			}
		}

		#region Component Designer Generated Code

		/// <summary>
		/// The designer's components container is disposed only when disposing is true, before the
		/// base class releases its own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddLocationAddressPage));
			this._AddressListControl = new AddressListControl();
			this.SuspendLayout();
			// 
			// Banner
			// 
			resources.ApplyResources(this.Banner, "Banner");
			// 
			// _AddressListControl
			// 
			resources.ApplyResources(this._AddressListControl, "_AddressListControl");
			this._AddressListControl.Name = "_AddressListControl";
			this.Controls.Add(this._AddressListControl);
			// 
			// AddLocationAddressPage
			// 
			this.Name = "AddLocationAddressPage";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this._AddressListControl, 0);
			this.Controls.SetChildIndex(this.Banner, 0);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

	}
}
