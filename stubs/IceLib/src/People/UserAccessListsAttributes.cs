// Stand-in for the vendor client SDK (PELMEDEX.IceLib): UserAccessListsAttributes.
namespace PELMEDEX.IceLib.People
{
    public static class UserAccessListsAttributes
    {
        public const string AccountCodesList = "AccountCodesList";
    }
}
