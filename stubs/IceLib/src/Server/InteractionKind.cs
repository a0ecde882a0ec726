// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): kinds of interaction.
namespace PELMEDEX.IceLib.Server
{
    public enum InteractionKind { Call, Chat, Email, Callback, Fax, Generic, WorkItem, Monitor, Recorder }
}
