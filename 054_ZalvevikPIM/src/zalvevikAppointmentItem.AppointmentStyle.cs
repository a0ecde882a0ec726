// Written for the tree's copy of the vendor's Zalvevik.PIM (the vendor's piece is absent): the named values of
// zalvevikAppointmentItem.Style (an index into the owner's bar styles; -1 is the owner's default look).
namespace Zalvevik.PIM
{
	public partial class zalvevikAppointmentItem
	{
		public static class AppointmentStyle
		{
			public const int Default = -1;
		}
	}
}
