// Stand-in for the vendor client SDK (PELMEDEX.IceLib.ProcessAutomation): the process definitions the user may view, watched.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.ProcessAutomation
{
    public class ProcessDefinitionList
    {
        private ReadOnlyCollection<ProcessDefinition> m_List;

        public ProcessDefinitionList(ProcessManager manager) { Manager = manager; }
        public ProcessManager Manager { get; private set; }
        public bool IsWatching { get { return m_List != null; } }

        public event EventHandler<ProcessDefinitionListEventArgs> ProcessDefinitionsListChanged;
        public event EventHandler<ProcessDefinitionListEventArgs> ProcessDefinitionChanged;

        public ReadOnlyCollection<ProcessDefinition> ProcessDefinitions
        {
            get { if (m_List == null) throw new IceLibException("The process definition list is not watched."); return m_List; }
        }

        public void StartWatchingAsync(AsyncCompletedEventHandler completed, object userState)
        {
            Manager.Async(() => m_List = ServerProcesses.Instance.ViewableBy(Manager.Session.UserId).Select(d => new ProcessDefinition(Manager, d)).ToList().AsReadOnly(), completed, userState);
        }

        public void StopWatchingAsync(AsyncCompletedEventHandler completed, object userState) { m_List = null; Manager.Async(() => { }, completed, userState); }
    }

    public class ProcessDefinitionListEventArgs : EventArgs
    {
        public ProcessDefinitionListEventArgs(IList<ProcessDefinition> added, IList<ProcessDefinition> updated, IList<ProcessDefinition> removed)
        {
            Added = new ReadOnlyCollection<ProcessDefinition>(added ?? new ProcessDefinition[0]);
            Updated = new ReadOnlyCollection<ProcessDefinition>(updated ?? new ProcessDefinition[0]);
            Removed = new ReadOnlyCollection<ProcessDefinition>(removed ?? new ProcessDefinition[0]);
        }
        public ReadOnlyCollection<ProcessDefinition> Added { get; private set; }
        public ReadOnlyCollection<ProcessDefinition> Updated { get; private set; }
        public ReadOnlyCollection<ProcessDefinition> Removed { get; private set; }
    }

    public class LaunchableProcessesEventArgs : ProcessDefinitionListEventArgs
    {
        public LaunchableProcessesEventArgs(IList<ProcessDefinition> added, IList<ProcessDefinition> updated, IList<ProcessDefinition> removed) : base(added, updated, removed) { }
    }
}
