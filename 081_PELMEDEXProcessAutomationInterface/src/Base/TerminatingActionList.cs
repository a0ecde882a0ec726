/*
 * Keeps a second list, TerminatingActions, of the owner's children whose definition has the
 * ACTION_BLOCK category. LoadAndWatch fills it through Reload and hooks the owner's child list
 * once, so every ListChanged runs Reload again. Reload drops entries that are no longer wanted and
 * adds new ones, while each action keeps the owner's list as its Parent rather than this copy.
 */
using System.Collections.Generic;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Base
{
    /// <summary>
    /// The actions of a state that end it (its action blocks: kinds whose categories include ACTION_BLOCK), kept up to
    /// date with the state's action list once LoadAndWatch has run.
    /// </summary>
    public class TerminatingActionList : BaseDesignableObjectList
    {
        public static readonly DesignableObjectDefinition TERMINATING_ACTION_DEFINITION =
            new DesignableObjectDefinition(typeof(TerminatingActionList), DesignableObjectCategories.ACTION_BLOCK,
                "TerminatingAction", "Terminating action", "Terminating actions", string.Empty, null, null);

        public static DesignableObjectListContainer DEFAULT_DESIGNABLE_OBJECT_LIST_CONTAINER = new DesignableObjectListContainer(TERMINATING_ACTION_DEFINITION);

        private readonly IDesignableObject _owner;
        private readonly BaseDesignableObjectList _terminatingActions = new BaseDesignableObjectList();
        /// <summary>
        /// Set once the ListChanged handler is attached, so repeated LoadAndWatch calls reload
        /// without adding more handlers.
        /// </summary>
        private bool _watching;

        public TerminatingActionList(IDesignableObject owner)
            : base(owner)
        {
            _owner = owner;
            _terminatingActions.Parent = owner;
        }

        /// <summary>The owner's actions that end it.</summary>
        public IDesignableObjectList TerminatingActions { get { return _terminatingActions; } }

        public void LoadAndWatch()
        {
            Reload();
            // If the owner has no child list yet, the copy is only loaded empty, and watching is
            // tried again on the next call.
            if (!_watching && _owner.Children != null)
            {
                _watching = true;
                _owner.Children.ListChanged += delegate { Reload(); };
            }
        }

        private void Reload()
        {
            List<IDesignableObject> wanted = new List<IDesignableObject>();
            if (_owner.Children != null)
            {
                foreach (IDesignableObject action in _owner.Children)
                {
                    if (action.Definition != null && (action.Definition.Categories & DesignableObjectCategories.ACTION_BLOCK) != 0)
                    {
                        wanted.Add(action);
                    }
                }
            }
            // Iterates over a copy because entries are removed from _terminatingActions inside the
            // loop.
            foreach (IDesignableObject old in new List<IDesignableObject>(_terminatingActions))
            {
                if (!wanted.Contains(old))
                {
                    _terminatingActions.Remove(old);
                    // A dropped action is pointed back at the owner's child list as its Parent.
                    old.Parent = _owner.Children;
                }
            }
            foreach (IDesignableObject action in wanted)
            {
                if (!_terminatingActions.Contains(action))
                {
                    // The Parent is saved and restored around Add, so the action keeps its
                    // original Parent after being added here.
                    IDesignableObjectList home = action.Parent;
                    _terminatingActions.Add(action);
                    action.Parent = home;
                }
            }
        }
    }
}
