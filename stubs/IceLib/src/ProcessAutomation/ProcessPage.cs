// Stand-in for the vendor client SDK (PELMEDEX.IceLib.ProcessAutomation): the script page a process instance shows in its
// current state, as the stand-in server (PELMEDEX.IceLib.Server.ServerProcesses) describes it.
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.ProcessAutomation
{
    public class ProcessPage
    {
        internal ProcessPage(ServerProcessInstance instance, ServerPage page)
        {
            ProcessInstanceId = instance.Id; Name = page.Name; Width = page.Width; Height = page.Height;
            Fields = page.Fields.Select(f => new ProcessPageField(f.Name, f.Label, f.Required, f.Pattern)).ToList().AsReadOnly();
        }

        public string ProcessInstanceId { get; private set; }
        public string Name { get; private set; }
        /// <summary>NaN when the page sets none.</summary>
        public double Width { get; private set; }
        /// <summary>NaN when the page sets none.</summary>
        public double Height { get; private set; }
        public ReadOnlyCollection<ProcessPageField> Fields { get; private set; }
    }
}
