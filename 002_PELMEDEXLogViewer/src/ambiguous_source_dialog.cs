/*
 * Asks the user to pick what kind of log a file is from a list of choices. The caller sets the
 * file name and the list, can preselect an index, shows the dialog and then reads selection_index.
 */
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>Asks which kind of source a file is when its name does not tell (e.g. which event log).</summary>
    public class ambiguous_source_dialog : Form
    {
        private ListBox m_list = new ListBox();
        private Label m_label = new Label { Dock = DockStyle.Top, Height = 36 };

        public ambiguous_source_dialog()
        {
            Panel p = new Panel();
            m_list.Dock = DockStyle.Fill;
            p.Controls.Add(m_list);
            p.Controls.Add(m_label);
            DialogLayout.Setup(this, "Select Log Type", p, new System.Drawing.Size(360, 200));
            // A double click on an entry confirms it just like the OK button; selection_index is
            // -1 when nothing is selected.
            m_list.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; };
        }

        public string ambiguous_file_name
        {
            // The file name is kept in the label's Tag so the getter returns it as given, without
            // the question text around it.
            get { return m_label.Tag as string; }
            set { m_label.Tag = value; m_label.Text = "What kind of log is " + value + "?"; }
        }

        public int selection_index
        {
            get { return m_list.SelectedIndex; }
            set { m_list.SelectedIndex = value; }
        }

        public void set_selection_list(string[] items)
        {
            m_list.Items.Clear();
            m_list.Items.AddRange(items);
        }
    }
}
