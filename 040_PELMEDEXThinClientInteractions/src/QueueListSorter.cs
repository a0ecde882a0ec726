/*
 * Sorts a QueueListView's items by a clicked column and shows a sort arrow in that column's
 * header. The constructor draws two arrow bitmaps into the view's small image list and hooks
 * ColumnClick. A click goes to NewSortColumn, which picks the new order, sets the header arrow
 * through Win32 header messages, flags every item with NewSortData, calls the view's Sort and then
 * clears the flags. Compare does a real comparison only while at least one item is flagged.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms; using PELMEDEX.Interop.Windows;

namespace PELMEDEX.ThinClient.Interactions
{
	internal class QueueListSorter : IComparer
	{
		public QueueListSorter( QueueListView listview)
		{
			_listview = listview;

			// Add sort image
			if( _listview.SmallImageList == null)
			{
				_listview.SmallImageList = new ImageList();
				_listview.SmallImageList.ImageSize = new Size((int)BITMAP_SIZE, (int)BITMAP_SIZE);
			}
			// Both arrows are added whether the image list was just created or already existed.
			// The returned indexes are kept for ShowHeaderIcon.
			_iAscendingArrow = _listview.SmallImageList.Images.Add( GetArrowBitmap(ArrowType.Ascending), Color.Transparent);
			_iDescendingArrow = _listview.SmallImageList.Images.Add( GetArrowBitmap(ArrowType.Descending), Color.Transparent);

			_listview.HeaderStyle = ColumnHeaderStyle.Clickable;

			// Sorting events
			_listview.ColumnClick += new ColumnClickEventHandler(listview_ColumnClick);
		}


		/// <summary>
		/// Anything that is not a QueueListItem sorts before items. An out-of-range sort column or
		/// a header that is not a QueueColumn gives 0. A descending order swaps the arguments
		/// passed to CompareItems.
		/// </summary>
		public int Compare( object x, object y)
		{
			// make sure we are dealing with QueueListItems
			if( x == y)
				return( 0);

			if( x is QueueListItem == false)
				return( -1);

			if( y is QueueListItem == false)
				return( 1);

			if( _iSortColumn >= _listview.Columns.Count || _iSortColumn < 0)
				return( 0);

			QueueColumn colItem = _listview.Columns[_iSortColumn] as QueueColumn;

			if( colItem != null)
			{
				QueueListItem itemX = (QueueListItem)x;
				QueueListItem itemY = (QueueListItem)y;

				// listview inner sorter will sort the items
				if( !itemX.NewSortData && !itemY.NewSortData)
				{
					// Two unflagged items count as equal, so only the pass inside NewSortColumn
					// reorders anything.
					return( 0);
				}

				// make sure conference child is compared to it's conference parent
				ConferenceChild childX = itemX as ConferenceChild;
				ConferenceChild childY = itemY as ConferenceChild;
				if( childX != null && childY != null)
				{
					// change only if children are not siblings
					if( childX.ConferenceParent != childY.ConferenceParent)
					{
						// Children of different conferences are compared through their parents, so
						// each child stays with its own conference. For example, a child of
						// conference A against a plain item B compares A with B.
						itemX = childX.ConferenceParent;
						itemY = childY.ConferenceParent;
					}
				}
				else if( childX != null)
				{
					itemX = childX.ConferenceParent;
				}
				else if( childY != null)
				{
					itemY = childY.ConferenceParent;
				}

				if( Sorting == SortOrder.Ascending)
					return( colItem.CompareItems( itemX, itemY));
				else
					return( colItem.CompareItems( itemY, itemX));
			}

			return( 0);
		}
		#region icons
		protected enum ArrowType
		{
			Ascending,
			Descending
		}

		/// <summary>
		/// Header image index sent when a column should show no arrow.
		/// </summary>
		const int IMAGENONE = -2;
		const uint BITMAP_SIZE = 16;
		/// <summary>
		/// Draws a filled triangle of 16x16 pixels in ControlDark. The ascending arrow points up,
		/// with its apex at (7,3) and its base at y=8. The descending arrow points down, with its
		/// apex at (7,8) and its base at y=4.
		/// </summary>
		protected Bitmap GetArrowBitmap( ArrowType type)
		{
			Bitmap bm = new Bitmap((int)BITMAP_SIZE, (int)BITMAP_SIZE);
			using( Graphics g = Graphics.FromImage( bm))
			{
				Pen penLight = SystemPens.ControlLightLight;
				Pen penDark = SystemPens.ControlDark;
				g.FillRectangle(Brushes.Transparent, 0, 0, (int)BITMAP_SIZE, (int)BITMAP_SIZE);
				Point[] pts = new Point[4];
				if( type == ArrowType.Ascending)
				{
					pts[0] = new Point(7, 3);
					pts[1] = new Point(12, 8);
					pts[2] = new Point(2, 8);
					pts[3] = new Point(7, 3);
				}
				else if( type == ArrowType.Descending)
				{
					pts[0] = new Point(7,8);
					pts[1] = new Point(3, 4);
					pts[2] = new Point(11,4);
					pts[3] = new Point(7, 8);
				}
				g.FillPolygon(SystemBrushes.ControlDark, pts);
			}
			return( bm);
		}
		#endregion

		#region members for sort event
		protected int _iSortColumn = -1;
		public int SortColumn
		{
			get{	return( _iSortColumn);}
		}

		private SortOrder _sorting;

		public SortOrder Sorting
		{
			get{	return(_sorting);}
			set{	_sorting = value;}
		}
		#endregion

		#region listview events
		private void listview_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			NewSortColumn(e.Column);
		}

		private readonly QueueListView _listview;

		/// <summary>
		/// Sorting starts as None. Clicking column 2 for the first time gives Descending, and
		/// clicking it again toggles to Ascending and back. Clicking a different column keeps the
		/// current order, because on a reset only None becomes Descending.
		/// </summary>
		protected void NewSortColumn(int iNewSortColumn)
		{
			bool bReset = false;
			if( _iSortColumn != iNewSortColumn)
			{
				// Clears the arrow from the previous column. ShowHeaderIcon ignores -1.
				ShowHeaderIcon( _iSortColumn, SortOrder.None);
				_iSortColumn = iNewSortColumn;
				bReset = true;
			}

			// prevent sorting when there are no columns
			if( _iSortColumn == -1)
			{
				return;
			}

			// reverse the sorting
			if( (!bReset && Sorting == SortOrder.Ascending) ||
				(bReset && Sorting == SortOrder.None))
			{
				Sorting = SortOrder.Descending;
			}
			else if( bReset == false)
			{
				Sorting = SortOrder.Ascending;
			}

			// show new arrow
			ShowHeaderIcon( _iSortColumn, Sorting);

			// draw the sorting stuff - query each item's new sorted data
			_listview.BeginUpdate();
			// Items are flagged before Sort so that Compare really compares them. They are cleared
			// afterwards so that later sorts leave unflagged pairs equal.
			foreach( QueueListItem item in _listview.Items)
			{
				item.NewSortData = true;
			}

			// re-sort the items
			_listview.Sort();

			// clear new-sort-data flag
			foreach( QueueListItem item in _listview.Items)
			{
				item.NewSortData = false;
			}

			_listview.EndUpdate();
		}
		#endregion

		protected int	_iAscendingArrow;
		protected int	_iDescendingArrow;

		/// <summary>
		/// Builds a header format with text, the image on the right and an alignment taken from the
		/// column's TextAlign. It fetches the header handle with LVM_GETHEADER and sends
		/// HDM_SETITEMW. An index out of range does nothing.
		/// </summary>
		protected void ShowHeaderIcon( int iColumnIndex, SortOrder sortOrder)
		{
			if( iColumnIndex < 0 || iColumnIndex >= _listview.Columns.Count)
			{
				return;
			}

			// Set column text alignment
			ColumnHeader col = _listview.Columns[iColumnIndex];
			IntPtr hwndHeader;
			Win32.HDITEM hdrItem;

			// Show TextAlign
			hdrItem = new Win32.HDITEM();
			hdrItem.mask = Win32.HDI.HDI_FORMAT | Win32.HDI.HDI_IMAGE;
			hdrItem.fmt = (int)(Win32.HDF.HDF_BITMAP_ON_RIGHT | Win32.HDF.HDF_STRING);
			if( col.TextAlign == HorizontalAlignment.Left)
			{
				hdrItem.fmt |= (int)Win32.HDF.HDF_LEFT;
			}
			else if( col.TextAlign == HorizontalAlignment.Center)
			{
				hdrItem.fmt |= (int)Win32.HDF.HDF_CENTER;
			}
			else
			{
				hdrItem.fmt |= (int)Win32.HDF.HDF_RIGHT;
			}

			hdrItem.fmt |= (int)Win32.HDF.HDF_IMAGE;

			// Set new Format bitmap
			if( sortOrder == SortOrder.Ascending)
			{
				hdrItem.iImage = (int)_iAscendingArrow;
			}
			else if( sortOrder == SortOrder.Descending)
			{
				hdrItem.iImage = (int)_iDescendingArrow;
			}
			else
			{
				hdrItem.iImage = (int)IMAGENONE;
			}

			hwndHeader = Win32.SendMessage(_listview.Handle, Win32.LVM.LVM_GETHEADER, 0, 0);
			Win32.SendMessage(hwndHeader, Win32.HDM.HDM_SETITEMW, (int)iColumnIndex, ref hdrItem);
		}
	}// class QueueListSorter
}
