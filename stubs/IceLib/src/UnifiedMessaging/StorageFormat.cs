// Stand-in for the vendor client SDK (PELMEDEX.IceLib): StorageFormat.
namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [System.Serializable]
    public enum StorageFormat { I3FX, I3AF }
}
