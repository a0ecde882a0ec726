// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the stage of a new call at which its make-call request completes.
namespace PELMEDEX.IceLib.Interactions
{
    public enum CallMadeStage
    {
        /// <summary>The request completes as soon as the server has made the call's interaction.</summary>
        Allocated
    }
}
