using System;
using System.Collections;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
	/// <summary>
	/// Context menu that lists only optional columns, sorted by header text, with a check mark for
	/// each visible one.
	/// </summary>
	public class ColumnsMenu : ContextMenu
	{
		private DataGridTableStyle _tablestyle;

		internal ColumnsMenu(DataGridTableStyle tablestyle)
		{
			using (TraceTopics.Desktop.scope("ColumnMenu ctor"))
			{
				_tablestyle = tablestyle;
			}
		}

		protected override void OnPopup(EventArgs e)
		{
			// Check marks are refreshed on each popup so they match visibility changes made
			// elsewhere.
			UpdateMenuItems(MenuItems);
			base.OnPopup (e);
		}

		private void UpdateMenuItems(Menu.MenuItemCollection menuitems)
		{
			foreach (MenuItem mi in menuitems)
			{
				ColumnMenuItem cols = mi as ColumnMenuItem;
				if (cols != null)
				{
					cols.UpdateCheck();
				}
				else
				{
					// Items that are not column items are treated as submenus and searched
					// recursively.
					UpdateMenuItems(mi.MenuItems);
				}
			}
		}

		public void CreateMenuItems()
		{
			CreateMenuItems(MenuItems);
		}

		public void CreateMenuItems(Menu.MenuItemCollection p_menuitems)
		{
			foreach (DataGridColumnStyle cols in _tablestyle.GridColumnStyles)
			{
				if (!(cols is FillerColumn))
				{

					IDataGridOptionalColumn gc = cols as IDataGridOptionalColumn;
					if (gc != null)
					{
						CreateMenuItem(p_menuitems,cols);
					}
				}

			}

			SortItems(p_menuitems);
		}

		/// <summary>
		/// Creates a menuitem for the optional column with the given mapping name
		/// </summary>
		public void CreateMenuItem(string strColumnName)
		{
			CreateMenuItem(MenuItems,strColumnName);
		}

		/// <summary>
		/// Creates a menuitem for the optional column with the given mapping name
		/// </summary>
		public void CreateMenuItem(Menu.MenuItemCollection p_menuitems, string strColumnName)
		{
			DataGridColumnStyle colstyle = null;
			foreach (DataGridColumnStyle cols in _tablestyle.GridColumnStyles)
			{
				IDataGridOptionalColumn gs = cols as IDataGridOptionalColumn;
				if ( gs != null && gs.RealMappingName == strColumnName)
				{
					colstyle = cols;
					break;
				}
			}
			CreateMenuItem(p_menuitems,colstyle);
		}

		public void CreateMenuItem(Menu.MenuItemCollection p_menuitems, DataGridColumnStyle p_colstyle)
		{
			if (p_colstyle != null && !(p_colstyle is FillerColumn))
			{
				// The duplicate check always searches the top-level menu, even when adding to a
				// submenu collection.
				if ((p_colstyle is IDataGridOptionalColumn) && !this.ColumnMenuItemExists(MenuItems,p_colstyle))
				{
					ColumnMenuItem cols = new ColumnMenuItem(p_colstyle);
					p_menuitems.Add(cols);
				}
			}
		}

		/// <summary>
		/// The datagridcolumnstyle comparer does it by reference.
		/// This is necessary because different MenuItem clicks can have the same column style (and name, for that matter)
		/// </summary>
		/// <param name="p_menuitems"></param>
		/// <param name="p_colstyle"></param>
		/// <returns></returns>
		bool ColumnMenuItemExists(Menu.MenuItemCollection p_menuitems, DataGridColumnStyle p_colstyle)
		{
			foreach (MenuItem mi in p_menuitems)
			{
				ColumnMenuItem cols = mi as ColumnMenuItem;
				if (cols != null)
				{
					if (cols.ColumnStyle != p_colstyle)
						continue;
					return true;
				}
				else
				{
					if (ColumnMenuItemExists(mi.MenuItems,p_colstyle))
						return true;
				}
			}
			return false;
		}

		class MenuItemComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				MenuItem lhs = x as MenuItem;
				MenuItem rhs = y as MenuItem;

				// Null entries are sorted after non-null ones.
				if (lhs == null && rhs == null)
				{
					return 0;
				}
				if (lhs == null)
				{
					return 1;
				}
				if (lhs == null)
				{
					return -1;
				}

				return String.Compare(lhs.Text,rhs.Text);
			}
		}

		public void SortItems(Menu.MenuItemCollection menuitems)
		{
			ArrayList ar = new ArrayList();
			ar.AddRange(menuitems);
			MenuItemComparer icomp = new MenuItemComparer();
			ar.Sort(icomp);

			// The collection is cleared and refilled in sorted order, because it cannot be sorted
			// in place.
			menuitems.Clear();
			menuitems.AddRange((MenuItem[])ar.ToArray(typeof(MenuItem)));
		}
	}

	#region ColumnMenuItem
	/// <summary>
	/// ColumnMenuItem is a custom MenuItem that has a reference to 
	/// a DataGridColumnStyle Object in order to be able to set the visiblilty of
	/// the Column at the correct time.
	/// </summary>
	internal class ColumnMenuItem : MenuItem
	{
		private DataGridColumnStyle _columnstyle;

		public ColumnMenuItem (DataGridColumnStyle colstyle) : base()
		{
			_columnstyle = colstyle;
			// Set the text to the HeaderText
			Text = _columnstyle.HeaderText;
		}
		
		public DataGridColumnStyle ColumnStyle
		{
			get { return _columnstyle; }
		}
		
		public void UpdateCheck()
		{
			IDataGridOptionalColumn gs = _columnstyle as IDataGridOptionalColumn;
			if (gs != null)
			{
				Checked = gs.Visible;
			}
			else
			{
				// A column that is not optional cannot be toggled, so its item shows unchecked and
				// disabled.
				Checked = false;
				Enabled = false;
			}
		}

		protected override void OnClick(EventArgs e)
		{
			IDataGridOptionalColumn gs = _columnstyle as IDataGridOptionalColumn;
			if (gs != null)
			{
				gs.Visible = !gs.Visible;
			}
			
			base.OnClick (e);
		}
	}
	#endregion
}
