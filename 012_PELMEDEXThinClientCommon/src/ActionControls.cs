using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

namespace PELMEDEX.ThinClient.Common
{
    /// <summary>Action button</summary>
    /// <remarks>
    /// The picture icon will be set to an image from the action itself.  
    /// The Enabled status will be update if the action itself is changed enabled or disabled. 
    /// Clicking the button will perform the action.
    /// </remarks> 
    public class ActionButton : Button
    {
        private Action _action;
        public ActionButton(Action action) 
        {
            _action = action;
            InitializeAction();
        }

        /// <summary>
        /// Copies the action's state at construction and then follows later changes through its
        /// events. These handlers are never removed here, so the action keeps a reference to this
        /// button. Checked state is not mirrored, which is why a checkable action only causes a
        /// trace warning.
        /// </summary>
        protected void InitializeAction()
        {
            if (_action.CanCheck)
            {
                string info = string.Format("{0} is a checkable action (i.e. listen,record)" + 
                    "which is not supported by this control", _action.TitleShort);
                Trace.TraceWarning(info);
            }
            Enabled = _action.Enabled;
            Image = _action.Image24;
            Text = _action.TitleShort;
            _action.EnabledChanged += new EventHandler(_action_EnabledChanged);
            _action.VisibleChanged += new EventHandler(_action_VisibleChanged);
        }

        private void _action_VisibleChanged(object sender, EventArgs e)
        {
            // Action events can be raised on any thread; the control may only be changed on its UI
            // thread, so the call is posted there.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(_action_VisibleChanged), sender, e);
                return;
            }
            // Action visibility is shown as the enabled state, not by hiding the button. A later
            // EnabledChanged overwrites it with the action's Enabled value.
            Enabled = _action.Visible;
        }

        protected override void OnClick(EventArgs e)
        {
            // The base Click event fires before the action runs.
            base.OnClick(e);
            _action.PerformAction();
        }

        public void _action_EnabledChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(_action_EnabledChanged), sender, e);
                return;
            }
            Enabled = _action.Enabled;
        }
    }

    /// <summary>Action checked button</summary>
    /// <remarks>
    /// The picture icon will be set to an image from the action itself.  
    /// The Enabled status will be update if the action itself is changed enabled or disabled. 
    /// The Checked status will be update if the action itself is changed checked or unchecked. 
    /// Clicking the checked button will perform the action.
    /// </remarks> 
    public class ActionCheckButton : RadioButton
    {
        private Action _action;
        public ActionCheckButton(Action action) 
        {
            _action = action;
            InitializeAction();
        }

        /// <summary>
        /// Same mirroring as ActionButton, with the checked state added.
        /// </summary>
        protected void InitializeAction()
        {
            if (!_action.CanCheck)
            {
                string info = string.Format("{0} is a non checkable action (i.e. pickup,disconnect etc.)" 
                    + " this is probably not the correct control", _action.TitleShort);
                Trace.TraceWarning(info);
            }

            Enabled = _action.Enabled;
            Checked = _action.Checked;
            Image = _action.Image24;
            Text = _action.TitleShort;
            _action.EnabledChanged += new EventHandler(_action_EnabledChanged);
            _action.VisibleChanged += new EventHandler(_action_VisibleChanged);
            _action.CheckedChanged += new EventHandler(_action_CheckedChanged);
			
        }

        private void _action_CheckedChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(_action_CheckedChanged), sender, e);
                return;
            }
            Checked = _action.Checked;
        }

        private void _action_VisibleChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(_action_VisibleChanged), sender, e);
                return;
            }
            // As in ActionButton, visibility maps to Enabled, and whichever of the two events
            // arrives last decides the result.
            Enabled = _action.Visible;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Runs after base.OnClick, by which time RadioButton may already have set its own
            // Checked. The CheckedChanged handler then sets it back to the action's value.
            _action.PerformAction();
        }

        public void _action_EnabledChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(_action_EnabledChanged), sender, e);
                return;
            }
            Enabled = _action.Enabled;
        }
    }
}
