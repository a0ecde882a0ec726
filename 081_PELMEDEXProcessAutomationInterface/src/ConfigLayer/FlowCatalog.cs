/*
 * Runs the designer's flow catalog operations against the server's flow store,
 * ServerFlows.Instance, one request entry at a time, and turns each server reply into a typed
 * result. Every operation first checks that the ConfigLayerManager is connected and reports
 * NotConnected for each entry otherwise. Server status strings are mapped onto ConfigStatus by
 * member name. StartWatching takes a snapshot of the server's list into _known and subscribes to
 * the store's Changed event. ServerChanged then compares each change with that snapshot to find
 * which FlowItemProperty values moved, updates the snapshot and raises FlowItemChanged.
 * StopWatching only unsubscribes; the snapshot is rebuilt on the next start.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>
    /// The server's flow catalog for the designer: lists and versions of flow items, and the operations on them (save a
    /// version, update the name or description, delete or undelete, lock, check in, publish). While watching, changes made
    /// by anyone are told through FlowItemChanged, with the properties that changed.
    /// </summary>
    public class FlowCatalog
    {
        /// <summary>
        /// Supplies the connection state and the user id and computer sent with every server
        /// operation.
        /// </summary>
        private readonly ConfigLayerManager _manager;
        /// <summary>
        /// The last seen server state for each flow id, with ids compared without regard to case.
        /// ServerChanged compares against it and replaces entries; both code paths that write to it
        /// lock on it.
        /// </summary>
        private readonly Dictionary<string, ServerFlowItem> _known = new Dictionary<string, ServerFlowItem>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Set after the handler is attached and cleared when it is removed, so a second
        /// StartWatching returns without subscribing twice.
        /// </summary>
        private bool _watching;

        public event EventHandler<WatchedObjectEventArgs<FlowItem, FlowItemProperty>> FlowItemChanged;

        public FlowCatalog(ConfigLayerManager manager)
        {
            _manager = manager;
        }

        public void StartWatching()
        {
            if (_watching)
            {
                return;
            }
            lock (_known)
            {
                // The snapshot is rebuilt from scratch, so items removed while not watching are
                // not kept and compared against later.
                _known.Clear();
                foreach (ServerFlowItem item in ServerFlows.Instance.List())
                {
                    _known[item.Id] = item;
                }
            }
            // The handler is attached only after the snapshot is filled. As a result, the first
            // change is compared with real data; against an empty map, Differences would report
            // every property.
            ServerFlows.Instance.Changed += ServerChanged;
            _watching = true;
        }

        public void StopWatching()
        {
            if (_watching)
            {
                ServerFlows.Instance.Changed -= ServerChanged;
                _watching = false;
            }
        }

        public bool IsWatching()
        {
            return _watching;
        }

        public GetFlowItemListResults GetFlowItemList()
        {
            List<FlowItem> items = new List<FlowItem>();
            // While disconnected, the list is simply empty rather than an error.
            if (_manager.IsConnected)
            {
                foreach (ServerFlowItem item in ServerFlows.Instance.List())
                {
                    // List entries carry no XML content; only GetVersionedFlowItems fetches it.
                    items.Add(new FlowItem(item, null));
                }
            }
            return new GetFlowItemListResults(items);
        }

        public GetVersionedFlowItemsResults GetVersionedFlowItems(GetVersionedFlowItemsRequest request)
        {
            GetVersionedFlowItemsResults results = new GetVersionedFlowItemsResults();
            foreach (VersionKey key in request.Keys)
            {
                // Each key costs up to two server calls: one for the item, then one for that
                // version's XML, which is fetched only if the item exists.
                ServerFlowItem item = _manager.IsConnected ? ServerFlows.Instance.Get(key.Id) : null;
                byte[] xml = item != null ? ServerFlows.Instance.GetVersion(key.Id, key.Version) : null;
                // Statuses are tested in this order: NotConnected first; then
                // NoItemMatchesVersionKeys when the item or its version's XML is missing; then
                // Deleted for an item marked deleted, which still returns its content; otherwise
                // Success.
                if (!_manager.IsConnected)
                {
                    results.Add(new VersionedFlowItemResult(key, ConfigStatus.NotConnected, null));
                }
                else if (item == null || xml == null)
                {
                    results.Add(new VersionedFlowItemResult(key, ConfigStatus.NoItemMatchesVersionKeys, null));
                }
                else
                {
                    results.Add(new VersionedFlowItemResult(key, item.IsDeleted ? ConfigStatus.Deleted : ConfigStatus.Success, new FlowItem(item, xml)));
                }
            }
            return results;
        }

        /// <summary>
        /// Each entry's Operation picks the path. A byte array is new XML content to save as a
        /// version. Anything else is cast to UpdatableFlowItemData for a metadata update, and an
        /// object of another type throws InvalidCastException.
        /// </summary>
        public SaveFlowItemsResults SaveFlowItems(SaveFlowItemsRequest request)
        {
            SaveFlowItemsResults results = new SaveFlowItemsResults();
            foreach (FlowItemsRequest<object>.Entry entry in request.Entries)
            {
                ServerFlowItem after = null;
                string status;
                if (!_manager.IsConnected)
                {
                    status = ConfigStatus.NotConnected.ToString();
                }
                else if (entry.Operation is byte[])
                {
                    byte[] xml = (byte[])entry.Operation;
                    // The name passed to the server is read from the name attribute of the
                    // content's own root element; XML that will not parse passes null.
                    status = ServerFlows.Instance.Save(entry.Category.ToString(), entry.Id, xml, NameInXml(xml), _manager.UserId, _manager.Computer, out after);
                }
                else
                {
                    UpdatableFlowItemData data = (UpdatableFlowItemData)entry.Operation;
                    // The state before the update is needed to tell whether PublishedActive is
                    // being changed.
                    ServerFlowItem before = ServerFlows.Instance.Get(entry.Id);
                    status = ServerFlows.Instance.Operate(entry.Id, "Update", _manager.UserId, _manager.Computer, data.DisplayName, data.Description, out after);
                    // Publish or Deactivate runs only when the update returned "NoError", the item
                    // was known beforehand and the flag differs. For example,
                    // before.PublishedActive false and data.PublishedActive true sends Publish,
                    // and that call's status and item replace the update's.
                    if (status == "NoError" && before != null && before.PublishedActive != data.PublishedActive)
                    {
                        status = ServerFlows.Instance.Operate(entry.Id, data.PublishedActive ? "Publish" : "Deactivate", _manager.UserId, _manager.Computer, null, null, out after);
                    }
                }
                // The item reported is whatever the last server call returned; an entry that never
                // reached the server gets null.
                results.Add(new SaveOperationResult(entry.Id, Status(status), after != null ? new FlowItem(after, null) : null));
            }
            return results;
        }

        public DeleteFlowItemsResults DeleteFlowItems(DeleteFlowItemsRequest request)
        {
            DeleteFlowItemsResults results = new DeleteFlowItemsResults();
            foreach (FlowItemsRequest<DeleteOperation>.Entry entry in request.Entries)
            {
                ServerFlowItem after;
                // The enum member's name is the server's operation name: for example,
                // DeleteOperation.Undelete sends "Undelete". The check-in, lock and publish
                // methods below work the same way.
                ConfigStatus status = Operate(entry.Id, entry.Operation.ToString(), out after);
                results.Add(new DeleteOperationResult(entry.Id, status, after != null ? new FlowItem(after, null) : null));
            }
            return results;
        }

        public CheckInFlowItemsResults CheckInFlowItems(CheckInFlowItemsRequest request)
        {
            CheckInFlowItemsResults results = new CheckInFlowItemsResults();
            foreach (FlowItemsRequest<CheckInOperation>.Entry entry in request.Entries)
            {
                ServerFlowItem after;
                ConfigStatus status = Operate(entry.Id, entry.Operation.ToString(), out after);
                results.Add(new CheckInOperationResult(entry.Id, status, after != null ? new FlowItem(after, null) : null));
            }
            return results;
        }

        public LockFlowItemsResults LockFlowItems(LockFlowItemsRequest request)
        {
            LockFlowItemsResults results = new LockFlowItemsResults();
            foreach (FlowItemsRequest<LockOperation>.Entry entry in request.Entries)
            {
                ServerFlowItem after;
                ConfigStatus status = Operate(entry.Id, entry.Operation.ToString(), out after);
                results.Add(new LockOperationResult(entry.Id, status, after != null ? new FlowItem(after, null) : null));
            }
            return results;
        }

        public PublishFlowItemsResults PublishFlowItems(PublishFlowItemsRequest request)
        {
            PublishFlowItemsResults results = new PublishFlowItemsResults();
            foreach (FlowItemsRequest<PublishOperation>.Entry entry in request.Entries)
            {
                ServerFlowItem after;
                ConfigStatus status = Operate(entry.Id, entry.Operation.ToString(), out after);
                results.Add(new PublishOperationResult(entry.Id, status, after != null ? new FlowItem(after, null) : null));
            }
            return results;
        }

        /// <summary>
        /// Shared by the single-step operations. When disconnected, after stays null and the server
        /// is never called.
        /// </summary>
        private ConfigStatus Operate(string id, string operation, out ServerFlowItem after)
        {
            after = null;
            if (!_manager.IsConnected)
            {
                return ConfigStatus.NotConnected;
            }
            return Status(ServerFlows.Instance.Operate(id, operation, _manager.UserId, _manager.Computer, null, null, out after));
        }

        private static ConfigStatus Status(string serverStatus)
        {
            ConfigStatus status;
            // Server statuses are matched to ConfigStatus member names, case-sensitively. For
            // example, "NotConnected" maps to that member, while null or an unknown string becomes
            // Failed.
            return Enum.TryParse(serverStatus, out status) ? status : ConfigStatus.Failed;
        }

        /// <summary>The "name" attribute of the XML's root element (the flow item's name), or null.</summary>
        private static string NameInXml(byte[] xml)
        {
            try
            {
                // Only the root element is read: MoveToContent skips the declaration and any
                // comments and stops on the root.
                using (XmlReader reader = XmlReader.Create(new MemoryStream(xml)))
                {
                    reader.MoveToContent();
                    return reader.GetAttribute("name");
                }
            }
            catch (XmlException)
            {
                // Malformed XML gives a null name instead of failing the save.
                return null;
            }
        }

        /// <summary>
        /// The store raises this handler. It builds FlowItems for the added, removed and changed
        /// groups, together with each item's changed-property list, while holding the lock. It
        /// raises FlowItemChanged only after releasing the lock.
        /// </summary>
        private void ServerChanged(object sender, ServerFlowsChangedEventArgs e)
        {
            List<FlowItem> added = new List<FlowItem>(), removed = new List<FlowItem>(), changed = new List<FlowItem>();
            Dictionary<FlowItem, ReadOnlyCollection<FlowItemProperty>> properties = new Dictionary<FlowItem, ReadOnlyCollection<FlowItemProperty>>();
            lock (_known)
            {
                foreach (ServerFlowItem item in e.Added)
                {
                    FlowItem flowItem = new FlowItem(item, null);
                    added.Add(flowItem);
                    // A newly added item reports every FlowItemProperty as changed.
                    properties[flowItem] = new List<FlowItemProperty>((FlowItemProperty[])Enum.GetValues(typeof(FlowItemProperty))).AsReadOnly();
                    _known[item.Id] = item;
                }
                foreach (ServerFlowItem item in e.Removed)
                {
                    // Removed items get no property list, so GetChangedProperties returns an empty
                    // one for them.
                    removed.Add(new FlowItem(item, null));
                    _known.Remove(item.Id);
                }
                foreach (ServerFlowItem item in e.Changed)
                {
                    ServerFlowItem before;
                    // An id missing from the snapshot leaves before null, which Differences treats
                    // as every property changed.
                    _known.TryGetValue(item.Id, out before);
                    FlowItem flowItem = new FlowItem(item, null);
                    changed.Add(flowItem);
                    properties[flowItem] = Differences(before, item);
                    _known[item.Id] = item;
                }
            }
            // Copying the delegate first means a handler removed between the check and the call
            // cannot cause a call on null.
            EventHandler<WatchedObjectEventArgs<FlowItem, FlowItemProperty>> handler = FlowItemChanged;
            if (handler != null)
            {
                handler(this, new WatchedObjectEventArgs<FlowItem, FlowItemProperty>(added, removed, changed, properties));
            }
        }

        /// <summary>
        /// Compares the snapshot with the new server state field by field; the list follows the
        /// order of these checks.
        /// </summary>
        private static ReadOnlyCollection<FlowItemProperty> Differences(ServerFlowItem before, ServerFlowItem after)
        {
            List<FlowItemProperty> list = new List<FlowItemProperty>();
            if (before == null)
            {
                list.AddRange((FlowItemProperty[])Enum.GetValues(typeof(FlowItemProperty)));
                return list.AsReadOnly();
            }
            if (before.DisplayName != after.DisplayName) list.Add(FlowItemProperty.DisplayName);
            if (before.Description != after.Description) list.Add(FlowItemProperty.Description);
            if (before.LockedUser != after.LockedUser) list.Add(FlowItemProperty.LockedUser);
            if (before.LockedDateUTC != after.LockedDateUTC) list.Add(FlowItemProperty.LockedAsOf);
            if (before.SavedVersion != after.SavedVersion) list.Add(FlowItemProperty.SavedVersion);
            if (before.CheckedInVersion != after.CheckedInVersion) list.Add(FlowItemProperty.CheckedInVersion);
            if (before.PublishedVersion != after.PublishedVersion) list.Add(FlowItemProperty.PublishedVersion);
            if (before.PublishedActive != after.PublishedActive) list.Add(FlowItemProperty.PublishedActive);
            if (before.IsDeleted != after.IsDeleted) list.Add(FlowItemProperty.IsDeleted);
            // DirtyType is derived: it is reported whenever SavedVersion or CheckedInVersion
            // changed. For example, a save that changes only SavedVersion reports both
            // SavedVersion and DirtyType.
            if (before.SavedVersion != after.SavedVersion || before.CheckedInVersion != after.CheckedInVersion) list.Add(FlowItemProperty.DirtyType);
            return list.AsReadOnly();
        }
    }
}
