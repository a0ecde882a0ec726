/*
 * Mirrors a collection of actions as a toolbar. Adding an action to Actions builds a button or
 * split button for it, stores its picture in the strip's ImageList, subscribes to the action's
 * change events and records the action-to-item pairing; removing the action undoes the
 * subscriptions and drops its item. Which paired items appear on the strip, and in what order, is
 * set by SetShownButtons from action IDs and read back by GetShownButtons. Clicking an item runs
 * its action, and a context menu opens a customize dialog whose closing refreshes every item and
 * raises SettingsChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace PELMEDEX.ThinClient.Common
{
	public class ActionsToolStrip : ToolStripEx
	{
		private string[] _defaultButtons;
		/// <summary>
		/// Subscriber list behind the SettingsChanged event, maintained by its custom add and
		/// remove accessors.
		/// </summary>
		private EventHandler al;
		protected ToolStripMenuItem _menuShowText, _menuCustomizeButtonMode;
		private static string SeparatorLabel = Localization.LoadString("TOOLBAR_SEPARATOR");
		private static string CustomizeToolbarText = Localization.LoadString("TOOLBAR_CUSTOMIZE");
		private ActionsToolbarCustomizeDialog _formCustomize;

		public ActionsToolStrip() : this(new Size(24, 24)) { this.ClickThrough = true; }

		public ActionCollection Actions { get { return _actions; } }

		/// <summary>
		/// Holds every action that got an item, shown or not; an item that is not currently on the
		/// strip has a null Owner, which CustomizeToolbar uses to find actions the user can still
		/// add.
		/// </summary>
		private Dictionary<Action, ToolStripItem> _actionsToItems = new Dictionary<Action, ToolStripItem>();
		private ActionCollection _actions = new ActionCollection();
		private bool _bShowText = true;
		/// <summary>
		/// ShowText is set before any item or SettingsChanged subscriber exists, so here it only
		/// records the flag.
		/// </summary>
		public ActionsToolStrip(Size imageDimensions)
		{
			ClickThrough = true;
			InitContextMenuStrip();
			ShowText = true;
			this.AutoSize = true;
			AllowItemReorder = false;
			GripStyle = ToolStripGripStyle.Hidden;
			CanOverflow = true;

			ImageScalingSize = imageDimensions;
			ImageList = new ImageList();
			ImageList.ImageSize = imageDimensions;
			ImageList.ColorDepth = ColorDepth.Depth32Bit;
			ImageList.TransparentColor = Color.Magenta;
			Actions.ItemAdded += new ActionCollectionChangedDelegate(Action_Added);
			Actions.ItemRemoved += new ActionCollectionChangedDelegate(Action_Removed);
		}

		/// <summary>
		/// Actions that are already paired, carry the dash separator ID, or have neither
		/// DisplayIcon nor Image24 get no item. A new item is only paired here; it appears on the
		/// strip once SetShownButtons lists its ID.
		/// </summary>
		private void Action_Added(object sender, ActionCollectionChangedEventArgs e)
		{
			{
				if (_actionsToItems.ContainsKey(e.Action))
					return;

				if (e.Action.ID == SeparatorAction.DASH)
					return;

				if (e.Action.DisplayIcon == null && e.Action.Image24 == null)
					return;

				ToolStripItem item = null;
				// An action with sub-actions becomes a split button whose drop-down has one menu
				// item per sub-action.
				if (e.Action.SubActions.Count > 0)
				{
					ToolStripSplitButton menu = new ToolStripSplitButton();
					menu.TextImageRelation = TextImageRelation.ImageAboveText;


					foreach (Action sa in e.Action.SubActions)
						menu.DropDownItems.Add(new ActionsToolStripMenuItem(sa));

					item = menu;
				}
				else
				{
					ToolStripButton button = new ToolStripButton();
					button.TextImageRelation = TextImageRelation.ImageAboveText;
					item = button;
				}

				// DisplayIcon wins over Image24 when both are set.
				if (e.Action.DisplayIcon != null)
					ImageList.Images.Add(Icon.FromHandle(e.Action.DisplayIcon.Handle));
				else
					ImageList.Images.Add(e.Action.Image24);

				// The image was just appended, so its index is the last one: with 3 images already
				// stored, this item gets index 3.
				item.ImageIndex = ImageList.Images.Count - 1;

				UpdateToolStripItem(item, e.Action);

				e.Action.Image24Changed += new EventHandler(ActionImage24Changed);
				e.Action.CheckedChanged += new EventHandler(ActionChanged);
				e.Action.EnabledChanged += new EventHandler(ActionChanged);
				e.Action.TitleShortChanged += new EventHandler(ActionChanged);
				e.Action.VisibleChanged += new EventHandler(ActionChanged);
				e.Action.ToolTipChanged += new EventHandler(ActionChanged);
				item.Tag = e.Action;

				_actionsToItems.Add(e.Action, item);
			}
		}

		/// <summary>
		/// Rebuilds the strip in the given order. A dash ID becomes a new separator, and an ID
		/// matching no paired action is skipped, so { "A", "-", "B" } yields A, a separator, then
		/// B. Each ID is found by a linear scan of the pairs.
		/// </summary>
		public void SetShownButtons(string[] actionIDs)
		{
			using (new ControlRedrawLock(this))
			{
				this.SuspendLayout();
				Items.Clear();


				foreach (string id in actionIDs)
				{
					if (id == SeparatorAction.DASH)
					{
						ToolStripSeparator separator = new ToolStripSeparator();
						Items.Add(separator);
					}
					else
					{
						foreach (Action a in _actionsToItems.Keys)
						{
							if (a.ID == id)
							{
								UpdateToolStripItem(_actionsToItems[a], a);
								Items.Add(_actionsToItems[a]);
								break;
							}
						}
					}
				}

				this.ResumeLayout();
			}
		}

		/// <summary>
		/// Produces IDs in the form SetShownButtons accepts: separators become the dash, items
		/// tagged with an action give its ID, and any other item gives its text.
		/// </summary>
		public string[] GetShownButtons()
		{
			List<string> ids = new List<string>();

			foreach (ToolStripItem item in Items)
			{
				if (item is ToolStripSeparator)
				{
					ids.Add(SeparatorAction.DASH);
				}
				else
				{
					Action a = item.Tag as Action;

					if (a != null)
					{
						ids.Add(a.ID);
					}
					else
					{
						ids.Add(item.Text);   
					}
				}
			}

			return ids.ToArray();
		}

		/// <summary>
		/// A new delegate with the same target and method compares equal to the one added, so these
		/// removals detach the handlers attached in Action_Added.
		/// </summary>
		private void Action_Removed(object sender, ActionCollectionChangedEventArgs e)
		{
			if (_actionsToItems.ContainsKey(e.Action))
			{
				ToolStripItem item = _actionsToItems[e.Action];
				_actionsToItems.Remove(e.Action);

				e.Action.Image24Changed -= new EventHandler(ActionImage24Changed);
				e.Action.CheckedChanged -= new EventHandler(ActionChanged);
				e.Action.EnabledChanged -= new EventHandler(ActionChanged);
				e.Action.TitleShortChanged -= new EventHandler(ActionChanged);
				e.Action.VisibleChanged -= new EventHandler(ActionChanged);
				e.Action.ToolTipChanged -= new EventHandler(ActionChanged);

				Items.Remove(item);
			}
		}

		public string[] DefaultButtons
		{
			get
			{
				return _defaultButtons;
			}
			set
			{
				_defaultButtons = value;
			}
		}

		/// <summary>
		/// Base handling runs first, so ItemClicked subscribers see the click before the action
		/// runs.
		/// </summary>
		protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
		{
			base.OnItemClicked(e);

			Action a = e.ClickedItem.Tag as Action;
			if (a != null)
				a.PerformAction();
		}

		private void ActionChanged(object sender, EventArgs e)
		{
			Action a = sender as Action;
			if (a != null && (!(a is SeparatorAction)) && _actionsToItems.ContainsKey(a))
			{
				UpdateToolStripItem(_actionsToItems[a], a);
			}
		}

		/// <summary>
		/// Refreshes every paired item, including those not on the strip, so later SetShownButtons
		/// calls show current state.
		/// </summary>
		private void UpdateToolStripItems()
		{
			this.SuspendLayout();
			foreach (Action a in _actionsToItems.Keys)
			{
				UpdateToolStripItem(_actionsToItems[a], a);
			}

			this.ResumeLayout();
		}

		private delegate void UpdateToolStripItemDel(ToolStripItem item, Action action);
		/// <summary>
		/// Off the UI thread the call is queued with BeginInvoke and returns at once, so the item
		/// changes later. Text is blanked when ShowText is off, and Checked is copied only to plain
		/// buttons, not split buttons.
		/// </summary>
		private void UpdateToolStripItem(ToolStripItem item, Action action)
		{
			if (this.InvokeRequired)
			{
				UpdateToolStripItemDel del = UpdateToolStripItem;
				this.BeginInvoke(del, new object[] { item, action });
				return;
			}

			if (ShowText)
				item.Text = action.TitleShort;
			else
				item.Text = string.Empty;
			item.Enabled = action.Enabled;
			item.Visible = action.Visible;
			item.ToolTipText = action.ToolTip;

			ToolStripButton button = item as ToolStripButton;
			if (button != null)
				button.Checked = action.Checked;
		}

		private void ActionImage24Changed(object sender, EventArgs e)
		{
			Action a = sender as  Action;
			if (a != null && _actionsToItems.ContainsKey(a))
			{
				UpdateButtonImage24(_actionsToItems[a], a);
			}
		}

		private delegate void UpdateButtonImage24Del(ToolStripItem item, Action action);
		/// <summary>
		/// Replaces the picture in the item's existing slot instead of growing the list: with 5
		/// images and index 2, the new image goes to slot 5, is copied into slot 2, and slot 5 is
		/// removed, leaving 5 images. Nothing happens without an Image24 or with an index outside
		/// the list.
		/// </summary>
		private void UpdateButtonImage24(ToolStripItem item, Action action)
		{
			if (this.InvokeRequired)
			{
				UpdateButtonImage24Del del = UpdateButtonImage24;
				this.BeginInvoke(del, new object[] { item, action });
				return;
			}

			if (action.Image24 != null && item.ImageIndex >= 0 && item.ImageIndex < ImageList.Images.Count)
			{
				lock (ImageList.Images)
				{
					int count = ImageList.Images.Count;
					ImageList.Images.Add(action.Image24);
					ImageList.Images[item.ImageIndex] = ImageList.Images[count];
					ImageList.Images.RemoveAt(count);
				}
			}
		}

		private void InvokeSettingsChanged()
		{
			if (al != null)
				al(this, EventArgs.Empty);
		}

		/// <summary>
		/// Both accessors are synchronized, so concurrent subscriptions on the same instance are
		/// serialized.
		/// </summary>
		public event EventHandler SettingsChanged
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { al = (EventHandler)System.Delegate.Combine(al, value); }
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { al = (EventHandler)System.Delegate.Remove(al, value); }
		}

		/// <summary>
		/// Each assignment restyles the current items and raises SettingsChanged, even when the
		/// value does not change.
		/// </summary>
		public bool ShowText
		{
			set
			{
				_bShowText = value;
				ActionsToolStrip.SetText(this, _bShowText);
				InvokeSettingsChanged();
			}
			get
			{
				return _bShowText;
			}
		}

		/// <summary>
		/// On shows image and text, off shows the image only; items added to the strip later keep
		/// whatever style they had.
		/// </summary>
		private static void SetText(ToolStrip toolStrip, bool on)
		{
			toolStrip.SuspendLayout();
			toolStrip.AutoSize = true;
			
			foreach (ToolStripItem i in toolStrip.Items)
			{
				i.DisplayStyle = on ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
			}

			toolStrip.ResumeLayout();
		}

		/// <summary>
		/// Gives the strip a context menu whose single entry opens the customize dialog.
		/// </summary>
		protected void InitContextMenuStrip()
		{
			this.ContextMenuStrip = new ContextMenuStrip();

			_menuCustomizeButtonMode = new ToolStripMenuItem(CustomizeToolbarText);
			_menuCustomizeButtonMode.Click += new EventHandler(OnCustomizeButtons);
			ContextMenuStrip.Items.Add(_menuCustomizeButtonMode);
		}

		private void OnCustomizeButtons(object sender, EventArgs e)
		{
			CustomizeToolbar();
		}


		/// <summary>
		/// Builds two lists for the dialog: the available list holds a separator entry that is
		/// copied rather than moved, plus each visible paired action whose item is off the strip;
		/// the current list holds each visible strip item in order, with separators turned into
		/// fresh separator actions. The dialog is shown modeless, so the hourglass covers only this
		/// preparation.
		/// </summary>
		private void CustomizeToolbar()
		{
			using (Hourglass h = new Hourglass(this.FindForm()))
			{
				List<IconListBoxItem> allActionsItems = new List<IconListBoxItem>(this._actionsToItems.Count);

				{
					IconListBoxItem separatorItem = new IconListBoxItem(SeparatorLabel);
					separatorItem.Data = new SeparatorAction();
					separatorItem.CopyOnMove = true;
					allActionsItems.Add(separatorItem);
				}

				foreach (Action a in this._actionsToItems.Keys)
				{
					ToolStripItem item = _actionsToItems[a];
					if (item != null)
					{
						if (item.Owner == null)
						{
							if (a.Visible)
							{
								Icon icon = null;
								if (a.Image24 != null)
								{
									// Image24 is converted to an icon through a bitmap handle
									// because the list entries take icons.
									Bitmap bitmap = new Bitmap(a.Image24);
									icon = Icon.FromHandle(bitmap.GetHicon());
								}
								else
								{
									icon = a.DisplayIcon;
								}

								// Separator entries get the localized separator label and no
								// tooltip.
								string label = a.ID == SeparatorAction.DASH ? SeparatorLabel : a.TitleShort;
								string toolTip = a.ToolTip == SeparatorAction.DASH ? string.Empty : a.ToolTip;

								IconListBoxItem newItem = new IconListBoxItem(label,
									icon, a, toolTip);

								allActionsItems.Add(newItem);
							}
						}
					}
				}

				List<IconListBoxItem> currentToolbarItems = new List<IconListBoxItem>(this.Items.Count);

				foreach (ToolStripItem item in this.Items)
				{
					if (item.Visible)
					{
						Action a = null;
						if (item is ToolStripSeparator)
							a = new SeparatorAction();
						else
							a = item.Tag as Action;

						if (a != null)
						{
							Icon icon = null;
							if (a.Image24 != null)
							{
								Bitmap bitmap = new Bitmap(a.Image24);
								icon = Icon.FromHandle(bitmap.GetHicon());
							}
							else
							{
								icon = a.DisplayIcon;
							}

							string label = a.ID == SeparatorAction.DASH ? SeparatorLabel : a.TitleShort;
							string toolTip = a.ToolTip == SeparatorAction.DASH ? string.Empty : a.ToolTip;

							IconListBoxItem newItem = new IconListBoxItem(label,
								icon, a, toolTip);

							currentToolbarItems.Add(newItem);
						}
					}
				}

				// Only the most recently opened dialog is kept in this field.
				_formCustomize = new ActionsToolbarCustomizeDialog(
					this, allActionsItems, currentToolbarItems, this._actionsToItems);

				Form owner = this.FindForm();
				if (owner != null)
					_formCustomize.Owner = owner;

				_formCustomize.Closed += OnCustomizeFormClose;
				_formCustomize.Show();
			}
		}

		/// <summary>
		/// Runs when the dialog closes: refreshes every paired item, then notifies subscribers that
		/// the toolbar setup may have changed.
		/// </summary>
		private void OnCustomizeFormClose(object sender, System.EventArgs e)
		{
			UpdateToolStripItems();
			InvokeSettingsChanged();
		}
	}
}
