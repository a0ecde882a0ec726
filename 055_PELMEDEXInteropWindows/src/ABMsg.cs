/*
 * App-bar message codes for SHAppBarMessage; off Windows only ABM_GETTASKBARPOS is answered.
 */
namespace PELMEDEX.Interop.Windows
{
    public enum ABMsg : uint { ABM_NEW = 0, ABM_REMOVE = 1, ABM_QUERYPOS = 2, ABM_SETPOS = 3, ABM_GETSTATE = 4, ABM_GETTASKBARPOS = 5 }
}
