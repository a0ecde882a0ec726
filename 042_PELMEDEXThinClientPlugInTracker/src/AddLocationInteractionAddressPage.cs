using System;
using System.ComponentModel;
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
	/// Summary description for AddLocationInteractionAddressPage.
	/// </summary>
	public class AddLocationInteractionAddressPage : InternalWizardPage
	{
		// Page UUID
		public static readonly string PageId = "InteractionAddressPage";
		
		// The wizard this page belongs to
		private AddLocationWizardForm _Wizard;

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
		private InteractionAddressListControl _InteractionAddressListControl;

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only disposes the designer container when called from Dispose(); on the finalizer
			// path managed components are left alone, and the base class still runs either way.
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public AddLocationInteractionAddressPage(AddLocationWizardForm wizard)
		{
			TraceTopics.TrackerWizards.status("Initializing the AddLocationInteractionAddressPage page.");
			
			//
			// Required for Windows Form Designer support.
			//
			InitializeComponent();

			// Set our wizard member variable so we have a reference to the overall wizard form.
			_Wizard = wizard;

			// Set page UUID for wizard reference
			this.WizardPageID = PageId;

			// Set what page we go back to from this page and also advance to from this page.
			this.WizardBackPageID = AddLocationAddressPage.PageId;
			this.WizardNextPageID = AddAttributePage.PageId;

			// SetActive fires each time the wizard shows this page, not only once, so the list
			// control is re-synced from the wizard on every visit, including returns via Back.
			this.SetActive += new CancelEventHandler(AddLocationInteractionAddressPage_SetActive);
		}
		#endregion

		#region Public Properties
		public InteractionAddressListControl InteractionAddressListControl
		{
			get { return _InteractionAddressListControl; }
		}
		#endregion
		#region Public Methods

		/// <summary>
		/// Reset the user control to its beginning state.  If there are pre-existing interaction addresses in
		/// our internal collection then they will be reloaded. 
		/// </summary>
		public void Reset() 
		{
			using(TraceTopics.TrackerWizards.scope("Reset"))
			{
				TraceTopics.TrackerWizards.status("Resetting the interaction address list control from AddLocationInteractionAddressPage.");
				// Clears the list control back to its starting state; addresses already stored on
				// the wizard are only re-added on the next SetActive.
				_InteractionAddressListControl.Reset();
			}
		}

		#endregion // Public methods

		#region Private methods

		/// <summary>
		/// Handle the SetActive event.  Whenever this page is called into the wizard, update the wizard buttons and initialize
		/// the AddressListControl with information from any addresses we might have.
		/// </summary>
		private void AddLocationInteractionAddressPage_SetActive(object sender, System.ComponentModel.CancelEventArgs e)
		{
			using(TraceTopics.TrackerWizards.scope("AddLocationInteractionAddressPage_SetActive"))
			{
				// Any failure while activating cancels and closes the whole wizard rather than
				// leaving the page half initialized.
				try
				{
					// Set back page id explicitly in case something changed in the wizard that caused us to not have a back page whenwe were loaded.
					this.WizardBackPageID = AddLocationAddressPage.PageId;
					// Set wizard buttons.
					base.SetWizardButtons(WizardButtons.Back | WizardButtons.Next);

					// If we have already been created, make sure the AddressListControl has any addresses we have so far in its list.
					InitializeListControl();
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex);
					PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(Resources.ErrorAddLocationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					TraceTopics.TrackerWizards.error("Closing AddLocation wizard because an exception was caught while activating the AddLocationInteractionAddressPage page.");
					// DialogResult is set before Close so the caller sees Cancel and not whatever
					// result the form last held.
					_Wizard.DialogResult = DialogResult.Cancel;
					_Wizard.Close();
				}
			}
		}

		/// <summary>
		/// Add any interaction addresses we have so far to our internal list control.
		/// </summary>
		private void InitializeListControl()
		{
			// Syncs only the three business slots: each present value is added, each absent one is
			// removed, so the control drops a phone, fax or e-mail that the wizard no longer
			// holds.
			using(TraceTopics.TrackerWizards.scope("InitializeListControl."))
			{
				//Business interaction address - business phone, business fax, business email
				try
				{
					//Business phone - if they exist.  If add empty, if not present, then remove the current one.
					if(_Wizard.BusinessPhone != null)
					{
						// Convert location interaction address to interaction address
						InteractionAddress theBusinessPhone = AddressHelpers.LocationInteractionAddressToInteractionAddress(_Wizard.BusinessPhone);

						// The conversion can yield null; in that case nothing is added, and the
						// entry already in the control is left in place rather than removed.
						if(theBusinessPhone != null)
						{
							_InteractionAddressListControl.AddBusinessInteractionAddress(theBusinessPhone);
						}										
					}
					else
					{
						_InteractionAddressListControl.RemoveBusinessPhone();
					}

					//Business fax - if they exist.  If add empty, if not present, then remove the current one.
					if(_Wizard.BusinessFax != null)
					{
						// Convert location interaction address to interaction address
						InteractionAddress theBusinessFax = AddressHelpers.LocationInteractionAddressToInteractionAddress(_Wizard.BusinessFax);

						// Add it to the control
						if(theBusinessFax != null)
						{
							_InteractionAddressListControl.AddBusinessInteractionAddress(theBusinessFax);
						}										
					}
					else
					{
						_InteractionAddressListControl.RemoveBusinessFax();
					}
						
					//Business email - if they exist.  If add empty, if not present, then remove the current one.
					if(_Wizard.BusinessEmail != null)
					{
						// Convert location interaction address to interaction address
						InteractionAddress theBusinessEmail = AddressHelpers.LocationInteractionAddressToInteractionAddress(_Wizard.BusinessEmail);

						// Add it to the control
						if(theBusinessEmail != null)
						{
							_InteractionAddressListControl.AddBusinessInteractionAddress(theBusinessEmail);
						}										
					}
					else
					{
						_InteractionAddressListControl.RemoveBusinessEmail();
					}
				}
				catch(Exception ex)
				{
					// Errors here are logged but not rethrown, so the page still shows with
					// whatever the control held before the failure.
					TraceTopics.TrackerWizards.exception(ex, "An error occurred while attempting to update the business interaction address information in the interaction address list control with the business interaction address information stored in the wizard form.");
				}
			}
		}

		public override void OnWizardNext(WizardPageEventArgs e)
		{
			using(TraceTopics.TrackerWizards.scope("OnWizardNext"))
			{
				// Retrieve any addresses from the AddressListControl and store them in the wizard.
				_Wizard.InteractionAddresses.Clear();
				try
				{
					// Every entry in the control is copied, business phone, fax and e-mail
					// included, so the summary page sees them in this collection as well as in the
					// dedicated wizard properties.
					foreach(InteractionAddress theInteractionAddress in _InteractionAddressListControl.InteractionAddresses)
					{
						//Get location interaction address
						LocationInteractionAddress theLocationInteractionAddress = new PELMEDEX.IceLib.Tracker.LocationInteractionAddress();
						
						theLocationInteractionAddress.InteractionAddressTypeId = theInteractionAddress.InteractionAddressType.Id;
						// Reads the type and subtype objects without null checks; an entry missing
						// either one throws and closes the wizard through the catch below.
						theLocationInteractionAddress.InteractionAddressSubtypeId = theInteractionAddress.InteractionAddressSubtype.Id;
						theLocationInteractionAddress.Value = theInteractionAddress.Value;
						theLocationInteractionAddress.IsDefault = theInteractionAddress.IsDefault;
						theLocationInteractionAddress.IsDefaultAddressForIndividual = theInteractionAddress.IsDefaultInteractionAddressForIndividual;

						// Add it to the wizards collection
						_Wizard.InteractionAddresses.Add(theLocationInteractionAddress);
					}

					// The user wants to advance to the next page, so do it.
					base.OnWizardNext(e);
				}
				catch(Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex, "Closing AddLocation wizard because an exception was caught while storing the location interaction address information before advancing to the next page.");
					PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(Resources.ErrorAddLocationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					_Wizard.DialogResult = DialogResult.Cancel;
					_Wizard.Close();
				}
			}
		}
		#endregion // Private methods

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddLocationInteractionAddressPage));
			this._InteractionAddressListControl = new InteractionAddressListControl();
			this.SuspendLayout();
			// 
			// Banner
			// 
			resources.ApplyResources(this.Banner, "Banner");
			// 
			// _InteractionAddressListControl
			// 
			resources.ApplyResources(this._InteractionAddressListControl, "_InteractionAddressListControl");
			this._InteractionAddressListControl.Name = "_InteractionAddressListControl";
			// 
			// AddLocationInteractionAddressPage
			// 
			this.Controls.Add(this._InteractionAddressListControl);
			this.Name = "AddLocationInteractionAddressPage";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this.Banner, 0);
			this.Controls.SetChildIndex(this._InteractionAddressListControl, 0);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
