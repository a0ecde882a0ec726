// Stand-in for the vendor client SDK (PELMEDEX.IceLib): who a chat member is to this session: the user, another user, or an outside party.
namespace PELMEDEX.IceLib.Interactions
{
    public enum ChatMemberType { Myself, Internal, External }
}
