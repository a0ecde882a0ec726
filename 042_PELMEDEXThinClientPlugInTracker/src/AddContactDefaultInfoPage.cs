/*
 * Wizard page for the contact's business phone, fax, e-mail and one business address. The Update*
 * methods fill the boxes from values the wizard already holds, and null clears them. OnWizardNext
 * turns the trimmed text back into wizard objects. It reuses an existing object so its other
 * fields survive, creates a default one when there is none, and stores null when the boxes are
 * blank. The constructor lays labels and boxes out in rows 28 pixels apart below the banner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Add Contact wizard page for the contact's business phone, fax, e-mail address and business address. The boxes
    /// start from what the wizard already holds (UpdateBusiness*); Next stores what was typed back into the wizard.
    /// </summary>
    public class AddContactDefaultInfoPage : InternalWizardPage
    {
        public static readonly string PageId = "DefaultInfoPage";

        private readonly AddContactWizardForm _Wizard;
        private readonly TextBox _PhoneTextBox = new TextBox();
        private readonly TextBox _FaxTextBox = new TextBox();
        private readonly TextBox _EmailTextBox = new TextBox();
        private readonly TextBox _StreetTextBox = new TextBox();
        private readonly TextBox _CityTextBox = new TextBox();
        private readonly TextBox _StateTextBox = new TextBox();
        private readonly TextBox _ZipTextBox = new TextBox();
        private readonly TextBox _CountryTextBox = new TextBox();

        public AddContactDefaultInfoPage(AddContactWizardForm wizard)
        {
            _Wizard = wizard;
            WizardPageID = PageId;
            WizardBackPageID = AddContactOrganizationPage.PageId;
            WizardNextPageID = AddContactAddressPage.PageId;
            Banner.Title = "Business Information";
            Banner.Subtitle = "The contact's business phone, fax, e-mail address and address.";
            // Rows start 12 pixels below the banner and each adds 28. The eighth box (Country)
            // therefore sits at Banner.Height + 12 + 7·28 = Banner.Height + 208.
            int y = Banner.Height + 12;
            foreach (var row in new[] { Tuple.Create("Business phone:", _PhoneTextBox), Tuple.Create("Business fax:", _FaxTextBox), Tuple.Create("E-mail:", _EmailTextBox),
                Tuple.Create("Street:", _StreetTextBox), Tuple.Create("City:", _CityTextBox), Tuple.Create("State/Province:", _StateTextBox),
                Tuple.Create("Zip code:", _ZipTextBox), Tuple.Create("Country:", _CountryTextBox) })
            {
                // The label is set 3 pixels lower so its text lines up with the 22-pixel box
                // beside it.
                Controls.Add(new Label { Text = row.Item1, Location = new Point(16, y + 3), Size = new Size(110, 18) });
                row.Item2.Location = new Point(130, y);
                row.Item2.Size = new Size(300, 22);
                row.Item2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                Controls.Add(row.Item2);
                y += 28;
            }
            // Back and Next are always both enabled, since none of the fields is required.
            SetActive += delegate { SetWizardButtons(WizardButtons.Back | WizardButtons.Next); };
        }

        public void UpdateBusinessAddress(IndividualAddress address)
        {
            // A null address clears all five boxes, so passing null resets the address part of the
            // page.
            _StreetTextBox.Text = address == null ? string.Empty : address.StreetAddress;
            _CityTextBox.Text = address == null ? string.Empty : address.City;
            _StateTextBox.Text = address == null ? string.Empty : address.State;
            _ZipTextBox.Text = address == null ? string.Empty : address.Zip;
            _CountryTextBox.Text = address == null ? string.Empty : address.Country;
        }

        public void UpdateBusinessPhone(IndividualInteractionAddress interactionAddress) { _PhoneTextBox.Text = interactionAddress == null ? string.Empty : interactionAddress.Value; }
        public void UpdateBusinessFax(IndividualInteractionAddress interactionAddress) { _FaxTextBox.Text = interactionAddress == null ? string.Empty : interactionAddress.Value; }
        public void UpdateBusinessEmail(IndividualInteractionAddress interactionAddress) { _EmailTextBox.Text = interactionAddress == null ? string.Empty : interactionAddress.Value; }

        /// <summary>The interaction address of the given type with the typed value (null when nothing was typed).</summary>
        private static IndividualInteractionAddress InteractionAddress(IndividualInteractionAddress current, TextBox box, long typeId)
        {
            string value = box.Text.Trim();
            // Whitespace-only text counts as nothing typed, so clearing a box makes the caller
            // store null and drops that address from the wizard.
            if (value.Length == 0) return null;
            // An existing address keeps its type, default flag and other fields and only gets the
            // new value. A new one gets the given type and is marked default. Example: with no
            // BusinessFax and "  555 1234 " typed, the result is a new fax-type address with Value
            // "555 1234".
            IndividualInteractionAddress address = current ?? new IndividualInteractionAddress { InteractionAddressTypeId = typeId, IsDefault = true };
            address.Value = value;
            return address;
        }

        public override void OnWizardNext(WizardPageEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("OnWizardNext"))
            {
                _Wizard.BusinessPhone = InteractionAddress(_Wizard.BusinessPhone, _PhoneTextBox, TrackerPlugIn.PhoneInteractionAddressTypeId);
                _Wizard.BusinessFax = InteractionAddress(_Wizard.BusinessFax, _FaxTextBox, TrackerPlugIn.FaxInteractionAddressTypeId);
                _Wizard.BusinessEmail = InteractionAddress(_Wizard.BusinessEmail, _EmailTextBox, TrackerPlugIn.EmailInteractionAddressTypeId);
                // The five boxes are joined before trimming. Whitespace in every box therefore
                // counts as no address, while one non-blank box keeps the whole address with the
                // other parts empty.
                bool hasAddress = (_StreetTextBox.Text + _CityTextBox.Text + _StateTextBox.Text + _ZipTextBox.Text + _CountryTextBox.Text).Trim().Length > 0;
                IndividualAddress address = null;
                if (hasAddress)
                {
                    // Reusing the wizard's address keeps its id, type and default flag; a newly
                    // made one is marked default.
                    address = _Wizard.BusinessAddress ?? new IndividualAddress { IsDefault = true };
                    // An address with no type takes the first entry of TrackerPlugIn.AddressTypes;
                    // when that list is empty, the type stays unset.
                    if (!address.AddressTypeId.HasValue && TrackerPlugIn.AddressTypes.Count > 0) address.AddressTypeId = TrackerPlugIn.AddressTypes[0].Id;
                    address.StreetAddress = _StreetTextBox.Text.Trim();
                    address.City = _CityTextBox.Text.Trim();
                    address.State = _StateTextBox.Text.Trim();
                    address.Zip = _ZipTextBox.Text.Trim();
                    address.Country = _CountryTextBox.Text.Trim();
                }
                // Null when every box is blank, which drops any business address the wizard held
                // before.
                _Wizard.BusinessAddress = address;
                // The base handling runs last, after the wizard already holds the new values.
                base.OnWizardNext(e);
            }
        }
    }
}
