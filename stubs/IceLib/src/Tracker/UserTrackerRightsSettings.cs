// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the session user's tracker rights, read from the user's settings on the stand-in server.
using PELMEDEX.IceLib.People;

namespace PELMEDEX.IceLib.Tracker
{
    public class UserTrackerRightsSettings : UserRightsSettings
    {
        public UserTrackerRightsSettings(PeopleManager peopleManager) : base(peopleManager) { }

        public bool CanAddIndividuals { get { return Right(UserTrackerRightsAttributes.CanAddIndividuals); } }
        public bool CanAddOrganizations { get { return Right(UserTrackerRightsAttributes.CanAddOrganizations); } }
        public bool CanDeleteIndividuals { get { return Right(UserTrackerRightsAttributes.CanDeleteIndividuals); } }
        public bool CanDeleteOrganizations { get { return Right(UserTrackerRightsAttributes.CanDeleteOrganizations); } }
        public bool CanUpdateIndividuals { get { return Right(UserTrackerRightsAttributes.CanUpdateIndividuals); } }
        public bool CanUpdateOrganizations { get { return Right(UserTrackerRightsAttributes.CanUpdateOrganizations); } }
        public bool CanViewNonParticipantInteractions { get { return Right(UserTrackerRightsAttributes.CanViewNonParticipantInteractions); } }
        public bool CanUpdateInteractions { get { return Right(UserTrackerRightsAttributes.CanUpdateInteractions); } }
        public bool CanAddPrivateIndividuals { get { return Right(UserTrackerRightsAttributes.CanAddPrivateIndividuals); } }
        public bool CanPerformTrackerAdministration { get { return Right(UserTrackerRightsAttributes.CanPerformTrackerAdministration); } }
    }
}
