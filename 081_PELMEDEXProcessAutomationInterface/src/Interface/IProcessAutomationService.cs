using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>The designer's service: the server session, the workspace, and its message boxes.</summary>
    public interface IProcessAutomationService
    {
        Session Session { get; }
        IWorkspace Workspace { get; }
        IDesignableObjectService DesignableObjectService { get; }
        PELMEDEX.Cafe.Interface.Application.IApplicationService ApplicationService { get; }

        DialogResult ShowMessage(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton);
    }
}
