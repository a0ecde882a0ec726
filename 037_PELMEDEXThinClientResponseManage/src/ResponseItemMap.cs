/*
 * Keeps one process-wide dictionary of response items, keyed by the string from ComputeItemHash,
 * so callers can look an item up by that key through the indexer. The constructor subscribes to
 * the response manager's added, changed and deleted events and to the session's connection state.
 * When the session comes up, it starts watching and loads the user document, the server documents
 * and the interaction lists into the dictionary. When the session goes down, it stops watching.
 * Added and deleted notifications, and the LocalResponseItemAdded and LocalResponseItemRemoved
 * calls, insert or remove entries. Changed notifications leave the dictionary alone and only raise
 * ResponseItemChanged with the affected items. Handler exceptions are traced and swallowed, and
 * Dispose undoes the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.People.ResponseManagement;

namespace PELMEDEX.ThinClient.ResponseManagement
{
    public class ResponseItemMap : IDisposable
    {
        #region Singleton

        /// <summary>
        /// The instance is created on the first read of this property, when the nested class is
        /// initialised; the runtime runs that initialiser once per process.
        /// </summary>
        public static ResponseItemMap Instance
        {
            get { return NestedSingleton.instance; }
        }

        private static class NestedSingleton
        {
            /// <summary>
            /// The empty static constructor keeps the nested type from being initialised earlier
            /// than its first use, so the map is not built before Instance is read.
            /// </summary>
            static NestedSingleton()
            {
            }

            internal static readonly ResponseItemMap instance = new ResponseItemMap();
        }

        /// <summary>
        /// The order matters. The event handlers are attached in Setup before any load, so
        /// notifications raised during or after the first fetch reach the map. The connection
        /// handler is attached before the Up check, so a later transition is not missed.
        /// </summary>
        private ResponseItemMap()
        {
            _peopleManager = PeopleManager.GetInstance(Desktop.ConnManager.IceLibSession);
            _responseManager = new ResponseManager(_peopleManager);
            // The comparer ignores case, so a lower-case GUID string finds the upper-case key that
            // GuidToString produces; for example, "ab12..." matches "AB12...".
            _responseItemMap = new Dictionary<string, ResponseItem>(StringComparer.OrdinalIgnoreCase);
            Setup();

            Desktop.ConnManager.IceLibSession.ConnectionStateChanged += OnConnectionStateChanged;

            // If the session is already up, no Up transition will arrive to trigger the first
            // load, so watching is started and the first load is done here.
            if (Desktop.ConnManager.Up)
            {
                // it may already be up,
                if (!_responseManager.IsWatching())
                {
                    _responseManager.StartWatching();
                }
                GetResponses();
            }
        }

        #endregion

        /// <summary>
        /// Raised with the list of items whose content changed. An exception in one handler stops
        /// the later handlers of the same delegate, because it is caught around the whole
        /// invocation.
        /// </summary>
        public event EventHandler<ResponseItemChangedEventArgs> ResponseItemChanged;

        #region OnResponseItemChanged

        private void OnResponseItemChanged(ResponseItemChangedEventArgs e)
        {
            using (TraceTopics.ResponseManagement.scope("ResponseItemMap.OnResponseItemChanged"))
            {
                try
                {
                    if (ResponseItemChanged != null)
                    {
                        ResponseItemChanged(this, e);
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.ResponseManagement.exception(exc, "Exception caught in ResponseItemMap.OnResponseItemChanged");
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns null when no entry has this key. A null key makes the dictionary throw, since
        /// the lookup is not guarded.
        /// </summary>
        public ResponseItem this[string hash]
        {
            get { return FindResponseItemByHash(hash); }
        }

        /// <summary>
        /// Only raises ResponseItemChanged for this one item; the dictionary is not updated, and a
        /// null item is ignored.
        /// </summary>
        public void LocalResponseItemChanged(ResponseItem item)
        {
            using (TraceTopics.ResponseManagement.scope("ResponseItemMap.LocalResponseItemChanged"))
            {
                SingleItemChanged(item);
            }
        }

        /// <summary>
        /// Inserts the item under its hash unless that key already exists; an existing entry is
        /// kept, not replaced.
        /// </summary>
        public void LocalResponseItemAdded(ResponseItem item)
        {
            using (TraceTopics.ResponseManagement.scope("ResponseItemMap.LocalResponseItemAdded"))
            {
                SingleItemAdded(item);
            }
        }

        /// <summary>
        /// Removes the entry whose key equals the item's hash; nothing happens for a null item or
        /// an unknown key.
        /// </summary>
        public void LocalResponseItemRemoved(ResponseItem item)
        {
            using (TraceTopics.ResponseManagement.scope("ResponseItemMap.LocalResponseItemRemoved"))
            {
                SingleItemRemoved(item);
            }
        }

        #region OnConnectionStateChanged

        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            using (TraceTopics.ResponseManagement.scope("ResponseItemMap.OnConnectionStateChanged"))
            {
                try
                {
                    // The switch reads the session's current state rather than the event
                    // arguments. Any state other than Up or Down is ignored.
                    switch (Desktop.ConnManager.IceLibSession.ConnectionState)
                    {
                        case IceLib.Connection.ConnectionState.Up:
                            if (!_responseManager.IsWatching())
                            {
                                _responseManager.StartWatching();
                            }
                            // This runs on every Up. Because adding skips existing keys and
                            // nothing is cleared on Down, entries kept from before a reconnect win
                            // over the freshly loaded items with the same key.
                            GetResponses();
                            break;

                        case IceLib.Connection.ConnectionState.Down:
                            if (_responseManager.IsWatching())
                            {
                                _responseManager.StopWatching();
                            }
                            break;
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.ResponseManagement.exception(exc, "Exception caught in ResponseItemMap.OnConnectionStateChanged");
                }
            }
        }

        #endregion

        #region GetResponses

        private void GetResponses()
        {
            using (TraceTopics.ResponseManagement.scope("ResponseItemMap.GetResponses"))
            {
                try
                {
                    // The fetch runs before CreateMap reads the manager's documents and lists; if
                    // the fetch throws, the map is not built and the error is only traced.
                    _responseManager.GetAvailableResponses();
                    CreateMap();
                }
                catch (Exception exc)
                {
                    TraceTopics.ResponseManagement.exception(exc, "Error retrieving responses and creating map");
                }
            }
        }

        #endregion

        /// <summary>
        /// Called once from the constructor. Teardown must detach exactly these three handlers.
        /// </summary>
        private void Setup()
        {
            if (_responseManager != null)
            {
                _responseManager.ResponseAdded += OnResponseAdded;
                _responseManager.ResponseChanged += OnResponseChanged;
                _responseManager.ResponseDeleted += OnResponseDeleted;
            }
        }

        /// <summary>
        /// Runs from Dispose before the manager reference is cleared; once the field is null, both
        /// Setup and Teardown do nothing.
        /// </summary>
        private void Teardown()
        {
            if (_responseManager != null)
            {
                _responseManager.ResponseAdded -= OnResponseAdded;
                _responseManager.ResponseChanged -= OnResponseChanged;
                _responseManager.ResponseDeleted -= OnResponseDeleted;
            }
        }

        #region OnResponseDeleted

        /// <summary>
        /// A single deletion removes one key. The two document cases walk the whole node tree of
        /// the document in the event and remove every item's key. Any other change type is ignored.
        /// </summary>
        private void OnResponseDeleted(object sender, ResponseChangedEventArgs e)
        {
            using (TraceTopics.ResponseManagement.scope("ResponseItemMap.OnResponseDeleted"))
            {
                try
                {
                    string hash;
                    switch (e.ChangedResponseType)
                    {
                        case ChangedResponseType.SingleResponse:
                            // ComputeItemHash gives an empty string for a null item, so a null
                            // item removes only an entry stored under that key, if there is one.
                            hash = ResponseItemUtilities.ComputeItemHash(e.ResponseItem);
                            if (_responseItemMap.ContainsKey(hash))
                            {
                                _responseItemMap.Remove(hash);
                            }
                            break;

                        case ChangedResponseType.AllUserResponses:
                            RemoveResponseNodeItemsFromMap(e.ServerDocument);
                            break;

                        case ChangedResponseType.UserResponses:
                            RemoveResponseNodeItemsFromMap(e.UserDocument);
                            break;
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.ResponseManagement.exception(exc, "Exception caught in ResponseItemMap.OnResponseDeleted");
                }
            }
        }

        #endregion

        #region OnResponseChanged

        private void OnResponseChanged(object sender, ResponseChangedEventArgs e)
        {
            using (TraceTopics.ResponseManagement.scope("ResponseItemMap.OnResponseChanged"))
            {
                try
                {
                    // A fresh list per call, filled only by the document cases. A null document
                    // still raises the event, with zero items.
                    var itemList = new List<ResponseItem>();
                    switch (e.ChangedResponseType)
                    {
                        case ChangedResponseType.SingleResponse:
                            SingleItemChanged(e.ResponseItem);
                            break;

                        case ChangedResponseType.AllUserResponses:
                            OnResponseItemChanged(new ResponseItemChangedEventArgs(FillResponseItemList(e.ServerDocument, itemList)));
                            break;

                        case ChangedResponseType.UserResponses:
                            OnResponseItemChanged(new ResponseItemChangedEventArgs(FillResponseItemList(e.UserDocument, itemList)));
                            break;
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.ResponseManagement.exception(exc, "Exception caught in ResponseItemMap.OnResponseChanged");
                }
            }
        }

        #endregion

        #region FillResponseItemList

        /// <summary>
        /// Flattens the tree depth-first, with a node's own items placed before its children's. For
        /// example, root items [A] and a child with [B] give [A, B]. The caller's list is appended
        /// to and returned.
        /// </summary>
        private List<ResponseItem> FillResponseItemList(ResponseNode node, List<ResponseItem> itemList)
        {
            if (node == null)
            {
                return itemList;
            }

            itemList.AddRange(node.ResponseItems);

            foreach (ResponseNode childNode in node.ResponseNodes)
            {
                FillResponseItemList(childNode, itemList);
            }

            return itemList;
        }

        #endregion

        #region OnResponseAdded

        private void OnResponseAdded(object sender, ResponseChangedEventArgs e)
        {
            using (TraceTopics.ResponseManagement.scope("ResponseItemMap.OnResponseAdded"))
            {
                try
                {
                    switch (e.ChangedResponseType)
                    {
                        case ChangedResponseType.SingleResponse:
                            // When two items share a hash, the first one added stays in the map
                            // and later ones are dropped.
                            var hash = ResponseItemUtilities.ComputeItemHash(e.ResponseItem);
                            if (!_responseItemMap.ContainsKey(hash))
                            {
                                _responseItemMap.Add(hash, e.ResponseItem);
                            }
                            break;

                        case ChangedResponseType.AllUserResponses:
                            AddResponseNodeItemsToMap(e.ServerDocument);
                            break;

                        case ChangedResponseType.UserResponses:
                            AddResponseNodeItemsToMap(e.UserDocument);
                            break;
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.ResponseManagement.exception(exc, "Exception caught in ResponseItemMap.OnResponseAdded");
                }
            }
        }

        #endregion

        #region SingleItemChanged

        /// <summary>
        /// Wraps the single item in a one-element list so it goes out through the same event as
        /// whole-document changes.
        /// </summary>
        private void SingleItemChanged(ResponseItem item)
        {
            if (item == null)
            {
                return;
            }

            var iList = new List<ResponseItem>(1);
            iList.Add(item);
            OnResponseItemChanged(new ResponseItemChangedEventArgs(iList));
        }

        #endregion

        #region SingleItemRemoved

        private void SingleItemRemoved(ResponseItem item)
        {
            if (item == null)
            {
                return;
            }

            var hash = ResponseItemUtilities.ComputeItemHash(item);
            if (_responseItemMap.ContainsKey(hash))
            {
                _responseItemMap.Remove(hash);
            }
        }

        #endregion

        #region SingleItemAdded

        private void SingleItemAdded(ResponseItem item)
        {
            if (item == null)
            {
                return;
            }

            var hash = ResponseItemUtilities.ComputeItemHash(item);
            if (!_responseItemMap.ContainsKey(hash))
            {
                _responseItemMap.Add(hash, item);
            }
        }

        #endregion

        #region CreateMap

        /// <summary>
        /// The sources are added in this order because the first item stored under a key wins: the
        /// user document first, then each server document, then messages, URLs and files. One try
        /// covers all of them, so an exception part-way keeps the earlier sources and skips the
        /// rest.
        /// </summary>
        private void CreateMap()
        {
            using (TraceTopics.ResponseManagement.scope("ResponseItemMap.CreateMap"))
            {
                try
                {
                    TraceTopics.ResponseManagement.verbose("Adding user document to map");
                    AddResponseNodeItemsToMap(_responseManager.UserDocument);

                    foreach (ResponseDocument serverDocument in _responseManager.ServerDocuments)
                    {
                        TraceTopics.ResponseManagement.verbose("Adding server document \"{}\" to map", serverDocument.Name);
                        AddResponseNodeItemsToMap(serverDocument);
                    }

                    TraceTopics.ResponseManagement.verbose("Adding InteractionMessages to map");
                    AddResponseItemsToMap(_responseManager.InteractionMessages);

                    TraceTopics.ResponseManagement.verbose("Adding InteractionUrls to map");
                    AddResponseItemsToMap(_responseManager.InteractionUrls);

                    TraceTopics.ResponseManagement.verbose("Adding InteractionFiles to map");
                    AddResponseItemsToMap(_responseManager.InteractionFiles);
                }
                catch (Exception exc)
                {
                    TraceTopics.ResponseManagement.exception(exc, "Exception caught in ResponseItemMap.CreateMap");
                }
            }
        }

        #endregion

        #region FindResponseItemByHash

        private ResponseItem FindResponseItemByHash(string hash)
        {
            ResponseItem foundItem;
            // On a miss, TryGetValue leaves foundItem at null, and that null is returned.
            _responseItemMap.TryGetValue(hash, out foundItem);
            return foundItem;
        }

        #endregion

        #region AddResponseNodeItemsToMap

        /// <summary>
        /// Recurses through child nodes, adding each node's items before its descendants'. A null
        /// node or a null item collection is skipped.
        /// </summary>
        private void AddResponseNodeItemsToMap(ResponseNode node)
        {
            if (node == null)
            {
                return;
            }

            AddResponseItemsToMap(node.ResponseItems);

            foreach (ResponseNode childNode in node.ResponseNodes)
            {
                AddResponseNodeItemsToMap(childNode);
            }
        }

        #endregion

        #region AddResponseItemsToMap

        private void AddResponseItemsToMap(ReadOnlyCollection<ResponseItem> items)
        {
            if (items == null)
            {
                return;
            }

            // The ContainsKey check keeps Add from throwing on a duplicate key, and keeps the
            // first item seen for each hash.
            foreach (var item in items)
            {
                var hash = ResponseItemUtilities.ComputeItemHash(item);
                if (!_responseItemMap.ContainsKey(hash))
                {
                    _responseItemMap.Add(hash, item);
                }
            }
        }

        #endregion

        #region RemoveResponseNodeItemsFromMap

        /// <summary>
        /// This mirrors AddResponseNodeItemsToMap, removing instead of adding. The removal is by
        /// hash only, so any entry with a matching key goes, whichever item object it holds.
        /// </summary>
        private void RemoveResponseNodeItemsFromMap(ResponseNode node)
        {
            if (node == null)
            {
                return;
            }

            RemoveResponseItemsFromMap(node.ResponseItems);

            foreach (ResponseNode childNode in node.ResponseNodes)
            {
                RemoveResponseNodeItemsFromMap(childNode);
            }
        }

        #endregion

        #region RemoveResponseItemsFromMap

        private void RemoveResponseItemsFromMap(ReadOnlyCollection<ResponseItem> items)
        {
            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                var hash = ResponseItemUtilities.ComputeItemHash(item);
                if (_responseItemMap.ContainsKey(hash))
                {
                    _responseItemMap.Remove(hash);
                }
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Detaches from the session first, then from the manager, then drops both manager
        /// references. The entries already in the dictionary stay, and Instance keeps returning
        /// this same object.
        /// </summary>
        public void Dispose()
        {
            Desktop.ConnManager.IceLibSession.ConnectionStateChanged -= OnConnectionStateChanged;
            Teardown();
            _responseManager = null;
            _peopleManager = null;
        }

        #endregion

        /// <summary>
        /// Maps ComputeItemHash keys to items; it is filled only by the add paths above and emptied
        /// only by the remove paths.
        /// </summary>
        private Dictionary<string, ResponseItem> _responseItemMap;
        private ResponseManager _responseManager;
        private PeopleManager _peopleManager;
    }
}
