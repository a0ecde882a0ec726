/*
 * Tracks a short most-recently-used list of process Ids on top of an AvailableProcessesDictionary,
 * and turns the definitions behind those Ids into an ordered, read-only view. The list stores only
 * Id strings, with index 0 the most recent. It subscribes to the dictionary's ListChanged, so
 * clears and removals there also drop Ids here. Methods that also consult the dictionary take the
 * dictionary's SyncLock first and the list lock second. This list raises its own ListChanged,
 * outside the locks, whenever the visible list may have changed.
 */
namespace PELMEDEX.ThinClient.ProcessAutomation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using PELMEDEX.IceLib.ProcessAutomation;

    public class AvailableProcessesMruList
    {
        #region Public constants

        public const string CLASS_NAME = "PELMEDEX.ThinClient.ProcessAutomation.AvailableProcessesMruList";
        /// <summary>
        /// Upper bound accepted by MaxItems; DEFAULT_MAX_ITEMS is the starting size.
        /// </summary>
        public const int ABSOLUTE_MAX_ITEMS = 25;
        public const int DEFAULT_MAX_ITEMS = 5;

        #endregion

        #region Private fields

        private int _maxItems;
        /// <summary>
        /// Ids ordered from most to least recently used; this list instance also serves as the lock
        /// for the list.
        /// </summary>
        private List<string> _mruGuids;
        private AvailableProcessesDictionary _processesDictionary;

        #endregion

        #region Public events

        public event EventHandler ListChanged;

        #endregion

        #region Internal constructors

        internal AvailableProcessesMruList(AvailableProcessesDictionary processesDictionary)
        {
            Exception exception;
            if (!ValidationHelper.IsNotNull(_processesDictionary = processesDictionary, CLASS_NAME, "AvailableProcessesMruList", "processesDictionary", out exception))
            {
                throw exception;
            }

            _maxItems = DEFAULT_MAX_ITEMS;
            _mruGuids = new List<string>();
            _processesDictionary = processesDictionary;

            _processesDictionary.ListChanged += new EventHandler<AvailableProcessEventArgs>(ProcessesDictionary_ListChanged);
        }

        #endregion

        #region Public properties

        public int MaxItems
        {
            get
            {
                return _maxItems;
            }

            // Values outside 1 to ABSOLUTE_MAX_ITEMS throw, and setting the current value does
            // nothing. Lowering the limit trims the oldest Ids at once, and ListChanged is raised
            // even when nothing had to be trimmed.
            set
            {
                Exception exception;
                if (!ValidationHelper.IsInRange(value, 1, ABSOLUTE_MAX_ITEMS, CLASS_NAME, "MaxItems", "value", out exception))
                {
                    throw exception;
                }

                if (value == _maxItems)
                {
                    return;
                }

                _maxItems = value;
                ApplyMaxItems();
                OnListChanged();
            }
        }

        #endregion

        #region Public methods

        public bool ClearProcesses()
        {
            bool needToRaiseEvent;
            lock (_mruGuids)
            {
                needToRaiseEvent = _mruGuids.Count > 0;
                if (needToRaiseEvent)
                {
                    _mruGuids.Clear();
                }
            }

            if (needToRaiseEvent)
            {
                OnListChanged();
            }

            return needToRaiseEvent;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Moves an Id to the front and returns its definition. If the dictionary no longer has the
        /// Id, the Id is dropped from this list and false is returned with availableProcess null.
        /// With MaxItems 5 and list a,b,c,d,e, bringing f gives f,a,b,c,d; bringing c gives
        /// c,a,b,d,e; bringing a changes nothing and raises no event.
        /// </summary>
        internal bool BringProcessToTop(string id, out ProcessDefinition availableProcess)
        {
            Exception exception;
            if (!ValidationHelper.IsNotNull(id, CLASS_NAME, "BringToTop", "id", out exception))
            {
                throw exception;
            }

            bool needToRaiseEvent;

            // Holding the dictionary lock keeps the Id from being removed between the lookup and
            // the reorder.
            lock (_processesDictionary.SyncLock)
            {
                if (!_processesDictionary.TryGetValue(id, out availableProcess))
                {
                    RemoveProcess(id);
                    return false;
                }

                lock (_mruGuids)
                {
                    int index = _mruGuids.IndexOf(id);
                    // IndexOf returns -1 for an absent Id, so only an Id already at index 0 needs
                    // no change.
                    needToRaiseEvent = index != 0;

                    if (needToRaiseEvent)
                    {
                        if (index > 0)
                        {
                            _mruGuids.Remove(id);
                        }

                        _mruGuids.Insert(0, id);
                        ApplyMaxItems();
                    }
                }
            }

            if (needToRaiseEvent)
            {
                OnListChanged();
            }

            return true;
        }

        /// <summary>
        /// Removes Ids from the end, the least recent ones, until Count is at most MaxItems. For
        /// example, 7 Ids with MaxItems 5 lose indices 6 and 5. Callers may already hold the list
        /// lock, since the lock is reentrant.
        /// </summary>
        private void ApplyMaxItems()
        {
            lock (_mruGuids)
            {
                for (int i = (_mruGuids.Count - 1); i >= _maxItems; i--)
                {
                    _mruGuids.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns false when the Id is not in the list, and raises no ListChanged in that case.
        /// </summary>
        public bool RemoveProcess(string id)
        {
            int index;
            bool needToRaiseEvent;

            lock (_mruGuids)
            {
                index = _mruGuids.IndexOf(id);
                needToRaiseEvent = index >= 0;
                if (needToRaiseEvent)
                {
                    _mruGuids.Remove(id);
                }
            }

            if (needToRaiseEvent)
            {
                OnListChanged();
            }

            return needToRaiseEvent;
        }

        #endregion

        #region Private event handler methods

        /// <summary>
        /// Keeps this list consistent with the dictionary. Added needs no action here. Replaced
        /// keeps the Id, but the definition shown for it is new, so ListChanged is raised only if
        /// that Id is listed. Exceptions thrown while handling are caught here and do not reach the
        /// dictionary.
        /// </summary>
        private void ProcessesDictionary_ListChanged(object sender, AvailableProcessEventArgs e)
        {
            try
            {
                bool needToRaiseEvent;

                switch (e.EventType)
                {
                    case AvailableProcessEventArgs.EventTypeEnum.Cleared:
                        ClearProcesses();
                        break;

                    case AvailableProcessEventArgs.EventTypeEnum.Removed:
                        RemoveProcess(e.Process.Id);
                        break;

                    case AvailableProcessEventArgs.EventTypeEnum.Replaced:
                        needToRaiseEvent = false;

                        lock (_mruGuids)
                        {
                            needToRaiseEvent = _mruGuids.Contains(e.Process.Id);
                        }

                        if (needToRaiseEvent)
                        {
                            OnListChanged();
                        }

                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Returns the number of processes in the list.
        /// </summary>
        public int Count
        {
            get
            {
                int count;

                lock (_mruGuids)
                {
                    count = _mruGuids.Count;
                }

                return count;
            }
        }

        /// <summary>
        /// Builds the definitions in MRU order from a snapshot taken under both locks, or returns
        /// null when the list is empty. Each Id is resolved through the dictionary indexer, which
        /// throws ArgumentOutOfRangeException for an Id the dictionary lacks.
        /// </summary>
        public ReadOnlyCollection<ProcessDefinition> Processes
        {
            get
            {
                ProcessDefinition[] processes = null;

                lock (_processesDictionary.SyncLock)
                {
                    lock (_mruGuids)
                    {
                        int count = _mruGuids.Count;
                        if (count > 0)
                        {
                            processes = new ProcessDefinition[count];

                            int i = 0;
                            foreach (string guid in _mruGuids)
                            {
                                processes[i++] = _processesDictionary[guid];
                            }
                        }
                    }
                }

                if (processes != null)
                {
                    return new ReadOnlyCollection<ProcessDefinition>(processes);
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion

        #region Private event raiser methods

        /// <summary>
        /// Handler exceptions are traced and not passed on to the caller.
        /// </summary>
        private void OnListChanged()
        {
            if (ListChanged == null)
            {
                return;
            }

            try
            {
                ListChanged(this, new EventArgs());
            }
            catch (Exception ex)
            {
                TraceTopics.ProcessAutomation.exception(ex);
            }
        }

        #endregion
    }
}
