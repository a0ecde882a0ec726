// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a response library (a server document or the user's document).
namespace PELMEDEX.IceLib.People.ResponseManagement
{
    public class ResponseDocument : ResponseNode
    {
        internal ResponseDocument() { }

        public string Description { get; internal set; }
    }
}
