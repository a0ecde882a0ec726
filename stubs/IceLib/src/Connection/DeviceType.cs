// Stand-in for the vendor client SDK (PELMEDEX.IceLib): kind of client device.
namespace PELMEDEX.IceLib.Connection
{
    public enum DeviceType { Unknown, Cic, PC, Full, Win, WinCE, PDA, Telephony, WEB, MobileDevice }
}
