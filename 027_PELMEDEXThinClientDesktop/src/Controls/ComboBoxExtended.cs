/*
 * Replaces the native drop-down list with a ToolStripDropDown hosting one control. AddControl
 * installs it and, for an IComboBoxExtended, hands it CloseDropDown as its close callback; opening
 * the box swaps the native list for the host, and CloseDropDown makes the control's display text
 * the only, selected item.
 */
using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop
{
    /// <summary>
    /// A combo box whose drop-down shows another control (an IComboBoxExtended such as DropDownTreeView). When that control
    /// asks to close, the box takes its display text and raises SelectionChangeCommitted.
    /// </summary>
    public class ComboBoxExtended : ComboBox
    {
        private readonly ToolStripDropDown _dropDown = new ToolStripDropDown { AutoSize = false, Padding = Padding.Empty };
        private Control _control;

        public ComboBoxExtended()
        {
            // DropDownList stops typing, so the shown text comes from the item CloseDropDown adds.
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public Control DropDownControl { get { return _control; } }

        public void AddControl(Control control)
        {
            _control = control;
            _dropDown.Items.Clear();
            _dropDown.Items.Add(new ToolStripControlHost(control) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty });
            if (control is IComboBoxExtended ext)
            {
                ext.CloseComboDelegate = CloseDropDown;
                ext.SetUserInterface();
            }
        }

        public void ShowDropDown()
        {
            if (_control == null) return;
            _control.Width = Width;
            // Example: a 200-wide box with an 80-high control gives a 200x120 drop-down and
            // stretches the control to 120; taller controls keep their height.
            _dropDown.Size = new System.Drawing.Size(Width, Math.Max(_control.Height, 120));
            _control.Height = _dropDown.Height;
            _dropDown.Show(this, 0, Height);
            _control.Focus();
        }

        public void CloseDropDown()
        {
            _dropDown.Close();
            string text = (_control as IComboBoxExtended)?.DisplayText ?? string.Empty;
            Items.Clear();
            Items.Add(text);
            SelectedIndex = 0;
            OnSelectionChangeCommitted(EventArgs.Empty);
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            // Posted with BeginInvoke so the native list, which is opening during this call, is
            // closed afterwards and the hosted control is shown in its place.
            BeginInvoke(new Action(() => { DroppedDown = false; ShowDropDown(); }));
        }

        public override string Text
        {
            get { return base.Text; }
            // An empty value also drops the items, so the list no longer holds the last display
            // text.
            set { if (string.IsNullOrEmpty(value)) { Items.Clear(); } base.Text = value; }
        }
    }
}
