// Stand-in for PELMEDEX.Cafe.Interface.Content.IRegisteredView of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
using System;

namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>A kind of view a module makes on request (a "New ..." entry of the shell): enabled or not, with a shortcut.</summary>
    public interface IRegisteredView : IRegisteredItem
    {
        IRegisteredCategory Category { get; }
        ContentAssociation Association { get; }
        bool CreateViewEnabled { get; set; }
        string CreateViewShortCut { get; set; }
        /// <summary>Raised (sender: this) when the user asks for a new view of the kind; Data is the content group.</summary>
        event EventHandler<CafeEventArgs<IContentGroup>> CreateView;
    }
}
