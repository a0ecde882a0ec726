// Stand-in for the XPTable grid control (third-party, not served by any registry): CellButtonEventHandler.
namespace XPTable.Events
{
    public delegate void CellButtonEventHandler(object sender, CellButtonEventArgs e);
}
