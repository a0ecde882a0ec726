/*
 * Keeps a client-side list of the processes this session may launch, and starts instances of them.
 * StartWatching clears the dictionary, subscribes to the process manager's change event and asks
 * the manager to start watching. Each change event then applies removals, updates and additions to
 * the dictionary; the most-recently-used list is built over that same dictionary. StartProcess
 * moves the chosen definition to the top of that list, registers a "starting" form under a new
 * Guid, and requests an instance asynchronously. The completion callback gets the same Guid back
 * as user state and switches that form to its started or failed message.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.ProcessAutomation;
using PELMEDEX.ProcessAutomation.Forms.Runtime;
using PELMEDEX.ProcessAutomation.ProcessMonitor.Module;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
    /// <summary>
    /// Built only from inside this assembly, one per session. Callers read AvailableProcesses and
    /// RecentProcesses and launch through StartProcess.
    /// </summary>
    public class AvailableProcessesController
    {
        private readonly Session _session;
        private readonly AvailableProcessesDictionary _availableProcessesDictionary;
        /// <summary>
        /// Receives the same dictionary instance, so both views see the changes applied by
        /// WorkflowsManager_LaunchableWorkflowsChanged.
        /// </summary>
        private readonly AvailableProcessesMruList _mruProcesses;

        internal AvailableProcessesController(Session session)
        {
            _session = session;
            _availableProcessesDictionary = new AvailableProcessesDictionary();
            _mruProcesses = new AvailableProcessesMruList(_availableProcessesDictionary);
        }

        internal void StartWatching()
        {
            using (var s = TraceTopics.ProcessAutomation.scope("AvailableProcessesController.StartWatching()"))
            {
                // Entries are filled only by the change handler, so a restart begins from an empty
                // list instead of mixing old and new data.
                _availableProcessesDictionary.ClearProcesses();

                var workflowsManager = ProcessManager.GetInstance(_session);
                // The handler is attached before the watch is requested, so no change raised once
                // watching begins is missed.
                workflowsManager.LaunchableProcessesChanged += this.WorkflowsManager_LaunchableWorkflowsChanged;
                workflowsManager.StartWatchingLaunchableProcessesAsync(this.StartWatchingLaunchableWorkflows_Callback, null);
            }
        }

        /// <summary>
        /// Only logs the outcome. If the watch fails to start, the dictionary stays empty and the
        /// user is not told.
        /// </summary>
        private void StartWatchingLaunchableWorkflows_Callback(object sender, AsyncCompletedEventArgs e)
        {
            using (var s = TraceTopics.ProcessAutomation.scope("AvailableProcessesController.StartWatchingLaunchableWorkflows_Callback()"))
            {
                if (e.Cancelled)
                    TraceTopics.ProcessAutomation.status("The command was canceled.");
                else if (e.Error != null)
                    TraceTopics.ProcessAutomation.exception(e.Error, "An exception occurred while starting a watch on the list of launchable processes.");
            }
        }

        /// <summary>
        /// Applies removals, then updates, then additions, and skips any null or empty collection.
        /// An update for an id not yet cached falls back to AddProcess. Example: with {A, B} cached
        /// and Removed {A}, Updated {B'}, Added {C}, the result is {B', C}.
        /// </summary>
        private void WorkflowsManager_LaunchableWorkflowsChanged(object sender, LaunchableProcessesEventArgs e)
        {
            using (var s = TraceTopics.ProcessAutomation.scope("AvailableProcessesController.WorkflowsManager_LaunchableWorkflowsChanged()"))
            {
                if (e.Removed != null && e.Removed.Count > 0)
                {
                    TraceTopics.ProcessAutomation.note("Removing {} items from the list of available processes.", e.Removed.Count);
                    foreach (var process in e.Removed)
                    {
                        _availableProcessesDictionary.RemoveProcess(process);
                    }
                }
                if (e.Updated != null && e.Updated.Count > 0)
                {
                    TraceTopics.ProcessAutomation.note("Updating {} items in the list of available processes.", e.Updated.Count);
                    ProcessDefinition cachedProcess;                    
                    foreach (var updatedProcess in e.Updated)
                    {
                        // TryGetValue acts as a presence test keyed by the definition Id; the
                        // value it returns is not used.
                        if (_availableProcessesDictionary.TryGetValue(updatedProcess.Id, out cachedProcess)) 
                            _availableProcessesDictionary.ReplaceProcess(updatedProcess);
                        else
                            _availableProcessesDictionary.AddProcess(updatedProcess);
                    }
                }
                if (e.Added != null && e.Added.Count > 0)
                {
                    TraceTopics.ProcessAutomation.note("Adding {} items to the list of available processes.", e.Added.Count);
                    foreach (var process in e.Added)
                    {
                        _availableProcessesDictionary.AddProcess(process);
                    }
                }
            }
        }

        internal void StopWatching()
        {
            using (var s = TraceTopics.ProcessAutomation.scope("AvailableProcessesController.StopWatching()"))
            {
                var workflowsManager = ProcessManager.GetInstance(_session);
                // Unsubscribing first keeps late change events from refilling the dictionary while
                // the watch is being stopped.
                workflowsManager.LaunchableProcessesChanged -= this.WorkflowsManager_LaunchableWorkflowsChanged;
                // With a session, the dictionary is cleared in the stop callback once the stop
                // completes; otherwise it is cleared at once.
                if (_session != null)
                    workflowsManager.StopWatchingLaunchableProcessesAsync(this.StopWatchingLaunchableWorkflows_Callback, null);
                else
                    _availableProcessesDictionary.ClearProcesses();
            }
        }

        private void StopWatchingLaunchableWorkflows_Callback(object sender, AsyncCompletedEventArgs e)
        {
            using (var s = TraceTopics.ProcessAutomation.scope("AvailableProcessesController.StopWatchingLaunchableWorkflows_Callback()"))
            {
                try
                {
                    // Any exception from clearing is logged here and does not leave the completion
                    // callback.
                    _availableProcessesDictionary.ClearProcesses();
                }
                catch (Exception ex)
                {
                    TraceTopics.ProcessAutomation.exception(ex);
                }
            }
        }

        public AvailableProcessesDictionary AvailableProcesses
        {
            get
            {
                return _availableProcessesDictionary;
            }
        }

        public AvailableProcessesMruList RecentProcesses
        {
            get 
            {
                return _mruProcesses;
            }
        }

        /// <summary>
        /// Starts the process with no associated interaction.
        /// </summary>
        public bool StartProcess(string processDefinitionId)
        {
            return StartProcess(processDefinitionId, null);
        }

        /// <summary>
        /// Returns true once the asynchronous create request is issued, not once the instance
        /// exists; the outcome arrives in StartWorkflowAsync_Callback. Throws
        /// UserNotLicensedException before any UI is shown if the IPA licence check fails.
        /// </summary>
        public bool StartProcess(string processDefinitionId, Interaction interaction)
        {
            using (var s = TraceTopics.ProcessAutomation.scope("AvailableProcessesController.StartProcess()"))
            {
                TraceTopics.ProcessAutomation.note("processDefinitionId = '{}'", processDefinitionId);
                

                if (!ConnManager.IsLicensedForIPA)
                    throw new UserNotLicensedException(); 
                
                ProcessDefinition process;
                // BringProcessToTop both looks up the definition by id and promotes it in the
                // recent list. False means the id is no longer available, so no form is shown.
                if (!_mruProcesses.BringProcessToTop(processDefinitionId, out process))
                {               
                    TraceTopics.ProcessAutomation.note("Returning false; the specified process is no longer in the list of available processes.");
                    return false;
                }


                // This Guid ties together the "starting" form, the asynchronous call's user state,
                // and the later success or failure form.
                var formId = Guid.NewGuid();

                // Show form with 'Starting...' message
                TraceTopics.ProcessAutomation.note("Displaying the 'Starting Process' form.");
                // Registered before the request so the form already exists when the callback
                // updates it. ProcessStartedForm delays actually showing a "starting" message.
                ProcessStartedForm.ShowProcessStartingForm(_session, ScripterServices.CurrentPrimeForm, formId, process);

                try
                {
                    var launchParameters = new ProcessLaunchParameters();
                    if (interaction != null)
                    {
                        // Only the interaction's ID is passed on, wrapped as an InteractionId.
                        var associatedInteractionId = new InteractionId(interaction.ID);
                        launchParameters.AssociatedInteraction = associatedInteractionId;
                    }
                            
                    process.CreateInstanceAsync(launchParameters, StartWorkflowAsync_Callback, formId);

                    TraceTopics.ProcessAutomation.note("Returning true; the CreateInstanceAsync() request succeeded.");
                    return true;
                }
                catch (Exception ex)
                {
                    // Handles a synchronous throw from CreateInstanceAsync. The error message has
                    // a higher priority than "starting", so it replaces it and shows at once.
                    TraceTopics.ProcessAutomation.exception(ex, "CreateInstanceAsync() threw an exception.  Displaying the 'Error Starting process' form.");

                    // Show form with 'Error...' message
                    ProcessStartedForm.ShowProcessStartFailedForm(_session, ScripterServices.CurrentPrimeForm, formId, process, ex.Message);

                    TraceTopics.ProcessAutomation.note("Returning false; the process instance could not be created because of an exception.");
                    return false;
                }
            }
        }

        /// <summary>
        /// Static helper for callers that need a generic launch failure box over the prime form.
        /// </summary>
        public static void ShowStartProcessError()
        {
            LocalizedMessageBox.Show(PrimeForm.Form,                                      
                                     Properties.Resources.StartProcess_UnableToLaunch_Message,
                                     Properties.Resources.StartProcess_UnableToLaunch_Message,
                                     MessageBoxButtons.OK,
                                     MessageBoxIcon.Error);
        }

        private void StartWorkflowAsync_Callback(object sender, PELMEDEX.IceLib.AsyncCompletedEventArgs<ProcessInstance> e)
        {
            using (var s = TraceTopics.ProcessAutomation.scope("AvailableProcessesController.StartWorkflowAsync_Callback()"))
            {
                // We will always get an exception even when the process is successfully started, because 
                // CreateWorkflowWithParams() throws an OperationAbortedException in the IC API.
                // So log the exception, but since we ignore the exception in the IC API, ignore it here too.
                // And since we don't kill the operation if an exception was thrown, we can get the data we need.
                if (e.Error != null)
                    TraceTopics.ProcessAutomation.exception(e.Error, "An exception occurred while starting the process.");


                var process = sender as ProcessDefinition;
                // UserState is the Guid that StartProcess passed as the last argument to
                // CreateInstanceAsync.
                var formId = (Guid)e.UserState;
                    
                try
                {
                    // Reading Result sits inside the try. If reading it throws, or the success
                    // form rejects a null instance with ArgumentNullException, the catch shows the
                    // failure message on the same form.
                    var processInstance = e.Result;

                    // Show form with 'Started' message
                    ProcessStartedForm.ShowProcessStartSucceededForm(_session, ScripterServices.CurrentPrimeForm, formId, processInstance);

                }
                catch (Exception ex)
                {
                    // Show form with 'Error...' message
                    ProcessStartedForm.ShowProcessStartFailedForm(_session, ScripterServices.CurrentPrimeForm, formId, process, ex.Message);
                }
            }
        }

    }

    

    
}
