// Stand-in for the Infragistics controls (Infragistics.Win): the pointer entered or left an element of a control.
using System;

namespace Infragistics.Win
{
    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element) { Element = element; }

        public UIElement Element { get; private set; }
    }
}
