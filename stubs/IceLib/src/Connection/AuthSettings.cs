// Stand-in for the vendor client SDK (PELMEDEX.IceLib): base of the logon credentials.
namespace PELMEDEX.IceLib.Connection
{
    public abstract class AuthSettings
    {
        public override string ToString() { return GetType().Name; }
    }
}
