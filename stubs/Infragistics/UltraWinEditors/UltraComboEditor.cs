// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinEditors): a drop-down list of value items; Value is
// the selected item's value, the item's DisplayText is shown.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraComboEditor : ComboBox, System.ComponentModel.ISupportInitialize
    {
        private readonly ValueListItemsCollection m_Items;

        public UltraComboEditor()
        {
            base.DropDownStyle = ComboBoxStyle.DropDownList;
            m_Items = new ValueListItemsCollection(base.Items);
        }

        public new ValueListItemsCollection Items { get { return m_Items; } }

        public new DropDownStyle DropDownStyle
        {
            get { return base.DropDownStyle == ComboBoxStyle.DropDown ? Infragistics.Win.DropDownStyle.DropDown : Infragistics.Win.DropDownStyle.DropDownList; }
            set { base.DropDownStyle = value == Infragistics.Win.DropDownStyle.DropDown ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }

        public bool SyncWithCurrencyManager { get; set; }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>The selected item's value; setting it selects the item with an equal value (none if there is none).</summary>
        public object Value
        {
            get { ValueListItem item = SelectedItem as ValueListItem; return item == null ? null : item.DataValue; }
            set
            {
                for (int i = 0; i < m_Items.Count; i++)
                    if (Equals(m_Items[i].DataValue, value)) { SelectedIndex = i; return; }
                SelectedIndex = -1;
            }
        }

        protected override void OnDropDown(System.EventArgs e)
        {
            RefreshItems();   // texts may have been changed since the items were added
            base.OnDropDown(e);
        }
    }
}
