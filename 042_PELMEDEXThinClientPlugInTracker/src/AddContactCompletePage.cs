/*
 * Final page of the Add Contact wizard. When it becomes active, it writes the contact the wizard
 * gathered to the tracker. On success it shows a confirmation and offers Finish; on an
 * IceLibException it shows an error and offers only Back. The individual is added first because
 * its returned id is stamped on every interaction address, address and attribute added after it.
 * The wizard's ContactWasAdded flag keeps the contact from being added twice when the page is
 * shown again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Last page of the Add Contact wizard: when shown it adds the contact to the tracker with its business phone, fax,
    /// e-mail and address, the other addresses and interaction addresses, and its attributes, then reports the result.
    /// </summary>
    public class AddContactCompletePage : ExternalWizardPage
    {
        public static readonly string PageId = "CompletePage";

        private readonly AddContactWizardForm _Wizard;
        private readonly Label _MessageLabel = new Label();

        public AddContactCompletePage(AddContactWizardForm wizard)
        {
            _Wizard = wizard;
            WizardPageID = PageId;
            WizardBackPageID = AddContactSummaryPage.PageId;
            _MessageLabel.Location = new Point(Sidebar.Width + 16, 24);
            _MessageLabel.Size = new Size(300, 120);
            _MessageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(_MessageLabel);
            SetActive += AddContactCompletePage_SetActive;
            // Finishing closes the whole wizard with DialogResult.OK.
            WizardFinish += delegate { _Wizard.DialogResult = DialogResult.OK; _Wizard.Close(); };
        }

        private void AddContactCompletePage_SetActive(object sender, CancelEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("AddContactCompletePage_SetActive"))
            {
                // Once the contact is stored, showing the page again adds nothing, and the label
                // keeps its earlier message.
                if (_Wizard.ContactWasAdded) return;
                try
                {
                    _Wizard.Cursor = Cursors.WaitCursor;
                    AddTheContact();
                    // Set only after every add has returned, so after an error the next activation
                    // runs AddTheContact again from the start.
                    _Wizard.ContactWasAdded = true;
                    _MessageLabel.Text = string.Format(Resources.IndividualDisplayNameFormatWithoutOrganization, _Wizard.Individual.FirstName, _Wizard.Individual.LastName)
                        + Environment.NewLine + Environment.NewLine + "The contact was added to the Tracker database.";
                    SetWizardButtons(WizardButtons.Finish);
                }
                catch (IceLibException ex)
                {
                    // Only IceLibException is handled here; any other exception still restores the
                    // cursor in finally and then propagates.
                    TraceTopics.TrackerWizards.exception(ex);
                    _MessageLabel.Text = Resources.ErrorAddingContact;
                    SetWizardButtons(WizardButtons.Back);
                    LocalizedMessageBox.Show(Resources.ErrorAddingContact, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    _Wizard.Cursor = Cursors.Default;
                }
            }
        }

        private void AddTheContact()
        {
            TrackerUser user = TrackerPlugIn.TrackerUser;
            Individual individual = _Wizard.Individual;
            // The organization id is copied only when an organization with a non-empty id was
            // chosen; otherwise the individual keeps the OrganizationId it already has.
            if (_Wizard.Organization != null && !string.IsNullOrEmpty(_Wizard.Organization.OrganizationId)) individual.OrganizationId = _Wizard.Organization.OrganizationId;
            string id = user.AddIndividual(individual);
            // The business phone, fax and e-mail come first when set, then the wizard's other
            // interaction addresses; each gets the new individual's id before it is added.
            foreach (IndividualInteractionAddress ia in new[] { _Wizard.BusinessPhone, _Wizard.BusinessFax, _Wizard.BusinessEmail }.Where(a => a != null).Concat(_Wizard.InteractionAddresses))
            {
                ia.IndividualId = id;
                user.AddIndividualInteractionAddress(ia);
            }
            // The business address, when set, comes before the other addresses, and each is tied
            // to the new id the same way.
            foreach (IndividualAddress a in new[] { _Wizard.BusinessAddress }.Where(a => a != null).Concat(_Wizard.Addresses))
            {
                a.IndividualId = id;
                user.AddIndividualAddress(a);
            }
            // Attributes go through the add-or-update call, each now pointing at the new
            // individual.
            foreach (TrackerAttribute attribute in _Wizard.Attributes)
            {
                attribute.TrackerEntityId = id;
                user.AddUpdateIndividualTrackerAttribute(attribute);
            }
        }
    }
}
