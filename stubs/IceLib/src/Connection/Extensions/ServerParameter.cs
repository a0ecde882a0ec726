// Stand-in for the vendor client SDK (PELMEDEX.IceLib): one server parameter.
namespace PELMEDEX.IceLib.Connection.Extensions
{
    public class ServerParameter
    {
        public ServerParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
    }
}
