// Stand-in for the vendor client SDK (PELMEDEX.IceLib): AccountCode.
namespace PELMEDEX.IceLib.People
{
    public class AccountCode
    {
        public AccountCode(string id, string description) { Id = id; Description = description; }
        public string Id { get; private set; }
        public string Description { get; private set; }
    }
}
