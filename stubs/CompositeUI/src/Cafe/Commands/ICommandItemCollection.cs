// Stand-in for PELMEDEX.Cafe.Interface.Commands.ICommandItemCollection of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation
// modules 013 and 047: called members only.
using System.Collections.Generic;
using System.Drawing;

namespace PELMEDEX.Cafe.Interface.Commands
{
    /// <summary>The shell's commands by id.</summary>
    public interface ICommandItemCollection : IEnumerable<ICommandItem>
    {
        ICommandItem this[string id] { get; }
        bool Contains(string id);
        ICommandItem Create(string id, string text, string description);
        ICommandItem Create(string id, string text, string description, Image image);
        ICommandItem Create(string id, string text, string description, Image image, string shortCut);
    }
}
