using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// A dialog whose OK (and Apply) store its data off the UI thread: PerformDataStorageSequence runs in the background
    /// while the form waits; OK closes the form once the data was stored, and a failed store keeps it open.
    /// </summary>
    public abstract class AsyncDataForm : Form
    {
        private readonly Button _OkButton = new Button();
        private readonly Button _CancelButton = new Button();
        private readonly Button _ApplyButton = new Button();
        private readonly Panel _ButtonPanel = new Panel();
        /// <summary>The panel above the buttons that holds the form's own controls.</summary>
        protected Panel _FormControlsPanel = new Panel();

        protected AsyncDataForm()
        {
            _ButtonPanel.Dock = DockStyle.Bottom;
            _ButtonPanel.Height = 40;
            int x = 0;
            foreach (Button b in new[] { _ApplyButton, _CancelButton, _OkButton })
            {
                x += 86;
                b.Size = new Size(80, 26);
                b.Location = new Point(_ButtonPanel.Width - x, 7);
                b.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                _ButtonPanel.Controls.Add(b);
            }
            _OkButton.Text = "OK";
            _CancelButton.Text = "Cancel";
            _ApplyButton.Text = "&Apply";
            _OkButton.Click += delegate { Store(true); };
            _ApplyButton.Click += delegate { Store(false); };
            _CancelButton.Click += delegate { DialogResult = DialogResult.Cancel; Close(); };
            AcceptButton = _OkButton;
            CancelButton = _CancelButton;
            _FormControlsPanel.Dock = DockStyle.Fill;
            Controls.Add(_FormControlsPanel);
            Controls.Add(_ButtonPanel);
        }

        /// <summary>True when there is data to store; OK without changes just closes.</summary>
        public bool IsDirty { get; set; }

        public bool HasApplyButton
        {
            get { return _ApplyButton.Visible; }
            set { _ApplyButton.Visible = value; }
        }

        /// <summary>Stores the form's data (on a background thread); false keeps the form open.</summary>
        protected abstract bool PerformDataStorageSequence();

        private void Store(bool close)
        {
            if (!IsDirty)
            {
                if (close) { DialogResult = DialogResult.OK; Close(); }
                return;
            }
            _ButtonPanel.Enabled = false;
            UseWaitCursor = true;
            Func<bool> store = PerformDataStorageSequence;
            store.BeginInvoke(result =>
            {
                bool stored;
                try { stored = store.EndInvoke(result); }
                catch (Exception ex) { TraceTopics.TrackerPlugin.exception(ex); stored = false; }
                BeginInvoke((MethodInvoker)delegate
                {
                    _ButtonPanel.Enabled = true;
                    UseWaitCursor = false;
                    if (stored && close) { DialogResult = DialogResult.OK; Close(); }
                });
            }, null);
        }
    }
}
