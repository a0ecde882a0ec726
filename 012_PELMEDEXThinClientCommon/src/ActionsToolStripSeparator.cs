using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
    /// <summary>ToolStripSeparator control contained by <see cref="ActionsMenuStrip"></see>. Tracks an individual Action through the Action property</summary>
    /// <remarks> 
    /// ActionsMenuStrip will create an ActionsToolStripSeparator.
    /// </remarks> 
    public class ActionsToolStripSeparator : ToolStripSeparator
    {
        /// <summary>
        /// Shows a SeparatorAction as a separator item and follows its enabled and visible state.
        /// </summary>
        private SeparatorAction _action;
        public ActionsToolStripSeparator(SeparatorAction action)
            : base()
        {
            _action= action;
            // Tag holds the action so that owning strips can find this item again when the action
            // is removed.
            Tag = action;
           
            _action.EnabledChanged += new EventHandler(ActionChanged);
            _action.VisibleChanged += new EventHandler(ActionChanged);
            _action.HideIfDisabledChanged += new EventHandler(ActionChanged);
            // sync initial state
            UpdateMenuItem();
        }

        /// <summary>Get the <see cref="SeparatorAction">SeparatorAction</see> for this ToolStripSeparator</summary>
        public SeparatorAction Action
        {
            get { return _action; }
        }

        /// <summary>Dispose of the action when the separator is disposed.</summary> 
        /// <param name="disposing">true to dispose of resources</param> 
        ///<remarks>  
        /// Cleanup the action handed to it.  This is not conceptually ideal we may want to give parent owners  
        /// control over the lifetime of their actions explicitly but for our current approach its fine.  
        /// </remarks> 
        protected override void Dispose(bool disposing)
        {
            if (disposing && _action != null)
            {
                _action.Dispose();
            }
            base.Dispose(disposing);
        }

        protected virtual void UpdateMenuItem()
        {
            // Before it is added to a strip Owner is null, so the update runs directly on the
            // calling thread.
            if (Owner != null && Owner.InvokeRequired)
            {
                Owner.BeginInvoke(new MethodInvoker(UpdateMenuItem));
                return;
            }
            Enabled = _action.Enabled;
            Visible = _action.Visible;
            // HideIfDisabled hides an otherwise visible item while it is disabled. For example,
            // Visible true, Enabled false and HideIfDisabled true leave it hidden.
            if (_action.Visible && !_action.Enabled && _action.HideIfDisabled)
            {
                Visible = false;
            }     
        }

        private void ActionChanged(object sender, EventArgs e)
        {
            UpdateMenuItem();
        }

       
    }
}
