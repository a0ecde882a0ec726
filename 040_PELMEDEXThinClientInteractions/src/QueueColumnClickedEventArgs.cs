using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>A click on a queue column of an item: the column's attribute, the button and the item's interaction.</summary>
	public class QueueColumnClickedEventArgs : EventArgs
	{
		public QueueColumnClickedEventArgs( string attributeName, MouseButtons button, Interaction interaction )
		{
			AttributeName = attributeName; Button = button; Interaction = interaction;
		}
		public string AttributeName { get; private set; }
		public MouseButtons Button { get; private set; }
		public Interaction Interaction { get; private set; }
	}
}
