// Stand-in for the vendor client SDK (PELMEDEX.IceLib): kind of station.
namespace PELMEDEX.IceLib.Connection
{
    public enum StationType { User, Personal, Reserved, Transient }
}
