// Stand-in for the vendor client SDK (PELMEDEX.IceLib): names of the user data that UserDataSettings watches (user settings of the same name on the stand-in server).
namespace PELMEDEX.IceLib.People
{
    public static class UserDataAttributes
    {
        public const string AllowedClassificationList = "AllowedClassificationList";
        public const string SupervisedWorkgroups = "SupervisedWorkgroups";
        public const string ExternalSystemConfigurations = "ExternalSystemConfigurations";
    }
}
