// Stand-in for PELMEDEX.Cafe.Interface.Commands.CafeSite of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Commands
{
    /// <summary>A known place of the shell's menus (a menu or a group in one), named by its id.</summary>
    public class CafeSite
    {
        public CafeSite(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }
}
