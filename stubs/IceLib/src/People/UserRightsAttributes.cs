// Stand-in for the vendor client SDK (PELMEDEX.IceLib): names of user rights (read from the user's settings on the stand-in server).
namespace PELMEDEX.IceLib.People
{
    public static class UserRightsAttributes
    {
        public const string ConfiguredForOutlookIntegration = "ConfiguredForOutlookIntegration";
    }
}
