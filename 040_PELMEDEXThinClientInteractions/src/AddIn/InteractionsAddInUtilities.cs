using System.Collections.Generic;

namespace PELMEDEX.ThinClient.Interactions.AddIn
{
    /// <summary>
    /// Provides utilities for use in the Interactions namespace for the add-in for IC.
    /// </summary>
    public static class InteractionsAddInUtilities
    {
        /// <summary>
        /// Returns a boolean value indicating whether any of the "changed attributes" were
        /// things that the caller is interested in.
        /// Attributes it wants to track are provided on the call to QueueStartWatch.
        /// </summary>
        /// <param name="changedAttributes">List of changed attribute names.</param>
        /// <param name="ourAttributes">List of attribute names we're looking for.</param>
        /// <returns>
        /// True if none of the changed attribute names is one of the attributes we're looking for.
        /// False, if any of the changed attributes are attributes we're looking for.
        /// </returns>
        public static bool OurAttributesDidNotChange(ICollection<string> changedAttributes, ICollection<string> ourAttributes)
        {
            // No changed names, or nothing of interest, counts as no relevant change, so an empty
            // interest list suppresses every change event.
            if (changedAttributes == null || changedAttributes.Count == 0 || ourAttributes.Count == 0)
            {
                return true;
            } 
            
            foreach (var changedAttribute in changedAttributes)
            {
                // Uses the collection's own Contains, so case sensitivity follows the passed
                // collection.
                if (ourAttributes.Contains(changedAttribute))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
