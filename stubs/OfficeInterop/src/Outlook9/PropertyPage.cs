// Stand-in for the Outlook interop assembly (Outlook9): a page that an add-in puts in Outlook's Options dialog.
namespace Outlook9
{
	public interface PropertyPage
	{
		void GetPageInfo(ref string HelpFile, ref int HelpContext);
		bool Dirty { get; }
		void Apply();
	}
}
