// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxImageSettings.
namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [System.Serializable]
    public enum FaxImageSettings { Fine, Extended }
}
