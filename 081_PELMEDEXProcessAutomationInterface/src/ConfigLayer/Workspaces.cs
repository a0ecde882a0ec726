using System.Collections.Generic;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>
    /// The user's designer workspace on the server: one designer (computer and process) at a time holds its lock; the
    /// holder reads and saves its XML.
    /// </summary>
    public class Workspaces
    {
        private static readonly Dictionary<ConfigLayerManager, Workspaces> _instances = new Dictionary<ConfigLayerManager, Workspaces>();
        private readonly ConfigLayerManager _manager;
        private bool _locked;

        private Workspaces(ConfigLayerManager manager, FlowItemType type, object owner)
        {
            _manager = manager;
            Type = type;
            Owner = owner;
        }

        /// <summary>The workspace access of the manager's session (made on first use; later calls keep the first owner).</summary>
        public static Workspaces Instance(ConfigLayerManager manager, FlowItemType type, object owner)
        {
            lock (_instances)
            {
                Workspaces workspaces;
                if (!_instances.TryGetValue(manager, out workspaces))
                {
                    _instances[manager] = workspaces = new Workspaces(manager, type, owner);
                }
                return workspaces;
            }
        }

        public FlowItemType Type { get; private set; }
        public object Owner { get; private set; }
        public bool IsWatching { get; private set; }
        public bool IsLocked { get { return _locked; } }

        public void StartWatching()
        {
            IsWatching = true;
        }

        public ConfigStatus LockWorkspace(out WorkspaceItem item)
        {
            item = null;
            if (!_manager.IsConnected)
            {
                return ConfigStatus.NotConnected;
            }
            ServerWorkspace workspace;
            string lockedComputer;
            bool locked = ServerFlows.Instance.LockWorkspace(_manager.UserId, _manager.Computer, out workspace, out lockedComputer);
            item = new WorkspaceItem(_manager.UserId, workspace.XmlBlob, locked ? _manager.Computer : lockedComputer);
            _locked = locked;
            return locked ? ConfigStatus.Success : ConfigStatus.WorkspaceLockedByAnotherComputer;
        }

        public ConfigStatus UnlockWorkspace()
        {
            if (!_manager.IsConnected)
            {
                return ConfigStatus.NotConnected;
            }
            ServerFlows.Instance.UnlockWorkspace(_manager.UserId, _manager.Computer);
            _locked = false;
            return ConfigStatus.Success;
        }

        /// <summary>The workspace as the server holds it (null when not connected).</summary>
        public WorkspaceItem GetWorkspaceItem()
        {
            return _manager.IsConnected ? new WorkspaceItem(_manager.UserId, ServerFlows.Instance.GetWorkspace(_manager.UserId), _locked ? _manager.Computer : string.Empty) : null;
        }

        /// <summary>Saves the workspace's XML; only the holder of the lock may.</summary>
        public ConfigStatus SaveWorkspaceItem(ref WorkspaceItem item)
        {
            if (!_manager.IsConnected)
            {
                return ConfigStatus.NotConnected;
            }
            if (!_locked)
            {
                return ConfigStatus.WorkspaceLockedByAnotherComputer;
            }
            ServerFlows.Instance.SaveWorkspace(_manager.UserId, item.XmlBlob);
            item = GetWorkspaceItem();
            return ConfigStatus.Success;
        }
    }
}
