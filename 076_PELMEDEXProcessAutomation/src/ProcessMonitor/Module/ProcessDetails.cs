/*
 * Shows one process instance as a two-column name/value list in a dialog. The constructor looks
 * the instance up through a ProcessMonitor, adds fixed rows and then one row per variable, and
 * throws if the ID is unknown. GetFormSettings and SetFormSettings carry the window size and the
 * first column's width to and from string settings under the same keys. Closing the form raises
 * ProcessInstanceDetailClosed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.ProcessAutomation;
using PELMEDEX.IceLib.ProcessAutomation.DataObjects;

namespace PELMEDEX.ProcessAutomation.ProcessMonitor.Module
{
    /// <summary>The details of one process instance: what it is, who started it, its state and its variables.</summary>
    public class ProcessDetails : Form
    {
        private readonly ListView _list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };

        public ProcessDetails(string processInstanceId, Session session)
        {
            ProcessInstanceId = processInstanceId;
            Text = "Process Details - " + processInstanceId;
            Size = new Size(420, 360);
            StartPosition = FormStartPosition.CenterParent;
            _list.Columns.Add("Name", 140);
            _list.Columns.Add("Value", 240);
            Controls.Add(_list);
            var monitor = new IceLib.ProcessAutomation.ProcessMonitor(ProcessManager.GetInstance(session));
            // The lookup runs synchronously on the calling thread, and when several instances
            // match only the first is shown.
            var found = monitor.SearchForProcesses(new ProcessInstanceSearchSettings { ProcessInstanceId = processInstanceId }).ProcessInstancesFound;
            if (found.Count == 0) throw new ArgumentException("Unknown process instance '" + processInstanceId + "'.", "processInstanceId");
            ProcessInstance pi = found[0];
            Add("Name", pi.Name); Add("Process Id", pi.NumericId.ToString(CultureInfo.CurrentCulture)); Add("Status", pi.Status.Name); Add("State", pi.StateName);
            Add("Initiator", pi.LaunchingUserDisplayName); Add("Started", pi.StartTime.ToLocalTime().ToString(CultureInfo.CurrentCulture));
            // DateTime.MinValue marks an instance that has not ended, so it shows an empty cell
            // instead of a year-0001 date.
            Add("Ended", pi.EndTime == DateTime.MinValue ? "" : pi.EndTime.ToLocalTime().ToString(CultureInfo.CurrentCulture)); Add("Details", pi.DynamicDetails);
            foreach (ProcessVariable v in monitor.GetVariables(processInstanceId)) Add(v.Name, v.Value);
        }

        public string ProcessInstanceId { get; private set; }
        public event EventHandler ProcessInstanceDetailClosed;

        /// <summary>
        /// Null values become empty strings, so every row has a Value cell.
        /// </summary>
        private void Add(string name, string value) { _list.Items.Add(new ListViewItem(new[] { name, value ?? "" })); }

        /// <summary>The window's size and the name column's width, to keep in the user's profile.</summary>
        public IDictionary<string, string> GetFormSettings()
        {
            // Invariant culture matches the parsing in SetFormSettings, so stored values read back
            // the same whatever the user's culture.
            return new Dictionary<string, string> { { "Width", Width.ToString(CultureInfo.InvariantCulture) }, { "Height", Height.ToString(CultureInfo.InvariantCulture) },
                { "NameColumnWidth", _list.Columns[0].Width.ToString(CultureInfo.InvariantCulture) } };
        }

        public void SetFormSettings(IDictionary<string, string> settings)
        {
            string v;
            int n;
            // Missing, unparsable or too small values are skipped and the current size is kept. A
            // stored Width of "80" is ignored because it is not above 100, while "600" is applied.
            if (settings.TryGetValue("Width", out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) && n > 100) Width = n;
            if (settings.TryGetValue("Height", out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) && n > 100) Height = n;
            if (settings.TryGetValue("NameColumnWidth", out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) && n > 0) _list.Columns[0].Width = n;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Listeners of ProcessInstanceDetailClosed hear of the close before the FormClosed
            // subscribers that base.OnFormClosed notifies.
            EventsHelper.Raise(ProcessInstanceDetailClosed, this, EventArgs.Empty);
            base.OnFormClosed(e);
        }
    }
}
