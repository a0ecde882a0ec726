/*
 * Offers the labelled filter groups of the named and ad-hoc filter XML as a checked list. Each is
 * checked if a filter of the same name is already in use. set_expressions fills m_choices and the
 * list in the same order, so get_expressions can map checked indices straight back to the chosen
 * filters.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Picks the filters rows are coloured by, from the labelled groups of the current named and
    /// ad-hoc filters.
    /// </summary>
    public class named_filter_picker_dialog : Form
    {
        private CheckedListBox m_list = new CheckedListBox { CheckOnClick = true };
        /// <summary>
        /// Kept parallel to m_list: entry i backs list item i.
        /// </summary>
        private List<NamedLogFilter> m_choices = new List<NamedLogFilter>();

        public named_filter_picker_dialog()
        {
            DialogLayout.Setup(this, "Color by Filter", m_list, new System.Drawing.Size(360, 260));
        }

        private void AddGroups(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return;
            // Only a container at the top level is looked into. Other XML adds nothing.
            ILogFilterContainer lfc = ILogFilter.create_from_xml(xml) as ILogFilterContainer;
            if (lfc == null)
                return;
            List<ILogFilter> subs = new List<ILogFilter>();
            lfc.get_sub_operations(subs);
            foreach (ILogFilter sub in subs)
            {
                // Only sub-filters that are containers with a non-empty label become choices.
                // Plain conditions are skipped.
                string label = sub is ILogFilterContainer ? (sub as ILogFilterContainer).label : null;
                if (!string.IsNullOrEmpty(label))
                    m_choices.Add(new NamedLogFilter(label, sub));
            }
        }

        public void set_expressions(string namedXml, string adHocXml, List<NamedLogFilter> current)
        {
            AddGroups(namedXml);
            AddGroups(adHocXml);
            foreach (NamedLogFilter nf in m_choices)
                m_list.Items.Add(nf.name(), current.Exists(c => c.name() == nf.name()));
        }

        public void get_expressions(List<NamedLogFilter> result)
        {
            result.Clear();
            foreach (int i in m_list.CheckedIndices)
                result.Add(m_choices[i]);
        }
    }
}
