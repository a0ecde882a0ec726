using System;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>
    /// The controller of one designer tab: the object it edits, the workspace member that holds it, its view, the kinds
    /// of object its side panes show, and the selection in its view.
    /// </summary>
    public interface IDesignerController
    {
        IDesignableObject DesignableObject { get; set; }
        IWorkspaceMember WorkspaceMember { get; set; }
        /// <summary>The controller's view (a control), made in Start.</summary>
        object View { get; }
        DesignableObjectCategories TabDataType { get; }
        string TabDataViewId { get; }

        void Start(IDesignerControllerHost host);
        void Stop();
        void Activate();
        void Deactivate();

        event EventHandler<DesignableObjectsSelectedEventArgs> ObjectsSelected;
        void RaiseObjectsSelected(object sender, DesignableObjectsSelectedEventArgs args);
    }
}
