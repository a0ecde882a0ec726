/*
 * Lists a contact's tracker attributes read-only as name and value rows, the name looked up from
 * the attribute type id and left empty when there is none. Assigning InteractionAttributes clears
 * and refills the list; null leaves it empty while the getter returns null.
 */
using System.Collections.ObjectModel;
using System.Windows.Forms;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Directory;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>The contact dialog's Tracker attributes tab: the contact's custom attributes with their values.</summary>
    public class TrackerAttributeControl : ContactPropertiesControl
    {
        private readonly ListView _ListView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
        private Collection<TrackerAttribute> _InteractionAttributes;

        public TrackerAttributeControl()
        {
            _ListView.Columns.Add("Attribute", 150);
            _ListView.Columns.Add("Value", 260);
            Controls.Add(_ListView);
        }

        public Collection<TrackerAttribute> InteractionAttributes
        {
            get { return _InteractionAttributes; }
            set
            {
                _InteractionAttributes = value;
                _ListView.Items.Clear();
                if (value == null) return;
                foreach (TrackerAttribute a in value)
                {
                    // Rows follow the collection's order; nothing is sorted or merged, so
                    // duplicate attributes show twice.
                    _ListView.Items.Add(new ListViewItem(new[] { a.TrackerAttributeTypeId.HasValue ? TrackerPlugIn.AttributeTypeNameFromId(a.TrackerAttributeTypeId.Value) : string.Empty, a.Value }));
                }
            }
        }
    }
}
