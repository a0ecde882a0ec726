/*
 * Builds the transfer menu shown for one contact during an interaction. It starts with a status
 * banner for the contact, then the default transfer, voicemail, park and consult actions. Two
 * auto-hide submenus follow, each with eight destination-specific transfer or consult actions.
 * Finally the contact, then the interaction and queue name, are bound to the action collection.
 */
using System.Windows.Forms;

using PELMEDEX.IceLib.Directories;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Interactions;
using Localization=PELMEDEX.ThinClient.Directory.Localization;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// TransferMenu constructs the transfer specific actions to perform
	/// </summary>
	internal class TransferMenu : DirectoryMenuBase
	{
		public TransferMenu(IContainedDirectoryControl ContainedDirectoryControl, ContactEntry contact, Interaction intc, string scopedQueueName) : base(ContainedDirectoryControl)
		{
			// The contact must be set before the banner is built on the next line, because the
			// banner reads SelectedContact.
			this.SelectedContact = contact;

			this.Items.Insert(0, new StatusBannerToolStripMenuItem(this.DirectoryControl, this.SelectedContact));

			Action transfer = new TransferDefaultAction();
			Action voicemail = new SendToVoicemailAction();
			Action park = new ParkAction();

			Action consult = new ConsultDefaultAction();

			Action transferBusiness = new TransferBusinessAction();
			Action transferBusiness2 = new TransferBusiness2Action();
			Action transferMobile = new TransferMobileAction();
			Action transferHome = new TransferHomeAction();
			Action transferHome2 = new TransferHome2Action();
			Action transferFax = new TransferFaxAction();
			Action transferPager = new TransferPagerAction();
			Action transferAssistant = new TransferAssistantAction();

			// Each submenu groups eight destination-specific actions (business, business 2,
			// mobile, home, home 2, fax, pager, assistant) under one localized label.
			AutoHideAction transfermenu = new AutoHideAction("TRANSFER_TO_SUBMENU", Localization.LoadString("ACTION_TRANSFER_TO"));
			transfermenu.SubActions.Add( new PELMEDEX.ThinClient.Common.Action[] {
				transferBusiness,
				transferBusiness2,
				transferMobile,
				transferHome,
				transferHome2,
				transferFax,
				transferPager,
				transferAssistant
				});

			Action consultBusiness = new ConsultBusinessAction();
			Action consultBusiness2 = new ConsultBusiness2Action();
			Action consultMobile = new ConsultMobileAction();
			Action consultHome = new ConsultHomeAction();
			Action consultHome2 = new ConsultHome2Action();
			Action consultFax = new ConsultFaxAction();
			Action consultPager = new ConsultPagerAction();
			Action consultAssistant = new ConsultAssistantAction();

			AutoHideAction consultmenu = new AutoHideAction("CONSULT_TO_SUBMENU", Localization.LoadString("ACTION_CONSULT_TO"));
			consultmenu.SubActions.Add( new PELMEDEX.ThinClient.Common.Action[] {
				consultBusiness,
				consultBusiness2,
				consultMobile,
				consultHome,
				consultHome2,
				consultFax,
				consultPager,
				consultAssistant
				});

			this.Actions.Add(new PELMEDEX.ThinClient.Common.Action[] {
				transfer,
				voicemail,
				park,
				consult,
				transfermenu,
				consultmenu
				});

			// configure contact for each of the actions
			DirectoryAction.SetContact(this.Actions, this.SelectedContact, true);
			ValidInteractionAction.SetInteraction(this.Actions, intc, scopedQueueName);
		}
	}
}
