// Stand-in for the third-party Zalvevik scheduling controls: what the list at the left of a schedule shows.
namespace Zalvevik.WinControl
{
    public enum enumListType { Agenda, Tree, Columns }
}
