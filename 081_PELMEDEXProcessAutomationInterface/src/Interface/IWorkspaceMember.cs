using System;
using System.ComponentModel;
using System.Drawing;
using PELMEDEX.ProcessAutomation.ConfigLayer;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>
    /// A flow item in the user's workspace: the object (loaded on demand), its name and description as the catalog holds
    /// them, its version and the catalog's versions, its lock, check-out, publish and deleted state, and its errors.
    /// </summary>
    public interface IWorkspaceMember : INotifyPropertyChanged
    {
        string Id { get; }
        FlowItemCategory Category { get; }
        string Name { get; set; }
        string Description { get; set; }
        string Version { get; }
        string LatestVersion { get; }
        IRevisionedDesignableObject RevisionedDesignableObject { get; }
        bool IsLoaded { get; }
        bool IsNew { get; }
        bool IsCheckedOut { get; }
        bool IsLockedByOther { get; }
        string LockedUserId { get; }
        bool IsLatestVersion { get; }
        bool IsPublished { get; }
        bool IsPublishable { get; }
        bool IsActive { get; }
        bool IsDeleted { get; }
        bool IsInError { get; }
        string Errors { get; }
        string Tooltip { get; }
        Icon Icon { get; }

        /// <summary>Raised when another user takes the member's lock away.</summary>
        event EventHandler OnOtherUserUnlocked;
    }
}
