using System;
using System.Collections.Generic;
using System.Diagnostics;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>
    /// The designer's access to the server's configuration layer for one session: who (the session's user) and from
    /// where (this computer and process, so that two designers of one user can tell each other apart).
    /// </summary>
    public class ConfigLayerManager
    {
        private static readonly Dictionary<Session, ConfigLayerManager> _instances = new Dictionary<Session, ConfigLayerManager>();

        private ConfigLayerManager(Session session)
        {
            Session = session;
            Computer = Environment.MachineName + "/" + Process.GetCurrentProcess().Id;
        }

        public static ConfigLayerManager GetInstance(Session session)
        {
            lock (_instances)
            {
                ConfigLayerManager manager;
                if (!_instances.TryGetValue(session, out manager))
                {
                    _instances[session] = manager = new ConfigLayerManager(session);
                }
                return manager;
            }
        }

        public Session Session { get; private set; }
        public string UserId { get { return Session.UserId; } }
        public string Computer { get; private set; }
        public bool IsConnected { get { return Session.ConnectionState == ConnectionState.Up; } }
    }
}
