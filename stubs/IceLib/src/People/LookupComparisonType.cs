// Stand-in for the vendor client SDK (PELMEDEX.IceLib): how a directory lookup compares the searched text.
namespace PELMEDEX.IceLib.People
{
    public enum LookupComparisonType { Exact, StartsWith, Contains }
}
