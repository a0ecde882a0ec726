/*
 * Carries the designable objects selected in a view as a read-only collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>The designable objects selected in a view (none when made with no arguments).</summary>
    public class DesignableObjectsSelectedEventArgs : EventArgs
    {
        /// <summary>
        /// Chains with an empty collection, so handlers see zero items rather than null.
        /// </summary>
        public DesignableObjectsSelectedEventArgs()
            : this(new ReadOnlyCollection<IDesignableObject>(new List<IDesignableObject>()))
        {
        }

        /// <summary>
        /// Stores the collection as given, null included.
        /// </summary>
        public DesignableObjectsSelectedEventArgs(ReadOnlyCollection<IDesignableObject> selectedDesignableObjects)
        {
            SelectedDesignableObjects = selectedDesignableObjects;
        }

        public ReadOnlyCollection<IDesignableObject> SelectedDesignableObjects { get; private set; }
    }
}
