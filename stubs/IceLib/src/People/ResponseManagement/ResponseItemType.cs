// Stand-in for the vendor client SDK (PELMEDEX.IceLib): kind of a response item.
namespace PELMEDEX.IceLib.People.ResponseManagement
{
    public enum ResponseItemType { Undefined, Root, Message, Url, File }
}
