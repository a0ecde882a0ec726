// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// a command of the shell's command manager (title, image, state, behaviours, Execute).
using System;
using System.Collections.Generic;
using System.Drawing;
using PELMEDEX.Cafe.Interface;
using PELMEDEX.Cafe.Interface.Commands;

namespace PELMEDEX.Cafe.Shell
{
    public class CommandItem : ICommandItem
    {
        private readonly List<ICommandBehavior> _behaviors = new List<ICommandBehavior>();

        public CommandItem(string name, string title, string description, Image icon, string shortCut)
        {
            Name = name;
            Title = title;
            Description = description;
            Icon = icon;
            ShortCut = shortCut;
        }

        public string Name { get; private set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public Image Icon { get; set; }
        public string ShortCut { get; set; }
        public CommandState State { get; set; }

        /// <summary>Enabled and allowed by every behaviour applied to it (connected, active content group, …).</summary>
        public bool IsAvailable
        {
            get
            {
                if (State != CommandState.Enabled)
                {
                    return false;
                }
                foreach (ICommandBehavior behavior in _behaviors)
                {
                    if (!behavior.IsAvailable(this))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public event EventHandler<CafeEventArgs<object>> Execute;

        public void Invoke(object data)
        {
            EventHandler<CafeEventArgs<object>> handler = Execute;
            if (handler != null)
            {
                handler(this, new CafeEventArgs<object>(data));
            }
        }

        public void ApplyBehavior(ICommandBehavior behavior)
        {
            _behaviors.Add(behavior);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
