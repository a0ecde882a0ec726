using System;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Makes the queue list's columns from allowed-column entries "attribute|label": the attributes that need their own
	/// text, drawing or sorting get their column class, any other attribute a plain QueueColumn.
	/// </summary>
	public class QueueColumnFactory
	{
		public QueueColumn Create( string column )
		{
			int i = column.IndexOf( '|' );
			string attribute = i < 0 ? column : column.Substring( 0, i );
			string label = i < 0 ? column : column.Substring( i + 1 );
			return Create( attribute, label );
		}

		protected virtual QueueColumn Create( string attribute, string label )
		{
			switch( attribute )
			{
				case "Eic_RemoteName": return new QueueColumnRemoteName( label );
				case "Eic_CallId": return new QueueColumnInteractionID( label );
				case "Eic_InitiationTime": return new QueueColumnDuration( label );
				case "Eic_MonitorsCombinedCount": return new MonitorColumn( label );
				case "Eic_RecordersCombinedCount": return new RecordColumn( label );
				case "Eic_ProcessInstanceDisplayName": return new LinkLabelColumn( label, attribute );
				case "Eic_DueDate": return new QueueColumnDateTime( label, attribute );
				default: return new QueueColumn( label, attribute );
			}
		}
	}
}
