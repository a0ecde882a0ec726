// Stand-in for the Extensibility interop assembly: why the host unloads the add-in.
namespace Extensibility
{
	public enum ext_DisconnectMode { ext_dm_HostShutdown = 0, ext_dm_UserClosed = 1 }
}
