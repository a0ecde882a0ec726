/*
 * Lets the user drag one column header of a FilterGrid's DataGrid onto another header to move that
 * column, and stores the resulting order in LocalSettings. The constructor hooks the grid's mouse
 * and drag events. A reorder start on a header records that column in _iDragColumn. The next mouse
 * move over the same header starts a drag that carries a DragColumn. DragCheck decides on enter,
 * over and drop whether a move is allowed, and DataGrid_DragDrop rebuilds GridColumnStyles and
 * calls SaveColumnOrder. AddColumns reads the same comma-separated setting back when the columns
 * are first added.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
    /// <summary>
    /// This class allows reordering of columns in a grid
    /// </summary>
    internal class ColumnReorder
    {
		private FilterGrid _filtergrid;
		private string _strStorageLocation;

		#region Construction
        public ColumnReorder(FilterGrid filtergrid, string strStorageRoot)
        {
			using(TraceTopics.Desktop.scope("ColumnReorder ctor"))
			{
	        	_filtergrid = filtergrid;
				// The suffix is appended directly, so any separator has to come from
				// strStorageRoot; a root of "Grid\\" gives the key "Grid\\ColumnOrder".
				_strStorageLocation = strStorageRoot + "ColumnOrder";

				// Reorder
				_filtergrid.DataGrid.AllowDrop = true;
				_filtergrid.DataGrid.StartReorderColumn += new MouseEventHandler(DataGrid_StartReorderColumn);
				_filtergrid.DataGrid.MouseMove += new MouseEventHandler(DataGrid_MouseMove);
				_filtergrid.DataGrid.MouseUp += new MouseEventHandler(DataGrid_MouseUp);
				_filtergrid.DataGrid.DragDrop += new DragEventHandler(DataGrid_DragDrop);
				_filtergrid.DataGrid.DragEnter += new DragEventHandler(DataGrid_DragEnter);
				_filtergrid.DataGrid.DragLeave += new EventHandler(DataGrid_DragLeave);
				_filtergrid.DataGrid.DragOver += new DragEventHandler(DataGrid_DragOver);
			}
		}
		#endregion

		/// <summary>
		/// Takes columns in the saved order, falling back to strDefaultColumnOrder, and then
		/// appends the unmatched columns in their given order. For example, the order "B,A" with
		/// columns [A,B,C] adds B, A, C. Names that match no column are skipped. The caller's list
		/// is emptied of every matched column. GridColumnStyles is appended to, not cleared, so
		/// this expects an empty table style.
		/// </summary>
		public void AddColumns(ArrayList p_arrColumns, string strDefaultColumnOrder)
		{
			// Get what order we want to sort in
			string strColumnOrder = LocalSettings.GetValue(_strStorageLocation, strDefaultColumnOrder);
			TraceTopics.Desktop.note("Directory.ColumnReorder applying oder {}", strColumnOrder);
			string[] arrColumnOrder = strColumnOrder.Split(',');

			ArrayList arrAddColumns = new ArrayList();
			foreach(string strColumn in arrColumnOrder)
			{
				foreach(DataGridColumnStyle DataGridColumn in p_arrColumns)
				{
					IDataGridOptionalColumn optColumn = DataGridColumn as IDataGridOptionalColumn;
					// An optional column is matched by RealMappingName, so a hidden column whose
					// MappingName is empty still finds its saved slot.
					if(
						(null != optColumn && optColumn.RealMappingName == strColumn) ||
						(DataGridColumn.MappingName == strColumn)
					)
					{
						// Add this column to the added list
						p_arrColumns.Remove(DataGridColumn);
						arrAddColumns.Add(DataGridColumn);
						// Leaving the inner loop straight after Remove keeps the ArrayList
						// enumerator from being advanced over a modified list, which would throw.
						// It also means a name listed twice takes only one column.
						break;
					}
				}
			}

			// Add all the columns that are left in the same order we got to us in
			foreach(DataGridColumnStyle DataGridColumn in p_arrColumns)
			{
				arrAddColumns.Add(DataGridColumn);
			}

			_filtergrid.TableStyle.GridColumnStyles.AddRange(
				(DataGridColumnStyle[])arrAddColumns.ToArray(typeof(DataGridColumnStyle))
			);
		}

		/// <summary>
		/// Writes the current column order as names joined by commas. Columns with no usable name
		/// are left out, and the rest are named as AddColumns matches them.
		/// </summary>
		private void SaveColumnOrder()
		{
			ArrayList arrColumnOrder = new ArrayList();

			foreach(DataGridColumnStyle DataGridColumn in _filtergrid.TableStyle.GridColumnStyles)
			{
				IDataGridOptionalColumn optColumn = DataGridColumn as IDataGridOptionalColumn;
				if(null != optColumn && null != optColumn.RealMappingName && optColumn.RealMappingName.Length > 0)
					arrColumnOrder.Add(optColumn.RealMappingName);
				else if(null != DataGridColumn.MappingName && DataGridColumn.MappingName.Length > 0)
					arrColumnOrder.Add(DataGridColumn.MappingName);
			}

			// Save the order
			string strColumnOrder = string.Join(",", (string[])arrColumnOrder.ToArray(typeof(string)));
			TraceTopics.Desktop.note("Directory.ColumnReorder saving order {}", strColumnOrder);
			LocalSettings.SetValue(_strStorageLocation, strColumnOrder);
		}

		#region Reordering
		/// <summary>
		/// Index of the header the mouse went down on; -1 means no drag is pending.
		/// </summary>
		private int _iDragColumn = -1;
		/// <summary>
		/// Drag payload holding the source column index. DataFormat tags it in the DataObject, and
		/// DragCheck ignores any drag that lacks this format.
		/// </summary>
		internal class DragColumn
		{
			private int _iColumn;

			public DragColumn(int iColumn)
			{
				_iColumn = iColumn;
			}

			public int Column
			{
				get{return _iColumn;}
			}

			public static string DataFormat = "ColumnReorder Dragged Column";
		}

		/// <summary>
		/// Only StartReorderColumn is subscribed, so this is the single path that arms a drag
		/// through DataGrid_MouseDown.
		/// </summary>
		private void DataGrid_StartReorderColumn(object sender, MouseEventArgs e)
		{
			// Start a drag from where they started a drag
			DataGrid_MouseDown(this, e);
		}

		private void DataGrid_MouseDown(object sender, MouseEventArgs e)
		{
			DataGrid.HitTestInfo hti;
			hti = _filtergrid.DataGrid.HitTest(e.X, e.Y);
			if (DataGrid.HitTestType.ColumnHeader == hti.Type)
			{
				_iDragColumn = hti.Column;
			}
			else
			{
				_iDragColumn = -1;
			}
		}

		private void DataGrid_MouseUp(object sender, MouseEventArgs e)
		{
			_iDragColumn = -1;
		}
		/// <summary>
		/// A drag begins only while the pointer is still over the same header that was pressed.
		/// Moving onto a different header or into the cells leaves nothing started.
		/// </summary>
		private void DataGrid_MouseMove(object sender, MouseEventArgs e)
		{
			DataGrid.HitTestInfo hti;
			hti = _filtergrid.DataGrid.HitTest(e.X, e.Y);
    
			// start drag
			if(
				(DataGrid.HitTestType.ColumnHeader == hti.Type) && 
				(hti.Column == _iDragColumn)
			)
			{
				// The flag is cleared before DoDragDrop, which blocks until the drag ends, so that
				// later mouse moves cannot start a second drag.
				_iDragColumn = -1;
				DataObject dataObj = new DataObject(DragColumn.DataFormat, new DragColumn(hti.Column));
				_filtergrid.DataGrid.DoDragDrop(dataObj, DragDropEffects.Move);
			}
		}

		/// <summary>
		/// The source column is removed and then inserted at the target index. For example, with
		/// [A,B,C,D], source 0 and target 2, removing A gives [B,C,D] and inserting gives
		/// [B,C,A,D].
		/// </summary>
		private void DataGrid_DragDrop(object sender, DragEventArgs e)
		{				
			int iDropTargetColumn;
			int iDropSourceColumn;
			bool bNeedToDrop = DragCheck(sender, e, out iDropTargetColumn, out iDropSourceColumn);
	
			if(bNeedToDrop && e.Effect == DragDropEffects.Move)
			{
				
				FillerColumn fillerColumn = null;
				ArrayList arrColumns = new ArrayList();
				foreach(System.Windows.Forms.DataGridColumnStyle DataGridColumn in _filtergrid.TableStyle.GridColumnStyles)
				{
					if(null == fillerColumn)
						fillerColumn = DataGridColumn as FillerColumn;
					arrColumns.Add(DataGridColumn);
				}

				object oMoveItem = arrColumns[iDropSourceColumn];
				arrColumns.RemoveAt(iDropSourceColumn);
				arrColumns.Insert(iDropTargetColumn, oMoveItem);
				// The first FillerColumn found is always moved back to the end, whatever the drop
				// did.
				if(null != fillerColumn)
				{
					arrColumns.Remove(fillerColumn);
					arrColumns.Add(fillerColumn);
				}
					
				// The clear is needed because AddRange appends; without it every column would
				// appear twice.
				_filtergrid.TableStyle.GridColumnStyles.Clear();

				_filtergrid.TableStyle.GridColumnStyles.AddRange(
					(DataGridColumnStyle[])arrColumns.ToArray(typeof(DataGridColumnStyle))
				);

				SaveColumnOrder();
			}
			
		}

		private void DataGrid_DragEnter(object sender, DragEventArgs e)
		{
			DragCheck(sender, e);
		}

		private void DataGrid_DragOver(object sender, DragEventArgs e)
		{
			DragCheck(sender, e);
		}

		private void DragCheck(object sender, DragEventArgs e)
		{
			int iDropTargetColumn;
			int iDropSourceColumn;
			DragCheck(sender, e, out iDropTargetColumn, out iDropSourceColumn);
		}

		/// <summary>
		/// The drop point arrives in screen coordinates, so it is converted to client coordinates
		/// before the hit test. The method returns true and sets Move only for this grid, with a
		/// DragColumn payload, over a header other than the source header. A drag without the
		/// format leaves e.Effect unchanged.
		/// </summary>
		private bool DragCheck(object sender, DragEventArgs e, out int p_iDropTargetColumn, out int p_iDropSourceColumn)
		{
			p_iDropTargetColumn = -1;
			p_iDropSourceColumn = -1;
			
			if(
				(sender == _filtergrid.DataGrid) &&
				e.Data.GetDataPresent(DragColumn.DataFormat)
			)
			{
				DragColumn dragInfo;
				dragInfo = e.Data.GetData(DragColumn.DataFormat) as DragColumn;
				
				if(dragInfo != null)
				{
					p_iDropSourceColumn = dragInfo.Column;

					Point p = _filtergrid.DataGrid.PointToClient(new Point(e.X, e.Y));

					DataGrid.HitTestInfo hti;
					hti = _filtergrid.DataGrid.HitTest(p.X, p.Y);
					p_iDropTargetColumn = hti.Column;

					// Allow reordering if we are dropping over good columns
					if(
						(DataGrid.HitTestType.ColumnHeader == hti.Type) && 
						(p_iDropTargetColumn != p_iDropSourceColumn)
					)
					{
						e.Effect = DragDropEffects.Move;
						return true;
					}
				}
				e.Effect = DragDropEffects.None;
			}

			return false;
		}

		private void DataGrid_DragLeave(object sender, EventArgs e)
		{
		}

		#endregion
	}
}
