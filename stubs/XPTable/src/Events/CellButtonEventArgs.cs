// Stand-in for the XPTable grid control (third-party, not served by any registry): CellButtonEventArgs, the button cell that was clicked.
using System;
using XPTable.Models;

namespace XPTable.Events
{
    public class CellButtonEventArgs : EventArgs
    {
        public CellButtonEventArgs(Cell cell, int column, int row) { Cell = cell; Column = column; Row = row; }

        public Cell Cell { get; private set; }
        public int Column { get; private set; }
        public int Row { get; private set; }
    }
}
