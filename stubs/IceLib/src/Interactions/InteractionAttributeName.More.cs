// Stand-in for the vendor client SDK (PELMEDEX.IceLib): more names of interaction attributes (those the interaction windows watch).
namespace PELMEDEX.IceLib.Interactions
{
    public static partial class InteractionAttributeName
    {
        public const string AccountCodeId = "Eic_AccountCode", CallClassification = "Eic_CallClassification", Capabilities = "Eic_Capabilities",
            Direction = "Eic_CallDirection", DisconnectionTime = "Eic_TerminationTime", InitiationTime = "Eic_InitiationTime", InteractionId = "Eic_CallId",
            LocalName = "Eic_LocalName", Monitors = "Eic_Monitors", MonitorsCombinedCount = "Eic_MonitorsCombinedCount", Recorders = "Eic_Recorders",
            RecordersCombinedCount = "Eic_RecordersCombinedCount", RemoteAddress = "Eic_RemoteAddress", RemoteId = "Eic_RemoteId", StateDescription = "Eic_CallStateString",
            StationEmergencyCustomerLocationDescription = "Eic_StationEmergencyCustomerLocationDescription", StationEmergencyCustomerName = "Eic_StationEmergencyCustomerName",
            StationEmergencyOutboundAni = "Eic_StationEmergencyOutboundAni", StationLocationDescription = "Eic_StationLocationDescription",
            StationQueueNames = "Eic_StationQueueNames", SupervisorMonitors = "Eic_SupervisorMonitors", SupervisorRecorders = "Eic_SupervisorRecorders",
            UserQueueNames = "Eic_UserQueueNames", WorkgroupQueueName = "Eic_WorkgroupName", WorkgroupQueueDisplayName = "Eic_WorkgroupQueueDisplayName", WrapUpCodeId = "Eic_WrapUpCode", Notes = "Eic_Notes", Log = "Eic_Log",
            Muted = "Eic_Muted", LocalId = "Eic_LocalTn";
    }
}
