// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a wrap-up code of a workgroup (from the data file's <WrapUpCode id description/>).
namespace PELMEDEX.IceLib.People
{
    public class WrapUpCode
    {
        internal WrapUpCode(string id, string description) { Id = id; Description = string.IsNullOrEmpty(description) ? id : description; }

        public string Id { get; private set; }
        public string Description { get; private set; }

        public override string ToString() { return Description; }
    }
}
