// Stand-in for the vendor client SDK (PELMEDEX.IceLib): names of workgroup attributes.
namespace PELMEDEX.IceLib.People
{
    public static class WorkgroupAttributes
    {
        public const string WrapUpClientTimeout = "WrapUpClientTimeout", WrapUpCodes = "WrapUpCodes", IsWrapUpActive = "IsWrapUpActive",
            QueueType = "QueueType", CanReceiveWorkItems = "CanReceiveWorkItems", AcdRoutingOutboundMailboxes = "AcdRoutingOutboundMailboxes";
    }
}
