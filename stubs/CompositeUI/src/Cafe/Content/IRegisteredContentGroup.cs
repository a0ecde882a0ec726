// Stand-in for PELMEDEX.Cafe.Interface.Content.IRegisteredContentGroup of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>A registered kind of content group (of a category).</summary>
    public interface IRegisteredContentGroup : IRegisteredItem
    {
        IRegisteredCategory Category { get; }
    }
}
