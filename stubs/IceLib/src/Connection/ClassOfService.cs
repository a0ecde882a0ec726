// Stand-in for the vendor client SDK (PELMEDEX.IceLib): class of service asked for at logon.
namespace PELMEDEX.IceLib.Connection
{
    public enum ClassOfService { None, Default, Agent, Supervisor, Scripting }
}
