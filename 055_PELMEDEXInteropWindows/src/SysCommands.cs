/*
 * System-menu command IDs passed to EnableMenuItem, which returns -1 off Windows.
 */
namespace PELMEDEX.Interop.Windows
{
    public enum SysCommands : uint { SC_SIZE = 0xF000, SC_MOVE = 0xF010, SC_MINIMIZE = 0xF020, SC_MAXIMIZE = 0xF030, SC_CLOSE = 0xF060, SC_RESTORE = 0xF120 }
}
