/*
 * Shows one row per entry of file_names with the matching value from offsets. Both lists are set
 * by the caller before Load, and offsets must have an entry for each file name. Only an OK close
 * writes the edited cells back into offsets. Each cell must parse as a long, or the close is
 * cancelled and the dialog stays open.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>Edits the time offset (ms) of each file of a merged log; offsets are changed in place.</summary>
    public class multiple_offset_dialog : Form
    {
        public List<string> file_names;
        public List<long> offsets;
        private DataGridView m_grid = new DataGridView { AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

        public multiple_offset_dialog()
        {
            m_grid.Columns.Add("file", "File");
            m_grid.Columns.Add("offset", "Offset (ms)");
            m_grid.Columns[0].ReadOnly = true;
            DialogLayout.Setup(this, "Log Time Offsets", m_grid, new System.Drawing.Size(460, 220));
            Load += (s, e) => { for (int i = 0; i < file_names.Count; i++) m_grid.Rows.Add(file_names[i], offsets[i].ToString()); };
            FormClosing += (s, e) =>
            {
                if (DialogResult != DialogResult.OK) return;
                long v;
                for (int i = 0; i < offsets.Count; i++)
                {
                    // Convert.ToString turns an empty cell into an empty string, which fails to
                    // parse. Rows before the failing one have already been written back into
                    // offsets.
                    if (!long.TryParse(System.Convert.ToString(m_grid.Rows[i].Cells[1].Value), out v)) { e.Cancel = true; return; }
                    offsets[i] = v;
                }
            };
        }
    }
}
