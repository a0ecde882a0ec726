/*
 * Typed CollectionBase list of CDailyConstraints. Add returns the position at which the item was
 * stored, for example 0 for the first item, and every other member forwards to the inherited List.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// List of daily constraints for an agent.
	/// </summary>
	public class CDailyConstraintsArray : System.Collections.CollectionBase
	{
        public CDailyConstraints this[int index]
        {
            get { return (CDailyConstraints)List[index]; }
            set { List[index] = value; }
        }

        public int Add(CDailyConstraints item)
        {
            return List.Add(item);
        }

        public int IndexOf(CDailyConstraints item)
        {
            return List.IndexOf(item);
        }

        public void Insert(int index, CDailyConstraints item)
        {
            List.Insert(index, item);
        }

        /// <summary>
        /// CDailyConstraints declares no Equals, so Remove, IndexOf and Contains find an item only
        /// by reference. Remove throws ArgumentException when the item is not in the list.
        /// </summary>
        public void Remove(CDailyConstraints item)
        {
            List.Remove(item);
        }

        public bool Contains(CDailyConstraints item)
        {
            return List.Contains(item);
        }

        public void CopyTo(CDailyConstraints[] array, int index)
        {
            List.CopyTo(array, index);
        }
	}
}
