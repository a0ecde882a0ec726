// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxColorScheme.
namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [System.Serializable]
    public enum FaxColorScheme { Normal, Inverted }
}
