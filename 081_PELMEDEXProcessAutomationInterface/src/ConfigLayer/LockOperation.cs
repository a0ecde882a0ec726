/*
 * The lock operations a request entry can ask for; each member name is sent to the server as the
 * operation.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    public enum LockOperation
    {
        Lock,
        BreakLock,
        Unlock
    }
}
