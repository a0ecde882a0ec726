// Stand-in for PELMEDEX.Cafe.Interface.Application.IApplicationInfo of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation
// modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Application
{
    /// <summary>The running application: its id names its folders (local settings, caches).</summary>
    public interface IApplicationInfo
    {
        string Id { get; }
        string Title { get; }
    }
}
