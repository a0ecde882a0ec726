/*
 * Typed CollectionBase list of CAgentSchedulePublishInfo records. Each member forwards to the
 * inherited List, and the indexer casts the stored object back.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public class CAgentSchedulePublishInfoArray : System.Collections.CollectionBase
	{
        /// <summary>
        /// An index below 0, or at or beyond Count, throws ArgumentOutOfRangeException.
        /// </summary>
        public CAgentSchedulePublishInfo this[int index]
        {
            get { return (CAgentSchedulePublishInfo)List[index]; }
            set { List[index] = value; }
        }

        public int Add(CAgentSchedulePublishInfo item)
        {
            return List.Add(item);
        }

        public int IndexOf(CAgentSchedulePublishInfo item)
        {
            return List.IndexOf(item);
        }

        public void Insert(int index, CAgentSchedulePublishInfo item)
        {
            List.Insert(index, item);
        }

        public void Remove(CAgentSchedulePublishInfo item)
        {
            List.Remove(item);
        }

        public bool Contains(CAgentSchedulePublishInfo item)
        {
            return List.Contains(item);
        }

        /// <summary>
        /// The array needs room for Count items starting at index; otherwise the copy throws.
        /// </summary>
        public void CopyTo(CAgentSchedulePublishInfo[] array, int index)
        {
            List.CopyTo(array, index);
        }
	}
}
