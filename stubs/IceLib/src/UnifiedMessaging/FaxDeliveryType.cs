// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxDeliveryType.
namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [System.Serializable]
    public enum FaxDeliveryType { Immediate, HoldUntil, OffPeak }
}
