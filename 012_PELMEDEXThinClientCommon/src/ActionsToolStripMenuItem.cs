using System.Collections.Generic;
using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
    /// <summary>ToolStripMenuItem control contained by <see cref="ActionsMenuStrip"></see>. Tracks an individual Action through the Action property</summary>
    /// <remarks> 
    /// ActionsMenuStrip will create an ActionsToolStripMenuItem. If you want to add more changes to the 
    /// menu items the UpdateMenuItem can also be overriden to suit you needs.  
    /// </remarks> 
    public class ActionsToolStripMenuItem : ToolStripMenuItem
    {
        private delegate void OperateOnActionDel(Action action);

        /// <summary>
        /// Remembered so that the HandleCreated subscription can be removed from the previous owner
        /// when the owner changes.
        /// </summary>
        private ToolStrip _lastOwner;

        private Action _action;

        /// <summary>
        /// Submenu changes made while the owner has no window handle wait here and are replayed in
        /// order once the handle exists.
        /// </summary>
        private Queue<DelayExecuteOperationWrapper> _delayLoadQueue = new Queue<DelayExecuteOperationWrapper>();

        public ActionsToolStripMenuItem(Action action)
            : base()
        {
            // Separators need ActionsToolStripSeparator; this type only handles clickable items.
            if (action is SeparatorAction)
            {
                throw new ArgumentException("action cannot be a SeparatorAction", "action");
            }
            OwnerChanged += new EventHandler(ActionsToolStripMenuItem_OwnerChanged);
            _action = action;
            Tag = action;
            
            _action.CheckedChanged += new EventHandler(ActionChanged);
            _action.EnabledChanged += new EventHandler(ActionChanged);
            _action.TitleLongChanged += new EventHandler(ActionChanged);
            _action.VisibleChanged += new EventHandler(ActionChanged);
            _action.HideIfDisabledChanged += new EventHandler(ActionChanged);
            // sync initial state
            UpdateMenuItem();

            // subactions
            foreach (Action sub_action in _action.SubActions)
            {
                CreateSubAction(sub_action);
            }
            _action.SubActions.ItemAdded += new ActionCollectionChangedDelegate(Action_Added);
            _action.SubActions.ItemRemoved += new ActionCollectionChangedDelegate(Action_Removed);      
        }

        /// <summary>
        /// Drains the queue in first-in, first-out order. Items queued on another thread are posted
        /// to the owner's UI thread, so their add and remove calls keep their order.
        /// </summary>
        private void OnOwnerHandleCreated(object sender, System.EventArgs e)
        {
            if (Owner != null)
            {
                while (_delayLoadQueue.Count > 0)
                {
                    DelayExecuteOperationWrapper wrapper = _delayLoadQueue.Dequeue();
                    if (Owner.InvokeRequired)
                    {
                        Owner.BeginInvoke(wrapper.DelegateToExecute, wrapper.Parameters);
                    }
                    else
                    {
                        wrapper.DelegateToExecute.DynamicInvoke(wrapper.Parameters);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the HandleCreated subscription to the new owner. If that owner already has a
        /// handle, the queue is flushed straight away.
        /// </summary>
        private void ActionsToolStripMenuItem_OwnerChanged(object sender, System.EventArgs e)
        {            
            if (_lastOwner != null)
            {
                _lastOwner.HandleCreated -= new System.EventHandler(OnOwnerHandleCreated);
            }
            if (Owner != null)
            {
                Owner.HandleCreated += new System.EventHandler(OnOwnerHandleCreated);
                if (Owner.IsHandleCreated)
                {
                    OnOwnerHandleCreated(Owner, System.EventArgs.Empty);
                }                
            }            
            _lastOwner = Owner;
        }
        
        /// <summary>Get the Action for this ToolStripMenuItem</summary>
        public Action Action
        {
            get { return _action; }
        }

        // new action in action list should make a menu item
        private void Action_Added(object sender, ActionCollectionChangedEventArgs e)
        {
            CreateSubAction(e.Action);
        }

        // new action in action list should remove a menu item
        private void Action_Removed(object sender, ActionCollectionChangedEventArgs e)
        {
            DeleteSubAction(e.Action);
        }

        /// <summary>Dispose of all the subactions when the menu is disposed.</summary>
        /// <param name="disposing">True to dispose of all subactions</param> 
        ///<remarks>  
        /// Cleanup all the actions handed to it.  This is not conceptually ideal we may want to give parent owners  
        /// control over the lifetime of their actions explicitly but for our current approach its fine.  
        /// </remarks> 
        protected override void Dispose(bool disposing) 
        {
            if(disposing) 
            {
                // A new delegate instance with the same target and method unsubscribes the
                // original handler. Only the OwnerChanged and SubActions handlers are removed
                // here; the action's other event handlers stay attached.
                OwnerChanged -= new EventHandler(ActionsToolStripMenuItem_OwnerChanged);
                if (_action != null)
                {
                    if (_action.SubActions != null)
                    {
                        _action.SubActions.ItemAdded -= new ActionCollectionChangedDelegate(Action_Added);
                        _action.SubActions.ItemRemoved -= new ActionCollectionChangedDelegate(Action_Removed);
                    }
                    _action.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        // removes the right menu item based on the action
        private void DeleteSubAction(Action action)
        {
            // A missing handle defers the change. A null Owner does not, so the change runs at
            // once.
            if (Owner != null && !Owner.IsHandleCreated)
            {
                _delayLoadQueue.Enqueue(new DelayExecuteOperationWrapper(new OperateOnActionDel(DeleteSubAction), action));
                return;
            }  
            // Only direct children that are ActionsToolStripMenuItem are matched, so a separator
            // added for a removed action stays in the menu.
            for (int i = 0; i < DropDownItems.Count; i++)
            {
                ActionsToolStripMenuItem sub_menu = DropDownItems[i] as ActionsToolStripMenuItem;

                if (sub_menu != null && sub_menu.Action == action)
                {
                    DropDownItems.Remove(sub_menu);
                    return;
                }
            }            
        }
        
        // new action in action list should make a menu item
        private void CreateSubAction(Action action)
        {
            if (Owner != null && !Owner.IsHandleCreated)
            {
                _delayLoadQueue.Enqueue(new DelayExecuteOperationWrapper(new OperateOnActionDel(CreateSubAction), action));
                return;
            }            

            if(action is SeparatorAction)
            {
                DropDownItems.Add(new ActionsToolStripSeparator((SeparatorAction)action));
            }
            else
            {
                DropDownItems.Add(new ActionsToolStripMenuItem(action));
            }
        }

                

        /// <summary>
        /// Re-applies the full action state, not just the property that changed.
        /// </summary>
        protected virtual void UpdateMenuItem()
        {
            if (Owner != null && Owner.InvokeRequired)
            {
                Owner.BeginInvoke(new MethodInvoker(UpdateMenuItem));
                return;
            }
            // The name derives from the ID, for example ID "open" gives "Action_open".
            Name = "Action_" + _action.ID;
            Text = _action.TitleLong;
            Enabled = _action.Enabled;
            Checked = _action.Checked;
            Visible = _action.Visible;
            if (_action.ShowShortcut)
            {
                if (_action.ShortCut != Keys.None)
                {
                    ShortcutKeyDisplayString =
                        System.ComponentModel.TypeDescriptor.GetConverter( typeof( Keys ) ).ConvertToString( _action.ShortCut );
                }
            }
            ShowShortcutKeys = _action.ShowShortcut;
            if (_action.ShortCut != Keys.None)
            {
                // Setting ShortcutKeys throws for keys Windows Forms does not accept as shortcuts.
                // Such a key is ignored, and the display string set above still shows.
                try
                {
                    ShortcutKeys = _action.ShortCut;
                }
                catch{}
            }            
            // A null image leaves the previous image in place.
            if (_action.Image24 != null)
            {
                ImageScaling = ToolStripItemImageScaling.SizeToFit;
                Image = _action.Image24;
            }
            if (_action.Visible && !_action.Enabled && _action.HideIfDisabled)
            {
                Visible = false;
            }        
        }

        private void ActionChanged(object sender, EventArgs e)
        {
            // Only events from this item's own action trigger an update.
            if (sender == _action)
            {
                UpdateMenuItem();
            }
        }



        /// <summary>Click event from the UI which calls PerformAction on the <see cref="Action">Action</see></summary> 
        protected override void OnClick(EventArgs e)
        {
            // The action runs before the base Click event fires.
            _action.PerformAction();
            base.OnClick(e);
        }
		
    }
}
