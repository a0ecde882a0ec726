// Stand-in for PELMEDEX.Cafe.Interface.Commands.ICommandItem of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the
// host of the process-automation modules 013 and 047: called members only.
using System;
using System.Drawing;

namespace PELMEDEX.Cafe.Interface.Commands
{
    /// <summary>One named command of the shell: its title, image, state, and the handlers run when it executes.</summary>
    public interface ICommandItem
    {
        /// <summary>The command's id.</summary>
        string Name { get; }
        string Title { get; set; }
        string Description { get; set; }
        Image Icon { get; set; }
        string ShortCut { get; set; }
        CommandState State { get; set; }

        event EventHandler<CafeEventArgs<object>> Execute;

        /// <summary>Runs the handlers with the given target (a navigation item, a member, ...); a disabled command does nothing.</summary>
        void Invoke(object data);

        /// <summary>Adds a rule that makes the command unavailable in some situations (another content group, no connection, ...).</summary>
        void ApplyBehavior(ICommandBehavior behavior);
    }
}
