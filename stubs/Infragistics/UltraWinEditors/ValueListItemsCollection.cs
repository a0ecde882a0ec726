// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinEditors): the items of a combo editor, each a value
// with its text (held in the Windows Forms combo box's items).
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class ValueListItemsCollection : IEnumerable
    {
        private readonly ComboBox.ObjectCollection m_Items;

        internal ValueListItemsCollection(ComboBox.ObjectCollection items) { m_Items = items; }

        public int Count { get { return m_Items.Count; } }
        public ValueListItem this[int index] { get { return (ValueListItem)m_Items[index]; } }

        /// <summary>Adds the value with its text (the value's own text).</summary>
        public ValueListItem Add(object dataValue)
        {
            ValueListItem item = dataValue as ValueListItem ?? new ValueListItem(dataValue);
            m_Items.Add(item);
            return item;
        }

        public ValueListItem Add(object dataValue, string displayText)
        {
            ValueListItem item = new ValueListItem(dataValue, displayText);
            m_Items.Add(item);
            return item;
        }

        public void Remove(ValueListItem item) { m_Items.Remove(item); }
        public void Clear() { m_Items.Clear(); }

        public IEnumerator GetEnumerator()
        {
            // a copy, so that the caller may remove items while it walks them
            return new List<object>(m_Items.Cast()).GetEnumerator();
        }
    }

    internal static class ObjectCollectionExtensions
    {
        public static IEnumerable<object> Cast(this ComboBox.ObjectCollection items) { foreach (object o in items) yield return o; }
    }
}
