/*
 * Holds one SRV answer's priority, weight, port and target name; ToString gives a one-line form of
 * all four.
 */
namespace PELMEDEX.SIPSoftStation.Internal
{
    /// <summary>One DNS SRV answer.</summary>
    public class SRVRecord
    {
        public int Priority, Weight, Port;
        public string DomainName;
        public override string ToString() { return DomainName + ":" + Port + " (priority " + Priority + ", weight " + Weight + ")"; }
    }
}
