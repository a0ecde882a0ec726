// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): the response libraries of the data file (<Responses>).
using System.Xml.Linq;

namespace PELMEDEX.IceLib.Server
{
    public partial class ServerData
    {
        public XElement Responses;
    }
}
