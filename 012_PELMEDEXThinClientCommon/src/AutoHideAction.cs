/*
 * Keeps this action's Visible flag in step with its sub-actions. Each added sub-action has its
 * HideIfDisabled, Visible and Enabled change events routed to UpdateVisible, and removing it
 * detaches those handlers. Every add, remove or change recomputes visibility over the whole
 * SubActions collection.
 */
using System;

namespace PELMEDEX.ThinClient.Common
{
    public class AutoHideAction : Action
    {
        public AutoHideAction(string id, string title)
        {
            Enabled = true;
            // Starts hidden, so an action with no sub-actions stays invisible until one of them
            // qualifies.
            Visible = false;
            SubActions.ItemAdded += new ActionCollectionChangedDelegate(SubActions_ItemAdded);
            SubActions.ItemRemoved += new ActionCollectionChangedDelegate(SubActions_ItemRemoved);
            _id = id;
            TitleLong = TitleShort = ToolTip = title;
        }

        public override string ID
        {
            get { return _id; }
        }

        private void SubActions_ItemAdded(object sender, ActionCollectionChangedEventArgs e)
        {
            e.Action.HideIfDisabledChanged += new EventHandler(Action_Changed);
            e.Action.VisibleChanged += new EventHandler(Action_Changed);
            e.Action.EnabledChanged += new EventHandler(Action_Changed);
            UpdateVisible();
        }

        private void SubActions_ItemRemoved(object sender, ActionCollectionChangedEventArgs e)
        {
            // Mirrors the handlers attached in SubActions_ItemAdded, so a removed sub-action no
            // longer triggers a recomputation.
            e.Action.HideIfDisabledChanged -= new EventHandler(Action_Changed);
            e.Action.VisibleChanged -= new EventHandler(Action_Changed);
            e.Action.EnabledChanged -= new EventHandler(Action_Changed);
            UpdateVisible();
        }

        private void Action_Changed(object sender, EventArgs e)
        {
            UpdateVisible();
        }

        /// <summary>
        /// Visible becomes true once any sub-action is visible and either enabled or not set to
        /// hide when disabled. Example: a visible, disabled sub-action with HideIfDisabled true
        /// plus an invisible one gives false; enabling the first gives true.
        /// </summary>
        private void UpdateVisible()
        {
            bool visible = false;
            foreach (Action action in SubActions)
            {
                if (action.Visible)
                {
                    if (action.Enabled || !action.HideIfDisabled)
                    {
                        visible = true;
                        break;                        
                    }                    
                }
            }
            Visible = visible;
        }

        private string _id = string.Empty;
    }
}
