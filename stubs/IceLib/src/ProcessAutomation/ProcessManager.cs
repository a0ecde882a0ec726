// Stand-in for the vendor client SDK (PELMEDEX.IceLib.ProcessAutomation): process automation of one session on the stand-in server
// (PELMEDEX.IceLib.Server.ServerProcesses): the processes the user may launch, and what is done with them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.ProcessAutomation
{
    public class ProcessManager
    {
        private static readonly ConditionalWeakTable<Session, ProcessManager> s_Managers = new ConditionalWeakTable<Session, ProcessManager>();
        private ProcessManager(Session session) { Session = session; }

        public Session Session { get; private set; }
        public static ProcessManager GetInstance(Session session) { return s_Managers.GetValue(session, s => new ProcessManager(s)); }

        public event EventHandler<LaunchableProcessesEventArgs> LaunchableProcessesChanged;

        /// <summary>The first change reports every process the user may launch as added.</summary>
        public void StartWatchingLaunchableProcessesAsync(AsyncCompletedEventHandler completed, object userState)
        {
            Async(() =>
            {
                List<ProcessDefinition> all = ServerProcesses.Instance.LaunchableBy(Session.UserId).Select(d => new ProcessDefinition(this, d)).ToList();
                EventHandler<LaunchableProcessesEventArgs> h = LaunchableProcessesChanged;
                if (h != null) h(this, new LaunchableProcessesEventArgs(all, null, null));
            }, completed, userState);
        }

        public void StopWatchingLaunchableProcessesAsync(AsyncCompletedEventHandler completed, object userState) { Async(() => { }, completed, userState); }

        /// <summary>Links the interaction to the process instance (attributes Eic_ProcessInstanceId and Eic_ProcessInstanceDisplayName).</summary>
        /// <summary>Launches a flow of the designer's catalog (Debug: the given version, as a test run).</summary>
        public ProcessInstance LaunchProcess(string flowId, ProcessLaunchParameters parameters)
        {
            Session.CheckSession();
            return new ProcessInstance(ServerProcesses.Instance.LaunchFlow(flowId, parameters.Version, Session.UserId, parameters.ProcessLaunchMode == ProcessLaunchMode.Debug));
        }

        public void AssociateInteraction(Interactions.InteractionId interactionId, string processInstanceId) { Session.CheckSession(); ServerProcesses.Instance.Associate(interactionId.Id, processInstanceId); }
        public void DisassociateInteraction(Interactions.InteractionId interactionId) { Session.CheckSession(); ServerProcesses.Instance.Disassociate(interactionId.Id); }

        internal void Async(Action action, AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try { Session.CheckSession(); action(); }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }
    }
}
