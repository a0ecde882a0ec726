/*
 * Adds clipboard commands (undo, cut, copy, paste, delete, select all) to a form's menu item
 * drop-down or to a context menu. Each time the menu opens, MenuPopup finds the target control:
 * either the fixed one given or the form's focused control. It then calls Update on every
 * clipboard item, so each enables itself and remembers that control. A click runs the item's
 * PerformAction on the remembered control; paste, copy and cut go through IClipboardMenuSupport
 * when the control implements it, and otherwise send a Windows clipboard message to its handle.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common.Win32;

namespace PELMEDEX.ThinClient.Common
{
	public class ClipboardToolStripMenuItems : ToolStripMenuItem
	{
		private Form _form = null;
		private Control _control = null;

		/// <summary>
		/// Form mode: the target is looked up on the form each time the drop-down opens, so it
		/// follows the focus.
		/// </summary>
		public ClipboardToolStripMenuItems(System.Windows.Forms.ToolStripMenuItem menuitem, Form form)
		{
			_form = form;
			menuitem.DropDownOpened += new EventHandler(MenuPopup);
			CreateMenu(menuitem.DropDownItems);
		}

		/// <summary>
		/// Control mode: the given control is the target whatever has focus.
		/// </summary>
		public ClipboardToolStripMenuItems(System.Windows.Forms.ContextMenuStrip contextmenu, Control control)
		{
			_control = control;
			contextmenu.Opened += new EventHandler(MenuPopup);
			CreateMenu(contextmenu.Items);
		}

		private void CreateMenu(ToolStripItemCollection menuitems)
		{
			menuitems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				   new UndoToolStripMenuItem(),
				   new System.Windows.Forms.ToolStripSeparator(),
				   new CutToolStripMenuItem(),
				   new CopyToolStripMenuItem(),
				   new PasteToolStripMenuItem(),
				   new DeleteToolStripMenuItem(),
				   new System.Windows.Forms.ToolStripSeparator(),
				   new SelectToolStripAllMenuItem()});
		}

		/// <summary>
		/// A fixed control given to the context-menu constructor wins; otherwise the form's focus
		/// decides.
		/// </summary>
		private Control GetActiveControl()
		{
			if (_control != null)
				return _control;

			// ActiveControl itself is returned when it has focus; otherwise a focused descendant
			// of it is searched for.
			Control active = _form.ActiveControl;
			if (active != null && active.Focused)
				return active;
			return LookForFocusedControl(active);
		}

		/// <summary>
		/// Depth-first search in Controls order that returns the first focused descendant, or null
		/// when none has focus or the control is null.
		/// </summary>
		private Control LookForFocusedControl(Control control)
		{
			if (control == null)
				return null;

			Control save;
			foreach (Control child in control.Controls)
			{
				if (child.Focused)
				{
					return child;
				}
				save = LookForFocusedControl(child);
				if (save != null)
					return save;
			}
			return null;
		}

		private void MenuPopup(object sender, System.EventArgs e)
		{
			Control c = GetActiveControl();
			ToolStripItemCollection items = null;

			// The sender tells which collection to refresh: the drop-down of a menu item or the
			// items of a context menu; any other sender refreshes nothing.
			ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
			if (menuItem != null)
			{
				items = menuItem.DropDownItems;
			}
			else
			{
				ContextMenuStrip contextMenu = sender as ContextMenuStrip;
				if (contextMenu != null)
				{
					items = contextMenu.Items;
				}
			}

			if (items != null)
			{
				for (int x = 0; x < items.Count; x++)
				{
					ClipboardToolStripMenuItem item = items[x] as ClipboardToolStripMenuItem;
					if (item != null)
					{
						item.Update(c);
					}
				}
			}
		}
	}

	public class ClipboardContextMenuStrip : ContextMenuStrip
	{
		public ClipboardContextMenuStrip(System.Windows.Forms.Control c)
		{
			// No field is needed: the helper's MenuPopup handler is subscribed to this menu's
			// Opened event, and that delegate keeps the helper alive as long as the menu.
			new ClipboardToolStripMenuItems(this, c);
		}

	}

	#region ClipboardMenuItem
	abstract class ClipboardToolStripMenuItem : ToolStripMenuItem
	{
		protected ClipboardToolStripMenuItem()
		{
		}

		public abstract bool IsEnabled(Control c);
		public abstract void PerformAction(Control c);

		private Control _control;

		/// <summary>
		/// The action is skipped when no control was remembered at the last open, or that control
		/// has since been disposed; the Click event is raised either way.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if (_control != null && !_control.IsDisposed)
				PerformAction(_control);

			base.OnClick(e);
		}

		/// <summary>
		/// With a null control the item forgets its target but keeps its previous Enabled value, so
		/// a click then does nothing. If IsEnabled throws, the item is disabled and the target is
		/// dropped.
		/// </summary>
		public void Update(Control c)
		{
			try
			{
				_control = c;
				if (c != null)
				{
					Enabled = IsEnabled(c);
				}
			}
			catch
			{
				Enabled = false;
				_control = null;
			}
		}

	}

	#endregion

	#region PasteMenuItem
	class PasteToolStripMenuItem : ClipboardToolStripMenuItem
	{
		private static readonly string LABEL = Localization.LoadString("MENU_LABEL_PASTE");
		public PasteToolStripMenuItem()
		{
			Text = LABEL;
		}

		public override bool IsEnabled(Control c)
		{
			// A control implementing IClipboardMenuSupport decides alone; the combo box and text
			// box rules apply only otherwise. An enabled read-only TextBox gives false, while an
			// enabled editable ComboBox gives true even with nothing selected.
			if (c is IClipboardMenuSupport)
			{
				IClipboardMenuSupport tempControl = c as IClipboardMenuSupport;
				return tempControl.CanPaste;
			}
			if (c is ComboBox)
			{
				ComboBox tempComboBox = c as ComboBox;
				if (tempComboBox.Enabled && tempComboBox.DropDownStyle != ComboBoxStyle.DropDownList)
				{
					return true;
				}
			}
			else if (c is TextBoxBase)
			{
				TextBoxBase tempTextBoxBase = c as TextBoxBase;
				if (tempTextBoxBase.Enabled && !tempTextBoxBase.ReadOnly)
				{
					return true;
				}
			}
			return false;
		}

		public override void PerformAction(Control c)
		{
			IClipboardMenuSupport support = c as IClipboardMenuSupport;
			if (support != null)
			{
				support.PerformPaste();
			}
			else
			{
				// WM_PASTE goes to the control's own window, so the native control pastes at its
				// caret.
				PInvoke.SendMessage(c.Handle, (int)WMessages.WM_PASTE, 0, 0);
			}
		}
	}
	#endregion

	#region CopyMenuItem
	class CopyToolStripMenuItem : ClipboardToolStripMenuItem
	{
		private static readonly string LABEL = Localization.LoadString("MENU_LABEL_COPY");

		public CopyToolStripMenuItem()
		{
			Text = LABEL;
		}

		public override bool IsEnabled(Control c)
		{
			if (c is IClipboardMenuSupport)
			{
				IClipboardMenuSupport tempControl = c as IClipboardMenuSupport;
				return tempControl.CanCopy;
			}
			if (c is ComboBox)
			{
				ComboBox tempComboBox = c as ComboBox;
				// Copy needs a selection but not write access, so a read-only text box with
				// selected text still enables Copy; DropDownList combo boxes are excluded.
				if (tempComboBox.Enabled && tempComboBox.DropDownStyle != ComboBoxStyle.DropDownList && tempComboBox.SelectionLength > 0)
				{
					return true;
				}
			}
			else if (c is TextBoxBase)
			{
				TextBoxBase tempTextBoxBase = c as TextBoxBase;
				if (tempTextBoxBase.Enabled && tempTextBoxBase.SelectionLength > 0)
				{
					return true;
				}
			}
			return false;
		}

		public override void PerformAction(Control c)
		{
			IClipboardMenuSupport support = c as IClipboardMenuSupport;
			if (support != null)
			{
				support.PerformCopy();
			}
			else
			{
				PInvoke.SendMessage(c.Handle, (int)WMessages.WM_COPY, 0, 0);
			}
		}
	}
	#endregion

	#region CutMenuItem
	class CutToolStripMenuItem : ClipboardToolStripMenuItem
	{
		private static readonly string LABEL = Localization.LoadString("MENU_LABEL_CUT");

		public CutToolStripMenuItem()
		{
			Text = LABEL;
		}

		public override bool IsEnabled(Control c)
		{

			if (c is IClipboardMenuSupport)
			{
				IClipboardMenuSupport tempControl = c as IClipboardMenuSupport;
				return tempControl.CanCut;
			}
			if (c is ComboBox)
			{
				ComboBox tempComboBox = c as ComboBox;
				if (tempComboBox.Enabled && tempComboBox.DropDownStyle != ComboBoxStyle.DropDownList && tempComboBox.SelectionLength > 0)
				{
					return true;
				}
			}
			else if (c is TextBoxBase)
			{
				TextBoxBase tempTextBoxBase = c as TextBoxBase;
				// Cut needs all three: enabled, writable, and at least one selected character.
				if (tempTextBoxBase.Enabled && !tempTextBoxBase.ReadOnly && tempTextBoxBase.SelectionLength > 0)
				{
					return true;
				}
			}
			return false;
		}

		public override void PerformAction(Control c)
		{
			IClipboardMenuSupport support = c as IClipboardMenuSupport;
			if (support != null)
			{
				support.PerformCut();
			}
			else
			{
				PInvoke.SendMessage(c.Handle, (int)WMessages.WM_CUT, 0, 0);
			}
		}
	}
	#endregion
}
