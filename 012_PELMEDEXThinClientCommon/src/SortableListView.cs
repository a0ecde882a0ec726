using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common.Win32;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// Listview control with column sorting ability.
	/// </summary>
    public class SortableListView : ListView
    {
        #region Enum

        private enum ArrowType
        {
            Ascending = 0,
            Descending
        }

        #endregion

        #region Members

        /// <summary>
        /// Ascending arrow bitmap index in image list.
        /// </summary>
        private int _iAscendingArrow = -1;

        /// <summary>
        /// Descending arrow bitmap index in image list.
        /// </summary>
        private int _iDecendingArrow = -1;

        private Container components = null;

        /// <summary>
        /// Sort order.
        /// </summary>
        private SortOrder _sorting;

        /// <summary>
        /// Sort column.
        /// </summary>
        private int _iSortColumn = -1;

        #endregion

        #region Constructor

        public SortableListView()
        {
            InitializeComponent();
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
            base.Dispose( disposing );
        }
        #endregion

        #region SortableListView

        /// <summary>
        /// Headers must be clickable for ColumnClick to fire.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

            HeaderStyle = ColumnHeaderStyle.Clickable;
			ColumnClick += new ColumnClickEventHandler(listview_ColumnClick);
        }

        /// <summary>
        /// Create image used for sortable columns with user's sort order.
        /// </summary>
        /// <param name="type">Ascending or descending arrow</param>
        /// <returns>Arrow bitmap.</returns>
        private Bitmap GetArrowBitmap(ArrowType type)
        {
            Bitmap result = new Bitmap(16, 16);

            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.FillRectangle(Brushes.Transparent, 0, 0, 16, 16);

                Point[] points = new Point[4];
                if (type == ArrowType.Ascending)
                {
                    // Each arrow is a closed triangle, with the first point repeated last, in a 16
                    // x 16 cell. Ascending points up with its apex at (7, 3); descending points
                    // down with its apex at (7, 8).
                    points[0] = new Point(7, 3);
                    points[1] = new Point(12, 8);
                    points[2] = new Point(2, 8);
                    points[3] = new Point(7, 3);
                }
                else if (type == ArrowType.Descending)
                {
                    points[0] = new Point(7, 8);
                    points[1] = new Point(3, 4);
                    points[2] = new Point(11, 4);
                    points[3] = new Point(7, 8);
                }
                graphics.FillPolygon(SystemBrushes.ControlDark, points);
            }
            return result;
        }

        #endregion       

		#region Properties

        /// <summary>
		/// Index of sort column.
		/// </summary>
		public int SortColumn
		{
			get { return _iSortColumn; }
			set
			{
				// This goes through the same toggle as a header click, so assigning the current
				// column again flips the order.
				NewSortColumn(value);
			}
		}

		/// <summary>
		/// Sort order of list.
		/// </summary>
		public SortOrder Sorting
        {
            get { return _sorting; }
            // This hides ListView.Sorting; assigning it leaves the base control's property
            // unchanged.
            set { _sorting = value; }
        }

		#endregion

        #region Internal

		/// <summary>
		/// Called by SortColumn if a new column has been activated, and
		/// individually if the column header has been clicked.
		/// </summary>
		/// <param name="iNewSortColumn">New active column index.</param>
		private void NewSortColumn(int iNewSortColumn)
		{
			bool bNewColumn = false;					// New column flag.

            // Moving to another column first clears the arrow from the old one. The initial -1 is
            // ignored by ShowHeaderIcon.
            if (_iSortColumn != iNewSortColumn)
            {
                // Remove icon from current sort column.
                ShowHeaderIcon(_iSortColumn, SortOrder.None);
                _iSortColumn = iNewSortColumn;
				// On a new column None becomes Descending and any other order carries over. On the
				// same column Ascending becomes Descending and anything else Ascending. Example:
				// from None, clicking column 2 gives Descending, clicking it again gives
				// Ascending, and clicking column 3 keeps Ascending.
				bNewColumn = true;
            }

			// -1 clears the sort column: the old arrow is removed and nothing is sorted.
			if (_iSortColumn == -1)
				return;

			// Change current order.
			if ((!bNewColumn && Sorting == SortOrder.Ascending) ||
				(bNewColumn && Sorting == SortOrder.None))
				Sorting = SortOrder.Descending;
			else if (!bNewColumn)
				Sorting = SortOrder.Ascending;

			// Show icon for new column.
			ShowHeaderIcon(_iSortColumn, Sorting);

			// Refresh sort order
			BeginUpdate();
			// BeginUpdate and EndUpdate hold repainting until the sort finishes.
			Sort();
			EndUpdate();
		}

        /// <summary>
		/// Show arrow in column header.
		/// </summary>
		/// <param name="iColumnIndex">Index of sorted column.</param>
		/// <param name="sortOrder">Sort order, if SortOrder.None then hide arrow.</param>
		private void ShowHeaderIcon(int iColumnIndex, SortOrder sortOrder)
		{
			// Out-of-range indexes, including -1, are ignored.
			if (iColumnIndex < 0 || iColumnIndex >= Columns.Count) return;

			ColumnHeader ch = Columns[iColumnIndex];
			HDITEM hditem = new HDITEM();
			hditem.mask = HDI.HDI_IMAGE | HDI.HDI_FORMAT;
			// The whole format is replaced, so alignment is re-derived from TextAlign. With
			// SortOrder.None HDF_IMAGE stays unset and the arrow disappears.
			hditem.fmt = HDF.HDF_BITMAP_ON_RIGHT | HDF.HDF_STRING;

			// Set text alignment for column title.
			if (ch.TextAlign == HorizontalAlignment.Left) hditem.fmt |= HDF.HDF_LEFT;
			else if (ch.TextAlign == HorizontalAlignment.Center) hditem.fmt |= HDF.HDF_CENTER;
			else hditem.fmt |= HDF.HDF_RIGHT;

			// Load image list.
			if (SmallImageList == null) SmallImageList = new ImageList();

			// Add bitmaps to image list.
			if (sortOrder == SortOrder.Ascending)
			{
				// -1 means the arrow is not in the list yet. Each bitmap is added once and its
				// index cached, which assumes SmallImageList is not replaced or cleared
				// afterwards.
				if (_iAscendingArrow == -1) _iAscendingArrow = SmallImageList.Images.Add(GetArrowBitmap(ArrowType.Ascending), Color.Transparent);

				hditem.fmt |= HDF.HDF_IMAGE;
				hditem.iImage = _iAscendingArrow;
			}
            else if (sortOrder == SortOrder.Descending)
			{
				if (_iDecendingArrow == -1) _iDecendingArrow = SmallImageList.Images.Add(GetArrowBitmap(ArrowType.Descending), Color.Transparent);

				hditem.fmt |= HDF.HDF_IMAGE;
				hditem.iImage = _iDecendingArrow;
			}

			IntPtr hDrag = PInvoke.SendMessage(Handle, (int) LVM.GETHEADER, IntPtr.Zero, IntPtr.Zero);
			// The arrow is set on the native header returned by LVM_GETHEADER. Reading Handle
			// creates the window if it does not exist yet.
			PInvoke.SendMessage(hDrag, (int) HDM.HDM_SETITEM, iColumnIndex, ref hditem);
        }

		#endregion

        #region Events

		/// <summary>
		/// Handles a click on a column header.
		/// </summary>
		private void listview_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			NewSortColumn(e.Column);
		}

        #endregion
    }
}
