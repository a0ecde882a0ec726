using System;

namespace PELMEDEX.Client.Common.UI.DynamicGridView
{
    public class SubviewFilterActivatedEventArgs : EventArgs
    {
        public SubviewFilterActivatedEventArgs(Subview subview, SubviewFilter filter) { Subview = subview; Filter = filter; }
        public Subview Subview { get; private set; }
        public SubviewFilter Filter { get; private set; }
    }
}
