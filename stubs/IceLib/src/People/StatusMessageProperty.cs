// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the properties of a status message that can change.
namespace PELMEDEX.IceLib.People
{
    public enum StatusMessageProperty { MessageText, IconFileName, IsDoNotDisturbStatus, IsForwardStatus, IsAcdStatus, IsAfterCallWorkStatus }
}
