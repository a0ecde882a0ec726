// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxRotation.
namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [System.Serializable]
    public enum FaxRotation { North, East, South, West }
}
