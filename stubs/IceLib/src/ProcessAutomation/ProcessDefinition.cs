// Stand-in for the vendor client SDK (PELMEDEX.IceLib.ProcessAutomation): a process definition the server offers.
using System;
using System.Threading;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.ProcessAutomation
{
    public class ProcessDefinition
    {
        internal ProcessDefinition(ProcessManager manager, ServerProcessDefinition d) { Manager = manager; Id = d.Id; Name = d.Name; Description = d.Description; }

        public ProcessManager Manager { get; private set; }
        public string Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }

        /// <summary>Starts an instance; the sender of the completion is this definition.</summary>
        public void CreateInstanceAsync(ProcessLaunchParameters parameters, EventHandler<AsyncCompletedEventArgs<ProcessInstance>> completed, object userState)
        {
            Manager.Session.CheckSession();
            ThreadPool.QueueUserWorkItem(delegate
            {
                ProcessInstance result = null;
                Exception error = null;
                try
                {
                    long associated = parameters != null && parameters.AssociatedInteraction != null ? parameters.AssociatedInteraction.Id : 0;
                    result = new ProcessInstance(ServerProcesses.Instance.Launch(Id, Manager.Session.UserId, associated));
                }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new AsyncCompletedEventArgs<ProcessInstance>(result, error, false, userState));
            });
        }

        public override string ToString() { return Name; }
    }
}
