/*
 * Wraps the standard multi-select file-open dialog. When more than one file is picked, it also
 * asks whether to merge them into one window. Show returns false on cancel. Otherwise
 * SelectedPaths holds the chosen files and OpenMultipleFilesInMergeReader holds the answer; that
 * flag stays true for a single file.
 */
using System.Windows.Forms;

namespace PELMEDEX.LogViewer.ExtensibleDialogs
{
    /// <summary>
    /// The file-open dialog with the viewer's extra choice: open several selected files merged
    /// into one window or each in its own window.
    /// </summary>
    public class OpenFileDialog
    {
        private System.Windows.Forms.OpenFileDialog m_dlg = new System.Windows.Forms.OpenFileDialog { Multiselect = true };
        public string[] SelectedPaths = new string[0];
        public bool OpenMultipleFilesInMergeReader = true;

        public OpenFileDialog(string initialDirectory, string defaultExtension, string fileName, string filter, string todaysDirectory)
        {
            // A remembered directory that no longer exists is replaced by todaysDirectory.
            m_dlg.InitialDirectory = System.IO.Directory.Exists(initialDirectory) ? initialDirectory : todaysDirectory;
            m_dlg.DefaultExt = defaultExtension;
            m_dlg.FileName = fileName;
            m_dlg.Filter = filter;
        }

        public int FilterIndex { get { return m_dlg.FilterIndex; } }

        public bool Show(IWin32Window owner)
        {
            // On cancel SelectedPaths keeps its earlier value, which is an empty array if Show was
            // never confirmed before.
            if (m_dlg.ShowDialog(owner) != DialogResult.OK)
                return false;
            SelectedPaths = m_dlg.FileNames;
            if (SelectedPaths.Length > 1)
                OpenMultipleFilesInMergeReader = MessageBox.Show(owner, "Merge the selected files into one window?", "Open",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            return true;
        }
    }
}
