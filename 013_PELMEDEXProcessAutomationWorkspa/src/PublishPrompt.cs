/*
 * Modal dialog built entirely in code: the constructor lays out a checked list with Publish and
 * Cancel buttons and fills it from the given member or from the workspace of the
 * IProcessAutomationService. Publish walks the checked items in list order, hands each to the
 * workspace's Publish and closes with OK; Cancel closes through CancelButton with
 * DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    /// <summary>
    /// Asks which flow items to publish: the one given, or (given none) every publishable member of the workspace, each
    /// with a check box. Publish publishes the checked ones through the workspace.
    /// </summary>
    public class PublishPrompt : Form
    {
        private readonly CheckedListBox _members = new CheckedListBox();
        private readonly Button _publish = new Button();
        private readonly Button _cancel = new Button();

        public PublishPrompt(IWorkspaceMember member)
        {
            Text = "Publish";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 260);

            _members.SetBounds(10, 10, 340, 200);
            // CheckOnClick makes one click toggle a box instead of first selecting the row.
            _members.CheckOnClick = true;
            _members.DisplayMember = "Name";
            _publish.Text = "Publish";
            _publish.SetBounds(194, 225, 75, 23);
            _publish.Click += OnPublish;
            _cancel.Text = "Cancel";
            _cancel.DialogResult = DialogResult.Cancel;
            _cancel.SetBounds(275, 225, 75, 23);
            // Enter triggers Publish through AcceptButton, and Escape maps to Cancel.
            AcceptButton = _publish;
            CancelButton = _cancel;
            Controls.AddRange(new Control[] { _members, _publish, _cancel });

            // The service may come back null here, which the branch below checks before reading
            // Workspace.
            IProcessAutomationService service = ServicesManager.Get<IProcessAutomationService>(false);
            if (member != null)
            {
                // A given member is listed and pre-checked even if it is not publishable or is in
                // error; the filter below applies only to workspace members.
                _members.Items.Add(member, true);
            }
            else if (service != null && service.Workspace != null)
            {
                foreach (IWorkspaceMember candidate in service.Workspace.Members)
                {
                    if (candidate.IsPublishable && !candidate.IsInError)
                    {
                        _members.Items.Add(candidate, true);
                    }
                }
            }
            _publish.Enabled = _members.Items.Count > 0;
        }

        private void OnPublish(object sender, EventArgs e)
        {
            Workspace workspace = ServicesManager.Get<IProcessAutomationService>(true).Workspace as Workspace;
            // Only checked items are published; with every box unchecked the dialog simply closes
            // with OK.
            foreach (object item in _members.CheckedItems)
            {
                workspace.Publish((IWorkspaceMember)item);
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
