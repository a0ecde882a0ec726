// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the properties a directory lookup returns.
namespace PELMEDEX.IceLib.People
{
    public enum LookupEntryProperty { DisplayName, LookupEntryType, Extension, RoutingTargetUri, ViewableStatusType }
}
