// Stand-in for the XPTable grid control (third-party, not served by any registry): SelectionEventArgs, the row indices selected before and after a change.
using System;
using XPTable.Models;

namespace XPTable.Events
{
    public class SelectionEventArgs : EventArgs
    {
        public SelectionEventArgs(TableModel source, int[] oldSelectedIndicies, int[] newSelectedIndicies)
        {
            TableModel = source; OldSelectedIndicies = oldSelectedIndicies; NewSelectedIndicies = newSelectedIndicies;
        }

        public TableModel TableModel { get; private set; }
        public int[] OldSelectedIndicies { get; private set; }
        public int[] NewSelectedIndicies { get; private set; }
    }
}
