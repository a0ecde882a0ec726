// Stand-in for the vendor client SDK (PELMEDEX.IceLib): base of the logon credentials.
namespace PELMEDEX.IceLib.Connection
{
    public abstract class AuthSettings : System.IDisposable
    {
        /// <summary>Releases the credentials; the stand-in holds nothing to release.</summary>
        public virtual void Dispose() { }

        public override string ToString() { return GetType().Name; }
    }
}
