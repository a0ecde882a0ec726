/*
 * Lets the user choose which columns a log window shows and in what order. initialize_column_data
 * lists the current columns first, checked and in their current order. It then adds unchecked
 * built-in columns and context attributes that are not already shown. It has to run before the
 * dialog closes with OK, since Apply writes into the list it keeps. Move Up and Move Down reorder
 * the checklist, and on OK Apply clears that same list and refills it with the checked definitions
 * in checklist order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Chooses the columns of a log window and their order, from the built-in columns and the
    /// context attributes of the log. On OK the column list is rebuilt in place; columns kept
    /// keep their width.
    /// </summary>
    public class ColumnChangeDialog : Form
    {
        private CheckedListBox m_list = new CheckedListBox { CheckOnClick = true };
        private ArrayList m_target;

        public ColumnChangeDialog()
        {
            FlowLayoutPanel side = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 90, FlowDirection = FlowDirection.TopDown };
            Button up = new Button { Text = "Move &Up" }, down = new Button { Text = "Move &Down" };
            up.Click += (s, e) => Move(-1);
            down.Click += (s, e) => Move(1);
            side.Controls.Add(up);
            side.Controls.Add(down);
            Panel p = new Panel();
            m_list.Dock = DockStyle.Fill;
            p.Controls.Add(m_list);
            p.Controls.Add(side);
            DialogLayout.Setup(this, "Columns", p, new System.Drawing.Size(340, 360));
            FormClosing += (s, e) => { if (DialogResult == DialogResult.OK) Apply(); };
        }

        /// <summary>
        /// Wraps a definition so the checklist shows its description while Apply can still reach
        /// the definition itself.
        /// </summary>
        private class Entry
        {
            public ColumnDef def;
            public override string ToString() { return def.m_description; }
        }

        public void initialize_column_data(ColumnManagement columns, List<BinLogContextAttribute> contextAttributes)
        {
            m_target = columns.col_definitions();
            List<string> seen = new List<string>();
            foreach (ColumnDef d in m_target)
            {
                m_list.Items.Add(new Entry { def = d }, true);
                seen.Add(d.m_name);
            }
            foreach (ColumnDef d in ColumnManagement.builtin_col_definitions())
                if (!seen.Contains(d.m_name))
                    m_list.Items.Add(new Entry { def = d }, false);
            // An attribute column's id is eColType_LAST plus the attribute id, for example
            // eColType_LAST + 3 for attribute 3. An attribute whose name matches a current column
            // is not offered again.
            if (contextAttributes != null)
                foreach (BinLogContextAttribute a in contextAttributes)
                    if (!seen.Contains(a.name()))
                        m_list.Items.Add(new Entry { def = new ColumnDef((uint)ColumnManagement.EColType.eColType_LAST + a.id(), a.name(), a.description(), a.display_format(), 100, HorizontalAlignment.Left, true) }, false);
        }

        private void Move(int step)
        {
            // Example: with four items, Move Down on index 3 gives j = 4, which is out of range,
            // so the method returns; with no selection i is -1 and it returns too.
            int i = m_list.SelectedIndex, j = i + step;
            if (i < 0 || j < 0 || j >= m_list.Items.Count)
                return;
            object item = m_list.Items[i];
            // The check state is read before the item is removed and set again after the insert,
            // because the reinserted item would come back unchecked.
            bool check = m_list.GetItemChecked(i);
            m_list.Items.RemoveAt(i);
            m_list.Items.Insert(j, item);
            m_list.SetItemChecked(j, check);
            m_list.SelectedIndex = j;
        }

        private void Apply()
        {
            m_target.Clear();
            foreach (Entry e in m_list.CheckedItems)
                m_target.Add(e.def);
        }
    }
}
