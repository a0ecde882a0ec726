/*
 * Carries the painting context for one queue item. The brush is highlight text when the item is
 * selected, the disabled brush when it is disconnected, and the normal foreground otherwise. The
 * font is bold while the item is alerting. SubItemRect is set separately by the caller.
 */
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Interactions
{
	public class SubitemDrawArgs : PaintEventArgs
	{
		public SubitemDrawArgs( QueueListItem item, Graphics g, Rectangle rect) : base( g, rect)
		{
			_item = item;

			if( _item.Selected)
			{
				_brush = SystemBrushes.HighlightText;
			}
			else if( item.Disconnected)
			{
				_brush = _item.ListView.DisabledForeBrush;
			}
			else
			{
				_brush = _item.ListView.ForeBrush;
			}

			if( item.Alerting)
			{
				_font = _item.ListView.BoldFont;
			}
			else
			{
				_font = _item.ListView.Font;
			}
		}

		public QueueListItem	QueueListItem		{ get{ return( _item);	}}
		public Brush			Brush				{ get{ return( _brush);	}}
		public Font				Font				{ get{ return( _font);	}}
		public Rectangle		SubItemRect			{ get{ return( _rect);}  set{ _rect = value;	}}

		private QueueListItem	_item;
		private Brush			_brush;
		private Font			_font;
		private Rectangle		_rect;
	}
}
