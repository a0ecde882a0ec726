// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the command line of the shell: "-name value", "-name:value" or a lone "-name" (a value may be a path that begins with "/").
using System;
using System.Collections.Generic;
using PELMEDEX.Cafe.Interface.Application;

namespace PELMEDEX.Cafe.Shell
{
    public class CommandLineService : ICommandLineService
    {
        private readonly Dictionary<string, string> _arguments = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public CommandLineService(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (arg.Length < 2 || arg[0] != '-')
                {
                    continue;
                }
                string name = arg.Substring(1);
                string value = string.Empty;
                int colon = name.IndexOf(':');
                if (colon > 0)
                {
                    value = name.Substring(colon + 1);
                    name = name.Substring(0, colon);
                }
                else if (i + 1 < args.Length && args[i + 1].Length > 0 && args[i + 1][0] != '-')
                {
                    value = args[++i];
                }
                _arguments[name] = value;
            }
        }

        public bool ContainsArgument(string name)
        {
            return _arguments.ContainsKey(name);
        }

        public string GetArgument(string name)
        {
            string value;
            return _arguments.TryGetValue(name, out value) ? value : null;
        }
    }
}
