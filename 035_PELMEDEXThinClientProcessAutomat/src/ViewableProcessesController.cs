/*
 * Mirrors the server's list of viewable process definitions for one session into an
 * AvailableProcessesDictionary. StartWatching clears the dictionary, creates a
 * ProcessDefinitionList, routes its list and item change events into one handler, and starts an
 * asynchronous watch whose callback loads the initial definitions. Later change notifications
 * remove, add and update entries. StopWatching unhooks the events, stops the watch and clears the
 * dictionary, and subscribers of ViewableProcesses see each step as ListChanged events.
 */
namespace PELMEDEX.ThinClient.ProcessAutomation
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using PELMEDEX.IceLib.ProcessAutomation;
    using PELMEDEX.IceLib.Connection;

    public class ViewableProcessesController
    {
        private readonly Session _session;
        private readonly AvailableProcessesDictionary _viewableProcessesDictionary;
        private ProcessDefinitionList _processDefinitionList;

        #region Constructor

        internal ViewableProcessesController(Session session)
        {
            _session = session;
            _viewableProcessesDictionary = new AvailableProcessesDictionary();
        }

        #endregion

        #region Public properties

        public AvailableProcessesDictionary ViewableProcesses
        {
            get
            {
                return _viewableProcessesDictionary;
            }
        }

        #endregion

        #region Starting & stopping sessions

        internal void StartWatching()
        {
            using (TraceTopics.ProcessAutomation.scope())
            {
                // Clearing first means the dictionary holds nothing from an earlier watch while
                // the new one starts; it raises Cleared only if entries existed.
                _viewableProcessesDictionary.ClearProcesses();

                var manager = ProcessManager.GetInstance(_session);
                _processDefinitionList = new ProcessDefinitionList(manager);
                // Both events share one handler, which applies the removed, added and updated sets
                // from the event arguments.
                _processDefinitionList.ProcessDefinitionsListChanged +=
                    ProcessDefinitionsChanged;
                _processDefinitionList.ProcessDefinitionChanged +=
                    ProcessDefinitionsChanged;
                _processDefinitionList.StartWatchingAsync(
                    StartWatching_Callback, null);
            }
        }

        /// <summary>
        /// Removals run before additions and updates. Updates go through the same path as
        /// additions, so an updated definition whose Id is not yet in the dictionary is added
        /// rather than ignored.
        /// </summary>
        public void ProcessDefinitionsChanged(object sender,
            ProcessDefinitionListEventArgs e)
        {
            using (TraceTopics.ProcessAutomation.scope())
            {
                RemoveFromViewableProcessList(e.Removed);
                AddToViewableProcessList(e.Added);
                AddToViewableProcessList(e.Updated);
            }
        }

        /// <summary>
        /// Decides for each definition: an Id already present is replaced, raising Replaced with
        /// the old definition, and any other Id is added.
        /// </summary>
        private void AddToViewableProcessList(
            IEnumerable<ProcessDefinition> definitons)
        {
            foreach (var definition in definitons)
            {
                ProcessDefinition process;
                if (_viewableProcessesDictionary.TryGetValue(
                    definition.Id, out process) && process != null)
                {
                    TraceTopics.ProcessAutomation.verbose(
                        "Updating process {}-{} in viewable processes"
                        , definition.Id, definition.Name);
                    _viewableProcessesDictionary.ReplaceProcess(definition);
                }
                else
                {
                    TraceTopics.ProcessAutomation.verbose(
                        "Adding process {}-{} to viewable processes"
                        , definition.Id, definition.Name);
                    _viewableProcessesDictionary.AddProcess(definition);
                }
            }
        }

        /// <summary>
        /// Definitions whose Id is not present are skipped. The stored instance, not the incoming
        /// one, is passed to RemoveProcess, so the Removed event carries what was actually listed.
        /// </summary>
        private void RemoveFromViewableProcessList(
            IEnumerable<ProcessDefinition> definitons)
        {
            foreach (var definition in definitons)
            {
                ProcessDefinition process;
                if (_viewableProcessesDictionary.TryGetValue(
                    definition.Id, out process) && process != null)
                {
                    TraceTopics.ProcessAutomation.verbose(
                        "Removing process {}-{} from viewable processes"
                        , process.Id, process.Name);
                    _viewableProcessesDictionary.RemoveProcess(process);
                }
            }
        }

        /// <summary>
        /// On cancellation or error the dictionary stays empty and the cause is traced. On success
        /// every definition the list already knows is loaded, and an Id that a change event added
        /// in the meantime is replaced instead of duplicated.
        /// </summary>
        private void StartWatching_Callback(object sender,
            AsyncCompletedEventArgs e)
        {
            using (TraceTopics.ProcessAutomation.scope())
            {
                if (e.Cancelled)
                {
                    TraceTopics.ProcessAutomation.status(
                        "The command was canceled.");
                    return;
                }
                if (e.Error != null)
                {
                    TraceTopics.ProcessAutomation.exception(e.Error,
                        "An exception occurred while starting a watch" +
                        " on the list of launchable processes.");
                    return;
                }

                TraceTopics.ProcessAutomation.status(
                    "Adding {} processes to viewable process list after start watch",
                    _processDefinitionList.ProcessDefinitions.Count);
                AddToViewableProcessList(
                    _processDefinitionList.ProcessDefinitions);
            }
        }

        internal void StopWatching()
        {
            using (TraceTopics.ProcessAutomation.scope())
            {
                // The watch is stopped only if a list exists and reports that it is watching, but
                // the dictionary is cleared either way.
                if (_processDefinitionList != null && _processDefinitionList.IsWatching)
                {
                    _processDefinitionList.ProcessDefinitionsListChanged -=
                        ProcessDefinitionsChanged;
                    _processDefinitionList.ProcessDefinitionChanged -=
                        ProcessDefinitionsChanged;
                    _processDefinitionList.StopWatchingAsync(
                        StopWatching_Callback, null);
                }

                TraceTopics.ProcessAutomation.status(
                    "Clearing viewable process list after stop watch");
                // Cleared right away without waiting for the asynchronous stop. The callback
                // clears again, which raises no second event when the dictionary is already empty.
                _viewableProcessesDictionary.ClearProcesses();
            }
        }

        private void StopWatching_Callback(object sender,
            AsyncCompletedEventArgs e)
        {
            using (TraceTopics.ProcessAutomation.scope())
            {
                // On error the exception is traced and the second clear is skipped.
                if (e.Error != null)
                {
                    TraceTopics.ProcessAutomation.exception(e.Error);
                    return;
                }

                TraceTopics.ProcessAutomation.status(
                    "Clearing viewable process list after stop watch");
                _viewableProcessesDictionary.ClearProcesses();
            }
        }
        #endregion
    }
}
