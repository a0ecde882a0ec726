// Stand-in for the XPTable grid control (third-party, not served by any registry): SelectionEventHandler.
namespace XPTable.Events
{
    public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);
}
