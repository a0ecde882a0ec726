// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxImageQuality.
namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [System.Serializable]
    public enum FaxImageQuality { Standard, Detailed }
}
