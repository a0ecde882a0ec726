// Stand-in for the vendor client SDK (PELMEDEX.IceLib): parts of a user's status that can change.
namespace PELMEDEX.IceLib.People
{
    public enum UserStatusProperty { StatusMessageDetails, LoggedIn, OnPhone, ForwardNumber, Notes, Stations }
}
