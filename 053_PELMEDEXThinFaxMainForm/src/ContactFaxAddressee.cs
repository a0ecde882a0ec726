using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.UnifiedMessaging;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>A recipient taken from a directory contact.</summary>
	internal class ContactFaxAddressee : FaxAddressee
	{
		public ContactEntry ContactEntry { get; set; }
	}
}
