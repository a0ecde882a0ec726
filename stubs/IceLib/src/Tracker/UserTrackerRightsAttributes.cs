// Stand-in for the vendor client SDK (PELMEDEX.IceLib): names of the tracker rights (read from the user's settings on the stand-in server).
namespace PELMEDEX.IceLib.Tracker
{
    public static class UserTrackerRightsAttributes
    {
        public const string CanAddIndividuals = "CanAddIndividuals";
        public const string CanAddOrganizations = "CanAddOrganizations";
        public const string CanDeleteIndividuals = "CanDeleteIndividuals";
        public const string CanDeleteOrganizations = "CanDeleteOrganizations";
        public const string CanUpdateIndividuals = "CanUpdateIndividuals";
        public const string CanUpdateOrganizations = "CanUpdateOrganizations";
        public const string CanViewNonParticipantInteractions = "CanViewNonParticipantInteractions";
        public const string CanUpdateInteractions = "CanUpdateInteractions";
        public const string CanAddPrivateIndividuals = "CanAddPrivateIndividuals";
        public const string CanPerformTrackerAdministration = "CanPerformTrackerAdministration";
    }
}
