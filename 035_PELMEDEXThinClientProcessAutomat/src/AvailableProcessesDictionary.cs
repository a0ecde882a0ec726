/*
 * Keeps a map from process definition Id to definition that can be shared between threads, and
 * reports each actual change to subscribers. Every read and write of the map takes _syncLock,
 * while ListChanged is raised only after that lock is released, so handlers run without holding
 * it. The mutating methods return true only when they changed the map, and raise an event only in
 * that case. Duplicate adds, replacing or removing an absent Id, and clearing an empty map are
 * no-ops that return false. SyncLock is exposed so a caller can hold it across several calls;
 * because C# lock is reentrant on the same thread, the lock these methods take then succeeds.
 */
namespace PELMEDEX.ThinClient.ProcessAutomation
{
    using System;
    using System.Collections.Generic;
    using PELMEDEX.IceLib.ProcessAutomation;

    public class AvailableProcessesDictionary
    {
        #region Public constants

        public const string CLASS_NAME = "PELMEDEX.ThinClient.ProcessAutomation.AvailableProcessesDictionary";

        #endregion

        #region Internal constructors

        /// <summary>
        /// Internal, so only code in this assembly creates the map, and it starts empty.
        /// </summary>
        internal AvailableProcessesDictionary()
        {
            _syncLock = new object();
            _processesDictionary = new Dictionary<string, ProcessDefinition>();
        }

        #endregion

        #region Internal indexers

        /// <summary>
        /// Unlike TryGetValue, a missing Id is an error here: it is traced and reported as
        /// ArgumentOutOfRangeException naming the Id. A null Id fails earlier, inside TryGetValue's
        /// validation.
        /// </summary>
        internal ProcessDefinition this[string id]
        {
            get
            {
                using (TraceTopics.ProcessAutomation.scope("AvailableProcessesDictionary.[] operator"))
                {
                    ProcessDefinition availableProcess;
                    if (!TryGetValue(id, out availableProcess))
                    {
                        TraceTopics.ProcessAutomation.error("WorkflowDefinitionId {} was not found.", id);
                        string message = String.Format("{0}.[]: The specified WorkflowDefinitionId '{1}' was not found.",
                            CLASS_NAME, id);
                        throw new ArgumentOutOfRangeException("id", message);
                    }
                    return availableProcess;
                }
            }
        }

        #endregion

        #region Public locks

        /// <summary>
        /// Lets other code hold the same lock the map uses, for example to look up an Id and then
        /// act on the result as one step.
        /// </summary>
        public object SyncLock
        {
            get
            {
                return _syncLock;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The count is read inside the lock, so it reflects one consistent state, though it can
        /// change as soon as the lock is released.
        /// </summary>
        public int Count
        {
            get
            {
                using (TraceTopics.ProcessAutomation.scope("AvailableProcessesDictionary.Count getter"))
                {
                    lock (_syncLock)
                    {
                        TraceTopics.ProcessAutomation.status("There are currently {} items in the list of available processes.",
                            _processesDictionary.Count);
                        return _processesDictionary.Count;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a snapshot array copied under the lock, so later changes to the map do not
        /// affect it. An empty map yields null rather than an empty array, and the order follows
        /// the dictionary's value enumeration.
        /// </summary>
        public ProcessDefinition[] Processes
        {
            get
            {
                using (TraceTopics.ProcessAutomation.scope("AvailableProcessesDictionary.Processes getter"))
                {
                    ProcessDefinition[] processes = null;

                    lock (_syncLock)
                    {
                        if (_processesDictionary.Count > 0)
                        {
                            TraceTopics.ProcessAutomation.status("Copying {} processes into an array.", _processesDictionary.Count);

                            processes = new ProcessDefinition[_processesDictionary.Count];
                            _processesDictionary.Values.CopyTo(processes, 0);
                        }
                    }

                    return processes;
                }
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// A null Id throws; otherwise the lookup runs under the lock, and availableProcess is null
        /// when the Id is absent.
        /// </summary>
        internal bool TryGetValue(string id, out ProcessDefinition availableProcess)
        {
            using (TraceTopics.ProcessAutomation.scope("AvailableProcessesDictionary.TryGetValue()"))
            {
                Exception exception;
                if (!ValidationHelper.IsNotNull(id, CLASS_NAME, "TryGetValue", "id", out exception))
                {
                    TraceTopics.ProcessAutomation.error("The 'id' parameter is null.");
                    throw exception;
                }

                bool returnThis;
                lock (_syncLock)
                {
                    // Guarded so the lookup never runs while Add, Replace, Remove or Clear is
                    // changing the map.
                    returnThis = _processesDictionary.TryGetValue(id, out availableProcess);
                }

                TraceTopics.ProcessAutomation.note("Returning {}.", returnThis);
                return returnThis;
            }
        }

        internal bool ClearProcesses()
        {
            using (TraceTopics.ProcessAutomation.scope("AvailableProcessesDictionary.ClearProcesses()"))
            {
                bool needToRaiseEvent;
                lock (_syncLock)
                {
                    // Recorded inside the lock so that the decision to raise the event matches the
                    // state that was actually cleared.
                    needToRaiseEvent = _processesDictionary.Count > 0;

                    if (needToRaiseEvent)
                    {
                        TraceTopics.ProcessAutomation.note("Clearing existing list of available processes.");

                        _processesDictionary.Clear();
                    }
                }

                // Raised after leaving the lock; an empty map produces neither a change nor a
                // Cleared event.
                if (needToRaiseEvent)
                {
                    OnListChanged(AvailableProcessEventArgs.Cleared());
                }

                TraceTopics.ProcessAutomation.note("Returning {}.", needToRaiseEvent);
                return needToRaiseEvent;
            }
        }

        /// <summary>
        /// Adds a new client-side process.
        /// </summary>
        /// <param name="process"></param>
        internal bool AddProcess(ProcessDefinition process)
        {
            using (TraceTopics.ProcessAutomation.scope("AvailableProcessesDictionary.AddProcess()"))
            {
                Exception exception;
                // A null definition throws before any locking, so nothing changes and no event is
                // raised.
                if (!ValidationHelper.IsNotNull(process, CLASS_NAME, "AddProcess", "process", out exception))
                {
                    TraceTopics.ProcessAutomation.error("The 'process' parameter is null.");
                    throw exception;
                }

                bool needToAdd;
                lock (_syncLock)
                {
                    // An existing entry with the same Id is left untouched: AddProcess does not
                    // overwrite, and it returns false without an event. ReplaceProcess is the way
                    // to swap a definition.
                    needToAdd = !_processesDictionary.ContainsKey(process.Id);

                    if (needToAdd)
                    {
                        TraceTopics.ProcessAutomation.note("Adding process with Id {} to the list of available processes.", process.Id);
                        _processesDictionary.Add(process.Id, process);
                    }
                }

                if (needToAdd)
                {
                    OnListChanged(AvailableProcessEventArgs.Added(process));
                }

                TraceTopics.ProcessAutomation.note("Returning {}.", needToAdd);
                return needToAdd;
            }
        }

        /// <summary>
        /// Replaces an existing client-side process.
        /// </summary>
        /// <param name="process"></param>
        internal bool ReplaceProcess(ProcessDefinition process)
        {
            using (TraceTopics.ProcessAutomation.scope("AvailableProcessesDictionary.ReplaceProcess()"))
            {
                Exception exception;
                if (!ValidationHelper.IsNotNull(process, CLASS_NAME, "ReplaceProcess", "process", out exception))
                {
                    TraceTopics.ProcessAutomation.error("The 'process' parameter is null.");
                    throw exception;
                }

                bool needToReplace;
                ProcessDefinition existingProcess;
                lock (_syncLock)
                {
                    // TryGetValue both decides whether to replace and captures the old definition,
                    // so the Replaced event can carry both the new and the old one; an absent Id
                    // is not added.
                    needToReplace = _processesDictionary.TryGetValue(process.Id, out existingProcess);

                    if (needToReplace)
                    {
                        TraceTopics.ProcessAutomation.note("Replacing process with Id {} in the list of available processes.", process.Id);
                        // The indexer assignment overwrites the entry for the existing key, where
                        // Add would throw because the key already exists.
                        _processesDictionary[process.Id] = process;
                    }
                }

                if (needToReplace)
                {
                    OnListChanged(AvailableProcessEventArgs.Replaced(process, existingProcess));
                }

                TraceTopics.ProcessAutomation.note("Returning {}.", needToReplace);
                return needToReplace;
            }
        }

        /// <summary>
        /// Removes an existing client-side process.
        /// </summary>
        /// <param name="process"></param>
        internal bool RemoveProcess(ProcessDefinition process)
        {
            using (TraceTopics.ProcessAutomation.scope("AvailableProcessesDictionary.RemoveProcess()"))
            {
                Exception exception;
                if (!ValidationHelper.IsNotNull(process, CLASS_NAME, "RemoveProcess", "process", out exception))
                {
                    TraceTopics.ProcessAutomation.error("The 'process' parameter is null.");
                    throw exception;
                }

                bool needToRemove;
                lock (_syncLock)
                {
                    // Only the Id is used to find the entry, so the argument need not be the same
                    // instance that was stored.
                    needToRemove = _processesDictionary.ContainsKey(process.Id);

                    if (needToRemove)
                    {
                        TraceTopics.ProcessAutomation.note("Removing process with Id {} from the list of available processes.", process.Id);
                        _processesDictionary.Remove(process.Id);
                    }
                }

                if (needToRemove)
                {
                    // The event carries the definition passed in, which is not necessarily the
                    // stored instance that was removed.
                    OnListChanged(AvailableProcessEventArgs.Removed(process));
                }

                TraceTopics.ProcessAutomation.note("Returning {}.", needToRemove);
                return needToRemove;
            }
        }

        #endregion

        #region Public events

        public event EventHandler<AvailableProcessEventArgs> ListChanged;

        #endregion

        #region Private event raiser methods

        /// <summary>
        /// Called from every mutating method after its lock has been released.
        /// </summary>
        private void OnListChanged(AvailableProcessEventArgs e)
        {
            using (TraceTopics.ProcessAutomation.scope("AvailableProcessesDictionary.OnListChanged()"))
            {
                Exception exception;
                if (!ValidationHelper.IsNotNull(e, CLASS_NAME, "OnListChanged", "e", out exception))
                {
                    TraceTopics.ProcessAutomation.error("The 'e' parameter is null.");
                    throw exception;
                }

                // With no subscribers the event field is null, and invoking it would throw
                // NullReferenceException.
                if (ListChanged == null)
                {
                    TraceTopics.ProcessAutomation.note("There are no watchers for the ListChanged event.");
                    return;
                }

                // A handler's exception is traced and not rethrown, so the mutating method still
                // returns its result; the change it reports has already been made to the map.
                try
                {
                    using (TraceTopics.ProcessAutomation.scope("Calling ListChanged handlers."))
                    {
                        ListChanged(this, e);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.ProcessAutomation.exception(ex, "An error occurred while caling the ListChanged handlers.");
                }
            }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// We always lock this structure before making changes to  the list or stuff in the list.
        /// </summary>
        private object _syncLock;

        /// <summary>
        /// The key is the ProcessDefinition's Id.
        /// 
        /// Note that we have a thread lock accessing this class.
        /// </summary>
        private Dictionary<string, ProcessDefinition> _processesDictionary;

        #endregion
    }
}
