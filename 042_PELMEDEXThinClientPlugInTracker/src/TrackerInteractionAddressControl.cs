/*
 * Shows a contact's interaction addresses read-only in three columns: the type name looked up from
 * the type id, the address value, and Yes on the default. Assigning InteractionAddresses clears
 * and refills the list; a null collection leaves it empty.
 */
using System.Collections.ObjectModel;
using System.Windows.Forms;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Directory;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>The contact dialog's Tracker interaction addresses tab: the contact's phone numbers, e-mail addresses and the like.</summary>
    public class TrackerInteractionAddressControl : ContactPropertiesControl
    {
        private readonly ListView _ListView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
        private Collection<IndividualInteractionAddress> _InteractionAddresses;

        public TrackerInteractionAddressControl()
        {
            _ListView.Columns.Add("Type", 90);
            _ListView.Columns.Add("Address", 260);
            _ListView.Columns.Add("Default", 60);
            Controls.Add(_ListView);
        }

        public Collection<IndividualInteractionAddress> InteractionAddresses
        {
            get { return _InteractionAddresses; }
            set
            {
                _InteractionAddresses = value;
                _ListView.Items.Clear();
                if (value == null) return;
                foreach (IndividualInteractionAddress a in value)
                {
                    // With no type id, or one the lookup returns null for, the type cell is left
                    // empty.
                    InteractionAddressType type = a.InteractionAddressTypeId.HasValue ? TrackerPlugIn.GetInteractionAddressType(a.InteractionAddressTypeId.Value) : null;
                    // Only an IsDefault equal to true shows Yes; anything else leaves the cell
                    // empty.
                    _ListView.Items.Add(new ListViewItem(new[] { type == null ? string.Empty : type.Name, a.Value, a.IsDefault == true ? "Yes" : string.Empty }));
                }
            }
        }
    }
}
