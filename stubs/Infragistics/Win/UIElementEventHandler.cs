// Stand-in for the Infragistics controls (Infragistics.Win): handler of MouseEnterElement / MouseLeaveElement.
namespace Infragistics.Win
{
    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);
}
