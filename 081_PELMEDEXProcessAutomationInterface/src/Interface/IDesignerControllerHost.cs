using System;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>The tab that hosts the designer controllers of one workspace member.</summary>
    public interface IDesignerControllerHost : IDisposable
    {
        IWorkspaceMember WorkspaceMember { get; }
        IDesignerController ActiveDesignerController { get; }
        /// <summary>Shows the object in its controller's view; false when it has no usable controller.</summary>
        bool Open(IDesignableObject designableObject);
        void Close(IDesignableObject designableObject);
    }
}
