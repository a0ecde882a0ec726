// Stand-in for PELMEDEX.Cafe.Interface.Commands.Standard.CafeMenus of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Commands.Standard
{
    /// <summary>The shell's standard menus.</summary>
    public static class CafeMenus
    {
        public const string FileId = "Cafe.Menus.File";
        public const string FileNewOperationsId = "Cafe.Menus.File.NewOperations";
        public const string WindowId = "Cafe.Menus.Window";

        public static readonly CafeFileMenu File = new CafeFileMenu();
        public static readonly CafeMenu Window = new CafeMenu(WindowId);
    }
}
