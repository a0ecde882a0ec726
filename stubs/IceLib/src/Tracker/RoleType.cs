// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the part a person played in a tracker interaction.
namespace PELMEDEX.IceLib.Tracker
{
    public enum RoleType
    {
        Unknown = 0,
        Initiator = 1,
        Respondent = 2,
        Participant = 3
    }
}
