using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
    /// <summary>Menu strip which controls the enabled states of the menu items via actions</summary>
    /// <remarks> 
    /// The Action will determine if the easy to change enabled states of the actions in the collection.  
    /// Also if the state changes from we will update the UI.  Also when the MenuStrip 
    /// disposes it will dispose of all the actions contained with it (this may change to be more explicit if we needed persistant actions  
    /// between menu strips. 
    /// Changes to the MenuStrip.Action collection will affect the menu items to reflect this. 
    /// </remarks> 
    public class ActionsMenuStrip : MenuStripEx
    {
        private delegate void OperateOnActionDel( Action action );
        
        ActionCollection _actions = new ActionCollection();

        /// <summary>
        /// Click-through is on so that a click on an inactive window reaches the menu immediately.
        /// </summary>
        public ActionsMenuStrip()
        {
            ClickThrough = true;
            Actions.ItemAdded += new ActionCollectionChangedDelegate(Action_Added);
            Actions.ItemRemoved += new ActionCollectionChangedDelegate(Action_Removed);
        }

        public ActionCollection Actions
        {
            get { return _actions; }
        }

        private void Action_Added(object sender, ActionCollectionChangedEventArgs e)
        {
            CreateMenu(e.Action);
        }

        private void Action_Removed(object sender, ActionCollectionChangedEventArgs e)
        {
            DeleteAction(e.Action);
        }

        /// <summary>
        /// Searches the top level only and stops at the first match, so an action added twice
        /// leaves one item behind.
        /// </summary>
        private void DeleteAction( Action action )
        {
            if (InvokeRequired)
            {
                OperateOnActionDel op = new OperateOnActionDel(DeleteAction);
                BeginInvoke(op, action);
                return;
            }
            foreach (ToolStripItem menuitem in Items)
            {
                if (menuitem.Tag == action)
                {
                    Items.Remove(menuitem);
                    return;
                }
            }
        }

        /// <summary>
        /// Items are added in the order events arrive; calls posted from other threads keep that
        /// order in the message queue.
        /// </summary>
        private void CreateMenu(Action action)
        {
            if (InvokeRequired)
            {
                OperateOnActionDel op = new OperateOnActionDel(CreateMenu);
                BeginInvoke(op, action);
                return;
            }
            if(action is SeparatorAction)
            {
                Items.Add(new ActionsToolStripSeparator((SeparatorAction)action));
            }
            else
            {
                Items.Add(new ActionsToolStripMenuItem(action));
            }
        }

        /// <summary>Dispose of all the actions when the menu strip is disposed.</summary>
        /// <param name="disposing">true if we are to free native resources </param>
        protected override void Dispose(bool disposing) 
        {
            // The strip owns its actions, and any item that was given the same action disposes it
            // as well, so disposal can happen more than once.
            if (disposing && _actions != null) 
            {
                foreach (Action action in _actions)
                {
                    action.Dispose();
                }
            }
            base.Dispose(disposing);
        }
		
    }
}
