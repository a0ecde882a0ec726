// Stand-in for the vendor client SDK (PELMEDEX.IceLib): one item of a custom profile.
namespace PELMEDEX.IceLib.Connection.Extensions
{
    public class ProfileItem
    {
        public ProfileItem(string name, object value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public object Value { get; private set; }
    }
}
