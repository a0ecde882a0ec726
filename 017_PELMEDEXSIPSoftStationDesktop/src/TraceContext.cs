namespace PELMEDEX.SIPSoftStation.Desktop
{
    /// <summary>Strongly typed trace contexts of the soft phone: the engine's call id and line id.</summary>
    public static class TraceContext
    {
        static TraceContext() { TraceTopics.Init(); }

        public static ContextAttribute_UInt32 SIPSoftStationCallId { get; } = new ContextAttribute_UInt32("SIPSoftStationCallID", "SIP Soft Station Call ID", "{}");
        public static ContextAttribute_String SIPSoftStationLineId { get; } = new ContextAttribute_String("SIPSoftStationLineID", "SIP Soft Station Line ID", "{}");
    }
}
