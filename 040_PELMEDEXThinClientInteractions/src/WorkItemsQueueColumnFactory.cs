using System;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Columns of a work items queue: work items wait for days, so their initiation time shows as a date and time
	/// rather than as a running duration; every other column is made as in any queue.
	/// </summary>
	public class WorkItemsQueueColumnFactory : QueueColumnFactory
	{
		protected override QueueColumn Create( string attribute, string label )
		{
			if( attribute == "Eic_InitiationTime" )
				return new QueueColumnDateTime( label, attribute );
			return base.Create( attribute, label );
		}
	}
}
