using System.Collections.ObjectModel;
using PELMEDEX.Cafe.Interface.Navigation;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>
    /// The user's workspace of flow items (shown in the shell's navigation tree): the active member and object, and the
    /// flow commands on members (open, save, revert, delete, check in and out, publish, ...).
    /// </summary>
    public interface IWorkspace
    {
        ReadOnlyCollection<IWorkspaceMember> Members { get; }
        IWorkspaceMember ActiveWorkspaceMember { get; }
        IDesignableObject ActiveObject { get; }
        bool IsBusy { get; }

        IWorkspaceMember GetWorkspaceMemberById(string id);

        /// <summary>Adds a navigation item for an object of a flow item under the given parent item.</summary>
        INavItem AddNavItem(IRevisionedDesignableObject revisionedDesignableObject, IDesignableObject designableObject, INavTreeItem parentNavItem);

        void Open(IDesignableObject designableObject);
        void Close(IWorkspaceMember member);
        void Save(IWorkspaceMember member);
        bool SaveAll();
        void Revert(IWorkspaceMember member);
        void Remove(IWorkspaceMember member);
        void Delete(IDesignableObject designableObject);
        void Delete(IWorkspaceMember member);
        void Clone(IWorkspaceMember member);
        void CheckIn(IWorkspaceMember member);
        void CheckOut(IWorkspaceMember member);
        void GetLatestVersion(IWorkspaceMember member);
        void Deactivate(IWorkspaceMember member);
        void Debug(IWorkspaceMember member);
        void Cut();
        void Copy();
        void Paste();
    }
}
