using System;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Reads the allowed-column entries of the queue list, "attribute|label".
	/// </summary>
	public static class QueueColumnHelper
	{
		/// <summary>
		/// Splits "attribute|label" at the first '|'. An entry without '|' is its own attribute and label,
		/// as QueueColumnFactory reads it.
		/// </summary>
		public static void SplitAttributeAndLabel( string column, ref string attribute, ref string label )
		{
			if( column == null )
				return;
			int i = column.IndexOf( '|' );
			attribute = i < 0 ? column : column.Substring( 0, i );
			label = i < 0 ? column : column.Substring( i + 1 );
		}
	}
}
