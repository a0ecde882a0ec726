// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxPageSize.
namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [System.Serializable]
    public enum FaxPageSize { Letter, Legal, A4 }
}
