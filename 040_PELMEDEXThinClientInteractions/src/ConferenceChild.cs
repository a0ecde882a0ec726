using System;
using System.Drawing;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Common;
// using IS3.Resources;  // binds nothing in the tree
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Desktop;


namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	///  Add the ability to color conference children differently.
	/// </summary>
	internal class ConferenceChild : QueueListItem
	{
		private ConferenceParent _conferenceparent;

		public ConferenceChild( Interaction id, ConferenceParent conferenceparent )
			: base( id, CallSecurityMode.None )
		{
			_conferenceparent = conferenceparent;
			// Adds to the base offset of 16 so the child is indented past the parent's glyph
			// space.
			ColumnZeroOffset += 16;
		}

		public ConferenceParent ConferenceParent
		{
			get
			{
				return _conferenceparent;
			}
		}

		/// <summary>
		/// Override the draw function to indicate this item is a
		/// conference child.
		/// </summary>
		public override void Draw( Graphics g, Rectangle rect )
		{
			// First the horizontal line pointing at the child
			g.DrawLine( SystemPens.ControlDarkDark, rect.Left + ColumnZeroOffset - 8, rect.Top + 8, rect.Left + ColumnZeroOffset, rect.Top + 8 );

			ConferenceChild next = null;
			if ( ListView.Items.Count > Index + 1 )
			{
				next = ListView.Items[ Index + 1 ] as ConferenceChild;
			}

			// Next the vertical line 
			if ( next != null && next.ConferenceParent == ConferenceParent )
			{ // the children are in order on the queue, so make the line go continuously
				g.DrawLine( SystemPens.ControlDarkDark, rect.Left + ColumnZeroOffset - 8, rect.Top - 1, rect.Left + ColumnZeroOffset - 8, rect.Bottom + 1 );
			}
			else
			{
				g.DrawLine( SystemPens.ControlDarkDark, rect.Left + ColumnZeroOffset - 8, rect.Top - 1, rect.Left + ColumnZeroOffset - 8, rect.Top + 8 );
			}

			// Forward
			base.Draw( g, rect );
		}
	}
}
