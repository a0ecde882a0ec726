/*
 * Name kinds for GetComputerNameEx, numbered 0 to 7 in member order; off Windows every kind except
 * ComputerNameDnsFullyQualified yields the plain host name.
 */
namespace PELMEDEX.Interop.Windows
{
    public enum COMPUTER_NAME_FORMAT
    {
        ComputerNameNetBIOS, ComputerNameDnsHostname, ComputerNameDnsDomain, ComputerNameDnsFullyQualified,
        ComputerNamePhysicalNetBIOS, ComputerNamePhysicalDnsHostname, ComputerNamePhysicalDnsDomain, ComputerNamePhysicalDnsFullyQualified
    }
}
