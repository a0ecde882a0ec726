// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ContactFilterType.
namespace PELMEDEX.IceLib.Directories
{
    public enum ContactFilterType { Equal, NotEqual, BeginsWith, Contains }
}
