// Stand-in for the vendor client SDK (PELMEDEX.IceLib): session connection states.
namespace PELMEDEX.IceLib.Connection
{
    public enum ConnectionState { None, Attempting, Up, Down }
}
