// Stand-in for PELMEDEX.Cafe.Interface.Content.IRegisteredCategory of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>A category of content of a module.</summary>
    public interface IRegisteredCategory : IRegisteredItem
    {
    }
}
