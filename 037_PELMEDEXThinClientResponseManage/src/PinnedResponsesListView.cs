/*
 * A WinForms ListView that mirrors the persisted list of pinned response item ids held by
 * ResponseManagementSettings. It keeps its rows in step through that list's ListChanged event and
 * ResponseItemMap's ResponseItemChanged event. Each row's Tag holds the ResponseItem it shows, and
 * SelectedResponseItem reads that tag back for double-click insertion, unpinning and find-in-tree.
 * Dropping a ResponseItem that is not yet pinned calls ResponseManagementSettings.Pin, and the new
 * row appears only when the settings list reports the addition. While the list is empty,
 * background-erase messages are used to paint centered grey help text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.People.ResponseManagement;

namespace PELMEDEX.ThinClient.ResponseManagement
{
	public class PinnedResponsesListView : ListView
	{
		/// <summary>
		/// WM_ERASEBKGND is the Win32 background-erase message; LVM_GETHEADER is the list-view
		/// message that asks for the header control's handle.
		/// </summary>
		private const int WM_ERASEBKGND = 0x14;
		private const int LVM_GETHEADER = 0x101F;

		/// <summary>
		/// Shown only while the list has no items; ShowDropHelpText swaps it between the generic
		/// and the drop-hint string.
		/// </summary>
		private string helpText = Properties.Strings.EMPTY_PINNED_LIST_GENERIC_TEXT;

		/// <summary>
		/// Pixels trimmed from the client rectangle's width and height before the help text is
		/// centered in it.
		/// </summary>
		private int padding = 2;

		private ContextMenuStrip contextMenuStrip;

		private System.ComponentModel.IContainer components;
		private ImageList pinnedResponsesImageList;
		private ToolStripMenuItem unPinToolStripMenuItem;
		private ToolStripMenuItem findInTreeToolStripMenuItem;

		private ResponseTreeView _responseTreeView;
		private IResponseItemTarget responseItemTarget;
		private bool _showDropHelpText;
		private bool showFindInTree;
		/// <summary>
		/// Set while the empty-list text is painted, so resizes invalidate and re-center it;
		/// cleared once the list has items again.
		/// </summary>
		private bool updateTextOnResize;

		/// <summary>
		/// Rows are filled from the current pinned ids before subscribing to later changes. The
		/// settings list and the map singleton keep references to this control until Dispose
		/// unsubscribes.
		/// </summary>
		public PinnedResponsesListView()
		{
			InitializeComponent();

			this.findInTreeToolStripMenuItem.Click += OnFindInTree;
			this.unPinToolStripMenuItem.Click += OnUnPinResponseItem;

			ResetAllItems(ResponseManagementSettings.PinnedResponseItemIds);
			ResponseManagementSettings.PinnedResponseItemIds.ListChanged += OnPinnedResponseItemsChanged;
			ResponseItemMap.Instance.ResponseItemChanged += OnResponseItemChanged;
		}

		public ResponseTreeView ResponseTreeView
		{
			get { return this._responseTreeView; }
			// Find-in-tree is enabled only when a tree is set, so assigning one refreshes the menu
			// state.
			set
			{
				this._responseTreeView = value;
				this.UpdateContextMenu();
			}
		}

        /// <summary>
        /// MultiSelect is false, so at most one row is selected; returns null when nothing is
        /// selected or the tag is not a ResponseItem.
        /// </summary>
        [Browsable(false)]
        public ResponseItem SelectedResponseItem
		{
			get
			{
				if (this.SelectedItems.Count > 0)
				{
					return this.SelectedItems[0].Tag as ResponseItem;
				}

				return null;
			}
		}

        [Browsable(false)]
        [DefaultValue(null)]
        public IResponseItemTarget ResponseItemTarget
		{
			get { return this.responseItemTarget; }
			set { this.responseItemTarget = value; }
		}

        [DefaultValue(false)]
		public bool ShowDropHelpText
		{
			get { return this._showDropHelpText; }
			// Invalidates so an empty list repaints with the new text.
			set
			{
				if (this._showDropHelpText != value)
				{
					this._showDropHelpText = value;
					this.helpText = this._showDropHelpText ? Properties.Strings.EMPTY_PINNED_LIST_HELP_TEXT : Properties.Strings.EMPTY_PINNED_LIST_GENERIC_TEXT;
					this.Invalidate();
				}
			}
		}

        [DefaultValue(false)]
		public bool ShowFindInTree
		{
			get { return this.showFindInTree; }
			// Controls only visibility; whether the item is enabled is set separately by
			// UpdateContextMenu.
			set
			{
				if (this.showFindInTree != value)
				{
					this.showFindInTree = value;
					this.findInTreeToolStripMenuItem.Visible = this.showFindInTree;
					this.OnShowFindInTreeChanged(EventArgs.Empty);
				}
			}
		}

		public event EventHandler ShowFindInTreeChanged;
		/// <summary>
		/// Exceptions thrown by subscribers are traced here and not passed back to the setter.
		/// </summary>
		private void OnShowFindInTreeChanged(EventArgs e)
		{
			using (TraceTopics.ResponseManagement.scope("PinnedResponsesListView.OnShowFindInTreeChanged"))
			{
				try
				{
					if (this.ShowFindInTreeChanged != null)
					{
						this.ShowFindInTreeChanged(this, e);
					}
				}
				catch (Exception ex)
				{
					TraceTopics.ResponseManagement.exception(ex, "Exception caught in PinnedResponsesListView.OnShowFindInTreeChanged");
				}
			}
		}

		/// <summary>
		/// Called on selection changes and tree assignment; unpinning needs a selection, and
		/// find-in-tree also needs a tree.
		/// </summary>
		private void UpdateContextMenu()
		{
			bool itemIsSelected = this.SelectedResponseItem != null;
			this.unPinToolStripMenuItem.Enabled = itemIsSelected;
			this.findInTreeToolStripMenuItem.Enabled = (itemIsSelected && this._responseTreeView != null);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ResponseManagementSettings.PinnedResponseItemIds.ListChanged -= OnPinnedResponseItemsChanged;
				ResponseItemMap.Instance.ResponseItemChanged -= OnResponseItemChanged;
				// Saving here persists any pins or unpins made through this control when it is
				// disposed.
				ResponseManagementSettings.SaveSettings();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Inserts the selected item only when both a target and a selection exist; otherwise the
		/// double-click just falls through to the base handler.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			if (this.responseItemTarget != null && this.SelectedResponseItem != null)
			{
				this.responseItemTarget.InsertResponse(this.SelectedResponseItem);
			}

			base.OnDoubleClick(e);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			this.UpdateContextMenu();
			base.OnSelectedIndexChanged(e);
		}

		protected override void OnResize(EventArgs e)
		{
			if (this.updateTextOnResize)
			{
				this.Invalidate();
			}

			base.OnResize(e);
		}

		/// <summary>
		/// The base handler runs first so the normal erase happens and the help text is drawn over
		/// the erased background.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);

			if (m.Msg == WM_ERASEBKGND)
			{
				// Must be careful not to redraw ListView in a loop.
				if (this.Items.Count == 0)
				{
					// When empty, paint the help text directly without invalidating the list view.
					this.updateTextOnResize = true;
					// Drawing straight onto a Graphics from CreateGraphics avoids invalidating
					// inside an erase, which would queue another erase and repaint endlessly.
					Graphics g = this.CreateGraphics();
					this.PaintNoItems(g);
				}
				else
				{
					// Invalidate once when the list was previously empty.
					if (this.updateTextOnResize)
					{
						this.Invalidate();
						this.updateTextOnResize = false;
					}
				}
			}
			else if (m.Msg == LVM_GETHEADER)
			{
				// The header request is answered by invalidating so the control repaints.
				this.Invalidate();
			}
		}

		/// <summary>
		/// For a 200x100 client area the text is centered in a 198x98 rectangle; a dimension of 2
		/// pixels or less is left unchanged.
		/// </summary>
		private void PaintNoItems(Graphics g)
		{
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;

			Rectangle rect = this.ClientRectangle;
			if (rect.Width > padding)
			{
				rect.Width -= padding;
			}

			if (rect.Height > padding)
			{
				rect.Height -= padding;
			}

			g.DrawString(this.helpText, this.Font, SystemBrushes.GrayText, rect, format);
		}

		/// <summary>
		/// An existing file is offered as a file drop list so other applications receive the file
		/// itself; any other item offers its Value as plain data. The ResponseItem is also stored
		/// under its own type, which VerifyValidDropItem looks for. Any exception is traced and the
		/// base handler still runs.
		/// </summary>
		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			using (TraceTopics.ResponseManagement.scope("PinnedResponsesListView.OnItemDrag"))
			{
				try
				{
					ListViewItem item = e.Item as ListViewItem;
					if (item != null && item.Tag is ResponseItem)
					{
						ResponseItem responseItem = item.Tag as ResponseItem;
						DataObject dataObject = new DataObject();
						if (responseItem.ResponseItemType == ResponseItemType.File &&
						    System.IO.File.Exists(responseItem.Value))
						{
							System.Collections.Specialized.StringCollection fileList =
								new System.Collections.Specialized.StringCollection();
							fileList.Add(responseItem.Value);
							dataObject.SetFileDropList(fileList);
						}
						else
						{
							// Must cast to an Object to avoid it being treated as an array of chars
							// and being placed on the data object individually.
							dataObject.SetData((Object)responseItem.Value);
						}

						dataObject.SetData(typeof (ResponseItem), responseItem);
						this.DoDragDrop(dataObject, DragDropEffects.All);
					}
				}
				catch (Exception ex)
				{
					TraceTopics.ResponseManagement.exception(ex, "Exception caught in PinnedResponsesListView.OnItemDrag");
				}
			}

			base.OnItemDrag(e);
		}

		// If dragging an item over this list, give the signal that Dropping is allowed
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			using (TraceTopics.ResponseManagement.scope("PinnedResponsesListView.OnDragEnter"))
			{
				// VerifyValidDropItem gets the ResponseItem and compares it to the list of pinned items, returning the item if it's not already there.
				if (this.VerifyValidDropItem(drgevent) != null)
				{
					// Only Move is offered, matching the AllowedEffect check in OnDragDrop.
					drgevent.Effect = DragDropEffects.Move;
				}
				else
				{
					// Sets the drag effect to none
					drgevent.Effect = DragDropEffects.None;
				}

				base.OnDragEnter(drgevent);
			}
		}

		// Adds the ResponseItem to the list of pinned items, if Move is allowed and the ResponseItem is valid.
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			using(TraceTopics.ResponseManagement.scope("PinnedResponsesListView.OnDragDrop"))
			{
				try
				{
					// An item dragged out of this list and dropped back is already pinned, so it
					// is rejected here.
					ResponseItem item = this.VerifyValidDropItem(drgevent);
					if (item != null)
					{
						if ((drgevent.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
						{
							TraceTopics.ResponseManagement.verbose("Drag/Drop successful, adding ResponseItem");
							// The row is not added here; Pin changes the settings list, whose
							// ItemAdded notification calls AddItem.
							ResponseManagementSettings.Pin(item);
						}
						else
						{
							TraceTopics.ResponseManagement.note("AllowedEffect != Move, not dropping Response Item");
						}
					}
					else
					{
						TraceTopics.ResponseManagement.warning("Dropping invalid ResponseItem--unexpected");
					}
				}
				catch (Exception e)
				{
					TraceTopics.ResponseManagement.exception(e, "Error caught in PinnedResponsesListView.OnDragDrop");
				}

				base.OnDragDrop(drgevent);
			}
		}

		// Verifies that the drag/drop data contains a ResponseItem object, and that this ResponseItem is not already in this list.
		private ResponseItem VerifyValidDropItem(DragEventArgs e)
		{
			using (TraceTopics.ResponseManagement.scope("PinnedResponsesListView.VerifyValidDropItem"))
			{
				ResponseItem getItem = null;

				// If ResponseItem is in the drag/drop data...
				if (e.Data.GetDataPresent(typeof (ResponseItem)))
				{
					TraceTopics.ResponseManagement.verbose("ResponseItem data present");

					// Store it off...
					getItem = (ResponseItem) e.Data.GetData(typeof (ResponseItem));
					if (getItem != null)
					{
						// And then check it to see if it already exists in this list.
						if (ResponseManagementSettings.IsPinned(getItem))
						{
							TraceTopics.ResponseManagement.verbose(
								"Specified response item exists in Pinned list, not valid for dropping");
							getItem = null;
						}
						else
						{
							TraceTopics.ResponseManagement.verbose("Response item not pinned, valid for drop");
						}
					}
					else
					{
						TraceTopics.ResponseManagement.warning("Null value retrieved from e.Data.GetData()--unexpected");
					}
				}
				else
				{
					TraceTopics.ResponseManagement.verbose("ResponseItem data not present");
				}

				return getItem;
			}
		}

		private void OnUnPinResponseItem(object sender, EventArgs e)
		{
			ResponseItem item = this.SelectedResponseItem;
			if (item != null)
			{
				ResponseManagementSettings.UnPin(item);
			}
		}

		private void OnFindInTree(object sender, EventArgs e)
		{
			if (this._responseTreeView != null && this.SelectedResponseItem != null)
			{
				this._responseTreeView.FindAndShowResponseItem(this.SelectedResponseItem);
				this._responseTreeView.Focus();
			}
		}

		/// <summary>
		/// Added and changed entries are looked up by e.NewIndex in the settings list. A deletion
		/// or reset rebuilds all rows from the remaining ids instead of finding the removed one.
		/// </summary>
		private void OnPinnedResponseItemsChanged(object sender, ListChangedEventArgs e)
		{
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					this.AddItem(ResponseManagementSettings.PinnedResponseItemIds[e.NewIndex]);
					break;
				case ListChangedType.ItemChanged:
					this.ItemChanged(ResponseManagementSettings.PinnedResponseItemIds[e.NewIndex]);
					break;
				case ListChangedType.ItemDeleted:
				case ListChangedType.Reset:
					this.ResetAllItems(ResponseManagementSettings.PinnedResponseItemIds);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Items in the event that are not shown here are skipped, since FindListViewItem returns
		/// null and UpdateListViewItem then returns early.
		/// </summary>
		private void OnResponseItemChanged(object sender, ResponseItemChangedEventArgs e)
		{
			if (e.ResponseItems != null)
			{
				foreach (ResponseItem item in e.ResponseItems)
				{
					this.ItemChanged(item);
				}
			}
		}

		/// <summary>
		/// Each AddItem call re-sorts, so a rebuild of n ids sorts n times.
		/// </summary>
		private void ResetAllItems(IList<string> itemList)
		{
			this.Items.Clear();
			foreach (string itemId in itemList)
			{
				this.AddItem(itemId);
			}
		}

		/// <summary>
		/// A null result from ResponseItemMap leads CreateListViewItem to return null, so no row is
		/// added.
		/// </summary>
		private void AddItem(string itemHash)
		{
			this.AddItem(ResponseItemMap.Instance[itemHash]);
		}

		/// <summary>
		/// Skips items already shown, so a repeated ItemAdded notification does not duplicate a
		/// row.
		/// </summary>
		private void AddItem(ResponseItem item)
		{
			ListViewItem lvItem = this.FindListViewItem(item);
			if (lvItem == null)
			{
				lvItem = this.CreateListViewItem(item);
				if (lvItem != null)
				{
					this.Items.Add(lvItem);
					this.Sort();
				}
			}
		}

		private void RemoveItem(string itemId)
		{
			this.RemoveItem(ResponseItemMap.Instance[itemId]);
		}

		private void RemoveItem(ResponseItem item)
		{
			ListViewItem lvItem = this.FindListViewItem(item);
			if (lvItem != null)
			{
				this.Items.Remove(lvItem);
			}
		}

		private void ItemChanged(string itemId)
		{
			this.ItemChanged(ResponseItemMap.Instance[itemId]);
		}

		private void ItemChanged(ResponseItem item)
		{
			ListViewItem lvItem = this.FindListViewItem(item);
			this.UpdateListViewItem(lvItem, item);
		}

		private ListViewItem CreateListViewItem(ResponseItem item)
		{
			if (item == null)
			{
				return null;
			}

			ListViewItem lvItem = new ListViewItem();
			this.UpdateListViewItem(lvItem, item);
			return lvItem;
		}

		/// <summary>
		/// Refreshes text, tag and icon in place; an unlisted ResponseItemType leaves the row's
		/// previous ImageKey unchanged.
		/// </summary>
		private void UpdateListViewItem(ListViewItem lvItem, ResponseItem item)
		{
			if (lvItem == null || item == null)
			{
				return;
			}

			lvItem.Text = item.Name;
			lvItem.Tag = item;

			switch (item.ResponseItemType)
			{
				case ResponseItemType.File:
					lvItem.ImageKey = "DocumentPinned";
					break;
				case ResponseItemType.Message:
					lvItem.ImageKey = "TextPinned";
					break;
				case ResponseItemType.Url:
					lvItem.ImageKey = "LinkPinned";
					break;
				case ResponseItemType.Root:
					lvItem.ImageKey = "Folder ClosedPinned";
					break;
				default:
					break;
			}
		}

		// Returns the first item in the collection where the tag equals the reference.
		private ListViewItem FindListViewItem(ResponseItem item)
		{
			if (item != null)
			{
				foreach (ListViewItem listViewItem in this.Items)
				{
					if ((listViewItem.Tag != null) && (listViewItem.Tag == item))
					{
						return listViewItem;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Turns on drop support, single selection, List view and ascending sort by row text, and
		/// attaches the context menu and the pinned-icon image list.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PinnedResponsesListView));
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.unPinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.findInTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pinnedResponsesImageList = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.unPinToolStripMenuItem,
			this.findInTreeToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// unPinToolStripMenuItem
			// 
			this.unPinToolStripMenuItem.Name = "unPinToolStripMenuItem";
			resources.ApplyResources(this.unPinToolStripMenuItem, "unPinToolStripMenuItem");
			// 
			// findInTreeToolStripMenuItem
			// 
			this.findInTreeToolStripMenuItem.Name = "findInTreeToolStripMenuItem";
			resources.ApplyResources(this.findInTreeToolStripMenuItem, "findInTreeToolStripMenuItem");
			// 
			// pinnedResponsesImageList
			// 
			this.pinnedResponsesImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("pinnedResponsesImageList.ImageStream")));
			this.pinnedResponsesImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.pinnedResponsesImageList.Images.SetKeyName(0, "LinkPinned");
			this.pinnedResponsesImageList.Images.SetKeyName(1, "DocumentPinned");
			this.pinnedResponsesImageList.Images.SetKeyName(2, "TextPinned");
			// 
			// PinnedResponsesListView
			// 
			this.AllowDrop = true;
			this.ContextMenuStrip = this.contextMenuStrip;
			this.MultiSelect = false;
			this.SmallImageList = this.pinnedResponsesImageList;
			this.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.View = System.Windows.Forms.View.List;
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
