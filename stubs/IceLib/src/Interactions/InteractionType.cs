// Stand-in for the vendor client SDK (PELMEDEX.IceLib): media type of an interaction (from Eic_ObjectType).
namespace PELMEDEX.IceLib.Interactions
{
    public enum InteractionType { None, Call, Chat, Email, Callback, Fax, Generic, WorkItem }
}
