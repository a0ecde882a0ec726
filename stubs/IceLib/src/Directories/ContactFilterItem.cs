// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ContactFilterItem.
namespace PELMEDEX.IceLib.Directories
{
    public abstract class ContactFilterItem
    {
        internal abstract bool Matches(ContactEntry e);
    }
}
