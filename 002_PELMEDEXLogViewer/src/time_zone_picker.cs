using System.Collections.Generic;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Asks which time zone to show a merged log in when its files were written in different
    /// zones. zone_info holds {TZOFFSET, TZNAME, FILENAME} per file.
    /// </summary>
    public class time_zone_picker : Form
    {
        public List<string[]> zone_info;
        private ListView m_list = new ListView { View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };

        public time_zone_picker()
        {
            m_list.Columns.Add("Offset (min)", 80);
            m_list.Columns.Add("Zone", 140);
            m_list.Columns.Add("File", 220);
            DialogLayout.Setup(this, "Pick the Log Time Zone", m_list, new System.Drawing.Size(460, 220));
            Load += (s, e) =>
            {
                foreach (string[] z in zone_info)
                    m_list.Items.Add(new ListViewItem(z));
                if (m_list.Items.Count > 0) m_list.Items[0].Selected = true;
            };
        }

        public int SelectionOffset
        {
            get
            {
                int i = m_list.SelectedIndices.Count > 0 ? m_list.SelectedIndices[0] : 0;
                return System.Convert.ToInt32(zone_info[i][0]);
            }
        }
    }
}
