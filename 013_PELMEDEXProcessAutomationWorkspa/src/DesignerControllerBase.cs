using System;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    /// <summary>
    /// The base of every designer controller: the object and workspace member it edits, the host tab and the view it
    /// made, the texts and side panes of its tab, and the selection its view reports (passed on as ObjectsSelected).
    /// </summary>
    public abstract class DesignerControllerBase : IDesignerController
    {
        protected IDesignerControllerHost _Host;
        protected DesignerView _View;

        private IDesignableObject _designableObject;
        private IWorkspaceMember _workspaceMember;

        public event EventHandler<DesignableObjectsSelectedEventArgs> ObjectsSelected;

        public IDesignableObject DesignableObject
        {
            get { return _designableObject; }
            set { _designableObject = value; }
        }

        public IWorkspaceMember WorkspaceMember
        {
            get { return _workspaceMember; }
            set { _workspaceMember = value; }
        }

        public IDesignerControllerHost Host
        {
            get { return _Host; }
        }

        public object View
        {
            get { return _View; }
        }

        /// <summary>The text of the controller's tab.</summary>
        public abstract string TabLabel { get; }

        /// <summary>The tooltip of the controller's tab.</summary>
        public abstract string TabDescription { get; }

        /// <summary>The kinds of object the toolbox offers while the tab is active.</summary>
        public abstract DesignableObjectCategories TabDataType { get; }

        /// <summary>The tree shown in the data sidebar while the tab is active, or null.</summary>
        public abstract TreeDesignerView TabDataView { get; }

        /// <summary>The tree shown in the outline sidebar, or null.</summary>
        public virtual TreeDesignerView OutlineView
        {
            get { return null; }
        }

        /// <summary>The id of the data sidebar view, or null when there is none.</summary>
        public virtual string TabDataViewId
        {
            get { return null; }
        }

        public abstract void Start(IDesignerControllerHost host);

        public virtual void Stop()
        {
        }

        public virtual void Activate()
        {
        }

        public virtual void Deactivate()
        {
        }

        public void RaiseObjectsSelected(object sender, DesignableObjectsSelectedEventArgs args)
        {
            OnObjectsSelected(sender, args);
        }

        protected virtual void OnObjectsSelected(object sender, DesignableObjectsSelectedEventArgs e)
        {
            EventHandler<DesignableObjectsSelectedEventArgs> handler = ObjectsSelected;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
