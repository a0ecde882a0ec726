/*
 * Shows a contact's postal addresses read-only in three columns: the type name looked up from its
 * id, the address parts joined by commas, and Yes on the default. Assigning IndividualAddresses
 * clears and refills the list; null leaves it empty.
 */
using System.Collections.ObjectModel;
using System.Windows.Forms;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Directory;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>The contact dialog's Tracker addresses tab: the contact's postal addresses, one row each (the default marked).</summary>
    public class TrackerAddressesControl : ContactPropertiesControl
    {
        private readonly ListView _ListView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
        private Collection<IndividualAddress> _IndividualAddresses;

        public TrackerAddressesControl()
        {
            _ListView.Columns.Add("Type", 90);
            _ListView.Columns.Add("Address", 260);
            _ListView.Columns.Add("Default", 60);
            Controls.Add(_ListView);
        }

        public Collection<IndividualAddress> IndividualAddresses
        {
            get { return _IndividualAddresses; }
            set
            {
                _IndividualAddresses = value;
                _ListView.Items.Clear();
                if (value == null) return;
                foreach (IndividualAddress a in value)
                {
                    // With no type id, or an id the lookup returns null for, the type cell is
                    // empty.
                    AddressType type = a.AddressTypeId.HasValue ? TrackerPlugIn.GetAddressType(a.AddressTypeId.Value) : null;
                    // Empty parts leave doubled commas that are collapsed and trimmed. Example:
                    // "Main St", empty city, "OH", empty zip and country join to "Main St, , OH, ,
                    // ". The Replace call gives "Main St, OH, " and the Trim call gives "Main St,
                    // OH".
                    string text = string.Join(", ", new[] { a.StreetAddress, a.City, a.State, a.Zip, a.Country }).Replace(", , ", ", ").Trim(' ', ',');
                    _ListView.Items.Add(new ListViewItem(new[] { type == null ? string.Empty : type.Name, text, a.IsDefault == true ? "Yes" : string.Empty }));
                }
            }
        }
    }
}
