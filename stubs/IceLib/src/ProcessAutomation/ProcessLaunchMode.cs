// Stand-in for the vendor client SDK (PELMEDEX.IceLib.ProcessAutomation): how an instance runs (Debug: a test run of a
// designer's flow version, marked IsTest).
namespace PELMEDEX.IceLib.ProcessAutomation
{
    public enum ProcessLaunchMode
    {
        Normal,
        Debug
    }
}
