// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ContactPrimaryNumberDesignation, which of a contact's numbers is its default.
namespace PELMEDEX.IceLib.Directories
{
    public enum ContactPrimaryNumberDesignation { None, BusinessPhone, Business2Phone, HomePhone, Home2Phone, MobilePhone, Fax, Pager, Assistant, Extension }
}
