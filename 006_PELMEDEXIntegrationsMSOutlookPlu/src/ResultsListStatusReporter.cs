/*
 * Shows lookup progress as timestamped rows in a WinForms ListView, moving calls from other
 * threads onto the control's UI thread. Each report clears the selection, then appends, selects
 * and scrolls to a new row.
 */
using System;
using System.Windows.Forms;

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{
    /// <summary>
    /// Implementation of Status Reporter.
    /// </summary>
    class ResultsListStatusReporter : Interfaces.ContactEnginePopStatus
    {
        ListView m_results;

        public ResultsListStatusReporter(ListView ResultsListView)
        {
            if (ResultsListView == null)
            {
                throw new ArgumentNullException(
                              "ResultsListView",
                              "The list view cannot be null.");
            }

            m_results = ResultsListView;
        }

        private delegate void UpdateLookupProgressDelegate(string LookupState);

        #region ContactEnginePopStatus Members

        public void UpdateLookupProgress(string LookupState)
        {
            // BeginInvoke queues the call without blocking the worker thread; this method then
            // reruns on the UI thread and takes the else branch.
            if (this.m_results.InvokeRequired)
            {
                m_results.BeginInvoke(
                    new UpdateLookupProgressDelegate(this.UpdateLookupProgress),
                    LookupState);
            }
            else
            {
                if (this.m_results.SelectedItems != null)
                {
                    // Deselecting every row keeps only the newest entry highlighted.
                    foreach (ListViewItem item in this.m_results.SelectedItems)
                    {
                        item.Selected = false;
                    }
                }

                // Uses 24-hour time in the first column, for example "14:05:09", with the state
                // text as the second column.
                ListViewItem newItem =
                    this.m_results.Items.Add(DateTime.Now.ToString("HH:mm:ss"));
                newItem.SubItems.Add(LookupState);
                newItem.Selected = true;
                newItem.EnsureVisible();
            }
        }

        #endregion
    }
}
