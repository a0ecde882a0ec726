// Stand-in for the Outlook interop assembly (Outlook9): the item types of Outlook's object model.
namespace Outlook9
{
	public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3, olJournalItem = 4, olNoteItem = 5, olPostItem = 6 }
}
