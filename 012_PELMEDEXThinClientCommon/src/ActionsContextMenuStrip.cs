using System;
using System.Windows.Forms;
using System.Threading;

namespace PELMEDEX.ThinClient.Common
{
    /// <summary>Contect menu strip which controls the enabled states of the menu items via actions</summary>
    /// <remarks> 
    /// The Action will determine if the easy to change enabled states of the actions in the collection.  
    /// Also if the state changes from we will update the UI.  Also when the ContextMenuStrip 
    /// disposes it will dispose of all the actions contained with it (this may change to be more explicit if we needed persistant actions  
    /// between context menu strips. 
    /// Changes to the ContextMenuStrip.Action collection will affect the menu items to reflect this. 
    /// </remarks> 
    public class ActionsContextMenuStrip : ContextMenuStrip
    {
        private delegate void OperateOnActionDel( Action action );
        
        private delegate void SetDefaultItemDel( string actionID );
        
        private Action _defaultAction = null;
        private ActionCollection _actions = new ActionCollection();

        /// <summary>
        /// Menu items are built and removed only in response to changes in the Actions collection.
        /// Actions added to it afterwards get items through these handlers.
        /// </summary>
        public ActionsContextMenuStrip()
        {
            Actions.ItemAdded += new ActionCollectionChangedDelegate(Action_Added);
            Actions.ItemRemoved += new ActionCollectionChangedDelegate(Action_Removed);
            // Text direction follows the UI culture of the thread that creates the strip.
            this.RightToLeft = (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft) ? RightToLeft.Yes : RightToLeft.No;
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
        /// Posted to the UI thread when needed, so the default may be set a little after this call
        /// returns.
        /// </summary>
        public void SetDefaultItem( string actionID )
        {
            if (InvokeRequired)
            {
                SetDefaultItemDel setDefaultItemDelegate = new SetDefaultItemDel(SetDefaultItem);
                BeginInvoke(setDefaultItemDelegate, actionID);
                return;
            }
            this.SetDefaultItem(this.Items, actionID);
        }

        /// <summary>
        /// Walks submenus depth-first. If several items carry the same ID, the last one found
        /// becomes the default. If none match, the previous default is kept.
        /// </summary>
        private void SetDefaultItem( ToolStripItemCollection menuitems, string actionID )
        {
            if(menuitems == null) return;
            for(int i = 0; i < menuitems.Count; i++) 
            {
                ToolStripMenuItem menuitem = menuitems[i] as ToolStripMenuItem;
                if( menuitem != null )
                {
                    Action action = menuitem.Tag as Action;
                    if( menuitem.DropDownItems.Count > 0 )
                    {
                        SetDefaultItem( menuitem.DropDownItems, actionID );
                    }
                    if( action != null && action.ID == actionID)
                    {
                        _defaultAction = action;
                    }
                }       
            }
        }

        public Action GetDefaultItem()
        {
            return _defaultAction;
        }

        /// <summary>
        /// Removes only the first top-level item whose Tag is the action; items inside submenus are
        /// not searched. Returning right after Remove also avoids changing Items while the foreach
        /// is still enumerating it.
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

        private void CreateMenu(Action action)
        {
            if (InvokeRequired)
            {
                OperateOnActionDel op = new OperateOnActionDel(CreateMenu);
                BeginInvoke(op, action);
                return;
            }
            // A separator action becomes a separator item instead of a clickable menu item.
            if(action is SeparatorAction)
            {
                Items.Add(new ActionsToolStripSeparator((SeparatorAction)action));
                return;
            }
            Items.Add(new ActionsToolStripMenuItem(action));                
        }

        /// <summary>Dispose of all the actions when the context menu strip is disposed.</summary>
        /// <param name="disposing">true if we are to free native resources </param>
        protected override void Dispose(bool disposing) 
        {
            if (disposing) 
            {
                // Owns the actions: disposing the strip disposes every action still in the
                // collection. The default action may be disposed twice if it is also in the
                // collection, so Action.Dispose must tolerate a repeat call.
                foreach (Action action in _actions)
                {
                    action.Dispose();
                }
                if (_defaultAction != null)
                {
                    _defaultAction.Dispose();
                }                
            }
            base.Dispose(disposing);
        }
		
    }
}
