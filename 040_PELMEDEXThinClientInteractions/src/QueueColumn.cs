using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// A queue list column bound to one interaction attribute: gives each item's subitem text, draws it, compares two
	/// items for sorting and passes mouse actions on; a left or right click raises OnClick with the attribute name.
	/// </summary>
	public class QueueColumn : ColumnHeader
	{
		public QueueColumn( string label, string attribute )
		{
			Text = label;
			Attribute = attribute;
		}

		public string Attribute { get; private set; }

		/// <summary>The flags the column draws its text with: centred vertically, cut with an ellipsis, aligned as the header.</summary>
		public TextFormatFlags TextFormat
		{
			get
			{
				TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
				if( TextAlign == HorizontalAlignment.Right ) return flags | TextFormatFlags.Right;
				return TextAlign == HorizontalAlignment.Center ? flags | TextFormatFlags.HorizontalCenter : flags;
			}
		}

		public event EventHandler<QueueColumnClickedEventArgs> OnClick;

		/// <summary>The text the item shows in this column (recomputed on update).</summary>
		public virtual string UpdateSubitemValue( QueueListItem item )
		{
			return GetSubitemString( item );
		}

		protected virtual string GetSubitemString( QueueListItem item )
		{
			string value;
			return item.ID != null && Desktop.ConnManager.Interactions.QueryWatchedAttribute( item.ID, Attribute, out value ) && value != null ? value : string.Empty;
		}

		public virtual int CompareItems( QueueListItem itemX, QueueListItem itemY )
		{
			return string.Compare( itemX.GetSubitemValue( this ), itemY.GetSubitemValue( this ), StringComparison.CurrentCultureIgnoreCase );
		}

		public virtual void DrawSubitem( SubitemDrawArgs de )
		{
			string text = de.QueueListItem.GetSubitemValue( this );	// columns not updated from the server (empty) draw what they compute now
			TextRenderer.DrawText( de.Graphics, text.Length > 0 ? text : GetSubitemString( de.QueueListItem ), de.QueueListItem.ListView.Font, de.SubItemRect,
				de.QueueListItem.ForeColor, TextFormat );
		}

		public virtual void MouseEnter( EventArgs e ) { }
		public virtual void MouseLeave( EventArgs e ) { }
		public virtual void MouseMove( MouseEventArgs e ) { }
		public virtual void MouseDown( MouseEventArgs e ) { }
		public virtual void MouseUp( MouseEventArgs e ) { }

		public virtual void MouseClick( QueueListItem sender, MouseEventArgs e )
		{
			EventHandler<QueueColumnClickedEventArgs> h = OnClick;
			if ( h != null ) h( this, new QueueColumnClickedEventArgs( Attribute, e.Button, sender.ID ) );
		}
	}
}
