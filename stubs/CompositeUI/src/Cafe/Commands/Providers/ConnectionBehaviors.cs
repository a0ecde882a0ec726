// Stand-in for PELMEDEX.Cafe.Interface.Commands.Providers.ConnectionBehaviors of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
using PELMEDEX.Cafe.Interface.Connection;
using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.Cafe.Interface.Commands.Providers
{
    /// <summary>Command rules that follow the shell's server session.</summary>
    public static class ConnectionBehaviors
    {
        /// <summary>The command is available only while the session is up.</summary>
        public static ICommandBehavior UnavailableWhenDisconnected()
        {
            return new ConnectedBehavior();
        }

        private sealed class ConnectedBehavior : ICommandBehavior
        {
            public bool IsAvailable(ICommandItem command)
            {
                IICSessionService sessionService = ServicesManager.Get<IICSessionService>(false);
                return sessionService != null && sessionService.Session != null && sessionService.Session.ConnectionState == ConnectionState.Up;
            }
        }
    }
}
