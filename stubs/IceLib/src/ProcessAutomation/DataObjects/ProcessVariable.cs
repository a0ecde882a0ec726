// Stand-in for the vendor client SDK (PELMEDEX.IceLib.ProcessAutomation.DataObjects): a variable of a process instance.
namespace PELMEDEX.IceLib.ProcessAutomation.DataObjects
{
    public class ProcessVariable
    {
        public ProcessVariable(string name, string value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public string Value { get; private set; }
    }
}
