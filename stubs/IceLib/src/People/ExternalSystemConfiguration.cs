// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the user's set-up for one external system (by name, e.g. "OCS").
namespace PELMEDEX.IceLib.People
{
    public class ExternalSystemConfiguration
    {
        internal ExternalSystemConfiguration(string name) { Name = name; }

        public string Name { get; private set; }
    }
}
