/*
 * Typed list of CAgentScheduleInfo3 objects built on CollectionBase, whose List holds the items.
 * Each method forwards to List, and the indexer casts the stored object back. CollectionBase
 * rejects null items.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public class CAgentScheduleInfo3Array : System.Collections.CollectionBase
	{
        public CAgentScheduleInfo3 this[int index]
        {
            get { return (CAgentScheduleInfo3)List[index]; }
            set { List[index] = value; }
        }

        public int Add(CAgentScheduleInfo3 item)
        {
            return List.Add(item);
        }

        public int IndexOf(CAgentScheduleInfo3 item)
        {
            return List.IndexOf(item);
        }

        public void Insert(int index, CAgentScheduleInfo3 item)
        {
            List.Insert(index, item);
        }

        /// <summary>
        /// Because CAgentScheduleInfo3 declares no Equals, items are matched by reference. An item
        /// that is not in the list throws ArgumentException.
        /// </summary>
        public void Remove(CAgentScheduleInfo3 item)
        {
            List.Remove(item);
        }

        public bool Contains(CAgentScheduleInfo3 item)
        {
            return List.Contains(item);
        }

        public void CopyTo(CAgentScheduleInfo3[] array, int index)
        {
            List.CopyTo(array, index);
        }
	}
}
