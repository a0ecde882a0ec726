/*
 * Keeps an in-memory index of flow items, grouped by category and then keyed by id, filled from a
 * flow catalog and kept current by the catalog's change notifications. Load subscribes to changes
 * and rebuilds the index from the catalog's full list, and UnLoad stops watching and empties the
 * index. The lookups by id, by display name and per category all read the index under a lock on
 * the dictionary. The change handler takes the same lock while it updates the index. The check by
 * version does not use the index; it asks the catalog directly. After applying a notification, the
 * handler forwards the same event to FlowItemChanged subscribers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    class FlowCache : IFlowCache
    {
        /// <summary>
        /// Created from the session's config layer manager and used both to fill the index and to
        /// receive change notifications.
        /// </summary>
        private FlowCatalog _FlowCatalog;
        private ProcessAutomationService _PAS;

        /// <summary>
        /// Raised only after OnFlowItemChanged has applied a notification to the index, so handlers
        /// already see the updated items through the lookups.
        /// </summary>
        public event EventHandler<WatchedObjectEventArgs<FlowItem, FlowItemProperty>> FlowItemChanged;

        public FlowCache(PELMEDEX.IceLib.Connection.Session session, ProcessAutomationService pas)
        {
            _PAS = pas;
            _FlowCatalog = new FlowCatalog(PELMEDEX.ProcessAutomation.ConfigLayer.ConfigLayerManager.GetInstance(session));
        }

        public FlowCatalog FlowCatalog
        {
            get { return _FlowCatalog; }
        }

        /// <summary>
        /// Category to (item id to item). After Load it holds one inner dictionary for every
        /// FlowItemCategory value, even when that category is empty.
        /// </summary>
        readonly Dictionary<FlowItemCategory, Dictionary<string, FlowItem>> _FlowItemDict = new Dictionary<FlowItemCategory, Dictionary<string, FlowItem>>();

        public void Load()
        {
            // Watching starts and the handler is attached while this lock is held, so a
            // notification raised on another thread waits until the rebuild finishes.
            lock (_FlowItemDict)
            {
                _FlowCatalog.StartWatching();
                _FlowCatalog.FlowItemChanged += OnFlowItemChanged;

                GetFlowItemListResults fileList = _FlowCatalog.GetFlowItemList();
                _FlowItemDict.Clear();
                foreach (FlowItemCategory type in Enum.GetValues(typeof(FlowItemCategory)))
                {
                    // Dictionary.Add throws ArgumentException if the catalog lists the same id
                    // twice in one category.
                    _FlowItemDict.Add(type, new Dictionary<string, FlowItem>());
                    ReadOnlyCollection<FlowItem> items = fileList.GetFlowItems(type);
                    foreach (FlowItem item in items)
                    {
                        _FlowItemDict[type].Add(item.Id, item);
                    }
                }
            }
        }

        public void UnLoad()
        {
            lock (_FlowItemDict)
            {
                // Stops watching and detaches the handler only if watching is active, so calling
                // UnLoad without a prior Load only clears the index.
                if (_FlowCatalog.IsWatching())
                {
                    _FlowCatalog.StopWatching();
                    _FlowCatalog.FlowItemChanged -= OnFlowItemChanged;
                }
                _FlowItemDict.Clear();
            }
        }

        public FlowItem GetFlowItemById(FlowItemCategory category, string Id)
        {
            lock (_FlowItemDict)
            {
                if (_FlowItemDict.ContainsKey(category))
                {
                    FlowItem item;
                    // TryGetValue leaves item null when the id is absent, so both a missing
                    // category and a missing id return null.
                    _FlowItemDict[category].TryGetValue(Id, out item);
                    return item;
                }
            }

            return null;
        }

        public FlowItem GetFlowItemByName(FlowItemCategory category, string name)
        {
            lock (_FlowItemDict)
            {
                if (_FlowItemDict.ContainsKey(category))
                {
                    // Linear scan that compares names case-insensitively under the invariant
                    // culture. It includes deleted items and returns the first match in dictionary
                    // order.
                    foreach (FlowItem item in _FlowItemDict[category].Values)
                    {
                        if (string.Compare(item.DisplayName, name, StringComparison.InvariantCultureIgnoreCase) == 0)
                            return item;
                    }
                }
            }

            return null;
        }

        public bool DoesFlowItemExistByVersion(VersionKey versionKey)
        {
            // Sends a one-key request; any status other than Success for that key counts as not
            // existing.
            GetVersionedFlowItemsRequest request = new GetVersionedFlowItemsRequest();
            request.Add(versionKey);

            GetVersionedFlowItemsResults results = _FlowCatalog.GetVersionedFlowItems(request);

            if (results.GetResult(versionKey).Status == ConfigStatus.Success)
                return true;
            else
                return false;
        }

        public bool DoesFlowItemExistWithName(FlowItemCategory category, string name)
        {

            lock (_FlowItemDict)
            {
                // Indexes the category without checking for it, so the category must be present
                // (after Load), or KeyNotFoundException is thrown. Deleted items are ignored.
                foreach (KeyValuePair<string, FlowItem> kvp in _FlowItemDict[category])
                {
                    if (!kvp.Value.IsDeleted && string.Compare(kvp.Value.DisplayName, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Retrieves all flowitems that haven't been deleted, regardless if they have been published or checked in.
        /// </summary>
        public ReadOnlyCollection<FlowItem> GetAllFlowItemsByCategory(FlowItemCategory category)
        {
            lock (_FlowItemDict)
            {
                // Fills a new collection so the caller gets a snapshot that later index updates do
                // not change; a missing category yields an empty one.
                Collection<FlowItem> items = new Collection<FlowItem>();
                if (_FlowItemDict.ContainsKey(category))
                {
                    foreach (FlowItem item in _FlowItemDict[category].Values)
                    {
                        if (!item.IsDeleted)
                        {
                            items.Add(item);
                        }
                    }
                    return new ReadOnlyCollection<FlowItem>(items);
                }
            }
            return new ReadOnlyCollection<FlowItem>(new Collection<FlowItem>());
        }

        /// <summary>
        /// Retrieves flowitems that haven't been deleted and have either been published or checked in.
        /// </summary>
        public ReadOnlyCollection<FlowItem> GetPublicallyVisibleFlowItemsByCategory(FlowItemCategory category)
        {
            lock (_FlowItemDict)
            {
                Collection<FlowItem> items = new Collection<FlowItem>();
                if (_FlowItemDict.ContainsKey(category))
                {
                    foreach (FlowItem item in _FlowItemDict[category].Values)
                    {
                        // An item counts as visible when either version string differs from
                        // string.Empty; for example, "" checked in and "" published excludes the
                        // item.
                        if (item.CheckedInVersion != string.Empty ||
                            item.PublishedVersion != string.Empty)
                            if (!item.IsDeleted)
                            {
                                items.Add(item);
                            }
                    }
                    return new ReadOnlyCollection<FlowItem>(items);
                }
            }
            return new ReadOnlyCollection<FlowItem>(new Collection<FlowItem>());
        }

        void OnFlowItemChanged(object sender, WatchedObjectEventArgs<FlowItem, FlowItemProperty> args)
        {
            // Applies removals, then additions, then changes, taking the lock once per item. A
            // failed removal is only traced, not thrown.
            foreach (FlowItem removedItem in args.Removed)
            {
                lock (_FlowItemDict)
                {
                    if (_FlowItemDict.ContainsKey(removedItem.Category))
                    {
                        bool result = _FlowItemDict[removedItem.Category].Remove(removedItem.Id);
                        if (!result)
                        {
                            TraceTopics.Workspace.error("Couldn't remove flow item {}", removedItem.ToString());
                        }
                        else
                        {
                            TraceTopics.Workspace.note("Removed flow item from cache {}", removedItem.ToString());
                        }
                    }
                    else
                    {
                        TraceTopics.Workspace.error("Couldn't remove flow item because the category {} doesn't exist in our cache.", removedItem.Category);
                    }
                }
            }

            foreach (FlowItem addedItem in args.Added)
            {
                lock(_FlowItemDict)
                {
                    if (!_FlowItemDict.ContainsKey(addedItem.Category))
                    {
                        _FlowItemDict.Add(addedItem.Category, new Dictionary<string, FlowItem>());
                    }
                    // Add throws if the id is already cached in that category.
                    _FlowItemDict[addedItem.Category].Add(addedItem.Id, addedItem);
                }
                TraceTopics.Workspace.note("Added flow item {}", addedItem.ToString());
            }
            
            foreach (FlowItem changedItem in args.Changed)
            {
                lock (_FlowItemDict)
                {
                    if (!_FlowItemDict.ContainsKey(changedItem.Category))
                    {
                        TraceTopics.Workspace.warning("Adding category {} because it doesn't exist in our cache, but it should have already existed.", changedItem.Category);
                        _FlowItemDict.Add(changedItem.Category, new Dictionary<string, FlowItem>());
                    }
                    // A change for an unknown id is inserted instead, and a warning is traced.
                    if (_FlowItemDict[changedItem.Category].ContainsKey(changedItem.Id))
                    {
                        _FlowItemDict[changedItem.Category][changedItem.Id] = changedItem;
                        TraceTopics.Workspace.note("Changed flow item {}", changedItem.ToString());
                    }
                    else
                    {
                        _FlowItemDict[changedItem.Category].Add(changedItem.Id, changedItem);
                        TraceTopics.Workspace.warning("Added flow item {}, but it should have already existed because this is a change notification.", changedItem.ToString());
                    }
                }
            }
            if (FlowItemChanged != null)
                FlowItemChanged(sender, args);
        }
    }
}
