// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxStatusCode.
namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [System.Serializable]
    public enum FaxStatusCode { Unknown, HoldingForTime, Queued, ConnectToFaxMachine, Transmitting, Successful, Failed }
}
