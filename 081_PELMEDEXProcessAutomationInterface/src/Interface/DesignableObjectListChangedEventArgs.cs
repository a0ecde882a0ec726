/*
 * Carries one list change: the action taken and the objects it affected, exposed read-only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PELMEDEX.ProcessAutomation.Interface
{
    public class DesignableObjectListChangedEventArgs : EventArgs
    {
        public DesignableObjectListChangedEventArgs(DesignableObjectListChangedAction action, IList<IDesignableObject> changedObjects)
        {
            Action = action;
            // ReadOnlyCollection wraps the given list without copying it, so later changes to that
            // list show through; a null list throws ArgumentNullException.
            ChangedObjects = new ReadOnlyCollection<IDesignableObject>(changedObjects);
        }

        public DesignableObjectListChangedAction Action { get; private set; }
        public ReadOnlyCollection<IDesignableObject> ChangedObjects { get; private set; }
    }
}
