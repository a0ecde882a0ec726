/*
 * Adds spelling suggestions to the right-click menu of a SpellinRichTextBoxEx and applies the one
 * that is picked. Each time the menu opens, SpellinContextMenuStrip first removes the spelling
 * items it added before. Then, if nothing is selected, it asks the control for corrections at the
 * character under the mouse and puts them at the top of the menu above a separator. Each
 * suggestion item keeps that character position, and a click on it calls ReplaceWord on the
 * control with the item's text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Interactions
{
	class SpellinToolStripMenuItem : ToolStripMenuItem
	{
		/// <summary>
		/// Character position of the misspelled word. At -1, OnClick does only the base click.
		/// </summary>
		int iCharPos = -1;
		bool m_bIsSuggestion = false;

		/// <summary>
		/// Builds a plain item, not a suggestion. The disabled no-suggestions entry uses it, so
		/// clicking that entry replaces nothing.
		/// </summary>
		public SpellinToolStripMenuItem() : base() { }

		public SpellinToolStripMenuItem(int CharPosition, string Display) : base(Display)
		{
			iCharPos = CharPosition;
			m_bIsSuggestion = true;
		}

		protected override void OnClick(EventArgs e)
		{
			using (ScopeTrace mScopeTrace = TraceTopics.Interactions.scope("SpellinToolStripMenuItem::OnClick()"))
			{
				try
				{
					if (m_bIsSuggestion && iCharPos > -1)
					{
						// If the item does not sit in a SpellinContextMenuStrip, the cast gives
						// null and the replace is skipped.
						SpellinContextMenuStrip contextMenu = GetCurrentParent() as SpellinContextMenuStrip;
						if (contextMenu != null && contextMenu._control != null && contextMenu._control.IsDisposed == false)
						{
							TraceTopics.Interactions.note("SpellinToolStripMenuItem: Replace word at position {} with {}", iCharPos, Text);
							contextMenu._control.ReplaceWord(iCharPos, Text);
						}
					}
				}
				catch (Exception ex)
				{
					TraceTopics.Interactions.exception(ex, "Catching exception in SpellinMenuItem::OnClick()");
				}
			}
			// Runs after the replace, and also after a caught exception, so Click handlers still
			// fire.
			base.OnClick(e);
		}
	}

	#region SpellinContextMenuStrip

	internal class SpellinContextMenuStrip : PELMEDEX.ThinClient.Common.ClipboardContextMenuStrip
	{
		public SpellinRichTextBoxEx _control;

		public SpellinContextMenuStrip(SpellinRichTextBoxEx c): base(c)
		{
			_control = c;
			this.Opened += new EventHandler(MenuPopup);
		}

		// Modify context menu to include spell checker suggestions if appropriate.
		private void MenuPopup(object sender, EventArgs e)
		{
			if (_control != null)
			{
				ToolStripItemCollection coll = null;
				ToolStripMenuItem impTsmi = sender as ToolStripMenuItem;
				if (impTsmi != null)
				{
					coll = impTsmi.DropDownItems;
				}
				else
				{
					ContextMenuStrip cMenu = sender as ContextMenuStrip;
					if (cMenu != null)
					{
						coll = cMenu.Items;
					}
				}

				if (coll != null)
				{
					// Remove eg suggestions from previous spelling check
					for (int i = 0; i < coll.Count; i++)
					{
						if (coll[i] is SpellinToolStripMenuItemSeparator)
						{
							coll.RemoveAt(i);
							// Steps back so the item that shifted into index i is checked too.
							i--;
						}
						else
						{
							SpellinToolStripMenuItem s_Item = coll[i] as SpellinToolStripMenuItem;
							if (s_Item != null)
							{
								coll.RemoveAt(i);
								i--;
							}
						}
					}

					if (_control.SelectionLength == 0)
					{
						// Get the first occurrence of a bad spelling at this position
						Point mPoint = _control.PointToClient(Control.MousePosition);
						int position = _control.CharFromPos(mPoint.X, mPoint.Y);
						string[] s_suggestions = _control.GetCorrectionsAtPosition(position);
						if (s_suggestions != null && s_suggestions.Length > 0)
						{
							// Add Separator and suggestions
							coll.Insert(0, new SpellinToolStripMenuItemSeparator());
							// Inserting at index 0 in reverse keeps the list order, so suggestions
							// a, b end up as a, b, separator.
							for (int i = s_suggestions.Length; i > 0; i--)
							{
								string suggestion = s_suggestions[i - 1];
								coll.Insert(0, new SpellinToolStripMenuItem(position, suggestion));
							}
						}
						else
						{
							coll.Insert(0, new SpellinToolStripMenuItemSeparator());

							SpellinToolStripMenuItem menuItem_noSuggestion = new SpellinToolStripMenuItem();

							// Localization support //
							menuItem_noSuggestion.Text = Localization.LoadString("SPELLING_NOSUGGESTIONS");
							menuItem_noSuggestion.Enabled = false;
							coll.Insert(0, menuItem_noSuggestion);
						}
					}
				}
			}
		}
	}
	#endregion
}
