// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ContactProperty.
namespace PELMEDEX.IceLib.Directories
{
    public enum ContactProperty { DisplayName, FirstName, LastName, Company, Fax, BusinessPhone, BusinessPhone2, DisplayTypeId }
}
