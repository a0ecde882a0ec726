// Stand-in for PELMEDEX.Cafe.Interface.Commands.IToolBar of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Commands
{
    /// <summary>A tool bar of the shell.</summary>
    public interface IToolBar
    {
        string Id { get; }
        ISiteItemCollection Items { get; }
    }
}
