// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the id of a configuration object on the server.
namespace PELMEDEX.IceLib.Configuration
{
    public class ConfigurationId
    {
        public ConfigurationId(string id) { Id = id; }
        public string Id { get; private set; }
        public override string ToString() { return Id; }
    }
}
