namespace PELMEDEX.ThinClient.Plugins
{
    using System;
    using System.Globalization;
    using System.Threading;

    /// <summary>
    /// Base for a transition that runs DoTransition once per plug-in, each on a thread-pool thread,
    /// and returns only after every plug-in has finished.
    /// </summary>
    public abstract class ATransitionHandler
    {
        /// <summary>
        /// Set of plugins to operate one
        /// </summary>
        private PluginConfigurations _PluginSet;

        /// <summary>
        /// This is the callback delegate which is used to dispatch
        /// transition processing across all plug-ins in their own threads.
        /// </summary>
        /// <param name="pc"></param>
        private delegate void PerformTransition_Delegate(PluginConfiguration pc);

        /// <summary>
        /// This method is called to perform the actual plug-in transition work
        /// </summary>
        /// <param name="pc"></param>
        protected abstract void DoTransition(PluginConfiguration pc);

        /// <summary>
        /// Captured on the thread that constructs the handler, so each worker thread can show
        /// messages in the same UI language.
        /// </summary>
        private CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;

        /// <summary>
        /// Shown only in trace output, so the messages from concurrent runs can be told apart.
        /// </summary>
        private string _OperationText = "<unknown operation>";
        
        /// <summary>
        /// This default constructor operates on all known plugins
        /// </summary>
        public ATransitionHandler()
        {

        }

        /// <summary>
        /// This constructor allows callers to specificy the plugins to operate on
        /// </summary>
        /// <param name="theSet"></param>
        public ATransitionHandler(PluginConfigurations theSet, string opText)
        {
            // A null set means Run will work on every plug-in the PluginManager knows of.
            this._PluginSet = theSet;
            this._OperationText = opText;
        }
        
        /// <summary>
        /// This method is what actually starts and runs the transition operation.
        /// </summary>
        public void Run()
        {
            TraceTopics.PluginSocket.status("ATransitionHandler::Run [{}]", this._OperationText);

            //
            // See which set of plug-ins we are supposed to operate on.
            //
            if (this._PluginSet == null)
            {
                TraceTopics.PluginSocket.status("ATransitionHandler::Run [{}], Getting all available plug-ins to " +
                                                " work on", this._OperationText);
                // The set is kept, so a second Run on the same handler reuses it and does not
                // fetch the plug-ins again.
                _PluginSet = PluginManager.Instance().GetPluginConfigurations();
            }

            TraceTopics.PluginSocket.status("Have {} plug-ins to work on", this._PluginSet.Count);

            //
            // No plug-ins to process, so they are obviously all done :-)
            //
            if (this._PluginSet.Count < 1)
            {
                // All done here
                return;
            }

            /////////////////////////////////////
            //
            // Dispatch the transition call to each plug-in
            //
            ///////////////////////////////////
            ConcurrentTaskHelper<PerformTransition_Delegate> workHelper = new ConcurrentTaskHelper<PerformTransition_Delegate>();
            // Reused for each plug-in; each BeginInvoke gets its own state object, so the later
            // reassignment does not affect work already dispatched.
            ConcurrentTaskAsyncState<PerformTransition_Delegate> asyncState;

            // Every plug-in is dispatched before any wait, so a slow plug-in does not hold up the
            // others from starting.
            foreach (PluginConfiguration pc in this._PluginSet)
            {
                asyncState = workHelper.CreateAsyncState(new PerformTransition_Delegate(PerformTransition));
                // The state is passed as the async state, so the callback can find the matching
                // delegate for EndInvoke and the helper entry to signal.
                asyncState.State.BeginInvoke(pc, new AsyncCallback(PerformTransition_Callback), asyncState);
            }

            //
            // Indicate that we are configured for all tasks and will not configure anymore.
            // Then wait until all tasks complete.
            //
            workHelper.Configuring = false;
            // Blocks the caller until every callback has called NotifyTaskCompleted; a missing
            // notification would hang here.
            workHelper.WaitForAllTasksToComplete();
            // Disposed only after the wait, because the callbacks still use the helper until they
            // have notified.
            workHelper.Dispose();

            // Trace only; it is reached only once all plug-ins are done, whether each one
            // succeeded or failed.
            TraceTopics.PluginSocket.status("ATransitionHandler::Run [{}] - FINISHED!", this._OperationText);
        }


        /// <summary>
        /// This is the callback routine that is invoked for each plug-in operation
        /// as a result of the BeginInvoke().
        /// </summary>
        /// <param name="ar"></param>
        private void PerformTransition_Callback(IAsyncResult ar)
        {
            // The state always comes from Run, so this cast is expected to succeed.
            ConcurrentTaskAsyncState<PerformTransition_Delegate> tc = 
                ar.AsyncState as ConcurrentTaskAsyncState<PerformTransition_Delegate>;

            // The finally makes sure the task is counted as done even if EndInvoke throws,
            // otherwise Run would wait forever.
            try
            {
                // EndInvoke is needed to finish the delegate call; PerformTransition already
                // catches its own exceptions.
                tc.State.EndInvoke(ar);
            }
            finally
            {
                //
                // Notify the we've finished with this task
                //
                tc.NotifyTaskCompleted();
            }
        }

        /// <summary>
        /// Runs on a worker thread; any exception is only traced, so one failing plug-in does not
        /// stop the others or the run.
        /// </summary>
        private void PerformTransition(PluginConfiguration pc)
        {
            TraceTopics.PluginSocket.status("ATransitionHandler::PerformTransition [{}], Now transitioning: {}", 
                                            this._OperationText, pc.Path);
            try
            {
                // Pool threads do not take the caller's UI culture, so it is set here before
                // plug-in code runs.
                Thread.CurrentThread.CurrentUICulture = this.uiCulture;
                this.DoTransition(pc);
            }
            catch (Exception e)
            {
                TraceTopics.PluginSocket.exception(e, "ATransitionHandler::PerformTransition [{}], Transitioning assembly: {}",
                                                   this._OperationText, pc.Path);
            }
        }

    }
}
