// Stand-in for PELMEDEX.Cafe.Interface.Commands.Standard.CafeFileMenu of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Commands.Standard
{
    /// <summary>The shell's File menu; NewOperations is its group of "New ..." items.</summary>
    public class CafeFileMenu : CafeMenu
    {
        public CafeFileMenu()
            : base(CafeMenus.FileId)
        {
            NewOperations = new CafeSite(CafeMenus.FileNewOperationsId);
        }

        public CafeSite NewOperations { get; private set; }
    }
}
