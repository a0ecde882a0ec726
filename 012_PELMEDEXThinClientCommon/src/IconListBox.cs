/*
 * An owner-drawn list box whose entries are IconListBoxItem objects, each drawn as an icon beside
 * its text. Items are added, inserted, moved and removed through its own methods, which skip
 * duplicates and raise ItemAdded, ItemMoved or ItemRemoved with the item's indexes. Row height
 * comes from IconSize and ItemPadding, and the same values lay out the icon and text rectangles in
 * OnDrawItem, mirrored for right-to-left.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using PELMEDEX.ThinClient.Common;
using System.ComponentModel.Design;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// Summary description for IconListBox.
	/// </summary>
[Designer(typeof(IconListBoxDesigner))]	
	public class IconListBox : ListBox
	{
		private System.ComponentModel.Container components;

		#region Non-Designer Constructors

		/// <summary>
		/// Initializes a new instance of the IconListBox class.
		/// </summary>
		public IconListBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Replaces the fixed height from InitializeComponent with one computed from the
			// current icon size and padding.
			AdjustItemHeight();
		}
		#endregion

		#region Settings

		/// <summary>
		/// Only gates MoveItemUp and MoveItemDown; InsertItemAt can still move an item while this
		/// is false.
		/// </summary>
		private bool _allowReorder = false;

		private Size _iconSize = new Size(24, 24);

		private int _itemPadding = 1;
		#endregion

		#region Properties

		public bool AllowReorder
		{
			get
			{
				return _allowReorder;
			}
			set
			{
				_allowReorder = value;
			}
		}

		public Size IconSize
		{
			get
			{
				return _iconSize;
			}
			set
			{
				_iconSize = value;
				AdjustItemHeight();
			}
		}

		public int ItemPadding
		{
			get
			{
				return _itemPadding;
			}
			set
			{
				_itemPadding = value;
				AdjustItemHeight();
			}
		}
		#endregion

		#region Control Implementation

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// IconListBox
			// 
			this.AllowDrop = true;
			this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.HorizontalScrollbar = true;
			this.ItemHeight = 26;
			this.ScrollAlwaysVisible = true;
			this.ResumeLayout(false);
		}

		private void AdjustItemHeight()
		{
			// Padding applies above and below the icon: a 24-pixel icon with padding 1 gives 24 +
			// 2 = 26.
			ItemHeight = _iconSize.Height + (_itemPadding * 2);
		}
		#endregion

		#region Events
		public event IconListBoxItemChangedEventHandler ItemMoved;
		public event IconListBoxItemChangedEventHandler ItemAdded;
		public event IconListBoxItemChangedEventHandler ItemRemoved;
		#endregion

		#region Public Methods

		protected void MoveItemTo(int itemIndex, int destIndex)
		{
			// Both indexes must be valid before the removal, so a destination equal to Items.Count
			// is rejected. Entries that are not IconListBoxItem stay where they are.
			if (itemIndex != destIndex && itemIndex >= 0 && itemIndex < Items.Count)
			{
				IconListBoxItem selItem = Items[itemIndex] as IconListBoxItem;
				if (selItem != null && destIndex >= 0 && destIndex < Items.Count)
				{
					//remove and re-insert
					Items.RemoveAt(itemIndex);
					// After RemoveAt the later items shift down by one. With A,B,C,D, moving 1 to
					// 2 gives A,C,D and then A,C,B,D. Moving 1 to 3 leaves 3 equal to the new
					// count, so B is appended: A,C,D,B. In both cases B ends at destIndex.
					if (destIndex > itemIndex)
					{
						//items already moved up one in the list
						//if the destination exceeds the item count,
						//we are moving to the end of the list
						if (destIndex < Items.Count)
						{
							Items.Insert(destIndex, selItem);
						}
						else
						{
							Items.Add(selItem);
						}
					}
					else
					{
						//moving to an earlier part of the list
						Items.Insert(destIndex, selItem);
					}
					SelectedItem = selItem;
					InvokeIconListBoxItemMoved(new IconListBoxItemEventArgs(selItem, destIndex, itemIndex));
				}
			}
		}

		public void MoveItemDown(int index)
		{
			if (_allowReorder)
			{
				if (index < Items.Count - 1)
				{
					MoveItemTo(index, index + 1);
				}
			}
		}

		public void MoveItemUp(int index)
		{
			if (_allowReorder)
			{
				if (index > 0)
				{
					MoveItemTo(index, index - 1);
				}
			}
		}

		public void AddItem(IconListBoxItem item)
		{
			// An item already in the list is ignored and no event fires; the event reports the
			// added position as both old and new index.
			if (!Items.Contains(item))
			{
				int itemIndex = -1;
				using (new ControlRedrawLock(this))
				{
					itemIndex = Items.Add(item);
				}
				InvokeIconListBoxItemAdded(new IconListBoxItemEventArgs(item, itemIndex, itemIndex));
			}
		}

		public void InsertItemAt(int index, IconListBoxItem item)
		{
			if (!Items.Contains(item))
			{
				using (new ControlRedrawLock(this))
				{
					Items.Insert(index, item);
				}
				InvokeIconListBoxItemAdded(new IconListBoxItemEventArgs(item, index, index));
			}
			else
			{
				// An existing item is moved instead, which raises ItemMoved rather than ItemAdded;
				// the target must be below Items.Count, or MoveItemTo does nothing.
				int itemIndex = Items.IndexOf(item);
				if (itemIndex != index)
				{
					MoveItemTo(itemIndex, index);
				}
			}
		}

		public void RemoveItem(IconListBoxItem item)
		{
			if (item != null)
			{
				// The index is read before the removal; if the item is not in the list,
				// ItemRemoved still fires with index -1.
				int itemIndex = Items.IndexOf(item);
				using (new ControlRedrawLock(this))
				{
					Items.Remove(item);
				}
				InvokeIconListBoxItemRemoved(new IconListBoxItemEventArgs(item, itemIndex, itemIndex));
			}
		}

		public void RemoveItemAt(int index)
		{
			try
			{
				// An out-of-range index is swallowed. An entry that is not an IconListBoxItem
				// becomes null, so nothing is removed and no event fires.
				RemoveItem(Items[index] as IconListBoxItem);
			}
			catch (IndexOutOfRangeException) { }
			catch (ArgumentOutOfRangeException) { }
		}
		#endregion

		#region Internal Methods

		private void InvokeIconListBoxItemMoved(IconListBoxItemEventArgs args)
		{
			if (ItemMoved != null)
			{
				ItemMoved(this, args);
			}
		}

		private void InvokeIconListBoxItemAdded(IconListBoxItemEventArgs args)
		{
			if (ItemAdded != null)
			{
				ItemAdded(this, args);
			}
		}

		private void InvokeIconListBoxItemRemoved(IconListBoxItemEventArgs args)
		{
			if (ItemRemoved != null)
			{
				ItemRemoved(this, args);
			}
		}

		private Rectangle DetermineIconBounds(Rectangle itemBounds)
		{
			Point loc = itemBounds.Location;
			if (this.RightToLeft == RightToLeft.Yes)
			{
				// Right-to-left places the icon against the right edge, moved inward by the
				// padding. With bounds (0,0,200,26), a 24x24 icon and padding 1, left-to-right
				// gives (1,1) and right-to-left gives (175,1).
				loc = new Point(itemBounds.Right - _iconSize.Width, itemBounds.Top);
			}

			Rectangle iconRect = new Rectangle(loc, _iconSize);
			if (this.RightToLeft == RightToLeft.Yes)
			{
				iconRect.Offset(-_itemPadding, _itemPadding);
			}
			else
			{
				iconRect.Offset(_itemPadding, _itemPadding);
			}
			return iconRect;
		}

		private Rectangle DetermineTextBounds(Rectangle itemBounds, Rectangle iconBounds)
		{
			int loc = iconBounds.Right;
			if (this.RightToLeft == RightToLeft.Yes)
			{
				loc = itemBounds.Left;
			}

			// Text takes the width left beside the icon. In the example above, x is 25
			// left-to-right or 0 right-to-left, the width is 200 - 2 - 24 = 174 and the height is
			// 24.
			return new Rectangle(loc, itemBounds.Y + _itemPadding, itemBounds.Width - (_itemPadding * 2) - iconBounds.Width, itemBounds.Height - (_itemPadding * 2));
		}
		#endregion

		#region Base Overrides
		
		private StringFormat _sf;

		private static string _listBoxError = Localization.LoadString("ICON_LIST_BOX_ITEM_ERROR");

		/// <summary>
		/// This brush is static, so every IconListBox shares one brush, and its color is reset for
		/// each item drawn.
		/// </summary>
		protected static SolidBrush _textBrush = new SolidBrush(SystemColors.WindowText);

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			e.DrawFocusRectangle();

			IconListBoxItem lbi;
			Rectangle iconRect = DetermineIconBounds(e.Bounds);
			Rectangle textBounds = DetermineTextBounds(e.Bounds, iconRect);
			if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
			{
				_textBrush.Color = SystemColors.GrayText;
			}
			else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected && this.Focused)
			{
				_textBrush.Color = SystemColors.HighlightText;
			}
			else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected && !this.Focused)
			{
				// When the item is selected but the list lacks focus, the highlight fill is
				// painted over with the back color and only a highlight outline is drawn.
				_textBrush.Color = SystemColors.WindowText;
				e.Graphics.FillRectangle(new SolidBrush(BackColor), e.Bounds);
				e.Graphics.DrawRectangle(new Pen(SystemColors.Highlight), e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
			}
			else
			{
				_textBrush.Color = SystemColors.WindowText;
			}

			// Built once on the first draw, so it keeps the RightToLeft setting that was in effect
			// at that time.
			if (_sf == null)
			{
				_sf = new StringFormat(StringFormat.GenericDefault);
				_sf.LineAlignment = StringAlignment.Center;
				_sf.FormatFlags |= StringFormatFlags.NoWrap;
				if (this.RightToLeft == RightToLeft.Yes)
				{
					_sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				}
			}

			try
			{
				if (Items.Count > 0 && e.Index > -1)
				{
					lbi = Items[e.Index] as IconListBoxItem;
					if (lbi != null)
					{
						if (lbi.DisplayIcon != null)
						{
							e.Graphics.DrawIcon(lbi.DisplayIcon, iconRect);
						}
					
						e.Graphics.DrawString(lbi.Text, e.Font, _textBrush, textBounds, _sf);
					}
				}
			}
			catch
			{
				// If drawing the item fails, the item's ToString text is drawn instead, or a
				// localized error text when there is no index.
				string itemValue = (e.Index != -1) ? Items[e.Index].ToString() : _listBoxError;
			
				e.Graphics.DrawString(itemValue, e.Font, _textBrush, textBounds, _sf);
			}

			base.OnDrawItem (e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}
		#endregion

	} // class IconListBox
}
