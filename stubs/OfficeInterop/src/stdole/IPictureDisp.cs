// Stand-in for the OLE automation interop (stdole): a picture handed to Office.
namespace stdole
{
	public interface IPictureDisp
	{
		int Handle { get; }
		int Width { get; }
		int Height { get; }
		short Type { get; }
	}
}
