/*
 * Turns mouse and drag events on a list box into page events; the control never changes Items
 * itself. A left press records the item under the pointer. Moving past the system drag size starts
 * a move drag that carries that index in a private format. OnDragOver chooses Move, Copy or None
 * from the data offered. OnDragDrop resolves the target index and raises PageMoved or
 * PageInserted, whose handlers must change the list.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using PELMEDEX.IceLib.UnifiedMessaging;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// The page list of a viewer. With AllowReorder a page dragged within the list raises PageMoved (old index, index of
	/// the page it was dropped on, or Items.Count below the last); a fax page (FaxClipboardData), a bitmap or image files
	/// dropped on it raise PageInserted for each page, at the drop position.
	/// </summary>
	public class FaxPageListBox : ListBox
	{
		public delegate void PageInsertedEvent(object sender, int insertIndex, Image pageImage, FaxPageAttributes pageAttributes);
		public delegate void PageMovedEvent(object sender, int oldIndex, int newIndex);

		private const string PageFormat = "PELMEDEX.ThinFax.MainForm.FaxPageListBox.Page";
		/// <summary>
		/// -1 means no drag is pending. A press on empty space, or with another button, also stores
		/// -1.
		/// </summary>
		private int _dragIndex = -1;
		private Point _dragStart;

		public FaxPageListBox()
		{
			// Each item is 160 pixels high. With IntegralHeight off, the box keeps its set height
			// instead of shrinking to whole items.
			ItemHeight = 160;
			IntegralHeight = false;
		}

		public bool AllowReorder { get; set; }
		public event PageInsertedEvent PageInserted;
		public event PageMovedEvent PageMoved;

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// IndexFromPoint returns NoMatches (-1) below the last item, so such a press never
			// starts a drag.
			_dragIndex = e.Button == MouseButtons.Left ? IndexFromPoint(e.Location) : -1;
			_dragStart = e.Location;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Size d = SystemInformation.DragSize;
			if (AllowReorder && _dragIndex >= 0 && e.Button == MouseButtons.Left && (Math.Abs(e.X - _dragStart.X) > d.Width || Math.Abs(e.Y - _dragStart.Y) > d.Height))
			{
				// The pending index is cleared before DoDragDrop. DoDragDrop blocks until the drop
				// ends, and clearing first stops one press from starting a second drag.
				int index = _dragIndex;
				_dragIndex = -1;
				DoDragDrop(new DataObject(PageFormat, index), DragDropEffects.Move);
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			IDataObject d = e.Data;
			// The list's own page drags are refused when AllowReorder is off. Outside data gets
			// Copy only if it is a fax page, a bitmap or a file list.
			e.Effect = d.GetDataPresent(PageFormat) ? (AllowReorder ? DragDropEffects.Move : DragDropEffects.None)
				: d.GetDataPresent(FaxClipboardData.Format.Name) || d.GetDataPresent(DataFormats.Bitmap) || d.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
		}

		/// <summary>The index a drop at a screen point goes to.</summary>
		internal int DropIndex(Point screen)
		{
			int i = IndexFromPoint(PointToClient(screen));
			// A point below the last item, or on empty space, maps to Items.Count, so the drop
			// appends.
			return i == ListBox.NoMatches ? Items.Count : i;
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
			int index = DropIndex(new Point(e.X, e.Y));
			IDataObject d = e.Data;
			if (d.GetDataPresent(PageFormat))
			{
				// The new index is taken before anything is removed. Dragging page 0 onto page 3
				// raises (0, 3), and a drop below the end of a 5-page list raises (0, 5).
				if (PageMoved != null) PageMoved(this, (int)d.GetData(PageFormat), index);
			}
			else if (d.GetDataPresent(FaxClipboardData.Format.Name))
			{
				FaxClipboardData fcd = (FaxClipboardData)d.GetData(FaxClipboardData.Format.Name);
				Insert(index, fcd.PageImage, fcd.PageAttributes);
			}
			else if (d.GetDataPresent(DataFormats.Bitmap))
			{
				Insert(index, (Image)d.GetData(DataFormats.Bitmap), new FaxPageAttributes());
			}
			else if (d.GetDataPresent(DataFormats.FileDrop))
			{
				// index++ keeps all pages in order across frames and files. A 3-page file followed
				// by a 1-page file dropped at 2 raises inserts at 2, 3, 4 and 5.
				foreach (string file in (string[])d.GetData(DataFormats.FileDrop))
				{
					try
					{
						using (Image img = Image.FromFile(file))
							for (int f = 0; f < img.GetFrameCount(FrameDimension.Page); f++)
							{
								// Every frame is passed as the same Image object with a different
								// active frame. That object is disposed once the file's frames are
								// done.
								img.SelectActiveFrame(FrameDimension.Page, f);
								// The image's DPI values are truncated to int for the page
								// resolution.
								Insert(index++, img, new FaxPageAttributes { Resolution = new PageResolution((int)img.HorizontalResolution, (int)img.VerticalResolution) });
							}
					}
					catch (Exception ex) when (ex is OutOfMemoryException || ex is IOException || ex is ArgumentException)
					{
						// A file that cannot be opened as an image is logged and skipped, and the
						// remaining dropped files are still processed.
						TraceTopics.MainForm.warning("Dropped file {} is not an image", file);
					}
				}
			}
		}

		private void Insert(int index, Image image, FaxPageAttributes attributes)
		{
			if (PageInserted != null) PageInserted(this, index, image, attributes);
		}
	}
}
