// Stand-in for Microsoft.Practices.CompositeUI.Commands.CommandHandlerAttribute (Composite UI application block):
// marks a method as the handler of the named command.
using System;

namespace Microsoft.Practices.CompositeUI.Commands
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandHandlerAttribute : Attribute
    {
        public CommandHandlerAttribute(string commandName)
        {
            CommandName = commandName;
        }

        public string CommandName { get; private set; }
    }
}
