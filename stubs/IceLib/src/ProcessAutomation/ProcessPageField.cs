// Stand-in for the vendor client SDK (PELMEDEX.IceLib.ProcessAutomation): a field of a script page; its value is the process
// variable of the same name.
namespace PELMEDEX.IceLib.ProcessAutomation
{
    public class ProcessPageField
    {
        public ProcessPageField(string name, string label, bool required, string pattern) { Name = name; Label = label; Required = required; Pattern = pattern; }

        public string Name { get; private set; }
        public string Label { get; private set; }
        public bool Required { get; private set; }
        /// <summary>A regular expression a filled value must match whole; empty when any value goes.</summary>
        public string Pattern { get; private set; }
    }
}
