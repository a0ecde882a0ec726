// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): what a server event reports.
namespace PELMEDEX.IceLib.Server
{
    public enum ServerChange { InteractionAdded, InteractionChanged, InteractionRemoved, VoicemailAdded, VoicemailRemoved, UserStatusChanged, SettingChanged, ParameterChanged, DirectoryChanged,
        ContactChanged, ContactRemoved, MemoAdded, MemoRemoved, ForcedLogoff, ServerSwitched, ResponsesChanged, CustomButtonsChanged, HelpResponse, FaxAdded, FaxChanged, FaxRemoved, ConnectionLost, DirectoryAdded, DirectoryRemoved, VoicemailChanged, WorkgroupActivationChanged }
}
