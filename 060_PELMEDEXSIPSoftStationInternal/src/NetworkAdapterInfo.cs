/*
 * Plain holder for one adapter's name, description, identifier and IPv4 address; ToString shows it
 * as "Name (address)".
 */
namespace PELMEDEX.SIPSoftStation.Internal
{
    /// <summary>A network adapter with one IPv4 address.</summary>
    public class NetworkAdapterInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Identifier { get; set; }
        public string IPAddress { get; set; }
        public override string ToString() { return Name + " (" + IPAddress + ")"; }
    }
}
